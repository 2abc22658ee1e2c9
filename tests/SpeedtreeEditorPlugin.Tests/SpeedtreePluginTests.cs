/*
 * Exercises the SpeedTree plug-in end to end through the editor host that TreeScene sets up. The
 * tests cover loading and unloading registration, the engine tree behind a placed tree shape, and
 * the wind offset generator's operations, hot spots and drawing. They also cover conversion of old
 * trees into version 5 groups, and scene save, load and clone. Shapes come from the plug-in's
 * creators and enter the scene through actions, so undo and the native engine objects behave as
 * they do in the editor.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using NUnit.Framework;
using Speedtree5EditorPlugin;

namespace SpeedtreeEditorPlugin.Tests
{
  /// <summary>One test per job of the plug-in, through the plug-in as the host joins it.</summary>
  [TestFixture]
  public class SpeedtreePluginTests : TreeScene
  {
    [Test]
    public void Load_RegistersBothCreatorsAndTheManagedComponents_UnloadUndoesBoth()
    {
      // After the SetUp load, the managed components count as registered once and both SpeedTree
      // creators are listed; UnloadAll must take both away again.
      Assert.AreEqual(1, Module1.s_iManagedComponentsRegistered);
      CollectionAssert.AreEquivalent(new[] { "Tree", "WindOffsetGenererator" },
        EditorManager.ShapeCreatorPlugins.Where(c => c.GetPluginCategory() == "SpeedTree").Select(c => c.GetPluginName()));
      CollectionAssert.AreEqual(new[] { "SpeedtreeEnginePlugin" }, EditorPlugin.EDITOR_PLUGIN_INFO.NativePluginNames);
      // The tree shape hands back the very info object the plug-in publishes, the one that names
      // the native engine plug-in.
      Assert.AreSame(EditorPlugin.EDITOR_PLUGIN_INFO, new SpeedTreeShape("t").GetPluginInformation());

      _loader.UnloadAll();
      Assert.AreEqual(0, Module1.s_iManagedComponentsRegistered);
      Assert.IsFalse(EditorManager.ShapeCreatorPlugins.Any(c => c.GetPluginCategory() == "SpeedTree"));
      // Reloads both assemblies in the SetUp order, so the fixture's TearDown, which unloads
      // everything again, finds the host as every other test leaves it.
      _loader.Load(typeof(Speedtree5EditorPlugin.EditorPlugin).Assembly.Location);
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    [Test]
    public unsafe void PlacedTree_IsAnEngineTreeOfItsModel_AtItsPlace_WithMaskAndWindPhase()
    {
      SpeedTreeShape tree = CreateTree("trees\\oak.spt", 10, 20);
      tree.Yaw = 90;
      tree.VisibleBitmask = (CSharpFramework.PropertyEditors.FlagsInt32_e)5;
      tree.WindPhaseOffset = 25;

      VTreeObject* pTree = Native(tree);
      // The engine tree keeps the model file name as a native ANSI string, so it is read back
      // through Marshal.
      Assert.AreEqual("trees\\oak.spt", Marshal.PtrToStringAnsi((System.IntPtr)pTree->m_pModel->m_szFilename));
      // The yaw of 90 shows up as the x of the engine orientation.
      Assert.AreEqual(new[] { 10f, 20f, 90f }, new[] { pTree->m_base.m_vPosition.x, pTree->m_base.m_vPosition.y, pTree->m_base.m_vOrientation.x });
      Assert.AreEqual(5, pTree->m_iVisibleBitMask);
      // The offset is a percentage of a wind cycle turned into radians: 25 gives 0.25 × 2π ≈
      // 1.5708.
      Assert.AreEqual(0.25 * 2 * System.Math.PI, pTree->m_fWindMatrixOffset, 1e-5);

      // Clearing the model removes the engine tree, so Native then yields a null pointer.
      tree.ModelFile = null;
      Assert.IsTrue(Native(tree) == null);
    }

    [Test]
    public void Generator_AssignsOffsetsByPositionToAllSelectedOrChildTrees_AsOneUndoStep()
    {
      SpeedTreeWindOfsShape generator = Create<SpeedTreeWindOfsShape>("WindOffsetGenererator", 0, 0);
      // Randomness 0 makes the offsets depend on position alone, so exact values can be asserted.
      generator.Randomness = 0;
      SpeedTreeShape near = CreateTree("oak.spt", 100, 0), far = CreateTree("oak.spt", 250, 0);
      SpeedTreeShape child = new SpeedTreeShape("child");
      // The child is added under the generator rather than under the layer, which is what the
      // shape child trees operation works on.
      EditorManager.Actions.Add(new CSharpFramework.Actions.AddShapeAction(child, generator, generator.ParentLayer, true));
      child.Position = new Vector3F(400, 0, 0);

      generator.PerformRelevantOperation("Assign Wind Offset\\all trees", 0, 1);
      // At x = 100, 250 and 400 the offsets 20, 50 and 80 are each a fifth of the x position,
      // growing in step with distance along the generator's x axis.
      Assert.AreEqual(new[] { 20f, 50f, 80f }, new[] { near.WindPhaseOffset, far.WindPhaseOffset, child.WindPhaseOffset });
      // A single Undo puts all three back to 0, so the whole assignment is one undo step.
      EditorManager.Actions.Undo();
      Assert.AreEqual(new[] { 0f, 0f, 0f }, new[] { near.WindPhaseOffset, far.WindPhaseOffset, child.WindPhaseOffset });

      _view.SelectedShape = far;
      // The selection holds only far, and the child operation then sets only child; near keeps 0.
      generator.PerformRelevantOperation("Assign Wind Offset\\selected trees", 0, 1);
      generator.PerformRelevantOperation("Assign Wind Offset\\shape child trees", 0, 1);
      Assert.AreEqual(new[] { 0f, 50f, 80f }, new[] { near.WindPhaseOffset, far.WindPhaseOffset, child.WindPhaseOffset });
    }

    [Test]
    public void GeneratorHotSpots_DragWaveLengthAndRandomness_AndTheGeneratorDrawsThem()
    {
      SpeedTreeWindOfsShape generator = Create<SpeedTreeWindOfsShape>("WindOffsetGenererator", 0, 0);
      // The expected values below are worked at an orthographic scale of 1.
      _view.OrthographicScale = 1;
      _view.SelectedShape = generator;
      // The first distance hot spot is taken as the wave length and the second as the randomness,
      // by the order in which the view lists them.
      HotSpotDistance[] hotSpots = _view.HotSpots.OfType<HotSpotDistance>().ToArray();
      Drag(hotSpots[0], 100);
      Drag(hotSpots[1], 25);
      Assert.AreEqual(600f, generator.WaveLength);
      Assert.AreEqual(20f + 25f / 3f, generator.Randomness, 1e-4);

      LineRecorder lines = new LineRecorder();
      _view.EngineManager = lines;
      // Drawing in selection mode through the recorder captures line ends: the first ends one wave
      // length out on x, and the second at wave length × randomness / 200, here 600 × 28.33 / 200
      // ≈ 85.
      generator.RenderShape(_view, ShapeRenderMode.SELECTION);
      Assert.AreEqual(new Vector3F(600, 0, 0), lines.Ends[0]);
      Assert.AreEqual(600f * generator.Randomness / 200f, lines.Ends[1].X, 1e-3);

      // Deselecting the generator takes its hot spots out of the view.
      _view.SelectedShape = null;
      Assert.IsEmpty(_view.HotSpots.OfType<HotSpotDistance>());
    }

    [Test]
    public void ConvertToVersion5_MovesTheTreesIntoAGroupOfTheirModel_Undoably()
    {
      SpeedTreeShape tree = CreateTree("trees\\oak.spt", 10, 0);
      tree.Yaw = 45;
      // An old tree offers the conversion operation; performing it with index 0 of count 1
      // converts this tree alone.
      Assert.Contains("Convert to version 5.0 group", tree.RelevantOperations);
      tree.PerformRelevantOperation("Convert to version 5.0 group", 0, 1);

      SpeedTree5GroupShape group = EditorManager.Scene.AllShapes.OfType<SpeedTree5GroupShape>().Single();
      // The group's model is the tree's .spt name with the extension .srt.
      Assert.AreEqual("trees\\oak.srt", group.SingleModelFile);
      SpeedTreeInstanceProxyShape instance = group.ChildCollection.OfType<SpeedTreeInstanceProxyShape>().Single();
      Assert.AreEqual(new Vector3F(10, 0, 0), instance.Position);
      Assert.AreEqual(45f, instance.Yaw);
      // The old tree leaves the scene; one Undo brings it back and takes the group out.
      Assert.IsNull(tree.Parent);

      EditorManager.Actions.Undo();
      Assert.IsNull(group.Parent);
      Assert.IsNotNull(tree.Parent);
    }

    [Test]
    public void SaveAndLoad_KeepTreesAndGenerator_CloneKeepsThem()
    {
      SpeedTreeShape tree = CreateTree("oak.spt", 3, 4);
      tree.WindPhaseOffset = 40;
      tree.VisibleBitmask = (CSharpFramework.PropertyEditors.FlagsInt32_e)3;
      SpeedTreeWindOfsShape generator = Create<SpeedTreeWindOfsShape>("WindOffsetGenererator", 0, 0);
      generator.WaveLength = 300;
      generator.Randomness = 10;
      // The scene is saved into the per-test project folder, which TearDown deletes.
      string sceneFile = Path.Combine(_projectDir, "trees.scene");
      EditorManager.Scene.Save(sceneFile);
      EditorManager.Scene.Close();

      EditorManager.Scene = IScene.Load(sceneFile);
      SpeedTreeShape loaded = EditorManager.Scene.AllShapes.OfType<SpeedTreeShape>().Single();
      SpeedTreeWindOfsShape loadedGenerator = EditorManager.Scene.AllShapes.OfType<SpeedTreeWindOfsShape>().Single();
      Assert.AreEqual("oak.spt", loaded.ModelFile);
      Assert.AreEqual(40f, loaded.WindPhaseOffset);
      Assert.AreEqual(3, (int)loaded.VisibleBitmask);
      Assert.AreEqual(new[] { 300f, 10f }, new[] { loadedGenerator.WaveLength, loadedGenerator.Randomness });
      unsafe
      {
        // The loaded tree has an engine tree again, placed at the saved x of 3.
        Assert.AreEqual(3f, Native(loaded)->m_base.m_vPosition.x);
      }

      // Clones of the loaded shapes keep the model, the phase offset and the wave length.
      SpeedTreeShape clone = (SpeedTreeShape)loaded.Clone();
      Assert.AreEqual(new object[] { "oak.spt", 40f }, new object[] { clone.ModelFile, clone.WindPhaseOffset });
      Assert.AreEqual(300f, ((SpeedTreeWindOfsShape)loadedGenerator.Clone()).WaveLength);
    }

    /// <summary>
    /// Runs one full drag of a hot spot along x in the active view, calling begin, drag and end in
    /// this order.
    /// </summary>
    static void Drag(HotSpotDistance hotSpot, float fDeltaX)
    {
      hotSpot.OnDragBegin(EditorManager.ActiveView);
      hotSpot.OnDrag(EditorManager.ActiveView, fDeltaX, 0);
      hotSpot.OnDragEnd(EditorManager.ActiveView);
    }

    /// <summary>An engine manager that keeps the ends of the lines drawn.</summary>
    class LineRecorder : IEngineManager
    {
      /// <summary>
      /// Only end points are kept, in drawing order, so tests pick lines by the order in which the
      /// shape draws them.
      /// </summary>
      public readonly System.Collections.Generic.List<Vector3F> Ends = new System.Collections.Generic.List<Vector3F>();

      public override void RenderLine(Vector3F start, Vector3F end, uint color, float lineWidth)
      {
        Ends.Add(end);
      }
    }
  }
}
