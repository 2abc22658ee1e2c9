using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ManagedBase.LogManaged;

internal unsafe partial class Module1
{
    internal static void LogEngineError(sbyte* text)
    {
        Log.Error(ManagedFramework.ConversionUtils.VStringToString(text));
    }

    internal static void LogEngineWarning(sbyte* text)
    {
        Log.Warning(ManagedFramework.ConversionUtils.VStringToString(text));
    }

    /// <summary>
    /// Enables or disables the form's window; where user32 is missing (under Mono) the form's
    /// Enabled does the same.
    /// </summary>
    internal static void EnableTopLevelWindow(Form form, int enable)
    {
        try
        {
            EnableWindow((HWND__*)form.Handle.ToPointer(), enable);
        }
        catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
        {
            form.Enabled = enable != 0;
        }
    }

    /// <summary>
    /// A zeroed native callback handler of the given size whose OnHandleCallback is the given
    /// function, registered with the callback unless that is null; its root follows 8 bytes in.
    /// </summary>
    internal static hkvCallbackHandler* NewCallbackHandler(int size, IntPtr pfnOnHandleCallback, hkvCallback* pCallback)
    {
        byte* pHandler = (byte*)Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++)
            pHandler[i] = 0;
        ((hkvCallbackHandler*)pHandler)->m_pfnOnHandleCallback = pfnOnHandleCallback;
        if (pCallback != null)
            hkvCallback.RegisterCallback(pCallback, (hkvCallbackHandler*)pHandler);
        return (hkvCallbackHandler*)pHandler;
    }

    internal static void DeleteCallbackHandler(void* pHandler, hkvCallback* pCallback)
    {
        if (pCallback != null)
            hkvCallback.DeregisterCallback(pCallback, (hkvCallbackHandler*)pHandler);
        Marshal.FreeHGlobal((IntPtr)pHandler);
    }
}
