// Stand-in for the native engine: the preview of a resource (thumbnail renderer) (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVResourcePreview
{
    public fixed byte m_data[64];
}
