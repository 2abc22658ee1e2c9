/*
 * Exposes static entry points that forward module setup and teardown to ParticleEngineManager.
 */
using ParticleEditorFramework.Particle;

namespace ParticleManaged
{
  public class ManagedModule
  {
    public static void InitManagedModule()
    {
      ParticleEngineManager.InitOneTime();
    }

    public static void DeInitManagedModule()
    {
      ParticleEngineManager.DeInitOneTime();
    }
  }
}
