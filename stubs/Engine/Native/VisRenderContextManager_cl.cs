// Stand-in for the native engine: the manager of the render contexts (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VisRenderContextManager_cl
{
    public byte m_dummy;
}
