// Stand-in for the native engine: the shapes archive of a scene file (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VSceneShapesArchive
{
    public fixed byte m_data[64];
}
