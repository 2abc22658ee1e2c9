// Stand-in for the native engine: one emitter group of a particle effect file (its name and emitter).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisParticleGroupDescriptor_cl
{
    public VString m_sName;
    public VisParticleEmitter_cl* m_pEmitter;
}
