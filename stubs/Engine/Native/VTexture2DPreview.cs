// Stand-in for the native engine: the preview of a 2D texture.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTexture2DPreview
{
    public IVResourcePreview m_base;
    public VManagedResource* m_pResource;
}
