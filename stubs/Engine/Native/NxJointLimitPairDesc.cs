// Stand-in for the native engine: a low and a high joint limit, one after the other.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxJointLimitPairDesc
{
    public NxJointLimitDesc low;
    public NxJointLimitDesc high;
}
