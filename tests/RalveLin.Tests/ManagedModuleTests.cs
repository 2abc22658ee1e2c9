/*
 * Tests the static ManagedModule against the native physics module instance that NativeMethods
 * returns. The simulation can only run between InitManagedModule and DeInitManagedModule. World
 * setup settings are set and read back through the same static API, and runtime settings are read
 * from the native defaults. All of this state is process-wide, so the tests share it.
 */
using NUnit.Framework;
using RalveLin;

namespace RalveLin.Tests
{
  /// <summary>
  /// The physics module's life and the world settings (ManagedModule over the engine's physics plug-in).
  /// </summary>
  [TestFixture]
  public unsafe class ManagedModuleTests
  {
    [Test]
    public void ModuleRunsTheSimulationOnlyWhileInitialized()
    {
      ManagedModule.InitManagedModule();
      StringAssert.StartsWith("Physics module", ManagedModule.GetVersionInfo());
      Assert.IsFalse(ManagedModule.IsSimulationRunning());
      // ToggleSimulation returns the new running state: true on the first call, false on the
      // second.
      Assert.IsTrue(ManagedModule.ToggleSimulation());
      Assert.IsTrue(ManagedModule.IsSimulationRunning());
      Assert.IsFalse(ManagedModule.ToggleSimulation());
      // The asserts below tie the first flag to rigid bodies and the fourth to trigger volumes;
      // ragdolls stay off.
      ManagedModule.EnableDebugRendering(true, false, false, true, false, false);
      ManagedModule.SetVisualDebuggerPort(25001);
      vHavokPhysicsModule* pModule = NativeMethods.vHavokPhysicsModule_GetInstance();
      Assert.IsTrue(pModule->m_bDebugRigidBodies && pModule->m_bDebugTriggerVolumes && !pModule->m_bDebugRagdolls);
      Assert.AreEqual(25001, pModule->m_iVisualDebuggerPort);

      ManagedModule.DeInitManagedModule();
      Assert.IsFalse(ManagedModule.IsSimulationRunning());
      // After de-initialization the toggle cannot start the simulation.
      Assert.IsFalse(ManagedModule.ToggleSimulation());
    }

    [Test]
    public void WorldSetupSettingsAreSetReadBackAndReset()
    {
      WorldSetupSettings settings = new WorldSetupSettings();
      settings.m_havokToVisionScale = 100.0f;
      settings.m_staticGeomMode = 1;
      settings.m_mergedStaticWeldingType = 2;
      ManagedModule.SetWorldSetupSettings(settings, true);

      WorldSetupSettings read = new WorldSetupSettings();
      ManagedModule.GetWorldSetupSettings(read);
      Assert.AreEqual(100.0f, read.m_havokToVisionScale);
      Assert.AreEqual(1, read.m_staticGeomMode);
      Assert.AreEqual(2, read.m_mergedStaticWeldingType);

      // A reset brings back a scale of 1.0 and static geometry mode 0.
      ManagedModule.ResetWorldSettings();
      ManagedModule.GetWorldSetupSettings(read);
      Assert.AreEqual(1.0f, read.m_havokToVisionScale);
      Assert.AreEqual(0, read.m_staticGeomMode);

      // Runtime settings are read from the native defaults, so -9.81 written there appears as
      // m_gravityZ.
      NativeMethods.vHavokPhysicsModule_GetDefaultWorldRuntimeSettings()->m_fGravityZ = -9.81f;
      WorldRuntimeSettings runtime = new WorldRuntimeSettings();
      ManagedModule.GetWorldRuntimeSettings(runtime);
      Assert.AreEqual(-9.81f, runtime.m_gravityZ);
    }
  }
}
