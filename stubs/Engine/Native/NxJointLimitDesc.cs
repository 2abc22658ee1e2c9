// Stand-in for the native engine: one joint limit (value at 0, restitution at 4).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxJointLimitDesc
{
    public float value;
    public float restitution;
    public float hardness;
}
