// Stand-in for the native engine: a terrain (opaque; its config block starts at byte 108).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTerrain
{
    public fixed byte m_data[256];
}
