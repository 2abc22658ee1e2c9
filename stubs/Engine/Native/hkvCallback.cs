// Stand-in for the native engine: hkvCallback, a callback that calls its registered handlers with the callback data.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public unsafe struct hkvCallback
{
    /// <summary>GCHandle of the list of registered handlers; zero until the first one registers.</summary>
    public IntPtr m_handlers;

    public static void RegisterCallback(hkvCallback* pCallback, hkvCallbackHandler* pHandler)
    {
        if (pCallback->m_handlers == IntPtr.Zero)
            pCallback->m_handlers = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
        Handlers(pCallback).Add((IntPtr)pHandler);
    }

    public static void DeregisterCallback(hkvCallback* pCallback, hkvCallbackHandler* pHandler)
    {
        if (pCallback->m_handlers != IntPtr.Zero)
            Handlers(pCallback).Remove((IntPtr)pHandler);
    }

    /// <summary>Makes this callback the data's sender and calls the registered handlers in the order they registered.</summary>
    public static void TriggerCallbacks(hkvCallback* pCallback, hkvCallbackData* pData)
    {
        pData->m_pSender = pCallback;
        if (pCallback->m_handlers == IntPtr.Zero)
            return;
        foreach (IntPtr pHandler in Handlers(pCallback).ToArray())
            hkvCallbackHandler.HandleCallback((hkvCallbackHandler*)pHandler, pData);
    }

    static List<IntPtr> Handlers(hkvCallback* pCallback)
    {
        return (List<IntPtr>)GCHandle.FromIntPtr(pCallback->m_handlers).Target;
    }
}
