using System;
using NUnit.Framework;
using Helpers = CSharpFramework.TestManager.Helpers;
using CSharpFramework;

namespace PhysXEditorPlugin.Tests
{
  [TestFixture]
  class JointShapeTest
  {
    [SetUp]
    public void SetUp()
    {
      // Load Scene
      Helpers.OpenSceneFromFile(Helpers.TestDataDir + "\\PhysXBinding\\JointMuseum.scene");
      Helpers.ProcessEvents();
    }
    
    [TearDown]
    public void TearDown()
    {
      // Clean up the test environment
      Helpers.CloseActiveProject();
    }

    /// <summary>
    /// This test checks if the joints are not crashing during the simulation. The particular scene is setup
    /// for testing all different types of joints.    
    /// </summary>
    [Test]
    public void TestJointsNotCrashing()
    {
      // switch on simulation mode
      EditorManager.EditorMode = EditorManager.Mode.Simulate;
      Helpers.ProcessEvents();

      // wait 10 seconds
      DateTime start = DateTime.Now;
      // Simulates for about 10 seconds of wall-clock time while pumping events. The test passes if
      // nothing throws or crashes.
      while ((DateTime.Now - start).TotalSeconds <= 10)
      {
        // process pending events
        Helpers.ProcessEvents();
      }

      // switch back to normal mode
      EditorManager.EditorMode = EditorManager.Mode.Normal;
    }
  }
}
