// Stand-in for the native engine: a tree of the tree engine plug-in: a 3D object with its model, scaling, visible bitmask (at byte 256) and wind matrix offset (at byte 480).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 512)]
public unsafe struct VTreeObject
{
    /// <summary>Position and orientation of the tree.</summary>
    [FieldOffset(0)]
    public VisObject3D_cl m_base;
    [FieldOffset(256)]
    public int m_iVisibleBitMask;
    [FieldOffset(264)]
    public VTreeModel* m_pModel;
    [FieldOffset(272)]
    public float m_fScaling;
    [FieldOffset(480)]
    public float m_fWindMatrixOffset;
}
