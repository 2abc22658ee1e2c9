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

    /// <summary>
    /// Docks the form into its docking container, where the panels shown so far stay visible: the
    /// first panel fills it, a bottom hint docks at the bottom, any other panel at the right.
    /// </summary>
    public void ShowDockable()
    {
      if (Parent != DockingContainer)
      {
        FormBorderStyle = FormBorderStyle.None;
        Dock = DockStyle.Fill;
        foreach (Control panel in DockingContainer.Controls)
          if (panel.Dock == DockStyle.Fill)
            Dock = DockStyle.Right;
        if (ShowHint == WeifenLuo.WinFormsUI.DockState.DockBottom || ShowHint == WeifenLuo.WinFormsUI.DockState.DockBottomAutoHide)
          Dock = DockStyle.Bottom;
        if (Dock == DockStyle.Bottom)
          Height = 120;
        if (Dock == DockStyle.Right)
          Width = 250;
        DockingContainer.Controls.Add(this);
      }
      Show();
    }
  }
}
