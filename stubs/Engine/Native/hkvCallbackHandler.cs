// Stand-in for the native engine: hkvCallbackHandler, the base of the objects an hkvCallback calls (its one virtual function in the first slot).
using System;
using System.Runtime.InteropServices;

public unsafe delegate void hkvCallbackHandlerFunc(hkvCallbackHandler* pHandler, hkvCallbackData* pData);

public unsafe struct hkvCallbackHandler
{
    /// <summary>The handler's OnHandleCallback: a handle made by FunctionOf.</summary>
    public IntPtr m_pfnOnHandleCallback;

    /// <summary>The value of m_pfnOnHandleCallback that calls the function; the function stays alive with the process.</summary>
    public static IntPtr FunctionOf(hkvCallbackHandlerFunc onHandleCallback)
    {
        return GCHandle.ToIntPtr(GCHandle.Alloc(onHandleCallback));
    }

    public static void HandleCallback(hkvCallbackHandler* pHandler, hkvCallbackData* pData)
    {
        ((hkvCallbackHandlerFunc)GCHandle.FromIntPtr(pHandler->m_pfnOnHandleCallback).Target)(pHandler, pData);
    }
}
