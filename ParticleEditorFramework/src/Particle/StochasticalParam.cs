namespace ParticleEditorFramework.Particle
{
    /// <summary>
    /// A random value given by its average and its variation.
    /// </summary>
    public class StochasticalParam
    {
        public float Average;
        public float Variation;

        public void Set(float fAverage, float fVariation)
        {
            Average = fAverage;
            Variation = fVariation;
        }
    }
}
