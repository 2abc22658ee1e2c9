// Stand-in for the native engine: a particle effect placed in the scene (the particle editor's preview instance).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VisParticleEffect_cl
{
    public VisObject3D_cl m_base;
    /// <summary>Starts again when it ends.</summary>
    public bool m_bLooped;
    /// <summary>Set once the effect is removed from the scene.</summary>
    public bool m_bDestroyed;
}
