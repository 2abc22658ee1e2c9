/*
 * Plays each kind of transition on one cell of the transition matrix and checks that playback time
 * stays inside the transition's length. Setup loads the WarriorEvents model and selects the cell
 * at (1, 1), which must switch to transition mode and build an immediate table. Teardown unloads
 * the model and requires all data to be gone. Each test fixes the playback flags, then for five
 * runs sets a transition type through SetTransition and plays it with TransitionPlaybackTest. That
 * method samples the timeline and mode time while RefreshControls redraws only when previews are
 * enabled.
 */
using System;
using System.Diagnostics;
using NUnit.Framework;
using vAnimToolBase.Editor;
using vAnimToolBase.Data;
using vAnimToolBase.Engine;
using vAnimToolBase.Helper;
using vAnimToolBase.UIElements;


namespace vAnimToolBase.Tests
{
    [TestFixture]
    public class PlaybackTransitionTest
    {
        [SetUp]
        public void InitTest()
        {
            // Let queued window messages run before state is checked.
            System.Windows.Forms.Application.DoEvents();

            // Use dummy dialog for messages
            TestMessageAdapter Dummy = new TestMessageAdapter();
            // A fresh message adapter per test keeps recorded notices from carrying over between
            // tests.
            AppInterface.Instance.MessageAdapter = Dummy;

            // Load Model
            String FilenameModel = TestManager.Helpers.TestDataDir + @"WarriorEvents.MODEL";

            // Test if Pre-Condition is valid
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test pre-condition: Model loaded at beginning");

            // Load Model
            AppInterface.Instance.LoadEntityModel(FilenameModel);
            Assert.IsNotNull(AppInterface.Instance.ActiveEntity, "Loading model data failed");
            Assert.IsNotNull(AppInterface.Instance.AnimationData, "Loading animation data failed");
            Assert.IsNotNull(AppInterface.Instance.TransitionData, "Loading transition data failed");
            // Selecting a cell is what activates transition mode and builds the immediate table
            // from which the tests read their duration.
            AppInterface.Instance.TransitionMatrix.TransitionArea.SelectTransition(1, 1);
            Assert.IsNotNull(AppInterface.Instance.ActiveTransition, "Failed to select transition");
            Assert.IsNotNull(AppInterface.Instance.ImmediateTable, "Failed to initialize immediate transition table");
            // Reference comparison: the active mode must be the very TransitionMode instance held
            // by Modes.
            Assert.IsTrue(AppInterface.Instance.ActiveMode == AppInterface.Instance.Modes.TransitionMode,
                "Wrong mode active");
        }

        [TearDown]
        public void DeInitTest()
        {
            // Unload Model
            AppInterface.Instance.UnloadEntityModel();
            // Unloading the model must clear the entity, animation and transition data together.
            Assert.IsNull(AppInterface.Instance.ActiveEntity, "Invalid test post-condition: Model data still loaded");
            Assert.IsNull(AppInterface.Instance.AnimationData, "Invalid test post-condition: Animation data still loaded");
            Assert.IsNull(AppInterface.Instance.TransitionData, "Invalid test post-condition: Transition data still loaded");
        }


        [Test]
        public void PlayTransitionOnce()
        {
            System.Windows.Forms.Application.DoEvents();

            // Plays without looping or offset delta and with source and target expansion off, so
            // only the transition itself runs.
            AppInterface.Instance.PlaybackLoop = false;
            AppInterface.Instance.PlaybackOffsetDelta = false;
            AppInterface.Instance.ExpandTransitionSource = false;
            AppInterface.Instance.ExpandTransitionTarget = false;

            // Use all types of transition delta test 
            const int TEST_RUNS = 5;

            // Runs 0 to 4 map through SetTransition to immediate, crossfade, synchronized, morph
            // and default, each played in turn on the same matrix cell.
            for (int i = 0; i < TEST_RUNS; i++)
                
            {
              SetTransition(i);
              TransitionPlaybackTest();
          }
        }

        [Test]
        public void PlayTransitionLooped()
        {
            System.Windows.Forms.Application.DoEvents();

            // Same five runs as PlayTransitionOnce, but with looping on.
            AppInterface.Instance.PlaybackLoop = true;
            AppInterface.Instance.PlaybackOffsetDelta = false;
            AppInterface.Instance.ExpandTransitionSource = false;
            AppInterface.Instance.ExpandTransitionTarget = false;

            // Use all types of transition delta test 
            const int TEST_RUNS = 5;

            for (int i = 0; i < TEST_RUNS; i++)
            {
                SetTransition(i);
                TransitionPlaybackTest();
            }
        }

