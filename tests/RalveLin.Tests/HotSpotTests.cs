/*
 * Tests that constraint states put hot spots into the active view and turn a drag into a state
 * change that the editor's action stack can undo. SetUp makes a fresh view active and empties the
 * shared action stack, so CanUndo reflects only the current test. TearDown detaches and disposes
 * the view. Each test runs CreateHotspots, then DragBegin, Drag and DragEnd in that order, and
 * finally DestroyHotspots.
 */
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using NUnit.Framework;
using RalveLin;

namespace RalveLin.Tests
{
  /// <summary>
  /// Dragging a state's hot spots: the value follows the drag, and the end of the drag is one undoable action.
  /// </summary>
  [TestFixture]
  public class HotSpotTests
  {
    VisionViewBase _view;

    [SetUp]
    public void SetUp()
    {
      _view = new VisionViewBase();
      EditorManager.ActiveView = _view;
      EditorManager.Actions.Clear();
    }

    [TearDown]
    public void TearDown()
    {
      EditorManager.ActiveView = null;
      _view.Dispose();
    }

    [Test]
    public void PulleyPivotDragIsUndoneInOneStep()
    {
      Shape3D shape = new Shape3D("Pulley");
      PulleyConstraintState state = new PulleyConstraintState();
      Vector3F start = state.PulleyPivotA;
      state.CreateHotspots(shape);
      Assert.AreEqual(2, _view.HotSpots.Count);
      // The pulley state adds two hot spots; the first one moves PulleyPivotA.
      HotSpot3D hotSpot = (HotSpot3D)_view.HotSpots[0];

      state.OnHotSpotDragBegin(hotSpot, _view);
      hotSpot.CurrentPosition = new Vector3F(7, 8, 9);
      // The state reads CurrentPosition during the drag, so the pivot changes before the drag
      // ends.
      state.OnHotSpotDrag(hotSpot, _view, 1, 1);
      Assert.AreEqual(new Vector3F(7, 8, 9), state.PulleyPivotA);
      state.OnHotSpotDragEnd(hotSpot, _view);
      Assert.AreEqual(new Vector3F(7, 8, 9), state.PulleyPivotA);

      // One undo restores the start and leaves nothing else to undo, so the whole drag became
      // exactly one action.
      EditorManager.Actions.Undo();
      Assert.AreEqual(start, state.PulleyPivotA);
      Assert.IsFalse(EditorManager.Actions.CanUndo);
      EditorManager.Actions.Redo();
      Assert.AreEqual(new Vector3F(7, 8, 9), state.PulleyPivotA);

      state.DestroyHotspots(shape);
      Assert.AreEqual(0, _view.HotSpots.Count);
    }

    [Test]
    public void RagdollConeDragIsClampedUndoableAndSkippedWhenUnchanged()
    {
      Shape3D shape = new Shape3D("Ragdoll");
      RagdollConstraintState state = new RagdollConstraintState();
      state.CreateHotspots(shape);
      HotSpotConeAngle cone = (HotSpotConeAngle)_view.HotSpots[0];
      HotSpotConeAngle planeMin = (HotSpotConeAngle)_view.HotSpots[2];

      // A begin and end with no drag in between changes nothing and records no action.
      state.OnHotSpotDragBegin(planeMin, _view);
      state.OnHotSpotDragEnd(planeMin, _view);
      Assert.IsFalse(EditorManager.Actions.CanUndo);

      state.OnHotSpotDragBegin(cone, _view);
      // 250 is past the limit, so the drag clamps the cone angle to 180.
      cone.CurrentAngle = 250;
      state.OnHotSpotDrag(cone, _view, 1, 0);
      Assert.AreEqual(180f, state.ConeAngle);
      state.OnHotSpotDragEnd(cone, _view);
      Assert.AreEqual(180f, state.ConeAngle);
      // Undo returns the angle to 60, its value before the drag.
      EditorManager.Actions.Undo();
      Assert.AreEqual(60f, state.ConeAngle);

      state.DestroyHotspots(shape);
      Assert.AreEqual(0, _view.HotSpots.Count);
    }
  }
}
