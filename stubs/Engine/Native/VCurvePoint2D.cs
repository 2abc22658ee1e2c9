// Stand-in for the native engine: a point of a 2D curve with its in and out tangents (the fields under both names the parts use).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public struct VCurvePoint2D
{
    [FieldOffset(0)] public hkvVec2 m_Position;
    [FieldOffset(0)] public float x;
    [FieldOffset(4)] public float y;
    [FieldOffset(8)] public hkvVec2 m_TangentIn;
    [FieldOffset(8)] public hkvVec2 TangentIn;
    [FieldOffset(16)] public hkvVec2 m_TangentOut;
    [FieldOffset(16)] public hkvVec2 TangentOut;
}
