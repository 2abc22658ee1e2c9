// Stand-in for the native engine: a list of pointers (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VPList
{
    public fixed byte m_data[16];
}
