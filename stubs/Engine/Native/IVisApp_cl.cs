// Stand-in for the native engine: the engine's application object (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVisApp_cl
{
    public fixed byte m_data[16];
}
