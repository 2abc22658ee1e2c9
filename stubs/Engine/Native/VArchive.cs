// Stand-in for the native engine: a native serialization archive (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VArchive
{
    public fixed byte m_data[64];
}
