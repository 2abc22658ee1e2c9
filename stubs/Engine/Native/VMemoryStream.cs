// Stand-in for the native engine: a reference-counted block of bytes in memory.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VMemoryStream
{
    public VRefCounter m_base;
    public int m_iSize;
    public byte* m_pData;
}
