// Stand-in for the native engine: an object the visibility system tests by its box (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisVisibilityObject_cl
{
    public fixed byte m_data[64];
}
