// Stand-in for the editor framework: the mouse context's activation in a view and its input handlers (true: handled).
using System.Windows.Forms;

namespace CSharpFramework.Contexts
{
  public partial class IMouseContext
  {
    /// <summary>The view the context is active in; null while inactive.</summary>
    public VisionViewBase View { get; private set; }

    public virtual void OnActivate(VisionViewBase currentView)
    {
      View = currentView;
    }

    public virtual void OnDeactivate()
    {
      View = null;
    }

    public virtual void OnKeyModifierChanged(KeyModifier eOldMod, KeyModifier eNewMod)
    {
    }

    public virtual bool OnMouseDown(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      return false;
    }

    public virtual bool OnMouseUp(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      return false;
    }

    public virtual bool OnMouseMove(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      return false;
    }

    public virtual bool OnMouseWheel(MouseEventArgs e, KeyModifier eKeyMod, int iOldX, int iOldY)
    {
      return false;
    }
  }
}
