// Stand-in for the native engine: VisMatrix4x4_cl, a 4x4 float matrix (row major).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisMatrix4x4_cl
{
    public fixed float m_data[16];
}
