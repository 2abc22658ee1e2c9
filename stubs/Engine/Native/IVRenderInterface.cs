// Stand-in for the native engine: the debug render interface lines and sprites are drawn with (opaque; draws nothing).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVRenderInterface
{
    public fixed byte m_data[16];
}
