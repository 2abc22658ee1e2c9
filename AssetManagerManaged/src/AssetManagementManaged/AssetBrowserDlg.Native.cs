/*
 * Hosts the native asset browser inside this dialog's window and turns its selection callbacks
 * into dialog state. Init creates the browser, then a natively allocated handler that is
 * registered on the browser's selection-changed callback and holds a GCHandle to the dialog. When
 * that callback fires, OnHandleCallback resolves the dialog from the handle and calls
 * OnAssetsPicked. DeInit undoes this, removing the handler before the browser.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ManagedFramework;

    public unsafe partial class AssetBrowserDlg
    {
        /// <summary>
        /// Creates the native browser in the given window, with the current selection, and lets its
        /// picks reach this dialog.
        /// </summary>
        private unsafe void Init(IntPtr winID)
        {
            m_pAssetBrowser = Module1.CreateAssetBrowserDlg((HWND__*)winID.ToPointer(), m_multiSelection, m_selectedAsset);
            // Needs the browser created first, because the handler is registered on a callback
            // that lives inside it.
            m_pCallbackHandler = AssetBrowserDlgCallbackHandler.Create(this, &m_pAssetBrowser->m_OnSelectionChanged);
        }

        private unsafe void DeInit()
        {
            // Makes DeInit do nothing before Init or after an earlier DeInit.
            if (m_pAssetBrowser != null)
            {
                // Must come before the container is destroyed, since deregistering reads the
                // callback inside the browser.
                AssetBrowserDlgCallbackHandler.Destroy(m_pCallbackHandler, &m_pAssetBrowser->m_OnSelectionChanged);
                m_pCallbackHandler = null;
                Module1.DestroyWindowContainer((hkvQtWindowContainer*)m_pAssetBrowser);
                m_pAssetBrowser = null;
            }
        }

        /// <summary>
        /// The assets picked in the native browser become the selection; a final pick closes the
        /// dialog with OK.
        /// </summary>
        internal unsafe void OnAssetsPicked()
        {
            string[] assets = new string[m_pAssetBrowser->m_iSelectedAssetCount];
            for (int i = 0; i < assets.Length; i++)
                assets[i] = ConversionUtils.VStringToString(m_pAssetBrowser->m_pSelectedAssets[i]);
            // An empty pick keeps the previous selection. With three picks, SelectedAsset becomes
            // the first of them.
            if (assets.Length > 0)
            {
                SelectedAssets = assets;
                SelectedAsset = assets[0];
            }
            // Closes the dialog even when no asset was picked.
            if (m_pAssetBrowser->m_bAccepted)
                DialogResult = DialogResult.OK;
        }
    }

    /// <summary>The native handler of the asset browser's selection callback that goes to the asset browser dialog.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct AssetBrowserDlgCallbackHandler
    {
        /// <summary>
        /// Comes first, so a pointer to this struct can be used as an hkvCallbackHandler pointer
        /// and cast back.
        /// </summary>
        public hkvCallbackHandler m_base;
        public AssetBrowserDlgRoot m_root;

        private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

        public static AssetBrowserDlgCallbackHandler* Create(AssetBrowserDlg dialog, hkvCallback* pCallback)
        {
            // Zeroed native memory of this struct's size, already registered with the callback.
            AssetBrowserDlgCallbackHandler* pHandler = (AssetBrowserDlgCallbackHandler*)Module1.NewCallbackHandler(sizeof(AssetBrowserDlgCallbackHandler), s_pfnOnHandleCallback, pCallback);
            Module1.AllocateAssetBrowserDlgHandle(&pHandler->m_root, dialog);
            return pHandler;
        }

        public static void Destroy(AssetBrowserDlgCallbackHandler* pHandler, hkvCallback* pCallback)
        {
            // Frees the dialog's handle before the memory that holds its root is released.
            Module1.FreeAssetBrowserDlgHandle(&pHandler->m_root);
            Module1.DeleteCallbackHandler(pHandler, pCallback);
        }

        private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
        {
            Module1.GetAssetBrowserDlg(&((AssetBrowserDlgCallbackHandler*)pBase)->m_root).OnAssetsPicked();
        }
    }
}
