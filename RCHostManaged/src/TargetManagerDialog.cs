/*
 * Displays a TargetManager's targets in a list view and lets the user add, remove, import, export
 * and choose the default. Every change goes through the TargetManager first, then ReloadTargets
 * rebuilds the list view from it and UpdateMenuAndToolbar enables commands that need a selection
 * or a non-empty list. In SelectToConnect mode, activating a row closes the dialog with OK, after
 * which the caller reads SelectedTarget; ManageMode ignores activation, and Close returns Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RCHostManaged
{
  public partial class TargetManagerDialog : Form
  {
    #region Enumerations

    public enum TargetManagerMode
    {
      SelectToConnect,
      ManageMode
    }

    #endregion

    #region Constructor

    public TargetManagerDialog(TargetManager TargetManager)
    {
      InitializeComponent();

      _TargetManager = TargetManager;

      // The context menu and selection handler are attached here, not in InitializeComponent, so
      // both take effect before the first reload.
      listViewTargets.ContextMenuStrip = contextMenuStripTarget;
      listViewTargets.SelectedIndexChanged += new EventHandler(listViewTargets_SelectedIndexChanged);

      ReloadTargets();
      UpdateMenuAndToolbar();
    }

    #endregion

    private System.Windows.Forms.ListViewItem CreateListViewItemForTarget(Target Target)
    {
      // The leading empty string fills the image column; the Tag carries the Target back to
      // SelectedTarget.
      System.Windows.Forms.ListViewItem TargetItem = new System.Windows.Forms.ListViewItem(new string[] {
                      "",
                      Target.Hostname,
                      Target.Port.ToString(),
                      Target.Description});
      TargetItem.Tag = Target;

      return TargetItem;
    }

    private void ReloadTargets()
    {
      // Rebuilds every item, which clears the selection, so the later toolbar update disables the
      // selection-only commands.
      listViewTargets.SuspendLayout();

      listViewTargets.Items.Clear();
      foreach (Target Target in _TargetManager.Targets)
      {
        System.Windows.Forms.ListViewItem TargetItem = CreateListViewItemForTarget(Target);

        // Reading DefaultTarget may itself choose the first target as default when none is set.
        if (Target == _TargetManager.DefaultTarget)
        {
          TargetItem.Font = new System.Drawing.Font(TargetItem.Font, System.Drawing.FontStyle.Bold);
        }

        listViewTargets.Items.Add(TargetItem);
      }

      listViewTargets.ResumeLayout();

      UpdateMenuAndToolbar();
    }

    #region Event Handlers

    private void listViewTargets_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateMenuAndToolbar();
    }

    private void ImportTargetList()
    {
      // The replacement warning is shown only when there is something to lose.
      if (_TargetManager.TargetCount > 0)
      {
        if (System.Windows.Forms.MessageBox.Show("Importing a target list will replace your current targets! Continue?",
                                          "Continue?", System.Windows.Forms.MessageBoxButtons.YesNo,
                                          MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
        {
          return;
        }
      }

      System.Windows.Forms.DialogResult fileDialogResult = openFileDialog.ShowDialog();

      if (fileDialogResult == System.Windows.Forms.DialogResult.OK)
      {
        // The load result is ignored, and the imported list is written to the default file only on
        // the next add, remove or default change.
        _TargetManager.LoadTargetList(openFileDialog.FileName);
        ReloadTargets();

        UpdateMenuAndToolbar();
      }
    }

    private void importTargetListToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ImportTargetList();
    }

    private void toolStripButtonImportTargetList_Click(object sender, EventArgs e)
    {
      ImportTargetList();
    }

    private void listViewTargets_ItemActivate(object sender, EventArgs e)
    {
      if (_Mode == TargetManagerMode.SelectToConnect)
      {
        // Setting DialogResult on a modal form closes it with that result.
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
    }

    private void setAsDefaultTargetContextMenuItem_Click(object sender, EventArgs e)
    {
      _TargetManager.SetDefault(this.SelectedTarget);
      ReloadTargets();
    }

    private void removeTargetContextMenuItem_Click(object sender, EventArgs e)
    {
      _TargetManager.Remove(this.SelectedTarget);
      ReloadTargets();
    }

    private void toolStripButtonRemoveTarget_Click(object sender, EventArgs e)
    {
      _TargetManager.Remove(this.SelectedTarget);
      ReloadTargets();
    }

    private void removeTargetToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The forwarded handler ignores its arguments, so null is passed.
      toolStripButtonRemoveTarget_Click(null, null);
    }

    private void toolStripButtonAddTarget_Click(object sender, EventArgs e)
    {
      AddNewTarget();
    }

    private void addTargetToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AddNewTarget();
    }

    private void exportTargetListToolStripMenuItem_Click(object sender, EventArgs e)
    {
      toolStripButtonExportTargetList_Click(null, null);
    }

    private void closeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void toolStripButtonExportTargetList_Click(object sender, EventArgs e)
    {
      ExportTargetList();
    }

    private void ExportTargetList()
    {
      System.Windows.Forms.DialogResult saveDialogResult = saveFileDialog.ShowDialog();

      if (saveDialogResult == System.Windows.Forms.DialogResult.OK)
      {
        // The save result is ignored, so a failed export shows no message.
        _TargetManager.SaveTargetList(saveFileDialog.FileName);
      }
    }

    private void UpdateMenuAndToolbar()
    {
      bool bItemSelected = listViewTargets.SelectedItems.Count > 0;
      // Based on the list view's rows, which ReloadTargets keeps equal to the manager's targets.
      bool bHaveTargets = listViewTargets.Items.Count > 0;

      removeTargetContextMenuItem.Enabled = bItemSelected;
      setAsDefaultTargetContextMenuItem.Enabled = bItemSelected;

      toolStripButtonRemoveTarget.Enabled = bItemSelected;
      removeTargetToolStripMenuItem.Enabled = bItemSelected;

      exportTargetListToolStripMenuItem.Enabled = bHaveTargets;
      toolStripButtonExportTargetList.Enabled = bHaveTargets;
    }

    private void AddNewTarget()
    {
      TargetCreateDialog dlg = new TargetCreateDialog();

      DialogResult result = dlg.ShowDialog();
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        // The new target is added only if the creation dialog returns OK; the manager saves
        // immediately and makes it default if it is the first.
        _TargetManager.Add(new Target(dlg.Description, dlg.Hostname, dlg.Port));
        ReloadTargets();
      }
    }

    #endregion

    #region Public Properties

    public Target SelectedTarget
    {
      get
      {
        if (this.listViewTargets.SelectedIndices.Count > 0)
        {
          // MultiSelect is off, so the first selected index is the only one; returns null when
          // nothing is selected.
          return this.listViewTargets.Items[this.listViewTargets.SelectedIndices[0]].Tag as Target;
        }

        return null;
      }
    }

    /// <summary>
    /// Set before showing the dialog; it decides whether activating a row closes it.
    /// </summary>
    public TargetManagerMode Mode
    {
      get { return _Mode; }
      set { _Mode = value; }
    }

    #endregion

    #region Member Variables

    private TargetManager _TargetManager;
    private TargetManagerMode _Mode = TargetManagerMode.SelectToConnect;

    #endregion
  }
}
