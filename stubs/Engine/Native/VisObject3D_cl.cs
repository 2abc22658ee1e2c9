// Stand-in for the native engine: an engine object placed in 3D (position, orientation, parent); fits in a VisBaseEntity_cl block.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisObject3D_cl
{
    public VisTypedEngineObject_cl m_base;
    public hkvVec3 m_vPosition;
    /// <summary>Yaw, pitch and roll in degrees.</summary>
    public hkvVec3 m_vOrientation;
    public VisObject3D_cl* m_pParent;
    public int m_iChildCount;
    /// <summary>Counts the visibility recomputations of the object and its children.</summary>
    public int m_iVisibilityUpdates;
    public int m_bVisible;
}
