// Stand-in for the native engine: a 3x3 rotation matrix of floats, row by row.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisMatrix3x3_cl
{
    public fixed float m_data[9];
}