        public void PlayTransitionOffsetDelta()
        {
            System.Windows.Forms.Application.DoEvents();

            AppInterface.Instance.PlaybackLoop = true;
            AppInterface.Instance.PlaybackOffsetDelta = true;
            AppInterface.Instance.ExpandTransitionSource = false;
            AppInterface.Instance.ExpandTransitionTarget = false;

            // Use all types of transition delta test 
            const int TEST_RUNS = 5;

            for (int i = 0; i < TEST_RUNS; i++)
            {
                SetTransition(i);
                TransitionPlaybackTest();
            }
        }

        [Test]
        public void PlayTransitionExpandedLooped()
        {
            System.Windows.Forms.Application.DoEvents();

            // Looping with source and target expansion both on. The bounds check still uses the
            // table's total duration.
            AppInterface.Instance.PlaybackLoop = true;
            AppInterface.Instance.PlaybackOffsetDelta = false;
            AppInterface.Instance.ExpandTransitionSource = true;
            AppInterface.Instance.ExpandTransitionTarget = true;

            // Use all types of transition delta test 
            const int TEST_RUNS = 5;

            for (int i = 0; i < TEST_RUNS; i++)
            {
                SetTransition(i);
                TransitionPlaybackTest();
            }
        }


        /// <summary>
        /// Test transition playback of specific transition duration
        /// </summary>
        public void TransitionPlaybackTest()
        {
            // Each flag starts true and is set false by the first sample out of range. It never
            // turns back to true, so one bad sample fails the test.
            bool TimelineAreValid = true;
            bool ModeValuesAreValid = true;

            // Most likely duration of transiton
            float TransitionDuration = AppInterface.Instance.ImmediateTable.GetTotalDuration();
            
            // Playback time of transiton
            int PlayTime = (int)(TransitionDuration * 1500);
            // PlayTime is the total duration times 1500, used as milliseconds, so a duration of
            // 2.0 gives 3000 ms. If the duration is in seconds, sampling goes on half again past
            // the end, so behaviour after the end is checked too.
            Stopwatch TimeWatch = new Stopwatch();
            TimeWatch.Start();

            // Play transition for duration
            AppInterface.Instance.ActiveMode.Play();
            // Busy loop that samples as fast as it can, with RefreshControls as the only work
            // besides reading the two time values.
            while (TimeWatch.ElapsedMilliseconds < PlayTime)
            {
                float CurTimelinePos = AppInterface.Instance.AnimationPanel.Timeline.TimePosition;
                float CurModeTime = AppInterface.Instance.ActiveMode.GetTime();

                // The valid range is 0 to TransitionDuration inclusive: with a duration of 2.0, a
                // position of 2.0 passes and 2.01 fails.
                if (CurTimelinePos < 0.0f || CurTimelinePos > TransitionDuration)
                    TimelineAreValid = false;

                // The active mode's own clock is held to the same range, separately from the
                // timeline shown in the panel.
                if (CurModeTime < 0.0f || CurModeTime > TransitionDuration)
                    ModeValuesAreValid = false;

                RefreshControls();
            }

            // Test if Pre-Condition is valid
            Assert.IsTrue(TimelineAreValid, "Timeline value is outside transition duration bounds");
            // Checked only after the loop, so a failing run still plays for the full PlayTime
            // before reporting.
            Assert.IsTrue(ModeValuesAreValid, "Active mode time value is outside transition duration bounds");
        }




        /// <summary>
        /// Set immediate transition in matrix
        /// </summary>
        public void SetImmediateTransitionInMatrix()
        {
            // Set transition
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetImmediateTransition();

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveTransition is TransitionImmediate, 
                "Transition Immediate not applied");
            // Redraws so the new transition is shown before it is played, when previews are on.
            RefreshControls();
        }

