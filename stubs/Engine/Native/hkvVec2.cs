// Stand-in for the native engine: a 2D vector of floats.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct hkvVec2
{
    public float x;
    public float y;
}
