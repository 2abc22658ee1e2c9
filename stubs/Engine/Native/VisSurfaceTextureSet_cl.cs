// Stand-in for the native engine: a custom set of surfaces of a mesh, reference counted.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisSurfaceTextureSet_cl
{
    public int m_iRefCount;
    public int m_iSurfaceCount;
    public VisSurface_cl** m_ppSurfaces;

    public void VRelease()
    {
        m_iRefCount--;
    }

    public VisSurface_cl** SurfaceArray()
    {
        return m_ppSurfaces;
    }

    public int GetSurfaceCount()
    {
        return m_iSurfaceCount;
    }
}
