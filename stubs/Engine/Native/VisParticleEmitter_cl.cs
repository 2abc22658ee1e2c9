// Stand-in for the native engine: the emitter of a particle group (its type, zone and emission settings).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisParticleEmitter_cl
{
    public int m_eType;
    public fixed float m_ZoneOption[4];
    public bool m_bEmitFromSurface;
    public float fConeAngle;
    public float m_fMinConeAngle;
    public VisStochasticalParam_cl particlesPerSec;
    public VisStochasticalParam_cl fixParticleCount;
    public VisStochasticalParam_cl startupFillPercentage;
    /// <summary>The emission count over time, y in 0..1.</summary>
    public VCurve2D countCurve;
    public float fCountLookupTime;
    public bool m_bRandomOffset;
    public VString m_szEmitterMask;
}
