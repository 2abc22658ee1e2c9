// Stand-in for the native engine: the proxy a weak entity pointer refers to; the entity sits at offset 32.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VEntityProxy
{
    public fixed byte m_header[32];
    public void* m_pEntity;
}
