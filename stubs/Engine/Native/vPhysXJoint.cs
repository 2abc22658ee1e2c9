// Stand-in for the native engine: the physics plug-in's joint shape; it keeps what it was created and set with.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct vPhysXJoint
{
    public fixed byte m_header[8];
    /// <summary>The typed-object view, 8 bytes in.</summary>
    public VTypedObject m_typedObject;
    public int m_iJointType;
    public vPhysXEntity* m_pFirstEntity;
    public vPhysXEntity* m_pSecondEntity;
    public VVertex3f m_vFirstAnchor;
    public VVertex3f m_vSecondAnchor;
    public int m_bBreakable;
    public float m_fMaxForce;
    public float m_fMaxTorque;
    /// <summary>A copy of the descriptor the joint was created from.</summary>
    public fixed byte m_desc[192];
}
