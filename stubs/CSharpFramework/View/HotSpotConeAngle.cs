// Stand-in for the editor framework: a handle at a distance from its shape that the user drags to open or close a cone angle (degrees).
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework.View
{
  public class HotSpotConeAngle : HotSpotBase
  {
    float _startAngle;

    public HotSpotConeAngle(Shape3D owner, string bitmapFile, uint color, PickType pickType, float size)
      : base(owner, bitmapFile, color, pickType, size)
    {
    }

    /// <summary>How far from the shape the handle sits.</summary>
    public float Distance { get; set; }

    /// <summary>The rotation of the cone relative to the shape.</summary>
    public Matrix3F Rotation { get; set; }

    /// <summary>The angle when the drag began; setting it also moves the handle there.</summary>
    public float StartAngle
    {
      get { return _startAngle; }
      set
      {
        _startAngle = value;
        CurrentAngle = value;
      }
    }

    /// <summary>The angle the user has dragged the handle to.</summary>
    public float CurrentAngle { get; set; }

    /// <summary>True once the handle was dragged away from its start angle.</summary>
    public bool HasChanged
    {
      get { return CurrentAngle != _startAngle; }
    }
  }
}
