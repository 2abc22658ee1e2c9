// Stand-in for the native engine: the messages a log collected.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct unmanaged_VLogMessageCollection
{
    public int m_iCount;
    public int m_iCapacity;
    public sbyte** m_ppMessages;

    public void Add(string message)
    {
        if (m_iCount == m_iCapacity)
        {
            int iNewCapacity = m_iCapacity == 0 ? 16 : m_iCapacity * 2;
            sbyte** ppNew = (sbyte**)EngineStandIn.Alloc(iNewCapacity * sizeof(void*));
            for (int i = 0; i < m_iCount; i++)
                ppNew[i] = m_ppMessages[i];
            m_ppMessages = ppNew;
            m_iCapacity = iNewCapacity;
        }
        m_ppMessages[m_iCount++] = (sbyte*)Marshal.StringToHGlobalAnsi(message);
    }
}
