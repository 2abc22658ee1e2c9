// Stand-in for the editor framework: a handle on an axis through its shape that the user drags to set a distance.
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework.View
{
  public class HotSpotDistance : HotSpotBase
  {
    float _startDistance;

    public HotSpotDistance(Shape3D owner, string bitmapFile, uint color, PickType pickType, float size)
      : base(owner, bitmapFile, color, pickType, size)
    {
    }

    /// <summary>The axis (world space) the handle moves on.</summary>
    public Vector3F Axis { get; set; }

    /// <summary>World units per unit of distance: the handle sits at CurrentDistance * DisplayScaling.</summary>
    public float DisplayScaling { get; set; } = 1.0f;

    /// <summary>The distance when the drag began; setting it also moves the handle there.</summary>
    public float StartDistance
    {
      get { return _startDistance; }
      set
      {
        _startDistance = value;
        CurrentDistance = value;
      }
    }

    /// <summary>The distance the user has dragged the handle to.</summary>
    public float CurrentDistance { get; set; }

    /// <summary>True once the handle was dragged away from its start distance.</summary>
    public bool HasChanged
    {
      get { return CurrentDistance != _startDistance; }
    }

    /// <summary>True between the begin and the end of a drag.</summary>
    public bool IsDragging { get; private set; }

    /// <summary>The owner may move the handle first; it then sits on the axis at the scaled distance.</summary>
    public override void EvaluatePosition()
    {
      base.EvaluatePosition();
      Position = Owner.Position + Axis * (CurrentDistance * DisplayScaling);
    }

    public override void OnDragBegin(VisionViewBase view)
    {
      IsDragging = true;
      base.OnDragBegin(view);
    }

    /// <summary>The handle follows the mouse along the axis in the view's ground plane (OrthographicScale units per pixel).</summary>
    public override void OnDrag(VisionViewBase view, float fDeltaX, float fDeltaY)
    {
      Vector3F delta = new Vector3F(fDeltaX * view.OrthographicScale, -fDeltaY * view.OrthographicScale, 0);
      CurrentDistance += Vector3F.DotProduct(delta, Axis) / DisplayScaling;
      base.OnDrag(view, fDeltaX, fDeltaY);
    }

    public override void OnDragEnd(VisionViewBase view)
    {
      base.OnDragEnd(view);
      IsDragging = false;
    }
  }
}
