// Stand-in for the editor framework: the engine side of a shape; the shape pushes its properties to it.
using System;
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public abstract partial class IEngineShapeInstance
  {
    public virtual void SetVisible(bool bStatus)
    {
    }

    public virtual void SetPosition(float x, float y, float z)
    {
    }

    /// <summary>Euler angles in degrees.</summary>
    public virtual void SetOrientation(float yaw, float pitch, float roll)
    {
    }

    public virtual void SetScaling(float x, float y, float z)
    {
    }

    public virtual void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
    {
    }

    public virtual bool GetLocalBoundingBox(ref BoundingBox bbox)
    {
      return false;
    }

    public virtual bool OnExport(SceneExportInfo info)
    {
      return true;
    }

    /// <summary>The native engine object; zero if there is none.</summary>
    public virtual IntPtr GetNativeObject()
    {
      return IntPtr.Zero;
    }
  }

  /// <summary>The closest hit of a ray traced against shapes.</summary>
  public class ShapeTraceResult
  {
    public Shape3D HitShape;
    public float HitDistance = float.MaxValue;
  }

  /// <summary>What a shape's engine instance exports into: the native archive.</summary>
  public class SceneExportInfo
  {
    public IntPtr NativeShapeArchivePtr = IntPtr.Zero;
  }
}
