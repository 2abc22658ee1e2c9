// Stand-in for the native engine: the descriptor a constraint chain is created from (the per-type field follows at offset 144).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 144)]
public unsafe struct vHavokConstraintChainDesc
{
    /// <summary>The chain's two ends; null is the world.</summary>
    [FieldOffset(0)] public VisBaseEntity_cl* m_pFirstEntity;
    [FieldOffset(8)] public VisBaseEntity_cl* m_pSecondEntity;
    /// <summary>The anchor pivots: in the entity's local space, or in world space for the world.</summary>
    [FieldOffset(16)] public hkvVec3 m_vFirstPivot;
    [FieldOffset(28)] public hkvVec3 m_vSecondPivot;
}
