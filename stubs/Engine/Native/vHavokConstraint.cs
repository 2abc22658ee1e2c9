// Stand-in for the native engine: a rigid-body constraint (reference counted; its typed-object view is at offset 8), holding a copy of its descriptor.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe struct vHavokConstraint
{
    [FieldOffset(0)] public VRefCounter m_refCounter;
    [FieldOffset(8)] public VTypedObject m_typedObject;
    /// <summary>The descriptor the constraint was created from (its largest type fits).</summary>
    [FieldOffset(16)] public fixed byte m_desc[128];
}
