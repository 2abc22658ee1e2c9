// Stand-in for the native engine: the stiff-spring chain's descriptor (the link pivot offset at offset 144).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 148)]
public struct vHavokStiffSpringConstraintChainDesc
{
    [FieldOffset(0)] public vHavokConstraintChainDesc m_base;
    [FieldOffset(144)] public float m_fLinkPivotOffset;
}
