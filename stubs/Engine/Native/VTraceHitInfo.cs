// Stand-in for the native engine: the result of a ray trace against a scene object (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTraceHitInfo
{
    public fixed byte m_data[64];
}
