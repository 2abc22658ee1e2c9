/*
 * Exercises the particle module's managed manager from start to stop: the module is initialised
 * and given an active view, then a preview effect pointer is planted in the manager's private
 * static field. Looping and deactivation are then driven through the manager's static calls, and a
 * created effect file shows up in the resource list. The finally block clears the view and
 * de-initialises the module even if an assertion fails.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using CSharpFramework;
using NUnit.Framework;
using ParticleManaged;

namespace ParticleManaged.Tests
{
  /// <summary>
  /// The particle module's start and stop, the preview effect and the engine's resources.
  /// </summary>
  [TestFixture]
  public class ParticleEngineManagerTests
  {
    [Test]
    public unsafe void ModulePreviewAndResources()
    {
      ManagedModule.InitManagedModule();
      EditorManager.ActiveView = new VisionViewBase();
      try
      {
        // the preview instance that the absent plug-in places
        VisParticleEffect_cl* pPreview = EngineStandIn.New<VisParticleEffect_cl>();
        // The DynamicMethod is owned by ParticleEngineManager with visibility checks skipped, so
        // its IL can store the pointer into the private static g_pParticleFXInstance.
        DynamicMethod setInstance = new DynamicMethod("SetInstance", null, new[] { typeof(IntPtr) }, typeof(ParticleEngineManager), true);
        ILGenerator il = setInstance.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Stsfld, typeof(ParticleEngineManager).GetField("g_pParticleFXInstance", BindingFlags.NonPublic | BindingFlags.Static));
        il.Emit(OpCodes.Ret);
        setInstance.Invoke(null, new object[] { (IntPtr)pPreview });

        ParticleEngineManager.SetLooped(true);
        Assert.IsTrue(pPreview->m_bLooped);

        // Deactivating both destroys the preview effect and clears the manager's pointer, so a
        // stale instance is never handed out afterwards.
        ParticleEngineManager.SetActivate(false);
        Assert.IsTrue(pPreview->m_bDestroyed);
        Assert.IsTrue(ParticleEngineManager.GetParticleFXInstance() == null);

        VisParticleEffectFile_cl.Create("Particles\\Smoke.xml");
        int iCount = ParticleEngineManager.GetResourceCount();
        // A newly created effect file is expected as the last resource, at index count - 1.
        Assert.AreEqual("Particles\\Smoke.xml", ParticleEngineManager.GetResourceFilename(iCount - 1));
        // An index equal to the count yields null rather than an exception.
        Assert.IsNull(ParticleEngineManager.GetResourceFilename(iCount));
      }
      finally
      {
        EditorManager.ActiveView = null;
        ManagedModule.DeInitManagedModule();
      }
    }
  }
}
