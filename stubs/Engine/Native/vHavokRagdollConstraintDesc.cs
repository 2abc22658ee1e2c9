// Stand-in for the native engine: the ragdoll constraint's descriptor (cone, plane and twist angles in radians at offsets 96 to 124).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 128)]
public struct vHavokRagdollConstraintDesc
{
    [FieldOffset(0)] public vHavokConstraintDesc m_base;
}
