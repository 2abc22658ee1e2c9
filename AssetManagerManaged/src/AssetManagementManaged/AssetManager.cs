/*
 * Bridges the editor's asset-management interface to a native asset manager instance reached
 * through Module1. The constructor runs Init. Init calls the native Init functions for the
 * manifest, library synchronisation, progress information, tags and asset computation, copies the
 * editor's two RCS settings into the native manager, and registers callbacks. After that, editor
 * and project events drive the native side. Loading a project updates library status, closing one
 * clears manifest, asset and tag data, scene changes stop background processing, and added data
 * directories are registered. Open-asset requests produce a configured AssetBrowserDlg, and show
 * requests go to the global AssetBrowserPanel.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using CSharpFramework;
    using CSharpFramework.Actions;
    using CSharpFramework.Scene;
    using CSharpFramework.Reflection;
    using CSharpFramework.Helper;
    using CSharpFramework.Controls;
    using ManagedFramework;
    using CSharpFramework.AssetManagement;
    using AssetManagerManaged;

    public unsafe partial class AssetManager : VisionAssetManager, IDisposable
    {
        private AssetManagerCallbackHandler* m_pCallbackHandler = null;
        /// <summary>
        /// Managed-only flag behind UpdateAssetTransformationsOnExport; Init resets it to false.
        /// </summary>
        private bool m_bUpdateAssetTransformationsOnExport;

        public AssetManager()
        {
            try
            {
                // If Init throws, the object is disposed through DeInit and base cleanup before
                // the exception propagates.
                this.Init();
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        // IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of the object.
                try
                {
                    // DeInit runs first; the finally block still releases the base object if
                    // DeInit throws.
                    DeInit();
                }
                finally
                {
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Goes through Dispose(true) and suppresses finalization; Dispose(false) does no work
        /// here.
        /// </summary>
        public void Dispose()
        {
                        Dispose(true);
                        GC.SuppressFinalize(this);
        }

        // IOpenAssetDlg

        public override IOpenAssetDlg GetOpenAssetDialog(string Caption, string Description, string OldSelectedAsset, string[] AssetDialogFilter, [MarshalAs(UnmanagedType.U1)] bool bAllowExternalFiles)
        {

            IOpenAssetDlg _iOpenAssetDlg = null;

            // Every string and array argument must be non-null, since the dialog's setters call
            // Clone on them.
            _iOpenAssetDlg = new AssetBrowserDlg();
            _iOpenAssetDlg.Caption = Caption;
            _iOpenAssetDlg.Description = Description;
            _iOpenAssetDlg.SelectedAsset = OldSelectedAsset;
            _iOpenAssetDlg.Filter = AssetDialogFilter;
			// Single selection is forced regardless of the caller.
			_iOpenAssetDlg.MultiSelection = false;
            _iOpenAssetDlg.AllowExternalFiles = bAllowExternalFiles;

            return _iOpenAssetDlg;

        }

        public override IOpenAssetDlg GetOpenAssetDialog()
        {
            // Returns an unconfigured dialog: caption, description, filter and selection are null,
            // selection is single, and external files are disallowed.
            IOpenAssetDlg _iOpenAssetDlg = new AssetBrowserDlg();
            return _iOpenAssetDlg;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ShowAssetInBrowser(string assetPath)
        {
            // The panel stores itself here on construction and clears the slot on disposal, so
            // this is null when no panel exists and the method returns false.
            AssetBrowserPanel assetBrowser = AssetBrowserPanel.getGlobalInstance();
            if (assetBrowser != null)
            {
                return assetBrowser.ShowAssetInBrowser(assetPath);
            }
            return false;
        }

        // VisionAssetManager

        public unsafe void Init()
        {
            Module1.allatorManifest_Init();
            // Both RCS flags are seeded from the current editor settings;
            // EditorManager_EditorSettingsChanged updates them later.
            Module1.allatorAssetManager_SetAddToRCS(Module1.allatorAssetManager_GetInstance(), CSharpFramework.EditorManager.Settings.AddTransformedToRCS);
            Module1.allatorAssetManager_SetAddThumbnailsToRCS(Module1.allatorAssetManager_GetInstance(), CSharpFramework.EditorManager.Settings.AddThumbnailsToRCS);
            Module1.allatorLibrarySynchronisation_Init();
            Module1.allatorProgressInformation_Init();
            Module1.allatorAssetTagManager_Initialize();
            Module1.allatorIAssetComputation_Init();
            m_bUpdateAssetTransformationsOnExport = false;
            RegisterCallbacks();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool AddDataDirectory(string directory, string libraryName, [MarshalAs(UnmanagedType.U1)] bool silent, [MarshalAs(UnmanagedType.U1)] bool isProjectRoot, [MarshalAs(UnmanagedType.U1)] bool isStatic)
        {
            // Only ASSET_LIB_SUCCESS counts as success; every other load result becomes false.
            return (AddDataDirectoryInternal(directory, libraryName, silent, isProjectRoot, isStatic) == allatorAssetLibraryLoadResult.ASSET_LIB_SUCCESS);
        }

        /// <summary>
        /// Has no managed backing field: each get and set goes to the native manager, so the value
        /// always reflects native state.
        /// </summary>
        public override bool AutomaticAssetTransform
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return GetAutomaticAssetTransform();
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                SetAutomaticAssetTransform(value);
            }
        }

        public override bool BackgroundProcessing
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return GetBackgroundProcessing();
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                SetBackgroundProcessing(value);
            }
        }

        public override bool UpdateAssetTransformationsOnExport
        {
            [return: MarshalAs(UnmanagedType.U1)] get
            {
                return m_bUpdateAssetTransformationsOnExport;
            }
            [param: MarshalAs(UnmanagedType.U1)] set
            {
                m_bUpdateAssetTransformationsOnExport = value;
            }
        }

        private unsafe void IProject_NewProjectLoaded(Object sender, EventArgs e)
        {
            // Background processing is switched off first here, in the project-closing handler and
            // in the scene-change handler.
            SetBackgroundProcessing(false);
            allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
            // The native instance may be null, in which case the update is skipped.
            if (pAssetManager != null)
                Module1.allatorAssetManager_UpdateLibraryUnreferencedStatus(pAssetManager);
        }

        private unsafe void IProject_ProjectClosing(Object sender, EventArgs e)
        {
            SetBackgroundProcessing(false);
            // The manifest is cleared unconditionally, while the asset and tag managers are
            // cleared only when their instances exist.
            Module1.allatorManifest_Clear();
            allatorAssetTagManager* pAssetTagManager;
            allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
            if (pAssetManager != null)
                Module1.allatorAssetManager_Clear(pAssetManager);
            pAssetTagManager = Module1.allatorAssetTagManager_GetInstance();
            if (pAssetTagManager != null)
                Module1.allatorAssetTagManager_Clear(pAssetTagManager);
        }

        private void EditorManager_SceneChanged(Object sender, SceneChangedArgs e)
        {
            SetBackgroundProcessing(false);
        }

        private void EditorManager_DataDirectoryAdded(Object sender, DataDirectoryArgs e)
        {
            // Registered with silent set to false; the load result is discarded.
            allatorAssetLibraryLoadResult result = AddDataDirectoryInternal(e.DataDirectory, e.DataLibraryName, false, e.IsProjectRoot, e.IsStatic);
        }

        private void EditorManager_DataDirectoryRemoved(Object sender, DataDirectoryArgs e)
        {
        }


        private unsafe void EditorManager_EditorSettingsChanged(Object sender, EditorSettingsChangedArgs e)
        {
            // Pushes the new settings' two RCS flags to the native manager, matching what Init
            // seeded.
            Module1.allatorAssetManager_SetAddToRCS(Module1.allatorAssetManager_GetInstance(), e.NewSettings.AddTransformedToRCS);
            Module1.allatorAssetManager_SetAddThumbnailsToRCS(Module1.allatorAssetManager_GetInstance(), e.NewSettings.AddThumbnailsToRCS);
        }

        /// <summary>
        /// These thin wrappers fetch the native instance on every call rather than caching it.
        /// </summary>
        private unsafe void SetAutomaticAssetTransform([MarshalAs(UnmanagedType.U1)] bool automaticTransform)
        {
            Module1.allatorAssetManager_SetAutomaticAssetTransform(Module1.allatorAssetManager_GetInstance(), automaticTransform);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetAutomaticAssetTransform()
        {
            return Module1.allatorAssetManager_GetAutomaticAssetTransform(Module1.allatorAssetManager_GetInstance());
        }

        private unsafe void SetBackgroundProcessing([MarshalAs(UnmanagedType.U1)] bool backgroundProcessing)
        {
            Module1.allatorAssetManager_SetBackgroundProcessing(Module1.allatorAssetManager_GetInstance(), backgroundProcessing);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetBackgroundProcessing()
        {
            return Module1.allatorAssetManager_GetBackgroundProcessing(Module1.allatorAssetManager_GetInstance());
        }
    }
}
