// Stand-in for the native engine: a 3D vertex of three floats.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VVertex3f
{
    public float x;
    public float y;
    public float z;
}
