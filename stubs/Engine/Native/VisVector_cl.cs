// Stand-in for the native engine: VisVector_cl, a 3D vector (room for a fourth float, which matrix transforms write).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct VisVector_cl
{
    public float x;
    public float y;
    public float z;
}
