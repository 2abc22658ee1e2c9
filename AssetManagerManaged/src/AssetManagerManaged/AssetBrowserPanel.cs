/*
 * Dockable panel that embeds the native asset browser in its own window and publishes itself
 * through a static field. Handle creation passes this panel's handle to Init, handle destruction
 * calls DeInit, and resizes forward the client size while m_pAssetBrowser is non-null. Dock-state
 * changes hide the native browser before the change and show it again afterwards. The constructor
 * stores the panel in s_globalInstance, which getGlobalInstance returns to callers such as
 * AssetManager.ShowAssetInBrowser, and disposal resets it to null.
 */
namespace AssetManagerManaged
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using ManagedFramework;
    using CSharpFramework;
    using CSharpFramework.AssetManagement;
    using CSharpFramework.Controls;
    using CSharpFramework.Docking;
    using CSharpFramework.Dialogs;
    
    public unsafe partial class AssetBrowserPanel : NativeDockableForm
    {
        private allatorAssetBrowserDlg* m_pAssetBrowser = null;
        private AssetBrowserPanelCallbackHandler* m_pCallbackHandler = null;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Holds the most recently constructed panel; disposing a panel sets it back to null.
        /// </summary>
        private static AssetBrowserPanel s_globalInstance = null;
        
        public static AssetBrowserPanel getGlobalInstance()
        {
            return s_globalInstance;    
        }

        public AssetBrowserPanel(DockingContainer container)
            : base(container)
        {
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                Name = "AssetBrowserPanel";

                //
                // Dockable panel specific setup
                //
                TabText = "Asset Browser";
                Text = "Asset Browser";

                //
                // register Qt callbacks
                //
                Resize += new EventHandler(this.Panel_Resize);
                HandleCreated += new EventHandler(this.Panel_HandleCreated);
                HandleDestroyed += new EventHandler(this.Panel_HandleDestroyed);

                // Set last, after InitializeComponent and the handler wiring have succeeded, so a
                // failed constructor never publishes itself.
                s_globalInstance = this;
            }
            catch
            {
                // Releases the base form's resources on failure, then rethrows.
                base.Dispose(true);
                throw;
            }
        }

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
                        Resize -= new EventHandler(this.Panel_Resize);
                        // The handlers are removed before base disposal destroys the handle, so
                        // Panel_HandleDestroyed does not run DeInit again.
                        HandleCreated -= new EventHandler(this.Panel_HandleCreated);
                        HandleDestroyed -= new EventHandler(this.Panel_HandleDestroyed);

                        DeInit();
                    }
                    // Reached only after DeInit returns; the finally block below runs either way.
                    s_globalInstance = null;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        public unsafe void OnHandleCallback(IVisCallbackDataObject_cl* pData)
        {

        }


        protected override unsafe void OnDockStateChanging(EventArgs e)
        {
            base.OnDockStateChanging(e);
            // Hides the native browser while the dock state changes; OnDockStateChanged shows it
            // again afterwards.
            if (m_pAssetBrowser != null)
                Module1.allatorAssetBrowserDlg_Hide(m_pAssetBrowser);
        }

        protected override unsafe void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);
            if (m_pAssetBrowser != null)
                Module1.allatorAssetBrowserDlg_Show(m_pAssetBrowser);
        }

        private unsafe void Panel_Resize(Object sender, EventArgs e)
        {
            // Uses the panel's own client size, because here the browser fills the whole form
            // rather than a child panel.
            if (m_pAssetBrowser != null)
                Module1.allatorQtWindowContainer_resizeEvent(
                    (allatorQtWindowContainer*)m_pAssetBrowser,
                    this.ClientSize.Width,
                    this.ClientSize.Height
                    );
        }

        private void Panel_HandleCreated(Object sender, EventArgs e)
        {
            // The panel's own handle is the window passed to Init.
            System.IntPtr winID = this.Handle;
            Init(winID);
        }

        private void Panel_HandleDestroyed(Object sender, EventArgs e)
        {
            DeInit();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = null;
            resources = new System.Resources.ResourceManager("AssetBrowserPanel", System.Reflection.Assembly.GetExecutingAssembly());

            SuspendLayout();
            // 
            // AssetBrowserPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AssetBrowserPanel";
            this.Text = "AssetBrowserPanel";
            ResumeLayout(false);
        }
    }
}
