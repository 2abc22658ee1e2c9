// Stand-in for the editor framework: a handle the user drags to a 3D position.
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework.View
{
  public partial class HotSpot3D : HotSpotBase
  {
    Vector3F _startPosition;

    public HotSpot3D(Shape3D owner, float size)
      : base(owner, null, VisionColors.White, PickType.Circle, size)
    {
    }

    /// <summary>The position when the drag began; setting it also moves the handle there.</summary>
    public Vector3F StartPosition
    {
      get { return _startPosition; }
      set
      {
        _startPosition = value;
        CurrentPosition = value;
      }
    }

    /// <summary>Where the user has dragged the handle.</summary>
    public Vector3F CurrentPosition { get; set; }
  }
}
