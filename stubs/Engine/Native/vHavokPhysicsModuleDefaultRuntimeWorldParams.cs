// Stand-in for the native engine: the physics world's runtime parameters.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct vHavokPhysicsModuleDefaultRuntimeWorldParams
{
    public int m_bBroadPhaseSizeAuto;
    public float m_fBroadPhaseSizeManual;
    public float m_fGravityX;
    public float m_fGravityY;
    public float m_fGravityZ;
    public int m_bDiskShapeCaching;
    public int m_bDisableConstrainedBodiesCollisions;
    public int m_bEnableLegacyCompoundShapes;
    public fixed int m_iCollisionGroupMask[32];
    public int m_iSolverIterations;
    public int m_iSolverHardness;
}
