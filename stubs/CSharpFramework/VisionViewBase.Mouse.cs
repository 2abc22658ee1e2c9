// Stand-in for the editor framework: the view's mouse on its hot spots (press over one drags it, release ends the drag) and its screen mapping.
using System.Windows.Forms;
using CSharpFramework.Contexts;
using CSharpFramework.Math;
using CSharpFramework.View;

namespace CSharpFramework
{
  public partial class VisionViewBase
  {
    HotSpotBase _draggedHotSpot;

    /// <summary>
    /// The point in view pixels (the renderer is not rebuilt: the stand-in looks down on the XY
    /// plane, the camera position in the view's centre, OrthographicScale units per pixel).
    /// </summary>
    public Vector2F Project2D(Vector3F pos)
    {
      return new Vector2F(Width * 0.5f + (pos.X - CameraPosition.X) / OrthographicScale,
        Height * 0.5f - (pos.Y - CameraPosition.Y) / OrthographicScale);
    }

    /// <summary>The last hot spot under the mouse; null if none.</summary>
    HotSpotBase HotSpotAt(int x, int y)
    {
      HotSpotBase hit = null;
      foreach (HotSpotBase hotSpot in HotSpots)
      {
        hotSpot.EvaluatePosition();
        if (hotSpot.IsMouseOver(x, y))
          hit = hotSpot;
      }
      return hit;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      CurrentContext.MouseX = e.X;
      CurrentContext.MouseY = e.Y;
      _draggedHotSpot = e.Button == MouseButtons.Left ? HotSpotAt(e.X, e.Y) : null;
      if (_draggedHotSpot != null)
        _draggedHotSpot.OnDragBegin(this);
      else
        CurrentContext.OnMouseDown(e, ContextKeyModifier(), e.X, e.Y);
    }

    KeyModifier _keyModifier;

    /// <summary>The modifier keys held now; the context hears when they changed.</summary>
    KeyModifier ContextKeyModifier()
    {
      Keys keys = ModifierKeys;
      KeyModifier mod = ((keys & Keys.Shift) != 0 ? KeyModifier.Shift : KeyModifier.None)
        | ((keys & Keys.Control) != 0 ? KeyModifier.Ctrl : KeyModifier.None)
        | ((keys & Keys.Alt) != 0 ? KeyModifier.Alt : KeyModifier.None);
      if (mod != _keyModifier)
      {
        KeyModifier old = _keyModifier;
        _keyModifier = mod;
        CurrentContext.OnKeyModifierChanged(old, mod);
      }
      return mod;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      int iOldX = CurrentContext.MouseX, iOldY = CurrentContext.MouseY;
      float fDeltaX = e.X - iOldX;
      float fDeltaY = e.Y - iOldY;
      CurrentContext.MouseX = e.X;
      CurrentContext.MouseY = e.Y;
      if (_draggedHotSpot != null)
      {
        _draggedHotSpot.OnDrag(this, fDeltaX, fDeltaY);
        return;
      }
      if (CurrentContext.OnMouseMove(e, ContextKeyModifier(), iOldX, iOldY))
        return;
      HotSpotBase hotSpot = HotSpotAt(e.X, e.Y);
      Cursor = hotSpot != null ? hotSpot.MouseOverCursor : Cursors.Default;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      CurrentContext.MouseX = e.X;
      CurrentContext.MouseY = e.Y;
      HotSpotBase hotSpot = _draggedHotSpot;
      _draggedHotSpot = null;
      if (hotSpot != null)
        hotSpot.OnDragEnd(this);
      else
        CurrentContext.OnMouseUp(e, ContextKeyModifier(), e.X, e.Y);
      Invalidate();
    }
  }
}
