// Stand-in for the native engine: a 3D vector of floats.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct hkvVec3
{
    public float x;
    public float y;
    public float z;

    public hkvVec3(float x, float y, float z)
    {
        this.x = x; this.y = y; this.z = z;
    }
}
