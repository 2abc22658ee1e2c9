// Stand-in for the native engine: the ball-and-socket chain's descriptor (the last link's maximum gap at offset 144).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 148)]
public struct vHavokBallAndSocketConstraintChainDesc
{
    [FieldOffset(0)] public vHavokConstraintChainDesc m_base;
    [FieldOffset(144)] public float m_fMaximumLastLinkGap;
}
