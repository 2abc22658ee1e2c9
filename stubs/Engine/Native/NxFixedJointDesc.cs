// Stand-in for the native engine: the fixed joint's descriptor (the common part only).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxFixedJointDesc
{
    public NxJointDesc jointDesc;
}
