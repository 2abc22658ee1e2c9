/*
 * Checks model loading through the shared AppInterface singleton. A valid animated model must
 * load, render and unload, and a model without usable animation must raise an error. Setup and
 * teardown both require that no entity is loaded, so every test has to leave the application
 * empty.
 */
using System;
using NUnit.Framework;
using vAnimToolBase.Editor;

namespace vAnimToolBase.Tests
{
    [TestFixture]
    public class DataModelTest
    {
        [SetUp]
        public void InitTest()
        {
            // Pump pending window messages first so the UI has settled before state is checked.
            System.Windows.Forms.Application.DoEvents();

            // Use dummy dialog for messages
            TestMessageAdapter Dummy = new TestMessageAdapter();
            // A new adapter for every test, so the tests can read its HasError and HasWarning
            // flags.
            AppInterface.Instance.MessageAdapter = Dummy;

            // Test if Pre-Condition is valid
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test pre-condition: Model loaded at beginning");
        }

        [TearDown]
        public void DeInitTest()
        {
            // Test if Post-Condition was met
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test post-condition: Model still loaded");
        }


        [Test]
        public void LoadAnimatedModel()
        {
            var TestRes = TestManager.Helpers;

            // Load Test Model
            String FilenameSrc = TestRes.TestDataDir + @"WarriorEvents.MODEL";
            AppInterface.Instance.LoadEntityModel(FilenameSrc);
            Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "Loading model failed");

            // Render scene
            AppInterface.Instance.EngineManager.RenderScene();
            // Waits TestManager.SleepTime milliseconds after the render before unloading.
            System.Threading.Thread.Sleep(TestManager.SleepTime);

            // Unload Model
            AppInterface.Instance.UnloadEntityModel();
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Unloading model failed");
        }

        [Test]
        public void LoadNonAnimatedModel()
        {
            var TestRes = TestManager.Helpers;

            // Load Test Model
            String FilenameSrc = TestRes.TestDataDir + @"Torch.MODEL";
            AppInterface.Instance.LoadEntityModel(FilenameSrc);
            // Only the error flag is checked. The model is not unloaded here, so teardown's null
            // check relies on the failed load leaving no active entity.
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasError, "No error notification");
        }

        public void LoadInvalidModel()
        {
            var TestRes = TestManager.Helpers;

            // Load Test Model
            String FilenameSrc = TestRes.TestDataDir + @"Invalid.MODEL";
            AppInterface.Instance.LoadEntityModel(FilenameSrc);
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasError, "No error notification");
        }
    }

}
