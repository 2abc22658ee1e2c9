// Stand-in for the native engine: the physics world's setup parameters (read when a scene loads).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct vHavokPhysicsModuleDefaultSetupWorldParams
{
    public float m_fInternalToVisionScale;
    public hkvStaticGeometryMode m_eStaticGeomMode;
    public int m_iMergedStaticWeldingType;
}
