// Stand-in for the native engine: a joint motor (velocity target, max force, free spin as int).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxMotorDesc
{
    public float velTarget;
    public float maxForce;
    public int freeSpin;
}
