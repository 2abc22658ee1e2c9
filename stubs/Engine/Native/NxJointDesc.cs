// Stand-in for the native engine: the physics joint descriptor's common part (116 bytes: actors, local axes and anchors, limits, flags).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct NxJointDesc
{
    public fixed byte m_data[116];
}
