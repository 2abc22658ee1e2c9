/*
 * Hosts the native asset browser in this panel's window with multi-selection and no preset asset,
 * and routes its callbacks to the panel. Init creates the browser and then a native handler
 * registered on its selection-changed callback. The handler holds a GCHandle to the panel in its
 * root. DeInit removes the handler before destroying the browser, because deregistering needs the
 * browser's callback. ShowAssetInBrowser forwards selection requests only while a browser exists.
 */
namespace AssetManagerManaged
{
    using System;
    using System.Runtime.InteropServices;

    public unsafe partial class AssetBrowserPanel
    {
        /// <summary>Creates the native browser in the panel's window and lets its callbacks reach this panel.</summary>
        private unsafe void Init(IntPtr winID)
        {
            m_pAssetBrowser = Module1.CreateAssetBrowserDlg((HWND__*)winID.ToPointer(), true, null);
            // The panel stays reachable through the handle kept in the handler's root until
            // Destroy frees it.
            m_pCallbackHandler = AssetBrowserPanelCallbackHandler.Create(this, &m_pAssetBrowser->m_OnSelectionChanged);
        }

        private unsafe void DeInit()
        {
            if (m_pAssetBrowser != null)
            {
                // Has to run while the browser still exists, because it deregisters from that
                // browser's callback.
                AssetBrowserPanelCallbackHandler.Destroy(m_pCallbackHandler, &m_pAssetBrowser->m_OnSelectionChanged);
                m_pCallbackHandler = null;
                Module1.DestroyWindowContainer((hkvQtWindowContainer*)m_pAssetBrowser);
                m_pAssetBrowser = null;
            }
        }

        /// <summary>Selects the asset in the browser; false while there is no browser or it does not list the asset.</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ShowAssetInBrowser(string assetPath)
        {
            // True before Init or after DeInit, so the call returns false without reaching native
            // code.
            if (m_pAssetBrowser == null)
                return false;
            return Module1.SelectAsset(m_pAssetBrowser, assetPath);
        }
    }

    /// <summary>The native handler of the asset browser's callbacks that go to the asset browser panel.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct AssetBrowserPanelCallbackHandler
    {
        /// <summary>
        /// Placed first, so the handler pointer passed to OnHandleCallback can be cast back to this
        /// struct.
        /// </summary>
        public hkvCallbackHandler m_base;
        public AssetBrowserPanelRoot m_root;

        private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

        public static AssetBrowserPanelCallbackHandler* Create(AssetBrowserPanel panel, hkvCallback* pCallback)
        {
            AssetBrowserPanelCallbackHandler* pHandler = (AssetBrowserPanelCallbackHandler*)Module1.NewCallbackHandler(sizeof(AssetBrowserPanelCallbackHandler), s_pfnOnHandleCallback, pCallback);
            Module1.AllocateAssetBrowserPanelHandle(&pHandler->m_root, panel);
            return pHandler;
        }

        public static void Destroy(AssetBrowserPanelCallbackHandler* pHandler, hkvCallback* pCallback)
        {
            Module1.FreeAssetBrowserPanelHandle(&pHandler->m_root);
            Module1.DeleteCallbackHandler(pHandler, pCallback);
        }

        private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
        {
            // Module1 reads the root eight bytes in and passes the callback data to the panel's
            // OnHandleCallback.
            Module1.HandleAssetBrowserCallback((AssetBrowserPanelCallbackHandler*)pBase, (IVisCallbackDataObject_cl*)pData);
        }
    }
}
