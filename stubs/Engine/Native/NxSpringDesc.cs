// Stand-in for the native engine: a joint spring.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxSpringDesc
{
    public float spring;
    public float damper;
    public float targetValue;
}
