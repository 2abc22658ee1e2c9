// Stand-in for the editor framework: the modifier keys held while the mouse works in a view.
namespace CSharpFramework.Contexts
{
  [System.Flags]
  public enum KeyModifier
  {
    None = 0,
    Shift = 1,
    Ctrl = 2,
    Alt = 4
  }
}
