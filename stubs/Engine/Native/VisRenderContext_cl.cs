// Stand-in for the native engine: a render context (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisRenderContext_cl
{
    public fixed byte m_data[64];
}
