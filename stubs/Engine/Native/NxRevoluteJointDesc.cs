// Stand-in for the native engine: the revolute joint's descriptor (limit pair at 116, motor at 140, spring at 152, flags at 172).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxRevoluteJointDesc
{
    public NxJointDesc jointDesc;
    public NxJointLimitPairDesc limit;
    public NxMotorDesc motor;
    public NxSpringDesc spring;
    public float projectionDistance;
    public float projectionAngle;
    public int flags;
    public int projectionMode;
}
