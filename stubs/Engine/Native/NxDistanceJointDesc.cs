// Stand-in for the native engine: the distance joint's descriptor (max/min distance at 116/120, spring at 124, flags at 136).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct NxDistanceJointDesc
{
    public NxJointDesc jointDesc;
    public float maxDistance;
    public float minDistance;
    public NxSpringDesc spring;
    public int flags;
    public int projectionMode;
}
