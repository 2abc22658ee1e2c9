/*
 * Hosts the native manifest settings page in the ManifestSettingsDlg window and routes that page's
 * close request back to the dialog. Init creates the page, then creates a handler registered with
 * the page's m_pOnRequestClose callback. DeInit deregisters and frees the handler, then destroys
 * the page's window container.
 */
namespace AssetManagerManaged
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class ManifestSettingsDlg
    {
        /// <summary>Creates the native manifest settings page in the given window and lets its close request reach this dialog.</summary>
        private unsafe void Init(IntPtr winID)
        {
            m_pManifestSettingsDlg = Module1.CreateManifestSettingsDlg((HWND__*)winID.ToPointer());
            // m_pOnRequestClose is passed, so NewCallbackHandler registers the handler with it.
            // The page must therefore already exist when this line runs.
            m_pCallbackHandler = ManifestSettingsDlgCallbackHandler.Create(this, m_pManifestSettingsDlg->m_pOnRequestClose);
        }

        private unsafe void DeInit()
        {
            if (m_pManifestSettingsDlg != null)
            {
                // Destroy reads m_pOnRequestClose from the page, so it must run before the
                // container below is destroyed. Passing the same callback makes
                // DeleteCallbackHandler deregister the handler before freeing it.
                ManifestSettingsDlgCallbackHandler.Destroy(m_pCallbackHandler, m_pManifestSettingsDlg->m_pOnRequestClose);
                m_pCallbackHandler = null;
                Module1.DestroyWindowContainer((hkvQtWindowContainer*)m_pManifestSettingsDlg);
                m_pManifestSettingsDlg = null;
            }
        }
    }

    /// <summary>The native handler of the manifest settings page's close request that goes to the dialog.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct ManifestSettingsDlgCallbackHandler
    {
        public hkvCallbackHandler m_base;
        public ManifestSettingsDlgRoot m_root;

        private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

        public static ManifestSettingsDlgCallbackHandler* Create(ManifestSettingsDlg dialog, hkvCallback* pCallback)
        {
            ManifestSettingsDlgCallbackHandler* pHandler = (ManifestSettingsDlgCallbackHandler*)Module1.NewCallbackHandler(sizeof(ManifestSettingsDlgCallbackHandler), s_pfnOnHandleCallback, pCallback);
            Module1.AllocateManifestSettingsDlgHandle(&pHandler->m_root, dialog);
            return pHandler;
        }

        public static void Destroy(ManifestSettingsDlgCallbackHandler* pHandler, hkvCallback* pCallback)
        {
            // The root's handle is freed first, and DeleteCallbackHandler then deregisters the
            // handler and releases its memory.
            Module1.FreeManifestSettingsDlgHandle(&pHandler->m_root);
            Module1.DeleteCallbackHandler(pHandler, pCallback);
        }

        private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
        {
            // Every call is treated as the close request, because Create registers the handler
            // with that one callback.
            Module1.HandleManifestSettingsCloseRequest((ManifestSettingsDlgCallbackHandler*)pBase, pData);
        }
    }
}
