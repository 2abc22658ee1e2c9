// Stand-in for the native engine: the components attached to an engine object.
using System.Runtime.InteropServices;

/// <summary>
/// Keeps component pointers in an array that starts at 8 slots and doubles when full; Remove shifts
/// later entries down, so order is kept.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct VObjectComponentCollection
{
    public int m_iCount;
    public int m_iCapacity;
    public IVObjectComponent** m_ppData;

    public int Count()
    {
        return m_iCount;
    }

    public IVObjectComponent* GetAt(int i)
    {
        return m_ppData[i];
    }

    public void Add(IVObjectComponent* pComp)
    {
        if (m_iCount == m_iCapacity)
        {
            int iNewCapacity = m_iCapacity == 0 ? 8 : m_iCapacity * 2;
            IVObjectComponent** ppNew = (IVObjectComponent**)EngineStandIn.Alloc(iNewCapacity * sizeof(void*));
            for (int i = 0; i < m_iCount; i++)
                ppNew[i] = m_ppData[i];
            m_ppData = ppNew;
            m_iCapacity = iNewCapacity;
        }
        m_ppData[m_iCount++] = pComp;
    }

    /// <summary>False if the component is not in the collection.</summary>
    public bool Remove(IVObjectComponent* pComp)
    {
        for (int i = 0; i < m_iCount; i++)
        {
            if (m_ppData[i] != pComp)
                continue;
            for (int j = i + 1; j < m_iCount; j++)
                m_ppData[j - 1] = m_ppData[j];
            m_iCount--;
            return true;
        }
        return false;
    }
}
