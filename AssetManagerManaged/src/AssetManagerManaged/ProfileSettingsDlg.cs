/*
 * Embeds a native profile settings dialog in a panel that sits between a caption bar and an Ok
 * button. The native dialog is tied to the panel's window handle, not the form's. Init receives
 * the panel handle when it is created, Panel_Resize forwards the panel's client size, and DeInit
 * destroys the native window container when that handle goes away or the form is disposed. The
 * modifiable flag is only stored and exposed through Modifiable here.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Dialogs;
using CSharpFramework.Docking;
using CSharpFramework.Controls;
using CSharpFramework.View;
using CSharpFramework.TypeConverters;
using ManagedFramework;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace AssetManagerManaged
{
  using System;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using CSharpFramework;
  using CSharpFramework.Controls;
using CSharpFramework.Dialogs;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

  /// <summary>
  /// Summary description for ProfileSettingsDlg.
  /// </summary>
  public partial class ProfileSettingsDlg : System.Windows.Forms.Form
  {
    unsafe private hkvProfileSettingsDlg* m_pProfileSettingsDlg = null;
    private bool m_bModifiable;

    public unsafe ProfileSettingsDlg([MarshalAs(UnmanagedType.U1)] bool modifiable)
    {
      InitializeComponent();
      m_bModifiable = modifiable;
      m_pProfileSettingsDlg = null;

      this.Name = "Asset Profile Manager";
      this.Text = "Asset Profile Manager";

      this.ShowInTaskbar = false;
      this.MinimizeBox = false;
      this.MaximizeBox = false;

      // hook up event handlers
      this.QtPanel.Resize += new System.EventHandler(this.Panel_Resize);
      // The events are attached to QtPanel rather than the form, so the native dialog gets only
      // the area left after the caption bar and button row are docked.
      this.QtPanel.HandleCreated += new System.EventHandler(this.Panel_HandleCreated);
      this.QtPanel.HandleDestroyed += new System.EventHandler(this.Panel_HandleDestroyed);
    }

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          if (components != null)
          {
            components.Dispose();
          }
          // unhook event handlers
          this.QtPanel.Resize -= new System.EventHandler(this.Panel_Resize);
          this.QtPanel.HandleCreated -= new System.EventHandler(this.Panel_HandleCreated);
          this.QtPanel.HandleDestroyed -= new System.EventHandler(this.Panel_HandleDestroyed);
          // The handlers are removed first, so the handle destruction inside base.Dispose does not
          // call DeInit again; a repeated call would return at once anyway, because the pointer is
          // then null.
          DeInit();
        }
        finally
        {
          // this should always execute.
          base.Dispose(disposing);
        }
      }
      else
      {
        // call to super class and return after.
        base.Dispose(disposing);
      }
    }

    public bool Modifiable
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get{ return m_bModifiable; }
      [param: MarshalAs(UnmanagedType.U1)]
      set{ m_bModifiable = value; }
    }

    unsafe private void DeInit()
    {
      if (m_pProfileSettingsDlg != null)
      {
        Module1.DestroyWindowContainer((hkvQtWindowContainer*)m_pProfileSettingsDlg);
        // Destroying the container deletes the dialog with it.
        m_pProfileSettingsDlg = null;
        // this is just a fail safe!
        if (m_pProfileSettingsDlg != null)
        {
          Module1.DeleteProfileSettingsDlg(m_pProfileSettingsDlg, 1u);
        }

        // With the pointer left null, later Panel_Resize and DeInit calls skip the destroyed
        // container.
        m_pProfileSettingsDlg = null;
      }
    }

    unsafe private void Panel_Resize(object sender, System.EventArgs e)
    {
      if (m_pProfileSettingsDlg != null)
      {
        Module1.SetWindowSize((hkvQtWindowContainer*)m_pProfileSettingsDlg, this.QtPanel.ClientSize.Width, this.QtPanel.ClientSize.Height);
      }
    }

    private void Panel_HandleCreated(object sender, System.EventArgs e)
    {
      IntPtr hWndHost = this.QtPanel.Handle;
      this.Init(hWndHost);
    }

    private void Panel_HandleDestroyed(object sender, System.EventArgs e)
    {
      DeInit();
    }

    /// <summary>
    /// QtPanel is added first because WinForms docks controls in reverse order of addition. The
    /// caption bar takes the top 50 pixels and the button row the bottom 27, so QtPanel fills the
    /// remaining 573 of the 650-pixel client height.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager("ProfileSettingsDlg", System.Reflection.Assembly.GetExecutingAssembly());
      this.dialogCaptionBarProfileSettings = new CSharpFramework.Controls.DialogCaptionBar();
      this.QtPanel = new CSharpFramework.Controls.NativeControlHostPanel();
      this.tableLayoutButtons = new System.Windows.Forms.TableLayoutPanel();
      this.buttonOk = new System.Windows.Forms.Button();
      this.tableLayoutButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // dialogCaptionBarProfileSettings
      // 
      this.dialogCaptionBarProfileSettings.BackColor = System.Drawing.SystemColors.Window;
      this.dialogCaptionBarProfileSettings.Caption = "Asset Profile Manager";
      this.dialogCaptionBarProfileSettings.CompactView = false;
      this.dialogCaptionBarProfileSettings.Description = resources.GetString("dialogCaptionBarProfileSettings.Description");
      this.dialogCaptionBarProfileSettings.Dock = System.Windows.Forms.DockStyle.Top;
      this.dialogCaptionBarProfileSettings.HelpContext = "dialogs";
      this.dialogCaptionBarProfileSettings.HelpKey = "Asset Profile Manager";
      this.dialogCaptionBarProfileSettings.HelpManual = "";
      this.dialogCaptionBarProfileSettings.Image = ((System.Drawing.Image)(resources.GetObject("dialogCaptionBarProfileSettings.Image")));
      this.dialogCaptionBarProfileSettings.Location = new System.Drawing.Point(0, 0);
      this.dialogCaptionBarProfileSettings.Name = "dialogCaptionBarProfileSettings";
      this.dialogCaptionBarProfileSettings.SetFontColor = System.Drawing.SystemColors.ControlText;
      this.dialogCaptionBarProfileSettings.ShowBorder = false;
      this.dialogCaptionBarProfileSettings.ShowBottomLine = true;
      this.dialogCaptionBarProfileSettings.ShowCaptionText = true;
      this.dialogCaptionBarProfileSettings.ShowImage = true;
      this.dialogCaptionBarProfileSettings.Size = new System.Drawing.Size(850, 50);
      this.dialogCaptionBarProfileSettings.TabIndex = 1;
      // 
      // QtPanel
      // 
      this.QtPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.QtPanel.Location = new System.Drawing.Point(0, 50);
      this.QtPanel.Name = "QtPanel";
      this.QtPanel.Size = new System.Drawing.Size(850, 573);
      this.QtPanel.TabIndex = 2;
      // 
      // tableLayoutButtons
      // 
      this.tableLayoutButtons.ColumnCount = 2;
      this.tableLayoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutButtons.Controls.Add(this.buttonOk, 1, 0);
      this.tableLayoutButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.tableLayoutButtons.Location = new System.Drawing.Point(0, 623);
      this.tableLayoutButtons.Name = "tableLayoutButtons";
      this.tableLayoutButtons.RowCount = 1;
      this.tableLayoutButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutButtons.Size = new System.Drawing.Size(850, 27);
      this.tableLayoutButtons.TabIndex = 3;
      // 
      // buttonOk
      // 
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Dock = System.Windows.Forms.DockStyle.Right;
      this.buttonOk.Location = new System.Drawing.Point(772, 3);
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Size = new System.Drawing.Size(75, 21);
      this.buttonOk.TabIndex = 4;
      this.buttonOk.Text = "Ok";
      this.buttonOk.UseVisualStyleBackColor = true;
      // 
      // ProfileSettingsDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(850, 650);
      this.Controls.Add(this.QtPanel);
      this.Controls.Add(this.tableLayoutButtons);
      this.Controls.Add(this.dialogCaptionBarProfileSettings);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ProfileSettingsDlg";
      this.Text = "ProfileSettingsDlg";
      this.tableLayoutButtons.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private CSharpFramework.Controls.DialogCaptionBar dialogCaptionBarProfileSettings;
    private CSharpFramework.Controls.NativeControlHostPanel QtPanel;
    private System.Windows.Forms.TableLayoutPanel tableLayoutButtons;
    /// <summary>
    /// With DialogResult set to OK, this button closes the form with that result when the form is
    /// shown through ShowDialog.
    /// </summary>
    private System.Windows.Forms.Button buttonOk;
    private System.ComponentModel.Container components;
  }
}
