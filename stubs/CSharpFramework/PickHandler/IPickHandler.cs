// Stand-in for the editor framework: what a click into the view does while a plug-in picks there.
namespace CSharpFramework.PickHandler
{
  public abstract class IPickHandler
  {
    /// <summary>Called for a click at the view position.</summary>
    public abstract void OnPick(VisionViewBase view, int x, int y);
  }
}
