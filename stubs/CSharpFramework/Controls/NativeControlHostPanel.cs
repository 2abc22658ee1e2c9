// Stand-in for the editor framework: the panel whose window handle a native widget is placed into (plain WinForms).
using System.Windows.Forms;

namespace CSharpFramework.Controls
{
  public class NativeControlHostPanel : Panel
  {
  }
}
