// Stand-in for the editor framework: picking in the view.
using System.Windows.Forms;
using CSharpFramework.PickHandler;
using CSharpFramework.Scene;

namespace CSharpFramework
{
  public partial class IEngineManager
  {
    /// <summary>The material of the surface at the view position; the stand-in renderer has no surfaces, so null.</summary>
    public virtual Material PickMaterial(int x, int y)
    {
      return null;
    }
  }

  public partial class VisionViewBase
  {
    /// <summary>Gets the next click into the view; it is used once.</summary>
    public IPickHandler PickHandler { get; set; }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      IPickHandler handler = PickHandler;
      PickHandler = null;
      if (handler != null)
        handler.OnPick(this, e.X, e.Y);
    }
  }
}
