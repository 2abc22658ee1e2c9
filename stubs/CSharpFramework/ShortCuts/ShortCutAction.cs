// Stand-in for the editor framework: a keyboard shortcut of the editor.
using System.Windows.Forms;

namespace CSharpFramework.ShortCuts
{
  public class ShortCutAction
  {
    public ShortCutAction(Keys keyCode)
    {
      KeyCode = keyCode;
    }

    public Keys KeyCode { get; private set; }
  }
}
