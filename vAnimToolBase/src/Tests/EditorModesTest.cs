using System;
using System.Threading;
using System.Diagnostics;
using NUnit.Framework;
using vAnimToolBase.Editor;
using vAnimToolBase.Data;

namespace vAnimToolBase.Tests
{
    /// <summary>
    /// Each test starts with the model and its blend data loaded, and teardown requires that
    /// unloading clears all three.
    /// </summary>
    [TestFixture]
    public class EditorModesTest
    {
        [SetUp]
        public void InitTest()
        {
            System.Windows.Forms.Application.DoEvents();
            // Use dummy dialog for messages
            TestMessageAdapter Dummy = new TestMessageAdapter();
            AppInterface.Instance.MessageAdapter = Dummy;

            // Load Model
            String FilenameModel = TestManager.Helpers.TestDataDir + @"WarriorEvents.MODEL";

            // Test if Pre-Condition is valid
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test pre-condition: Model loaded at beginning");

            // Load Model
            AppInterface.Instance.LoadEntityModel(FilenameModel);
            Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "Invalid test pre-condition: Loading model data failed");
            Assert.IsNotNull(AppInterface.Instance.AnimationData, "Invalid test pre-condition: Loading animation data failed");
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Invalid test pre-condition: Loading transition data failed");
        }

        [TearDown]
        public void DeInitTest()
        {
            // Unload Model
            AppInterface.Instance.UnloadEntityModel();
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test post-condition: Model data still loaded");
            Assert.IsNull(AppInterface.Instance.AnimationData, "Invalid test post-condition: Animation data still loaded");
            Assert.IsNull(AppInterface.Instance.TransitionData, "Invalid test post-condition: Transition data still loaded");
        }


        /// <summary>
        /// Test interactive mode by alternating sources and target sequences
        /// </summary>
        [Test]
        public void InteractiveModeTest()
        {
            // Load transition data
            String FilenameSrc = TestManager.Helpers.TestDataDir + @"WarriorEvents.vTransition";
            AppInterface.Instance.LoadTransitionData(FilenameSrc);
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");

            // Select Mode
            AppInterface.Instance.ActiveMode = AppInterface.Instance.Modes.InteractiveMode;

            // Don't delta time
            AppInterface.Instance.PlaybackOffsetDelta = false;

            // Play each sequence as source and target
            for (int i = 0; i < AppInterface.Instance.AnimationData.Sequences.Count; i++)
                for (int j = 0; j < AppInterface.Instance.AnimationData.Sequences.Count; j++)
                {
                    AppInterface.Instance.ActiveSequence = AppInterface.Instance.AnimationData.Sequences[i];
                    AppInterface.Instance.AnimationList.Refresh();
                    UseActiveMode(1000);
                    
                    AppInterface.Instance.ActiveSequence = AppInterface.Instance.AnimationData.Sequences[j];
                    AppInterface.Instance.AnimationList.Refresh();
                    UseActiveMode(1000);
                }
        }

        /// <summary>
        /// Use all modes in any sequence in active state
        /// </summary>
        [Test]
        public void ChangeModeInActiveState()
        {
            // Use all editor modes in active state 
            const int MODE_COUNT = 4;

            // Switches from each of the four modes to each other, including itself, 16 pairs in
            // all.
            for (int i = 0; i < MODE_COUNT; i++)
                for (int j = 0; j < MODE_COUNT; j++)
                {
                    SetMode(i);
                    SetMode(j);
                }
        }

        /// <summary>
        /// Load a new model while a mode is active
        /// </summary>
        [Test]
        public void ChangeModelInActiveMode()
        {
            // Use all editor modes after changing model
            const int MODE_COUNT = 4;

            for (int i = 0; i < MODE_COUNT; i++)
            {
                // Test if Pre-Condition is valid
                Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "No Model loaded before active mode");

                // Load Another Model
                String FilenameModel = TestManager.Helpers.TestDataDir + @"WarriorEvents.MODEL";
                Assert.IsTrue(AppInterface.Instance.LoadEntityModel(FilenameModel));
                Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "Loading model data failed");
                Assert.IsNotNull(AppInterface.Instance.AnimationData, "Loading animation data failed");
                Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");

