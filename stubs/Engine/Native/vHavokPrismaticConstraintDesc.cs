// Stand-in for the native engine: the prismatic constraint's descriptor.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 112)]
public struct vHavokPrismaticConstraintDesc
{
    [FieldOffset(0)] public vHavokConstraintDesc m_base;
    [FieldOffset(96)] public float m_fLinearMin;
    [FieldOffset(100)] public float m_fLinearMax;
    [FieldOffset(104)] public bool m_bAllowRotationAroundAxis;
}
