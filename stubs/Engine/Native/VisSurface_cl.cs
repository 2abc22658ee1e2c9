// Stand-in for the native engine: a surface (material) of a mesh (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisSurface_cl
{
    public fixed byte m_data[64];
}
