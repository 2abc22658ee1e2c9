// Stand-in for the editor framework: the mouse context that handles a view's input.
namespace CSharpFramework.Contexts
{
  public partial class IMouseContext
  {
    /// <summary>True while the mouse drags a shape or the gizmo.</summary>
    public static bool DraggingInProgress { get; set; }

    /// <summary>The mouse position in the view, in pixels.</summary>
    public int MouseX { get; set; }

    public int MouseY { get; set; }

    /// <summary>True if the context needs the view rendered again (e.g. while it animates).</summary>
    public virtual bool WantsViewUpdate()
    {
      return false;
    }
  }
}
