// Stand-in for the editor framework: the docking area that the plug-ins' panels dock into (plain WinForms: panels shown side by side).
using System.Windows.Forms;

namespace CSharpFramework.Docking
{
  public class DockingContainer : Panel
  {
  }
}
