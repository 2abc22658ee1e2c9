// Stand-in for the native engine: the callback the sky's lookup computation reports its progress to.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void SkyWorkerProgressCallback(float fPercentage);

[StructLayout(LayoutKind.Sequential)]
public unsafe struct SkyWorkerCallbackHandler
{
    public IntPtr m_pfnProgress;

    public static SkyWorkerCallbackHandler* Create(IntPtr pfnProgress)
    {
        SkyWorkerCallbackHandler* p = EngineStandIn.New<SkyWorkerCallbackHandler>();
        p->m_pfnProgress = pfnProgress;
        return p;
    }

    public void OnProgress(float fPercentage)
    {
        if (m_pfnProgress != IntPtr.Zero)
            Marshal.GetDelegateForFunctionPointer(m_pfnProgress, typeof(SkyWorkerProgressCallback)).DynamicInvoke(fPercentage);
    }
}
