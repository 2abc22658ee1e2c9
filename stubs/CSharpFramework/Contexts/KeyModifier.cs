// Stand-in for the editor framework: the modifier keys held while the mouse works in a view.
namespace CSharpFramework.Contexts
{
  public enum KeyModifier
  {
    None
  }
}
