// Stand-in for the native engine: a 3x3 matrix of floats, column by column.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct hkvMat3
{
    public fixed float m_ElementsCM[9];
}
