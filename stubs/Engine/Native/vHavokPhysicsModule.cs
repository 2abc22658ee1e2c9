// Stand-in for the native engine: the physics module of the scene (simulation switch, debug drawing, visual debugger port).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct vHavokPhysicsModule
{
    public bool m_bSimulationRunning;
    public bool m_bDebugRigidBodies;
    public bool m_bDebugRagdolls;
    public bool m_bDebugCharacterControllers;
    public bool m_bDebugTriggerVolumes;
    public bool m_bDebugBlockerVolumes;
    public bool m_bDebugStaticMeshes;
    public int m_iVisualDebuggerPort;
}
