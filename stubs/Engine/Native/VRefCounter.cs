// Stand-in for the native engine: the reference counter at the start of reference-counted native objects.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VRefCounter
{
    public int m_iRefCount;

    /// <summary>Drops the reference the managed side held (the stand-in's memory is kept until the process ends).</summary>
    public static void UnreferenceRefCounter(VRefCounter* p)
    {
        if (p != null)
            p->m_iRefCount--;
    }

    /// <summary>pRefCounter->AddRef(): one reference more.</summary>
    public static void AddRef(VRefCounter* p)
    {
        if (p != null)
            p->m_iRefCount++;
    }

    /// <summary>pRefCounter->Release(): one reference less.</summary>
    public static void Release(VRefCounter* p)
    {
        if (p != null)
            p->m_iRefCount--;
    }
}
