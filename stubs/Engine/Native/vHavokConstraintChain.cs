// Stand-in for the native engine: a constraint chain (reference counted; its typed-object view is at offset 8), holding a copy of its descriptor.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 176)]
public unsafe struct vHavokConstraintChain
{
    [FieldOffset(0)] public VRefCounter m_refCounter;
    [FieldOffset(8)] public VTypedObject m_typedObject;
    /// <summary>The chain type (HavokConstraintChainType_e).</summary>
    [FieldOffset(16)] public int m_iType;
    /// <summary>The links the simulation built; none without a running simulation.</summary>
    [FieldOffset(20)] public uint m_iNumLinks;
    [FieldOffset(24)] public float m_fApproximationError;
    /// <summary>The descriptor the chain was created from.</summary>
    [FieldOffset(28)] public fixed byte m_desc[148];
}
