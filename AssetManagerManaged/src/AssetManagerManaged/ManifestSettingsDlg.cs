/*
 * Form that shows a caption bar across the top and embeds a native manifest settings dialog in
 * QtPanel, which fills the remaining area. The constructor builds the controls, overrides the
 * designer's name and title, hides the taskbar entry and the minimize and maximize boxes, and
 * wires QtPanel's handle and resize events. Handle creation passes QtPanel's handle to Init, and
 * handle destruction calls DeInit. Resizes forward QtPanel's client size while
 * m_pManifestSettingsDlg is non-null.
 */
namespace AssetManagerManaged
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    public unsafe partial class ManifestSettingsDlg : System.Windows.Forms.Form
    {
#region Private Data

        /// <summary>
        /// Panel_Resize forwards sizes only while this pointer is non-null.
        /// </summary>
        public allatorManifestSettingsDlg* m_pManifestSettingsDlg = null;
        private ManifestSettingsDlgCallbackHandler* m_pCallbackHandler = null;
        private CSharpFramework.Controls.DialogCaptionBar dialogCaptionBarManifestSettings;
        private CSharpFramework.Controls.NativeControlHostPanel QtPanel;
        private System.ComponentModel.Container components;

#endregion
        
        public ManifestSettingsDlg()
        {
            try
            {
                InitializeComponent();

                // Replaces the Name and Text values that InitializeComponent set.
                this.Name = "Manifest Settings";
                this.Text = "Manifest Settings";
                ShowInTaskbar = false;
                MinimizeBox = false;
                MaximizeBox = false;

                QtPanel.Resize += new EventHandler(this.Panel_Resize);
                QtPanel.HandleCreated += new EventHandler(this.Panel_HandleCreated);
                QtPanel.HandleDestroyed += new EventHandler(this.Panel_HandleDestroyed);
            }
            catch
            {
                // Releases the base form's resources if construction fails, then rethrows.
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    { // destructors
                        if( components != null )
                        {
                            IDisposable disposable = (IDisposable) components;
                            if (disposable != null) disposable.Dispose();
                        }
                    }
                    {
                        // de-register Qt callback handler

                        QtPanel.Resize -= new EventHandler(this.Panel_Resize);
                        // The handlers are removed before base disposal destroys QtPanel's handle,
                        // so Panel_HandleDestroyed does not also call DeInit.
                        QtPanel.HandleCreated -= new EventHandler(this.Panel_HandleCreated);
                        QtPanel.HandleDestroyed -= new EventHandler(this.Panel_HandleDestroyed);

                        DeInit();
                    }
                }
                finally
                {
                    // Runs even if component disposal or DeInit throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Native Callbacks

        private unsafe void Panel_Resize(Object sender, EventArgs e)
        {
            // QtPanel sits below the 50-pixel caption bar, so the native dialog receives QtPanel's
            // client size, 950 by 650 in the designer layout, not the form's 950 by 700.
            if (m_pManifestSettingsDlg != null)
                Module1.allatorQtWindowContainer_resizeEvent(
                    (allatorQtWindowContainer*)m_pManifestSettingsDlg,
                    this.QtPanel.ClientSize.Width,
                    this.QtPanel.ClientSize.Height
                    );
        }

        private void Panel_HandleCreated(Object sender, EventArgs e)
        {
            // Init is given QtPanel's handle, not the form's, which keeps the caption bar outside
            // the native area.
            System.IntPtr winID = this.QtPanel.Handle;
            Init(winID);
        }

        private void Panel_HandleDestroyed(Object sender, EventArgs e)
        {
            DeInit();
        }

        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = null;
            resources = new System.Resources.ResourceManager("ManifestSettingsDlg", System.Reflection.Assembly.GetExecutingAssembly());
            this.dialogCaptionBarManifestSettings = new CSharpFramework.Controls.DialogCaptionBar();
            this.QtPanel = new CSharpFramework.Controls.NativeControlHostPanel();
            this.SuspendLayout();
            // 
            // dialogCaptionBarManifestSettings
            // 
            this.dialogCaptionBarManifestSettings.BackColor = System.Drawing.SystemColors.Window;
            this.dialogCaptionBarManifestSettings.Caption = "Manifest Settings";
            this.dialogCaptionBarManifestSettings.CompactView = false;
            this.dialogCaptionBarManifestSettings.Description = "This dialog allows you to manage the engine plugins and asset libraries that are b" +
    "eing loaded with the project. These settings are stored in the vForgeManifest.tx" +
    "t in the project\'s root directory.";
            this.dialogCaptionBarManifestSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.dialogCaptionBarManifestSettings.HelpContext = "dialogs";
            this.dialogCaptionBarManifestSettings.HelpKey = "Manifest Settings";
            this.dialogCaptionBarManifestSettings.HelpManual = "";
            this.dialogCaptionBarManifestSettings.Image = ((System.Drawing.Image)(resources.GetObject("dialogCaptionBarManifestSettings.Image")));
            this.dialogCaptionBarManifestSettings.Location = new System.Drawing.Point(0, 0);
            this.dialogCaptionBarManifestSettings.Name = "dialogCaptionBarManifestSettings";
            this.dialogCaptionBarManifestSettings.SetFontColor = System.Drawing.SystemColors.ControlText;
            this.dialogCaptionBarManifestSettings.ShowBorder = false;
            this.dialogCaptionBarManifestSettings.ShowBottomLine = true;
            this.dialogCaptionBarManifestSettings.ShowCaptionText = true;
            this.dialogCaptionBarManifestSettings.ShowImage = true;
            this.dialogCaptionBarManifestSettings.Size = new System.Drawing.Size(950, 50);
            this.dialogCaptionBarManifestSettings.TabIndex = 1;
            // 
            // QtPanel
            // 
            this.QtPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QtPanel.Location = new System.Drawing.Point(0, 50);
            this.QtPanel.Name = "QtPanel";
            this.QtPanel.Size = new System.Drawing.Size(950, 650);
            this.QtPanel.TabIndex = 10;
            // 
            // ManifestSettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(950, 700);
            this.Controls.Add(this.QtPanel);
            this.Controls.Add(this.dialogCaptionBarManifestSettings);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ManifestSettingsDlg";
            this.Text = "ManifestSettingsDlg";
            this.ResumeLayout(false);
        }
    }
}
