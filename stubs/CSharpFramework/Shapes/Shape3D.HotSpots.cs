// Stand-in for the editor framework: what a shape hears from its hot spots (dragged, released, about to be picked).
using CSharpFramework.View;

namespace CSharpFramework.Shapes
{
  public partial class Shape3D
  {
    public virtual void OnHotSpotDragBegin(HotSpotBase hotSpot, VisionViewBase view)
    {
    }

    public virtual void OnHotSpotDrag(HotSpotBase hotSpot, VisionViewBase view, float fDeltaX, float fDeltaY)
    {
    }

    public virtual void OnHotSpotDragEnd(HotSpotBase hotSpot, VisionViewBase view)
    {
    }

    /// <summary>Called before the hot spot is picked, so the shape can still move it.</summary>
    public virtual void OnHotSpotEvaluatePosition(HotSpotBase hotSpot)
    {
    }
  }
}
