// Stand-in for the native engine: shared helpers of the engine stand-in's types.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Zeroed native memory for the engine stand-in's create and alloc calls.
/// </summary>
public static unsafe class EngineStandIn
{
    /// <summary>Returns a zeroed block of the given size (at least 256 bytes), never freed before the process ends.</summary>
    public static void* Alloc(long size)
    {
        long n = Math.Max(size, 256);
        IntPtr p = Marshal.AllocHGlobal((IntPtr)n);
        byte* b = (byte*)p;
        for (long i = 0; i < n; i++) b[i] = 0;
        return (void*)p;
    }

    /// <summary>A zeroed instance of T in native memory.</summary>
    public static T* New<T>() where T : unmanaged
    {
        return (T*)Alloc(sizeof(T));
    }
}
