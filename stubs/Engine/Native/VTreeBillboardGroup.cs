// Stand-in for the native engine: a group of tree billboards of the tree engine plug-in, with its box.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTreeBillboardGroup
{
    public fixed byte m_data[64];
    /// <summary>The world space box of the group.</summary>
    public VisBoundingBox_cl m_BoundingBox;
}
