// Stand-in for the native engine: a render loop (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVisRenderLoop_cl
{
    public fixed byte m_data[16];
}
