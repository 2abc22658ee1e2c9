// Stand-in for the native engine: an archive of scene shapes (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VShapesArchive
{
    public fixed byte m_data[64];
}
