// Stand-in for the native engine: the prismatic joint's descriptor (the common part only).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxPrismaticJointDesc
{
    public NxJointDesc jointDesc;
}
