using System.Collections.Generic;

namespace ParticleEditorFramework.Particle
{
    /// <summary>
    /// Base of an editable particle effect file: its file name and its descriptors, one per emitter
    /// group, in file order.
    /// </summary>
    public abstract class IParticleEffectTemplate
    {
        List<ParticleEffectDescriptor> _descriptors = new List<ParticleEffectDescriptor>();

        /// <summary>The effect file's name.</summary>
        public string Filename { get; set; }

        public List<ParticleEffectDescriptor> Descriptors
        {
            get { return _descriptors; }
        }

        public void AddDescriptor(ParticleEffectDescriptor desc)
        {
            _descriptors.Add(desc);
        }
    }
}
