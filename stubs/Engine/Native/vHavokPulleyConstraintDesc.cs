// Stand-in for the native engine: the pulley constraint's descriptor.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 128)]
public struct vHavokPulleyConstraintDesc
{
    [FieldOffset(0)] public vHavokConstraintDesc m_base;
    [FieldOffset(96)] public hkvVec3 m_vPulleyPivotA;
    [FieldOffset(108)] public hkvVec3 m_vPulleyPivotB;
    [FieldOffset(120)] public float m_fLeverage;
    [FieldOffset(124)] public float m_fRopeLength;
}
