// Stand-in for the editor framework: a panel window that docks into the editor's docking area (plain WinForms).
using System.Windows.Forms;

namespace CSharpFramework.Docking
{
  public class DockableForm : Form
  {
    public DockableForm()
    {
      TopLevel = false;
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
    }

    /// <summary>Shows the form inside the docking area.</summary>
    public void ShowDocked(Control dockingArea)
    {
      Dock = DockStyle.Fill;
      dockingArea.Controls.Add(this);
      Show();
    }
  }
}
