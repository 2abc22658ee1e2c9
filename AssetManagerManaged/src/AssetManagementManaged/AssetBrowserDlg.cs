/*
 * Hosts a native asset browser inside a WinForms dialog and stores the selection options that
 * callers set on it. The browser is tied to QtPanel's window. When the panel's handle is created,
 * that handle is passed to Init, and when the handle is destroyed, DeInit runs. Each panel resize
 * forwards the new client size to the native window while m_pAssetBrowser is non-null. Callers set
 * Caption and the other properties first, then call ShowDialog, which copies Caption into the
 * title bar before the modal loop starts. Dispose unhooks the three panel handlers and calls
 * DeInit before the base form is disposed.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using ManagedFramework;
    using CSharpFramework.AssetManagement;
    using CSharpFramework.Controls;
    using CSharpFramework.Dialogs;

    public unsafe partial class AssetBrowserDlg : Form, IOpenAssetDlg
    {
#region Private Data
        /// <summary>
        /// Native browser pointer; Panel_Resize forwards sizes only while this is non-null.
        /// </summary>
        public allatorAssetBrowserDlg* m_pAssetBrowser = null;
        private AssetBrowserDlgCallbackHandler* m_pCallbackHandler = null;
        private string m_caption;
        private string m_description;
        /// <summary>
        /// Holds the shallow copy made by the Filter setter, so later edits to the caller's array
        /// do not reach the dialog.
        /// </summary>
        private string[] m_filter;         
        private bool m_multiSelection;
        private bool m_allowExternalFiles;

        private string m_selectedAsset;
        private string[] m_selectedAssets;

        private CSharpFramework.Controls.NativeControlHostPanel QtPanel;
        private System.ComponentModel.Container components;

#endregion
        
        public AssetBrowserDlg()
        {
            try
            {
                InitializeComponent();
                m_pAssetBrowser = null;
                // Single selection is the default until the MultiSelection setter changes it.
                m_multiSelection = false;

                // register callbacks
                QtPanel.Resize += new EventHandler(Panel_Resize);
                // These two handlers tie the native browser's lifetime to QtPanel's window handle,
                // so a recreated handle gets a fresh Init call.
                QtPanel.HandleCreated += new EventHandler(Panel_HandleCreated);
                QtPanel.HandleDestroyed += new EventHandler(Panel_HandleDestroyed);
            }
            catch
            {
                // Releases what the base form already allocated if InitializeComponent or the
                // handler wiring throws, then rethrows the original exception.
                base.Dispose(true);
                throw;
            }
        }

        public virtual string Caption
        {
            get
            {
                return m_caption;
            }
            set
            {
                // value must be non-null because Clone is called on it; the same precondition
                // holds for every cloning setter in this class.
                m_caption = (string)value.Clone();
            }
        }

        public virtual string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = (string)value.Clone();
            }
        }

        public virtual bool AllowExternalFiles
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return m_allowExternalFiles;
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                m_allowExternalFiles = value;
            }
        }

        public virtual string[] Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                m_filter = (string[])(value.Clone());
            }
        }

        public virtual bool MultiSelection
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return m_multiSelection;
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                m_multiSelection = value;
            }
        }

        public virtual string SelectedAsset
        {
            get
            {
                return m_selectedAsset;
            }
            set
            {
                m_selectedAsset = (string)value.Clone();
            }
        }

        public virtual string[] SelectedAssets
        {
            get
            {
                return m_selectedAssets;
            }
            set
            {
                m_selectedAssets = (string[])(value.Clone());
            }
        }


        /// <summary>
        /// Applies the stored caption to the title bar, then runs the modal loop; both ShowDialog
        /// overloads declared here route through this method.
        /// </summary>
        public System.Windows.Forms.DialogResult _ShowDialog(IWin32Window owner)
        {
            Text = m_caption;

            DialogResult result = base.ShowDialog(owner);

            return result;
        }

        public virtual DialogResult ShowDialog(IWin32Window owner)
        {
            DialogResult res = _ShowDialog(owner);
            return res;
        }

        public virtual DialogResult ShowDialog()
        {
            // Passes null as the owner window.
            DialogResult res = _ShowDialog(null);
            return res;
        }

    #region Clean-up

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
                        // de-register callbacks
                        QtPanel.Resize -= new EventHandler(this.Panel_Resize);
                        // The handlers are removed before base.Dispose destroys the window
                        // handles, so Panel_HandleDestroyed does not also run during disposal.
                        QtPanel.HandleCreated -= new EventHandler(this.Panel_HandleCreated);
                        QtPanel.HandleDestroyed -= new EventHandler(this.Panel_HandleDestroyed);

                        DeInit();
                    }
                }
                finally
                {
                    // Runs even if component disposal or DeInit throws, so the form's own
                    // resources are still released.
                    base.Dispose(true);
                }
            }
            else
            {
                // Finalizer path: no managed objects are touched, and only the base cleanup runs.
                base.Dispose(false);
            }
        }

    #endregion

    #region Native Callbacks

        private unsafe void Panel_Resize(Object sender, EventArgs e)
        {
            // Reinterprets the browser pointer as allatorQtWindowContainer* and passes QtPanel's
            // client size. For example, a panel resized to 1000 by 738 sends width 1000 and height
            // 738, so the native window keeps filling the panel.
            if (m_pAssetBrowser != null)
                Module1.allatorQtWindowContainer_resizeEvent(
                    (allatorQtWindowContainer*)m_pAssetBrowser,
                    QtPanel.ClientSize.Width,
                    QtPanel.ClientSize.Height
                    );
        }

        private void Panel_HandleCreated(Object sender, EventArgs e)
        {
            // Init receives the panel's handle, not the form's, so the native browser lives inside
            // the fill-docked panel.
            System.IntPtr winID = this.QtPanel.Handle;
            Init(winID);
        }

        private void Panel_HandleDestroyed(Object sender, EventArgs e)
        {
            DeInit();
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = null;
            resources = new System.Resources.ResourceManager("AssetBrowserDlg", System.Reflection.Assembly.GetExecutingAssembly());
            this.QtPanel = new CSharpFramework.Controls.NativeControlHostPanel();
            this.SuspendLayout();
            // 
            // QtPanel
            // 
            this.QtPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QtPanel.Location = new System.Drawing.Point(0, 0);
            this.QtPanel.Name = "QtPanel";
            this.QtPanel.Size = new System.Drawing.Size(784, 562);
            this.QtPanel.TabIndex = 5;
            // 
            // AssetBrowserDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.QtPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1000, 800);
            this.Name = "AssetBrowserDlg";
            this.Text = "Asset Browser Dialog";
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
