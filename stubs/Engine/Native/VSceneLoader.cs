// Stand-in for the native engine: the scene loader (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VSceneLoader
{
    public fixed byte m_data[64];
}
