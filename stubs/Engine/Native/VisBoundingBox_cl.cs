// Stand-in for the native engine: VisBoundingBox_cl, a min and a max corner of four floats each.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisBoundingBox_cl
{
    public fixed float m_data[8];
}
