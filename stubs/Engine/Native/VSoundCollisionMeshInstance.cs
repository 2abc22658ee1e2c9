// Stand-in for the native engine: an instance of a mesh that occludes sounds; starts with its 3D object.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VSoundCollisionMeshInstance
{
    public VisObject3D_cl m_base;
    public int m_bDisposed;
}
