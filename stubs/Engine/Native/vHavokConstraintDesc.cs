// Stand-in for the native engine: the descriptor a rigid-body constraint is created from (the per-type fields follow at offset 96).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 96)]
public unsafe struct vHavokConstraintDesc
{
    /// <summary>The constraint type (HavokConstraintType_e).</summary>
    [FieldOffset(0)] public int m_iType;
    /// <summary>The two constrained bodies; null is the world.</summary>
    [FieldOffset(8)] public VisBaseEntity_cl* m_pFirstEntity;
    [FieldOffset(16)] public VisBaseEntity_cl* m_pSecondEntity;
    /// <summary>The pivots: in the entity's local space, or in world space for the world.</summary>
    [FieldOffset(24)] public hkvVec3 m_vFirstPivot;
    [FieldOffset(36)] public hkvVec3 m_vSecondPivot;
    /// <summary>The constraint's own position and axis in world space.</summary>
    [FieldOffset(48)] public hkvVec3 m_vConstraintPivot;
    [FieldOffset(60)] public hkvVec3 m_vConstraintAxis;
}
