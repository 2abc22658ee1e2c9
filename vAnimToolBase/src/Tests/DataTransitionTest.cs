/*
 * Tests creating, loading and saving transition data for the WarriorEvents model. Setup loads the
 * model, then unloads any transition data that came with it, so each test starts with a model but
 * no transitions. Teardown unloads the model and expects the transition data to be gone as well.
 * Mismatched files must load with a warning and end with one transition set per sequence, while an
 * invalid file must raise an error and leave no data.
 */
using System;
using System.IO;
using NUnit.Framework;
using vAnimToolBase.Editor;

namespace vAnimToolBase.Tests
{
    [TestFixture]
    public class DataTransitionTest
    {
        [SetUp]
        public void InitTest()
        {
            System.Windows.Forms.Application.DoEvents();
            // Use dummy dialog for messages
            TestMessageAdapter Dummy = new TestMessageAdapter();
            // A fresh adapter each time, so warning and error flags are read from this test only.
            AppInterface.Instance.MessageAdapter = Dummy;

            // Load Model
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorEvents.MODEL";

            // Test if Pre-Condition is valid
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test pre-condition: Model loaded at beginning");

            // Load Model
            AppInterface.Instance.LoadEntityModel(FilenameSrc);
            Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "Loading model data failed");

            // Test if Pre-Condition is valid
            AppInterface.Instance.UnloadTransitionData();
            // Transition data is cleared explicitly because loading a model can also load
            // transitions, as the other fixtures' setups assert.
            Assert.IsNull(AppInterface.Instance.TransitionData, "Invalid test pre-condition: Transition data loaded at beginning");
        }

        [TearDown]
        public void DeInitTest()
        {
            // Unload Model
            AppInterface.Instance.UnloadEntityModel();
            // Unloading the model must also drop the transition data, which the next assertion
            // checks.
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test post-condition: Model still loaded");

            // Test if Post-Condition was met
            Assert.IsNull(AppInterface.Instance.TransitionData, "Invalid test post-condition: Transition data still loaded");
        }

        /// <summary>
        /// Test new transition data
        /// </summary>
        [Test]
        public void LoadNewTransitionData()
        {
            AppInterface.Instance.NewTransitionData();
            // Builds transition data for the model loaded in setup, with no file involved; the
            // test only checks that data now exists.
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading new transition data failed");
        }

        /// <summary>
        /// Test regular transition data
        /// </summary>
        [Test]
        public void LoadTransitionData()
        {
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorEvents.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
        }

        [Test]
        public void LoadLessTransitionData()
        {
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorLess.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            // A file that does not fit the model must still load, but with a warning.
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasWarning, "No warning notification");
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
            int SeqCount = AppInterface.Instance.AnimationData.Sequences.Count;
            int TransitionCount = AppInterface.Instance.TransitionData.Table.TransitionSets.Count;
            // After loading, the table must hold exactly one transition set per animation
            // sequence: for example, 6 sequences need 6 sets, whatever the file held.
            Assert.IsTrue(SeqCount == TransitionCount, "Transition number unlike sequence number");
        }

        [Test]
        public void LoadMoreTransitionData()
        {
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorMore.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            // Same three checks as the previous test on a second mismatched file.
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasWarning, "No warning notification");
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
            int SeqCount = AppInterface.Instance.AnimationData.Sequences.Count;
            int TransitionCount = AppInterface.Instance.TransitionData.Table.TransitionSets.Count;
            Assert.IsTrue(SeqCount == TransitionCount, "Transition number unlike sequence number");
        }

        [Test]
        public void LoadUnlikeTransitionData()
        {
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"Unlike.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasWarning, "No warning notification");
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
            int SeqCount = AppInterface.Instance.AnimationData.Sequences.Count;
            int TransitionCount = AppInterface.Instance.TransitionData.Table.TransitionSets.Count;
            Assert.IsTrue(SeqCount == TransitionCount, "Transition number unlike sequence number");
        }

        [Test]
        public void LoadInvalidTransitionData()
        {
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"Invalid.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            // An invalid file must raise an error and leave TransitionData null rather than partly
            // loaded.
            Assert.IsTrue(AppInterface.Instance.MessageAdapter.HasError, "No error notification");
            Assert.IsNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
        }

        [Test]
        public void SaveTransitionData()
        {
            // Reuses the load test to get valid data in place before saving.
            LoadTransitionData();
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorSave.vTransition";
            // Removes any file left by an earlier run so the existence check proves this save
            // wrote it; File.Delete does not throw when the file is missing.
            File.Delete(FilenameSrc);
            Assert.IsFalse(File.Exists(FilenameSrc), "Target save file already exists");
            AppInterface.Instance.SaveTransitionData(FilenameSrc);
            Assert.IsTrue(File.Exists(FilenameSrc), "Saving transition file failed");
            // Removes the saved file again so the test data folder is left as it was.
            File.Delete(FilenameSrc);
        }

    }

}