        /// <summary>
        /// Set crossfade transition in matrix
        /// </summary>
        public void SetCrossFadeTransitionInMatrix()
        {
            // Set transition
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetCrossFadeTransition();

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveTransition is TransitionCrossFade,
                "Transition CrossFade not applied");
            RefreshControls();
        }

        /// <summary>
        /// Set synchronized transition in matrix
        /// </summary>
        public void SetSynchronizedTransitionInMatrix()
        {
            // Set transiton
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetSynchronizedTransition();

            // Test if Pre-Condition is valid
            if (AppInterface.Instance.ActiveSourceSequence.CanBeSynchronizedWith(
                AppInterface.Instance.ActiveTargetSequence))
            {
                // A synchronized transition is possible only when the source sequence can be
                // synchronized with the target; in that case the matrix must have applied one.
                Assert.IsTrue(AppInterface.Instance.ActiveTransition is TransitionImmediateSync,
                "Transition Synchronized not applied on synchronized transition");
            }
            else
            {
                // Otherwise the matrix must have refused it, leaving another transition type
                // active.
                Assert.IsFalse(AppInterface.Instance.ActiveTransition is TransitionImmediateSync,
                "Transition Synchronized applied on non-synchronized transition");
            }
            RefreshControls();
        }

        /// <summary>
        /// Set morphed transition in matrix
        /// </summary>
        public void SetMorphTransitionInMatrix()
        {
            // Set transiton
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetMorphedTransition();

            // Test if Pre-Condition is valid
            if (AppInterface.Instance.ActiveSourceSequence.CanBeSynchronizedWith(
                AppInterface.Instance.ActiveTargetSequence))
            {
                // Morph follows the same rule as synchronized: TransitionCrossFadeSync must appear
                // exactly when the pair can be synchronized.
                Assert.IsTrue(AppInterface.Instance.ActiveTransition is TransitionCrossFadeSync,
                "Transition Morph not applied on synchronized transition");
            }
            else
            {
                Assert.IsFalse(AppInterface.Instance.ActiveTransition is TransitionCrossFadeSync,
                "Transition Morph applied on non-synchronized transition");
            }
            RefreshControls();
        }

        /// <summary>
        /// Set None transition in matrix
        /// </summary>
        public void SetNoneTransitionInMatrix()
        {
            // Set transiton
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetNoneTransition();

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveTransition is TransitionNone, 
                "Transition None not applied");
            RefreshControls();
        }

        /// <summary>
        /// Set Default transition from data in matrix
        /// </summary>
        public void SetDefaultTransitionInMatrix()
        {
            // Set transiton
            AppInterface.Instance.TransitionMatrix.TransitionArea.SetDefaultTransition();

            // Test if Pre-Condition is valid
            Assert.IsTrue(AppInterface.Instance.ActiveTransition.ID == 0, 
                "Transition Default not applied");
            // The test treats an active transition with ID 0 as the default one from the data.
            RefreshControls();
        }



        /// <summary>
        /// Set transition in selected matrix position
        /// </summary>
        /// <param name="TypeIndex"></param>
        public void SetTransition(int TypeIndex)
        {
            // Index 4 and any value outside 0 to 4 both pick the default transition, so an
            // out-of-range index never fails here.
            switch (TypeIndex)
            {
                case 0:
                    SetImmediateTransitionInMatrix();
                    break;
                case 1:
                    SetCrossFadeTransitionInMatrix();
                    break;
                case 2:
                    SetSynchronizedTransitionInMatrix();
                    break;
                case 3:
                    SetMorphTransitionInMatrix();
                    break;
                case 4:
                    SetDefaultTransitionInMatrix();
                    break;
                default:
                    SetDefaultTransitionInMatrix();
                    break;
            }
        }

        /// <summary>
        /// Refresh application controls which need a redraw while testing
        /// </summary>
        public void RefreshControls()
        {
            // With previews off, all redraws and the simulated engine tick are skipped, so the
            // sampling loop only reads time values.
            if (TestManager.ShowPreview)
            {
                AppInterface.Instance.TransitionMatrix.Refresh();
                AppInterface.Instance.AnimationPanel.Refresh();
                AppInterface.Instance.TransitionPanel.Refresh();

                // Simulate rendering the scene as is done by plugin Ticked method
                AppInterface.Instance.EngineManager.RenderScene();
                // Unlike the RefreshControls in the editor-mode tests, this one does not sleep
                // after rendering, so sampling runs without pauses.
                AppInterface.Instance.OnEngineUpdated();
            }
        }





    }
}
