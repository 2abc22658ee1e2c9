// Stand-in for the native engine: a sky (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VSkyBase
{
    public fixed byte m_data[64];
}
