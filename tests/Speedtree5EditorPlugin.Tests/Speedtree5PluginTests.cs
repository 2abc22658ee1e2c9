/*
 * Checks each job of the Speedtree plug-in through the same paths the editor uses. These are
 * creator registration, engine-group rebuilds, model buckets and bounds, the add and pick
 * contexts, the random, relax, remove, recenter, merge and split operations, drop to floor, scene
 * reload, the light-grid offset and save/load. Most tests end with Undo to check that the job went
 * through an action. Mouse positions are given in the 200 by 200 view that HostScene sets, where
 * (150, 100) lands on the scene point (50, 0, 0).
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Contexts;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using NUnit.Framework;
using Speedtree5Managed;
using VisionEditorPlugin.Dialogs;

namespace Speedtree5EditorPlugin.Tests
{
  /// <summary>One test per job of the plug-in, through the plug-in as the host joins it.</summary>
  [TestFixture]
  public class Speedtree5PluginTests : HostScene
  {
    [Test]
    public void Load_RegistersTreeGroupCreatorAndInitsEnginePlugin_UnloadUndoesBoth()
    {
      // Loading initializes the engine plug-in once, and unloading brings the count back to 0. The
      // assembly is loaded again at the end so TearDown can unload it.
      Assert.AreEqual(1, Module1.s_iPluginInitCount);
      Assert.AreEqual("SpeedTree5", EditorManager.ShapeCreatorPlugins.Single(c => c.GetPluginName() == "Tree Group").GetPluginCategory());
      CollectionAssert.AreEqual(new[] { "Speedtree5EnginePlugin" }, EditorPlugin.EDITOR_PLUGIN_INFO.NativePluginNames);

      _loader.UnloadAll();
      Assert.AreEqual(0, Module1.s_iPluginInitCount);
      Assert.IsFalse(EditorManager.ShapeCreatorPlugins.Any(c => c.GetPluginName() == "Tree Group"));
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    [Test]
    public void ChangingTheModelFileOrSavingTheModelGroup_RebuildsTheEngineGroups()
    {
      SpeedTree5GroupShape group = CreateGroup("trees\\oak.srt");
      AddTree(group, 0, 0, 0.2f);
      AddTree(group, 5, 0, 0.7f);
      Assert.AreEqual(1, Native(group).m_iGroupCount);
      Assert.AreEqual(2, Native(group).m_iInstanceCount);

      // Switching from a single model to a two-entry model group rebuilds the native collection
      // from 1 group to 2.
      group.GroupFile = WriteModelGroup("mix.modelgroup", "trees\\a.srt", "trees\\b.srt");
      Assert.AreEqual(2, Native(group).m_iGroupCount);

      // Saving the model group file with only its second entry rebuilds the shape's groups without
      // any change to the shape. Afterwards the instances point at b.srt.
      ModelGroup saved = ModelGroup.CreateFromFile("mix.modelgroup");
      saved.Entries = new[] { saved.Entries[1] };
      saved.SaveToFile();
      Assert.AreEqual(1, Native(group).m_iGroupCount);
      Assert.AreEqual("trees\\b.srt", group.EngineGroup.m_pInstances[0].m_pGroupEntry.Filename);
    }

    [Test]
    public void InstancesAreSortedByTheirSeedsModel_AndTheBoxHoldsThemAll()
    {
      SpeedTree5GroupShape group = CreateGroup(null);
      group.GroupFile = WriteModelGroup("mix.modelgroup", "trees\\a.srt", "trees\\b.srt");
      // With two entries, seed 0.1 goes to bucket 0 while 0.6 and 0.9 go to bucket 1. The box
      // reaches 1 unit past every tree: x from -5 - 1 to 10 + 1, and y from 0 - 1 to 3 + 1.
      AddTree(group, 10, 0, 0.1f);
      AddTree(group, -5, 3, 0.6f);
      AddTree(group, 0, 0, 0.9f);

      Assert.AreEqual(1, group.EngineGroup.m_pInstancesSortedByModel[0].Count);
      Assert.AreEqual(2, group.EngineGroup.m_pInstancesSortedByModel[1].Count);
      Assert.AreEqual(3, Native(group).m_iInstanceCount);
      BoundingBox box = new BoundingBox();
      Assert.IsTrue(group.GetLocalBoundingBox(ref box));
      Assert.AreEqual(new[] { -6f, -1f, 11f, 4f }, new[] { box.X1, box.Y1, box.X2, box.Y2 });
    }

    [Test]
    public void ClickWithModifier_AddsTreeUndoably_PickContextSelectsAndDeselectsIt()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      // Selecting the group makes the add context current, and planting needs Ctrl held.
      _view.SelectedShape = group;
      SpeedtreeAddContext add = (SpeedtreeAddContext)_view.CurrentContext;
      add.OnKeyModifierChanged(KeyModifier.None, KeyModifier.Ctrl);
      add.MouseX = 150;
      add.MouseY = 100;
      Assert.IsTrue(add.OnMouseClick());

      SpeedtreeInstance tree = group.Instances.Single();
      Assert.AreEqual(new Vector3F(50, 0, 0), tree.Position);
      // Planted trees get a uniform scale between 0.9 and 1.1 rather than exactly 1.
      Assert.That(tree.UniformScaling, Is.InRange(0.9f, 1.1f));

      // The dialog switches the view to the pick context. The first Ctrl-click on the tree selects
      // it, and a second click on the same spot clears the selection to null.
      Application.OpenForms.OfType<TreeInstanceContextDlg>().Single().SetSpeedtreeSelectContext();
      SpeedtreeBaseContext pick = (SpeedtreeBaseContext)_view.CurrentContext;
      pick.OnKeyModifierChanged(KeyModifier.None, KeyModifier.Ctrl);
      pick.MouseX = 150;
      pick.MouseY = 100;
      Assert.IsTrue(pick.OnMouseClick());
      CollectionAssert.AreEqual(new[] { tree }, group.CurrentSelection);
      pick.OnMouseClick();
      Assert.IsNull(group.CurrentSelection);

      // One Undo removes the planted tree, so picking added no action of its own.
      EditorManager.Actions.Undo();
      Assert.IsEmpty(group.Instances);
    }

    [Test]
    public void SeedYawAndScaleOperations_ChangeAllTrees_UndoRestoresThem()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SpeedtreeInstance[] trees = { AddTree(group, 0, 0), AddTree(group, 5, 0), AddTree(group, 10, 0) };
      string[] operations = { SpeedTree5GroupShape.RO_RANDOMSEED, Shape3D.OP_RANDOM_YAW, Shape3D.OP_RANDOM_SCALE30 };
      foreach (string operation in operations)
      {
        Assert.Contains(operation, group.RelevantOperations);
        group.PerformRelevantOperation(operation, 0, 1);
        // Each operation must change every tree away from seed 0, yaw 0 and scale 1 in at least
        // one of them, and a single Undo must restore all three values on every tree.
        Assert.IsTrue(trees.All(t => t.RandomSeed != 0 || t.Yaw != 0 || t.UniformScaling != 1), operation);
        EditorManager.Actions.Undo();
        Assert.IsTrue(trees.All(t => t.RandomSeed == 0 && t.Yaw == 0 && t.UniformScaling == 1), operation);
      }
    }

    [Test]
    public void Relax_PushesCrowdedTreesApart_Undoably()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      // a and b are 0.5 apart and get pushed to at least 2 apart. c, 100 away, is not moved.
      SpeedtreeInstance a = AddTree(group, 0, 0), b = AddTree(group, 0.5f, 0), c = AddTree(group, 100, 0);
      group.PerformRelevantOperation(SpeedTree5GroupShape.RO_RELAX, 0, 1);

      Assert.That(b.Position.X - a.Position.X, Is.GreaterThanOrEqualTo(2f - 1e-4f));
      Assert.AreEqual(new Vector3F(100, 0, 0), c.Position);
      EditorManager.Actions.Undo();
      Assert.AreEqual(new Vector3F(0.5f, 0, 0), b.Position);
    }

    [Test]
    public void RemoveOverlapping_RemovesTheSecondOfAnOverlappingPair_Undoably()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      // Only the later tree of the overlapping pair, b, is removed. The order a, c is kept and the
      // native count follows. After Undo, only membership is compared, not order.
      SpeedtreeInstance a = AddTree(group, 0, 0), b = AddTree(group, 0.5f, 0), c = AddTree(group, 10, 0);
      group.PerformRelevantOperation(SpeedTree5GroupShape.RO_REMOVEOVERLAPPING, 0, 1);

      CollectionAssert.AreEqual(new[] { a, c }, group.Instances);
      Assert.AreEqual(2, Native(group).m_iInstanceCount);
      EditorManager.Actions.Undo();
      CollectionAssert.AreEquivalent(new[] { a, b, c }, group.Instances);
    }

    [Test]
    public void Recenter_MovesThePivotToTheTreesCenter_TreesStay_Undoably()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SpeedtreeInstance a = AddTree(group, 10, 0), b = AddTree(group, 20, 4);
      // The pivot moves to the centre of the trees, halfway between (10, 0) and (20, 4), which is
      // (15, 2). Each tree's Position still reads the same afterwards.
      group.PerformRelevantOperation(SpeedTree5GroupShape.RO_RECENTER, 0, 1);

      Assert.AreEqual(new Vector3F(15, 2, 0), group.Position);
      Assert.AreEqual(new Vector3F(10, 0, 0), a.Position);
      EditorManager.Actions.Undo();
      Assert.AreEqual(Vector3F.Zero, group.Position);
      Assert.AreEqual(new Vector3F(20, 4, 0), b.Position);
    }

    [Test]
    public void Merge_ClonesTheOtherGroupsTreesIntoTheFirstAndRemovesThem_Undoably()
    {
      SpeedTree5GroupShape first = CreateGroup("oak.srt"), second = CreateGroup("oak.srt");
      AddTree(first, 0, 0);
      AddTree(second, 7, 0, 0.5f);
      // The operation runs once per group, with index 0 and then 1 of 2. The second group's tree
      // is cloned into the first with its seed of 0.5, and the second group leaves the scene. Undo
      // returns it to the same parent.
      first.PerformRelevantOperation(SpeedTree5GroupShape.RO_MERGEGROUPS, 0, 2);
      second.PerformRelevantOperation(SpeedTree5GroupShape.RO_MERGEGROUPS, 1, 2);

      Assert.AreEqual(2, first.Instances.Length);
      Assert.AreEqual(0.5f, first.Instances[1].RandomSeed);
      Assert.IsNull(second.Parent);
      EditorManager.Actions.Undo();
      Assert.AreEqual(1, first.Instances.Length);
      Assert.AreSame(first.Parent, second.Parent);
    }

    [Test]
    public void SplitFromTheContextDialog_MovesThePickedTreesIntoANewGroup_Undoably()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      AddTree(group, 10, 0);
      SpeedtreeInstance b = AddTree(group, 20, 0), c = AddTree(group, 30, 0);
      _view.SelectedShape = group;
      // With b and c picked, the dialog's split button moves them into a new group whose pivot is
      // their centre, 25. A single Undo puts all three back and removes the new group.
      group.AddToSelection(b, false);
      group.AddToSelection(c, false);
      Application.OpenForms.OfType<TreeInstanceContextDlg>().Single().Controls.OfType<Button>().Single(x => x.Text == "Split into new group").PerformClick();

      SpeedTree5GroupShape split = (SpeedTree5GroupShape)b.Parent;
      Assert.AreNotSame(group, split);
      Assert.AreEqual(new Vector3F(25, 0, 0), split.Position);
      Assert.AreEqual(1, group.Instances.Length);
      Assert.AreEqual(2, split.Instances.Length);
      EditorManager.Actions.Undo();
      Assert.AreEqual(3, group.Instances.Length);
      Assert.IsNull(split.Parent);
    }

    [Test]
    public void DropToFloorFromTheHostsEditMenu_PutsPivotOrBoxBottomOnTheFloor_Undoably()
    {
      // Opens the real main form with its engine manager, so the menu and the shape tree exist.
      OpenHost();
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SpeedtreeInstance tree = AddTree(group, 0, 0);
      tree.Position = new Vector3F(0, 0, 5);
      SelectInHost(group);
      // These are the drop-to-floor modes under the second top-level menu. Mode 0 puts the pivot
      // on the floor, giving z 0. Mode 1 puts the box bottom there, giving z 1, because the box
      // reaches 1 unit below the pivot. Each mode is undone back to z 5.
      ToolStripItemCollection modes = ((ToolStripMenuItem)((ToolStripMenuItem)_host.MainMenuStrip.Items[1]).DropDownItems[4]).DropDownItems;
      modes[0].PerformClick();
      Assert.AreEqual(0f, tree.Position.Z);
      EditorManager.Actions.Undo();
      modes[1].PerformClick();
      Assert.AreEqual(1f, tree.Position.Z, 1e-5f);
      EditorManager.Actions.Undo();
      Assert.AreEqual(5f, tree.Position.Z);
    }

    [Test]
    public void AfterLoadScene_NoGroupOfTheClosedSceneIsCurrent_ATreePlantedInALoadedGroupLandsThere()
    {
      OpenHost();
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SelectInHost(group);
      AddTree(group, 3, 4);
      string sceneFile = Path.Combine(_projectDir, "trees.scene");
      EditorManager.Scene.Save(sceneFile);
      // Loading a scene through the host clears the current group, so no group of the closed scene
      // stays current.
      _host.LoadScene(sceneFile);
      Assert.IsNull(SpeedTree5GroupShape.CurrentSpeedtree);

      SpeedTree5GroupShape loaded = EditorManager.Scene.AllShapes.OfType<SpeedTree5GroupShape>().Single();
      // Selecting the loaded group makes it the target. The Ctrl-click plants in it, giving 2
      // trees, and the old group keeps its 1.
      SelectInHost(loaded);
      SpeedtreeAddContext add = (SpeedtreeAddContext)_view.CurrentContext;
      add.OnKeyModifierChanged(KeyModifier.None, KeyModifier.Ctrl);
      add.OnMouseClick();
      Assert.AreEqual(2, loaded.Instances.Length);
      Assert.AreEqual(1, group.Instances.Length);
    }

    [Test]
    public void ReselectingAGroup_MakesTheCheckedModeActive()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      SpeedtreeInstance tree = AddTree(group, 50, 0);
      _view.SelectedShape = group;
      // The select mode is checked in the dialog and then the group is reselected. The current
      // context must be the pick context again, so the click at (50, 0) selects the tree.
      Application.OpenForms.OfType<TreeInstanceContextDlg>().Single().SetSpeedtreeSelectContext();
      _view.SelectedShape = null;
      _view.SelectedShape = group;

      SpeedtreeBaseContext pick = (SpeedtreeBaseContext)_view.CurrentContext;
      pick.OnKeyModifierChanged(KeyModifier.None, KeyModifier.Ctrl);
      pick.MouseX = 150;
      pick.MouseY = 100;
      pick.OnMouseClick();
      CollectionAssert.AreEqual(new[] { tree }, group.CurrentSelection);
    }

    [Test]
    public void LightGridOffset_FollowsTheGroupAndItsHotSpotDrag_Undoably_ContextDialogFollowsSelection()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      group.LightGridSampleOfs = new Vector3F(0, 0, 10);
      group.Position = new Vector3F(1, 2, 3);
      // The native sample point is the group position plus the offset: (1, 2, 3) + (0, 0, 10)
      // gives (1, 2, 13).
      Assert.AreEqual(new[] { 1f, 2f, 13f }, new[] { Native(group).m_fLightGridSampleX, Native(group).m_fLightGridSampleY, Native(group).m_fLightGridSampleZ });

      _view.SelectedShape = group;
      TreeInstanceContextDlg dlg = Application.OpenForms.OfType<TreeInstanceContextDlg>().Single();
      Assert.IsTrue(dlg.Visible);
      HotSpot3D hotSpot = _view.HotSpots.OfType<HotSpot3D>().Single(h => h.Owner == group);
      // Dragging the group's hot spot by 5 in x changes only the offset, from (0, 0, 10) to (5, 0,
      // 10), and the drag is one undoable step.
      hotSpot.OnDragBegin(_view);
      hotSpot.OnDrag(_view, 5, 0);
      hotSpot.EvaluatePosition();
      hotSpot.OnDragEnd(_view);
      Assert.AreEqual(new Vector3F(5, 0, 10), group.LightGridSampleOfs);
      EditorManager.Actions.Undo();
      Assert.AreEqual(new Vector3F(0, 0, 10), group.LightGridSampleOfs);

      // Deselecting hides the context dialog and removes the hot spot from the view.
      _view.SelectedShape = null;
      Assert.IsFalse(dlg.Visible);
      Assert.IsFalse(_view.HotSpots.Contains(hotSpot));
    }

    [Test]
    public void SaveAndLoad_KeepFileOffsetAndTrees_CloneKeepsTheFile()
    {
      SpeedTree5GroupShape group = CreateGroup("oak.srt");
      group.LightGridSampleOfs = new Vector3F(0, 0, 2);
      AddTree(group, 3, 4, 0.25f);
      string sceneFile = Path.Combine(_projectDir, "trees.scene");
      EditorManager.Scene.Save(sceneFile);
      EditorManager.Scene.Close();

      // Closing and loading the scene from its file keeps the model file, the offset, each tree's
      // seed and position, and one native instance. A clone keeps the model file as well.
      EditorManager.Scene = IScene.Load(sceneFile);
      SpeedTree5GroupShape loaded = EditorManager.Scene.AllShapes.OfType<SpeedTree5GroupShape>().Single();
      Assert.AreEqual("oak.srt", loaded.SingleModelFile);
      Assert.AreEqual(new Vector3F(0, 0, 2), loaded.LightGridSampleOfs);
      Assert.AreEqual(0.25f, loaded.Instances.Single().RandomSeed);
      Assert.AreEqual(new Vector3F(3, 4, 0), loaded.Instances.Single().Position);
      Assert.AreEqual(1, Native(loaded).m_iInstanceCount);

      SpeedTree5GroupShape clone = (SpeedTree5GroupShape)loaded.Clone();
      Assert.AreEqual("oak.srt", clone.SingleModelFile);
    }
  }
}
