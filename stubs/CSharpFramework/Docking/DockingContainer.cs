// Stand-in for the editor framework: the docking area that the plug-ins' panels dock into (plain WinForms: one tab per panel).
using System.Windows.Forms;

namespace CSharpFramework.Docking
{
  public class DockingContainer : TabControl
  {
  }
}
