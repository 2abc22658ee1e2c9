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

    /// <summary>A panel of the given docking container.</summary>
    public DockableForm(DockingContainer container) : this()
    {
      DockingContainer = container;
    }

    public DockingContainer DockingContainer { get; private set; }

    /// <summary>The text of the panel's tab.</summary>
    public string TabText { get; set; }

    /// <summary>Where the panel would like to be shown.</summary>
    public WeifenLuo.WinFormsUI.DockState ShowHint { get; set; }

    /// <summary>Shows the form as a tab of its docking container and brings that tab to the front.</summary>
    public void ShowDockable()
    {
      TabPage page = Parent as TabPage;
      if (page == null)
      {
        page = new TabPage(TabText ?? Text);
        FormBorderStyle = FormBorderStyle.None;
        ShowDocked(page);
        DockingContainer.TabPages.Add(page);
      }
      Show();
      DockingContainer.SelectedTab = page;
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
