/*
 * Creates and destroys the native collection panel hosted in the CollectionPanel form, together
 * with an unmanaged callback handler whose root leads back to the form. The handler's
 * OnHandleCallback passes every call it receives to Module1.HandleCollectionPanelCallback.
 */
using System;
using System.Runtime.InteropServices;

namespace AssetManagerManaged
{
  public partial class CollectionPanel
  {
    /// <summary>Creates the native collection panel in this form's window.</summary>
    unsafe private void Init(IntPtr hWndHost)
    {
      m_pCollectionPanel = Module1.CreateCollectionPanel((HWND__*)hWndHost.ToPointer());
      // Create passes no callback to NewCallbackHandler, so this code registers the handler with
      // nothing.
      m_pCallbackHandler = CollectionPanelCallbackHandler.Create(this);
    }

    unsafe private void DeInit()
    {
      // The handler is destroyed only while the panel exists. After both are reset, a repeated
      // DeInit does nothing.
      if (m_pCollectionPanel != null)
      {
        CollectionPanelCallbackHandler.Destroy(m_pCallbackHandler);
        m_pCallbackHandler = null;
        Module1.DestroyWindowContainer((hkvQtWindowContainer*)m_pCollectionPanel);
        m_pCollectionPanel = null;
      }
    }
  }

  /// <summary>The native handler of the callbacks that go to the collection panel.</summary>
  [StructLayout(LayoutKind.Sequential)]
  internal unsafe struct CollectionPanelCallbackHandler
  {
    public hkvCallbackHandler m_base;
    public CollectionPanelRoot m_root;

    private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

    public static CollectionPanelCallbackHandler* Create(CollectionPanel panel)
    {
      // A zero-filled handler of this struct's size is allocated, and the root then receives the
      // panel's handle.
      CollectionPanelCallbackHandler* pHandler = (CollectionPanelCallbackHandler*)Module1.NewCallbackHandler(sizeof(CollectionPanelCallbackHandler), s_pfnOnHandleCallback, null);
      Module1.AllocateCollectionPanelHandle(&pHandler->m_root, panel);
      return pHandler;
    }

    public static void Destroy(CollectionPanelCallbackHandler* pHandler)
    {
      Module1.FreeCollectionPanelHandle(&pHandler->m_root);
      Module1.DeleteCallbackHandler(pHandler, null);
    }

    private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
    {
      // pData is cast to IVisCallbackDataObject_cl without checking which callback sent it.
      Module1.HandleCollectionPanelCallback((CollectionPanelCallbackHandler*)pBase, (IVisCallbackDataObject_cl*)pData);
    }
  }
}
