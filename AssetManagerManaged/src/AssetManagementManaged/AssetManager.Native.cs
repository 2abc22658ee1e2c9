/*
 * Connects the asset manager to the native asset library in both directions. RegisterCallbacks
 * creates an unmanaged AssetManagerCallbackHandler that the library and the UI service call into,
 * and it subscribes the manager to the editor's project, scene, data-directory and settings
 * events. DeInit removes those subscriptions and destroys the handler. Each native callback
 * arrives at OnHandleCallback, which finds the sending callback by address and forwards the call
 * to the matching Module1 handler, whose m_root leads back to the manager.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Runtime.InteropServices;
    using CSharpFramework;

    public unsafe partial class AssetManager
    {
        /// <summary>
        /// Lets the asset library's callbacks reach this manager and follows the editor's project,
        /// scene, data-directory and settings events; DeInit undoes both.
        /// </summary>
        private void RegisterCallbacks()
        {
            // The handler lives in unmanaged memory until DeInit destroys it, so this pointer is
            // the only way to reach and free it.
            m_pCallbackHandler = AssetManagerCallbackHandler.Create(this);
            IProject.NewProjectLoaded += new EventHandler(IProject_NewProjectLoaded);
            IProject.ProjectClosing += new EventHandler(IProject_ProjectClosing);
            EditorManager.SceneChanged += new SceneChangedEventHandler(EditorManager_SceneChanged);
            EditorManager.DataDirectoryAdded += new DataDirectoryEventHandler(EditorManager_DataDirectoryAdded);
            EditorManager.DataDirectoryRemoved += new DataDirectoryEventHandler(EditorManager_DataDirectoryRemoved);
            EditorManager.EditorSettingsChanged += new EditorSettingsChangedEventHandler(EditorManager_EditorSettingsChanged);
        }

        public unsafe void DeInit()
        {
            // Each removal builds a new delegate, but it still removes the one added in
            // RegisterCallbacks because delegates with the same target and method compare equal.
            // Removing a delegate that is not subscribed does nothing, so a repeated DeInit leaves
            // the events unchanged.
            IProject.NewProjectLoaded -= new EventHandler(IProject_NewProjectLoaded);
            IProject.ProjectClosing -= new EventHandler(IProject_ProjectClosing);
            EditorManager.SceneChanged -= new SceneChangedEventHandler(EditorManager_SceneChanged);
            EditorManager.DataDirectoryAdded -= new DataDirectoryEventHandler(EditorManager_DataDirectoryAdded);
            EditorManager.DataDirectoryRemoved -= new DataDirectoryEventHandler(EditorManager_DataDirectoryRemoved);
            EditorManager.EditorSettingsChanged -= new EditorSettingsChangedEventHandler(EditorManager_EditorSettingsChanged);
            // The null check and the reset below let DeInit run more than once without destroying
            // the handler twice.
            if (m_pCallbackHandler != null)
            {
                AssetManagerCallbackHandler.Destroy(m_pCallbackHandler);
                m_pCallbackHandler = null;
            }
        }

        private unsafe allatorAssetLibraryLoadResult AddDataDirectoryInternal(string directory, string libraryName, [MarshalAs(UnmanagedType.U1)] bool silent, [MarshalAs(UnmanagedType.U1)] bool isProjectRoot, [MarshalAs(UnmanagedType.U1)] bool isStatic)
        {
            // Both strings and all three flags go to the library's singleton unchanged, and its
            // load result is returned as it is.
            return Module1.AddAssetLibrary(Module1.allatorAssetManager_GetInstance(), directory, libraryName, silent, isProjectRoot, isStatic);
        }
    }

    /// <summary>
    /// The native handler of the asset library's callbacks that go to the asset manager: engine
    /// messages, transform status changes, help queries and enabling the editor's windows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct AssetManagerCallbackHandler
    {
        /// <summary>
        /// m_base must stay the first field. OnHandleCallback receives a pointer to it and casts
        /// that pointer back to the whole struct, which sequential layout makes valid.
        /// </summary>
        public hkvCallbackHandler m_base;
        public AssetManagerRoot m_root;

        /// <summary>
        /// Computed once for the type and handed to every handler that Create allocates.
        /// </summary>
        private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

        public static AssetManagerCallbackHandler* Create(AssetManager manager)
        {
            // NewCallbackHandler zero-fills the memory and stores the function pointer. Because
            // null is passed here, it registers the handler with nothing, so the four
            // registrations below are done by this method.
            AssetManagerCallbackHandler* pHandler = (AssetManagerCallbackHandler*)Module1.NewCallbackHandler(sizeof(AssetManagerCallbackHandler), s_pfnOnHandleCallback, null);
            // The root is filled before any registration, so the handler already leads to the
            // manager when the first callback can reach it.
            Module1.AllocateAssetManagerHandle(&pHandler->m_root, manager);
            allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
            hkvUiService* pUiService = hkvUiService.GetInstance();
            hkvCallback.RegisterCallback(&pAssetManager->m_OnEngineMessage, &pHandler->m_base);
            hkvCallback.RegisterCallback(&pAssetManager->m_OnTransformStatusChanged, &pHandler->m_base);
            hkvCallback.RegisterCallback(&pUiService->m_OnQueryHelpSystem, &pHandler->m_base);
            hkvCallback.RegisterCallback(&pUiService->m_OnEnableWindow, &pHandler->m_base);
            return pHandler;
        }

        public static void Destroy(AssetManagerCallbackHandler* pHandler)
        {
            allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
            hkvUiService* pUiService = hkvUiService.GetInstance();
            // Deregistration comes first because the two calls after it release the root and the
            // memory, and a callback that was still registered would then reach freed memory.
            hkvCallback.DeregisterCallback(&pAssetManager->m_OnEngineMessage, &pHandler->m_base);
            hkvCallback.DeregisterCallback(&pAssetManager->m_OnTransformStatusChanged, &pHandler->m_base);
            hkvCallback.DeregisterCallback(&pUiService->m_OnQueryHelpSystem, &pHandler->m_base);
            hkvCallback.DeregisterCallback(&pUiService->m_OnEnableWindow, &pHandler->m_base);
            Module1.FreeAssetManagerHandle(&pHandler->m_root);
            Module1.DeleteCallbackHandler(pHandler, null);
        }

        /// <summary>Passes the callback on to Module1's handler of the callback that sent it.</summary>
        private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
        {
            AssetManagerCallbackHandler* pHandler = (AssetManagerCallbackHandler*)pBase;
            allatorAssetManager* pAssetManager = Module1.allatorAssetManager_GetInstance();
            hkvUiService* pUiService = hkvUiService.GetInstance();
            // The sender is matched by address against the four callbacks that Create registered.
            // Data from any other callback falls through every branch and is ignored.
            hkvCallback* pSender = Module1.GetCallbackFromData(pData);
            // The transform-status branch passes the manager's m_TransformStatus instead of pData.
            // The engine-message and enable-window branches cast pData to their own data types.
            if (pSender == &pAssetManager->m_OnEngineMessage)
                Module1.HandleEngineMessage(pHandler, (hkvEngineMessageData*)pData);
            else if (pSender == &pAssetManager->m_OnTransformStatusChanged)
                Module1.HandleTransformStatusChanged(pHandler, &pAssetManager->m_TransformStatus);
            else if (pSender == &pUiService->m_OnQueryHelpSystem)
                Module1.HandleHelpSystemQuery(pHandler, pData);
            else if (pSender == &pUiService->m_OnEnableWindow)
                Module1.HandleEnableWindow(pHandler, (hkvEnableWindowData*)pData);
        }
    }
}
