// Stand-in for the native engine: DynArray_cl, the engine's growing array, here of pointers to T (DynArray_cl<T*>).
using System;

public unsafe struct DynArray_cl<T> where T : unmanaged
{
    private IntPtr[] m_pData;

    /// <summary>The element at iIndex; null if never set. Setting grows the array as needed.</summary>
    public T* this[int iIndex]
    {
        get { return (m_pData != null && iIndex < m_pData.Length) ? (T*)m_pData[iIndex] : null; }
        set
        {
            if (m_pData == null || iIndex >= m_pData.Length)
                Array.Resize(ref m_pData, Math.Max(iIndex + 1, m_pData == null ? 16 : m_pData.Length * 2));
            m_pData[iIndex] = (IntPtr)value;
        }
    }

    public int GetSize()
    {
        return m_pData == null ? 0 : m_pData.Length;
    }
}
