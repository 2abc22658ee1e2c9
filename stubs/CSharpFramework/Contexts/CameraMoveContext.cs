// Stand-in for the editor framework: the view's default mouse context: dragging moves the camera, a click (press and release without a drag) is handed to OnMouseClick.
using System.Windows.Forms;
using CSharpFramework.Math;

namespace CSharpFramework.Contexts
{
  public class CameraMoveContext : IMouseContext
  {
    bool _bDragged;

    /// <summary>True if a click selects the shape under the mouse.</summary>
    public bool AllowShapeSelection { get; set; } = true;

    public override bool OnMouseDown(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      _bDragged = false;
      return false;
    }

    /// <summary>A drag with the right button moves the camera in the view's ground plane.</summary>
    public override bool OnMouseMove(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      if (e.Button == MouseButtons.None || View == null)
        return false;
      _bDragged = true;
      if (e.Button == MouseButtons.Right)
      {
        Vector3F pos = View.CameraPosition;
        View.CameraPosition = new Vector3F(pos.X - (e.X - iOldX) * View.OrthographicScale, pos.Y + (e.Y - iOldY) * View.OrthographicScale, pos.Z);
        View.UpdateView(false);
      }
      return true;
    }

    public override bool OnMouseUp(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      if (_bDragged || e.Button != MouseButtons.Left)
        return false;
      return OnMouseClick();
    }

    /// <summary>A left click at MouseX, MouseY; true if it picked something (the stand-in's renderer picks no shapes).</summary>
    public virtual bool OnMouseClick()
    {
      return false;
    }
  }
}
