// Stand-in for the native engine: a static mesh file resource (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisStaticMesh_cl
{
    public fixed byte m_data[64];
}
