// Stand-in for the native engine: a 2D screen mask (opaque; texture pointer at byte 116).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisScreenMask_cl
{
    public fixed byte m_data[128];
}
