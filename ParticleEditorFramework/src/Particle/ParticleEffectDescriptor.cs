namespace ParticleEditorFramework.Particle
{
    /// <summary>
    /// The editable copy of one emitter group of a particle effect template.
    /// </summary>
    public class ParticleEffectDescriptor
    {
        IParticleEffectTemplate _template;

        public ParticleEffectDescriptor(IParticleEffectTemplate template)
        {
            _template = template;
        }

        /// <summary>The group's name.</summary>
        public string Name { get; set; }

        /// <summary>The group's emitter.</summary>
        public ParticleEmitterBase Emitter { get; set; }
    }
}
