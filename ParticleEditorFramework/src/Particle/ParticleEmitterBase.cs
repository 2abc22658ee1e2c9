using CSharpFramework.BaseTypes;

namespace ParticleEditorFramework.Particle
{
    /// <summary>
    /// The editable settings of a particle group's emitter: its type, zone options and emission.
    /// </summary>
    public class ParticleEmitterBase
    {
        /// <summary>The native emitter type.</summary>
        public int _type;

        // zone options
        public float _p0;
        public float _p1;
        public float _p2;
        public float _p3;

        public bool _bEmitFromSurface;
        public float _fConeAngle;
        public float _fMinConeAngle;

        public StochasticalParam _particlesPerSec = new StochasticalParam();
        public StochasticalParam _fixParticleCount = new StochasticalParam();
        public StochasticalParam _startupFillPercentage = new StochasticalParam();
        /// <summary>The emission count over time, y in 0..1.</summary>
        public Curve _countCurve = new Curve();
        public float _fCountLookupTime;
        public bool _bRandomOffset;
        public string _emitterMask;

        /// <summary>A new emitter of the given native type.</summary>
        public static ParticleEmitterBase CreateTypeInstance(int iType)
        {
            ParticleEmitterBase emitter = new ParticleEmitterBase();
            emitter._type = iType;
            return emitter;
        }
    }
}
