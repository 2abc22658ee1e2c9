// Stand-in for the editor framework: a hot spot's place, its picking under the mouse and its drag (the owner hears each step).
using System.Windows.Forms;
using CSharpFramework.Math;

namespace CSharpFramework.View
{
  public abstract partial class HotSpotBase
  {
    /// <summary>Where the handle sits in the world.</summary>
    public Vector3F Position { get; set; }

    public virtual void EvaluatePosition()
    {
      Owner.OnHotSpotEvaluatePosition(this);
    }

    public virtual Cursor MouseOverCursor
    {
      get { return Cursors.Default; }
    }

    /// <summary>True if the mouse (view pixels) is within Size pixels of the handle's place in the active view.</summary>
    public virtual bool IsMouseOver(float fMouseX, float fMouseY)
    {
      VisionViewBase view = EditorManager.ActiveView;
      if (view == null)
        return false;
      Vector2F p = view.Project2D(Position);
      float dx = fMouseX - p.X;
      float dy = fMouseY - p.Y;
      return dx * dx + dy * dy <= Size * Size;
    }

    public virtual void OnDragBegin(VisionViewBase view)
    {
      Owner.OnHotSpotDragBegin(this, view);
    }

    public virtual void OnDrag(VisionViewBase view, float fDeltaX, float fDeltaY)
    {
      Owner.OnHotSpotDrag(this, view, fDeltaX, fDeltaY);
    }

    public virtual void OnDragEnd(VisionViewBase view)
    {
      Owner.OnHotSpotDragEnd(this, view);
    }
  }
}
