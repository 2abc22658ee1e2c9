// Stand-in for the editor framework: a 3D hot spot's place (its position relative to the owner) and its drag in the stand-in's top view.
using CSharpFramework.Math;

namespace CSharpFramework.View
{
  public partial class HotSpot3D
  {
    /// <summary>False hides the handle.</summary>
    public bool Visible { get; set; } = true;

    /// <summary>True between the begin and the end of a drag.</summary>
    public bool IsDragging { get; private set; }

    /// <summary>The owner may move the handle first; it then sits at the owner's position plus CurrentPosition.</summary>
    public override void EvaluatePosition()
    {
      base.EvaluatePosition();
      Position = Owner.Position + CurrentPosition;
    }

    public override void OnDragBegin(VisionViewBase view)
    {
      IsDragging = true;
      base.OnDragBegin(view);
    }

    /// <summary>The handle follows the mouse in the view's ground plane (OrthographicScale units per pixel).</summary>
    public override void OnDrag(VisionViewBase view, float fDeltaX, float fDeltaY)
    {
      CurrentPosition = CurrentPosition + new Vector3F(fDeltaX * view.OrthographicScale, -fDeltaY * view.OrthographicScale, 0);
      base.OnDrag(view, fDeltaX, fDeltaY);
    }

    public override void OnDragEnd(VisionViewBase view)
    {
      base.OnDragEnd(view);
      IsDragging = false;
    }
  }
}
