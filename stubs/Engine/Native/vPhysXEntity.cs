// Stand-in for the native engine: an entity as the physics plug-in sees it (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct vPhysXEntity
{
    public fixed byte m_data[64];
}