                // Set different mode
                SetMode(i);
            }
        }




        /// <summary>
        /// Select Mode by index
        /// </summary>
        /// <param name="index">0 = InactiveMode, 
        ///                     1 = AnimationMode, 
        ///                     2 = TransitionMode, 
        ///                     3 = InteractiveMode
        /// </param>
        public void SetMode(int index)
        {
            // Indices outside 0 to 3 do nothing.
            switch (index)
            {
                case 0:
                    UseInactiveMode();
                    break;
                case 1:
                    UseAnimationMode();
                    break;
                case 2:
                    UseTransitionMode();
                    break;
                case 3:
                    UseInteractiveMode();
                    break;
            }
        }
        /// <summary>
        /// Disable active mode after a short time
        /// </summary>
        public void UseInactiveMode()
        {
            AppInterface.Instance.ActiveMode = AppInterface.Instance.Modes.InactiveMode;
            UseActiveMode(500);
        }

        /// <summary>
        /// Select animation mode after a short time
        /// </summary>
        public void UseAnimationMode()
        {
            AppInterface.Instance.ActiveMode = AppInterface.Instance.Modes.AnimationMode;
            // Needs a sequence named "Idle" in the sample model; choosing a sequence must not move
            // the editor out of animation mode.
            AppInterface.Instance.ActiveSequence = AppInterface.Instance.AnimationData.GetAnimationSequence("Idle");

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveMode == AppInterface.Instance.Modes.AnimationMode, "Wrong mode after sequence has been selected");

            UseActiveMode(500);
        }

        /// <summary>
        /// Select transition mode after a short delay
        /// </summary>
        public void UseTransitionMode()
        {
            // Selecting a cell is what enters blend mode; the mode is not set directly here.
            AppInterface.Instance.TransitionMatrix.TransitionArea.SelectTransition(1, 1);

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveMode == AppInterface.Instance.Modes.TransitionMode, "Wrong mode after transition has been selected");
            Assert.IsNotNull(AppInterface.Instance.ImmediateTable, "Immediate table hasn't been initialized after transiton got selected");
            UseActiveMode(500);
        }

        /// <summary>
        /// Select interactive mode after a short time
        /// </summary>
        public void UseInteractiveMode()
        {
            AppInterface.Instance.ActiveMode = AppInterface.Instance.Modes.InteractiveMode;
            AppInterface.Instance.ActiveSequence = AppInterface.Instance.AnimationData.GetAnimationSequence("Idle");
            // Choosing two sequences in turn gives the interactive mode a change between them to
            // play.
            AppInterface.Instance.ActiveSequence = AppInterface.Instance.AnimationData.GetAnimationSequence("Walk");
            UseActiveMode(500);
        }

        /// <summary>
        /// Play with active mode for a specific time
        /// </summary>
        /// <param name="useTime">Time in ms to play</param>
        public void UseActiveMode(int useTime)
        {
            Stopwatch TimeWatch = new Stopwatch();
            TimeWatch.Start();
            AppInterface.Instance.ActiveMode.Play();
            // Busy-waits while refreshing; with no preview nothing pauses until the time runs out.
            while (TimeWatch.ElapsedMilliseconds < (useTime))
            {
                RefreshControls();
            }
        }



        /// <summary>
        /// Refresh required application controls while testing
        /// </summary>
        public void RefreshControls()
        {
            if (TestManager.ShowPreview)
            {
                AppInterface.Instance.TransitionMatrix.Refresh();
                AppInterface.Instance.AnimationPanel.Refresh();
                AppInterface.Instance.TransitionPanel.Refresh();
                // Simulate rendering the scene as is done by plugin Ticked method
                AppInterface.Instance.OnEngineUpdated();
                AppInterface.Instance.EngineManager.RenderScene();
                // Slows each frame so the preview stays visible.
                Thread.Sleep(TestManager.SleepTime);
            }
        }

    }
}
