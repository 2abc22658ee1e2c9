// Stand-in for the editor framework: a 3D shape's transformation in its parent's space, its boxes, drop to floor and the random yaw/scale operations.
using System;
using System.Collections;
using System.ComponentModel;
using CSharpFramework.Actions;
using CSharpFramework.Math;

namespace CSharpFramework.Shapes
{
  /// <summary>What touches the floor when a shape is dropped to it.</summary>
  public enum DropToFloorMode
  {
    /// <summary>The shape's pivot.</summary>
    Pivot,
    /// <summary>The bottom of the shape's bounding box.</summary>
    BoundingBox
  }

  public partial class Shape3D
  {
    public static readonly string OP_RANDOM_YAW = "Random yaw";
    public static readonly string OP_RANDOM_SCALE10 = "Random scale +/-10%";
    public static readonly string OP_RANDOM_SCALE30 = "Random scale +/-30%";

    static readonly Random s_random = new Random();

    /// <summary>How far the children still have to follow the last position change.</summary>
    [NonSerialized]
    Vector3F _childMove;

    /// <summary>
    /// After the position, orientation or scaling changed; the children follow a position change
    /// (they keep their place relative to this shape).
    /// </summary>
    public virtual void OnTransformationChanged()
    {
      Vector3F move = _childMove;
      _childMove = Vector3F.Zero;
      if (move.X == 0 && move.Y == 0 && move.Z == 0)
        return;
      foreach (ShapeBase child in ChildCollection)
      {
        Shape3D child3D = child as Shape3D;
        if (child3D != null)
          child3D.Position = child3D.Position + move;
      }
    }

    /// <summary>The world transformation is what the shape keeps; the space of a new parent needs nothing else.</summary>
    public virtual void RecomputeLocalSpaceTransformation()
    {
    }

    /// <summary>Scaling on all three axes; reads the X scaling.</summary>
    [Browsable(false)]
    public float UniformScaling
    {
      get { return Scaling.X; }
      set { Scaling = new Vector3F(value, value, value); }
    }

    /// <summary>The first angle of Orientation, in degrees.</summary>
    [Browsable(false)]
    public float Yaw
    {
      get { return Orientation.X; }
      set { Orientation = new Vector3F(value, Orientation.Y, Orientation.Z); }
    }

    /// <summary>The rotation of the Orientation angles.</summary>
    [Browsable(false)]
    public Matrix3F RotationMatrix
    {
      get
      {
        Matrix3F m = new Matrix3F();
        m.FromEuler(Orientation.X, Orientation.Y, Orientation.Z);
        return m;
      }
    }

    /// <summary>The rotation relative to the parent 3D shape; the world rotation without one.</summary>
    [Browsable(false)]
    public Matrix3F LocalSpaceRotation
    {
      get
      {
        Matrix3F own = RotationMatrix;
        Shape3D parent = Parent as Shape3D;
        if (parent == null)
          return own;
        Matrix3F p = parent.RotationMatrix;
        // transpose(parent) * own
        Matrix3F m = new Matrix3F();
        m.Set(p.M11 * own.M11 + p.M21 * own.M21 + p.M31 * own.M31, p.M11 * own.M12 + p.M21 * own.M22 + p.M31 * own.M32, p.M11 * own.M13 + p.M21 * own.M23 + p.M31 * own.M33,
              p.M12 * own.M11 + p.M22 * own.M21 + p.M32 * own.M31, p.M12 * own.M12 + p.M22 * own.M22 + p.M32 * own.M32, p.M12 * own.M13 + p.M22 * own.M23 + p.M32 * own.M33,
              p.M13 * own.M11 + p.M23 * own.M21 + p.M33 * own.M31, p.M13 * own.M12 + p.M23 * own.M22 + p.M33 * own.M32, p.M13 * own.M13 + p.M23 * own.M23 + p.M33 * own.M33);
        return m;
      }
    }

    /// <summary>The box in the shape's own space (before scaling); asks the engine instance. False if there is none.</summary>
    public virtual bool GetLocalBoundingBox(ref BoundingBox bbox)
    {
      return _engineInstance != null && _engineInstance.GetLocalBoundingBox(ref bbox);
    }

    /// <summary>The local box scaled, rotated and placed in the world; a point at the position without a local box.</summary>
    [Browsable(false)]
    public BoundingBox AbsoluteBoundingBox
    {
      get
      {
        BoundingBox local = new BoundingBox();
        BoundingBox result = new BoundingBox();
        if (!GetLocalBoundingBox(ref local) || !local.Valid)
        {
          result.AddPoint(Position);
          return result;
        }
        BoundingBox scaled = new BoundingBox();
        scaled.Set(local.X1 * Scaling.X, local.Y1 * Scaling.Y, local.Z1 * Scaling.Z, local.X2 * Scaling.X, local.Y2 * Scaling.Y, local.Z2 * Scaling.Z);
        result.AddOrientedBox(scaled, Position, RotationMatrix);
        return result;
      }
    }

    /// <summary>The shape's own drop to floor action; null lets the editor drop the shape as a whole.</summary>
    public virtual IAction GetCustomDropToFloorAction(DropToFloorMode mode, ShapeCollection colliderShapes)
    {
      return null;
    }

    public override ArrayList RelevantOperations
    {
      get { return new ArrayList { OP_RANDOM_YAW, OP_RANDOM_SCALE10, OP_RANDOM_SCALE30 }; }
    }

    public override void PerformRelevantOperation(string name, int iShapeIndex, int iShapeCount)
    {
      if (name == OP_RANDOM_YAW)
        EditorManager.Actions.Add(new RotateShapeAction(this, Orientation, new Vector3F((float)(s_random.NextDouble() * 360.0), Orientation.Y, Orientation.Z)));
      else if (name == OP_RANDOM_SCALE10 || name == OP_RANDOM_SCALE30)
      {
        float fPercentage = name == OP_RANDOM_SCALE10 ? 10f : 30f;
        EditorManager.Actions.Add(new ScaleShapeAction(this, Scaling, Scaling * (1.0f + (float)(s_random.NextDouble() - 0.5) * 0.02f * fPercentage)));
      }
    }
  }
}
