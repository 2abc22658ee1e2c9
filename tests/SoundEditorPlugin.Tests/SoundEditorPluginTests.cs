/*
 * Drives the sound plug-in through the editor's own machinery, then reads the native sound objects
 * behind the shapes through raw pointers. That pointer access is why the fixture is unsafe. Before
 * each test, SetUp resets the scene, clears the action stack, sets the unit scaling to 1, makes a
 * mouse-driven view active and loads the plug-in assembly. Shapes are placed with AddShapeAction
 * and edited with SetPropertyAction, so each edit sits on the undo stack and tests can count undos
 * back to a known state. TearDown clears the selection before closing the project, unloading every
 * plug-in and disposing the view.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using EditorHost;
using NUnit.Framework;
using SoundManaged;

namespace SoundEditorPlugin.Tests
{
  /// <summary>
  /// The sound plug-in as the editor loads it: its creators place shapes through the editor's
  /// actions, and the shapes' edits reach the native sound stand-in.
  /// </summary>
  [TestFixture]
  public unsafe class SoundEditorPluginTests
  {
    /// <summary>A view whose mouse the test moves.</summary>
    class MouseView : VisionViewBase
    {
      /// <summary>
      /// Down and Up send a left-button event with a click count of 1, and Move sends no button.
      /// Coordinates are truncated to whole pixels, so fractional projected points land on the
      /// pixel below.
      /// </summary>
      public void Down(Vector2F p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0)); }
      public void Move(Vector2F p) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, (int)p.X, (int)p.Y, 0)); }
      public void Up(Vector2F p) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0)); }
    }

    /// <summary>
    /// The loader is kept per test so that both TearDown and the load/unload test can unload the
    /// same assembly and load it again.
    /// </summary>
    PluginLoader _loader;
    MouseView _view;

    [SetUp]
    public void SetUp()
    {
      // A fresh scene and an empty action stack mean that each Undo in a test only reaches actions
      // that test added.
      EditorManager.Scene = new IScene();
      EditorManager.Actions.Clear();
      // Reset to 1 because the bounding-box test sets it to 2 and the sound's box scales with it.
      EditorManager.Settings.GlobalUnitScaling = 1.0f;
      _view = new MouseView();
      EditorManager.ActiveView = _view;
      _loader = new PluginLoader();
      // Loads whichever assembly holds EditorPlugin, which is the plug-in under test.
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    [TearDown]
    public void TearDown()
    {
      // The selection is cleared first so that the view holds no plug-in shape, and none of its
      // hot spots, when the plug-in is unloaded.
      _view.SelectedShape = null;
      TestManager.Helpers.CloseActiveProject();
      _loader.UnloadAll();
      _view.Dispose();
    }

    static IShapeCreatorPlugin Creator(string name)
    {
      // Single throws when no creator or more than one creator has the name, so a missing or
      // doubled registration fails right here.
      return EditorManager.ShapeCreatorPlugins.Single(c => c.GetPluginName() == name);
    }

    static T Place<T>(string creatorName) where T : ShapeBase
    {
      // The cast throws if the creator makes a different shape type. Adding through AddShapeAction
      // on the active layer makes the placing itself an undoable step.
      T shape = (T)Creator(creatorName).CreateShapeInstance();
      EditorManager.Actions.Add(new AddShapeAction(shape, null, EditorManager.Scene.ActiveLayer));
      return shape;
    }

    static void SetProperty(object component, string name, object value)
    {
      // The current value is read first so the action can restore it on Undo. An unknown name
      // makes the indexer return null, and GetValue then throws.
      object old = TypeDescriptor.GetProperties(component)[name].GetValue(component);
      EditorManager.Actions.Add(new SetPropertyAction(component, name, value, old));
    }

    static VSoundObject* Native(SoundShape shape)
    {
      // Only valid while the engine instance exists: after the placing is undone, _engineInstance
      // is null.
      return (VSoundObject*)shape._engineInstance.GetNativeObject();
    }

    static SoundShape PlaceSound(string creatorName = "3D Sound")
    {
      // This leaves two actions on the stack, the placing and then the file. Two undos remove the
      // sound completely.
      SoundShape shape = Place<SoundShape>(creatorName);
      SetProperty(shape, "Filename", "sounds\\wind.wav");
      return shape;
    }

    [Test]
    public void HostLoadsPlugin_RegistersCreatorsAndSoundModule_UnloadRemovesThem()
    {
      // AreEquivalent ignores order, but every name must appear exactly once in the Sound category
      // and no other name may be there.
      CollectionAssert.AreEquivalent(
        new[] { "3D Sound", "2D Sound", "3D Streaming Sound", "2D Streaming Sound", "Sound Collision Mesh" },
        EditorManager.ShapeCreatorPlugins.Where(c => c.GetPluginCategory() == "Sound").Select(c => c.GetPluginName()));
      CollectionAssert.AreEqual(new[] { "SoundEnginePlugin" }, EditorPlugin.EDITOR_PLUGIN_INFO.NativePluginNames);
      IVisPlugin_cl* pPlugin = VisSoundManagedModule_cl.GetEnginePlugin_SoundEnginePlugin();
      // The module the managed side reports must be the same object as the engine plug-in, and
      // loading must have initialized it.
      Assert.IsTrue(VisSoundManagedModule_cl.VSoundManaged_GetModule() == pPlugin);
      Assert.AreEqual(1, pPlugin->m_bInitialized);

      // pPlugin stays readable after unloading, which lets the test see that unloading cleared
      // m_bInitialized to 0 and dropped the module.
      _loader.UnloadAll();
      Assert.IsFalse(EditorManager.ShapeCreatorPlugins.Any(c => c.GetPluginCategory() == "Sound"));
      Assert.IsTrue(VisSoundManagedModule_cl.VSoundManaged_GetModule() == null);
      Assert.AreEqual(0, pPlugin->m_bInitialized);
      // Loaded again so that TearDown has the plug-in to unload, as it does after every other
      // test.
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    /// <summary>
    /// Each creator's kind gives its base flags, and Looped is added while the property is set. For
    /// example, "3D Streaming Sound" with a file expects Is3D | Streaming | Looped.
    /// </summary>
    [TestCase("3D Sound", SoundCreationFlags_e.Is3D)]
    [TestCase("2D Sound", SoundCreationFlags_e.None)]
    [TestCase("3D Streaming Sound", SoundCreationFlags_e.Is3D | SoundCreationFlags_e.Streaming)]
    [TestCase("2D Streaming Sound", SoundCreationFlags_e.Streaming)]
    public void EachCreatorsSoundIsCreatedWithItsKindsFlags_LoopedOnlyWhileSet(string creatorName, SoundCreationFlags_e eKind)
    {
      SoundShape shape = Place<SoundShape>(creatorName);
      // A shape with no file has an engine instance but no valid native sound.
      Assert.IsFalse(((EngineInstanceSound)shape._engineInstance).IsValid(), "no file, no native sound");

      SetProperty(shape, "Filename", "sounds\\wind.wav");
      // A newly placed sound starts looped, so the flags carry Looped on top of the kind.
      Assert.AreEqual((int)(eKind | SoundCreationFlags_e.Looped), Native(shape)->m_iFlags);

      // The old pointer is kept because a change of flags replaces the native sound. The test then
      // checks that the old one was disposed, not merely changed.
      VSoundObject* pLooped = Native(shape);
      SetProperty(shape, "Looped", false);
      Assert.AreEqual((int)eKind, Native(shape)->m_iFlags);
      Assert.AreEqual(1, pLooped->m_bDisposed, "the sound of the old flags is disposed");
    }

    [Test]
    public void PlacedSoundMovesAndRotatesItsNativeSound_UndoOfThePlacingDisposesIt()
    {
      SoundShape shape = PlaceSound();
      VSoundObject* pSound = Native(shape);

      // Position and Orientation are set directly, not through actions, and still reach the native
      // object's base.
      shape.Position = new Vector3F(1, 2, 3);
      shape.Orientation = new Vector3F(90, 10, 5);
      Assert.AreEqual(new hkvVec3(1, 2, 3), pSound->m_base.m_vPosition);
      Assert.AreEqual(new hkvVec3(90, 10, 5), pSound->m_base.m_vOrientation);

      // The first Undo reverts the Filename action and the second reverts AddShapeAction. After
      // that the shape has no engine instance and its native sound is disposed.
      EditorManager.Actions.Undo(); // the file
      EditorManager.Actions.Undo(); // the placing
      Assert.IsNull(shape._engineInstance);
      Assert.AreEqual(1, pSound->m_bDisposed);
    }

    [Test]
    public void SoundsBoundingBoxIsFiveUnitsEachWayTimesTheUnitScaling()
    {
      SoundShape shape = PlaceSound();
      // The scaling changes after placing, and the box still follows it: 5 units × 2 gives -10 to
      // 10 on each axis.
      EditorManager.Settings.GlobalUnitScaling = 2.0f;
      BoundingBox bbox = new BoundingBox();
      Assert.IsTrue(shape._engineInstance.GetLocalBoundingBox(ref bbox));
      Assert.AreEqual(new Vector3F(-10, -10, -10), bbox.vMin);
      Assert.AreEqual(new Vector3F(10, 10, 10), bbox.vMax);
    }

    [Test]
    public void SoundEditsReachTheNativeSound_UndoAndRedoThem()
    {
      SoundShape shape = PlaceSound();
      // Six actions stack up here. Undoing the last one returns ConeOutside to its default of 180.
      SetProperty(shape, "Volume", 0.5f);
      SetProperty(shape, "MinDistance", 20f);
      SetProperty(shape, "MaxDistance", 300f);
      SetProperty(shape, "Directional", true);
      SetProperty(shape, "ConeInside", 30f);
      SetProperty(shape, "ConeOutside", 60f);
      VSoundObject* pSound = Native(shape);
      Assert.AreEqual(0.5f, pSound->m_fVolume);
      Assert.AreEqual(20f, pSound->m_fFadeMin);
      Assert.AreEqual(300f, pSound->m_fFadeMax);
      Assert.AreEqual(30f, pSound->m_fConeInside);
      Assert.AreEqual(60f, pSound->m_fConeOutside);

      EditorManager.Actions.Undo();
      Assert.AreEqual(180f, pSound->m_fConeOutside);
      // These five undos revert ConeInside, Directional, MaxDistance, MinDistance and Volume,
      // leaving only the file. The defaults reappear: volume 1, fade 100 to 1000. The single Redo
      // then brings back only Volume.
      for (int i = 0; i < 5; i++)
        EditorManager.Actions.Undo();
      Assert.AreEqual(1.0f, pSound->m_fVolume);
      Assert.AreEqual(100f, pSound->m_fFadeMin);
      Assert.AreEqual(1000f, pSound->m_fFadeMax);
      EditorManager.Actions.Redo();
      Assert.AreEqual(0.5f, pSound->m_fVolume);
    }

    [Test]
    public void ConeAnglesAreMinusOneWhileTheSoundIsNotDirectional()
    {
      SoundShape shape = PlaceSound();
      // While the sound is not directional, both cone angles reach the native sound as -1 whatever
      // is stored. Turning Directional on sends the stored 30 and the default outside angle of
      // 180.
      SetProperty(shape, "ConeInside", 30f);
      Assert.AreEqual(-1f, Native(shape)->m_fConeInside);
      Assert.AreEqual(-1f, Native(shape)->m_fConeOutside);
      SetProperty(shape, "Directional", true);
      Assert.AreEqual(30f, Native(shape)->m_fConeInside);
      Assert.AreEqual(180f, Native(shape)->m_fConeOutside);
    }

    [Test]
    public void PlayButtonFollowsTheShape_HighlightsUnderTheMouse_TogglesOnlyWhenReleasedOverIt()
    {
      SoundShape shape = PlaceSound();
      shape.Position = new Vector3F(30, 20, 0);
      _view.SelectedShape = shape;
      // A selected sound has exactly one hot spot, its play button, drawn at the shape's projected
      // position. "away" is 50 pixels to its right.
      HotSpotBase button = _view.HotSpots.Single();
      Vector2F over = _view.Project2D(shape.Position);
      Vector2F away = new Vector2F(over.X + 50, over.Y);
      VSoundObject* pSound = Native(shape);

      // The button is grey when the mouse is away from it. Hovering over it turns it white and
      // sets the hand cursor.
      _view.Move(away);
      Assert.AreEqual(VisionColors.Grey, button.Color);
      _view.Move(over);
      Assert.AreEqual(VisionColors.White, button.Color);
      Assert.AreEqual(Cursors.Hand, _view.Cursor);

      // A press counts only when both the down and the up happen over the button. Over/over
      // toggles playing on, over/away does nothing, over/over toggles it off, and away/away does
      // nothing.
      _view.Down(over);
      _view.Up(over);
      Assert.AreEqual(1, pSound->m_bPlaying);
      _view.Down(over);
      _view.Up(away);
      Assert.AreEqual(1, pSound->m_bPlaying, "released elsewhere: no press");
      _view.Down(over);
      _view.Up(over);
      Assert.AreEqual(0, pSound->m_bPlaying);

      _view.Down(away);
      _view.Up(away);
      Assert.AreEqual(0, pSound->m_bPlaying, "pressed elsewhere: no press");

      // After the shape moves, a click at its new projected point hits the button, so the button
      // follows the shape.
      shape.Position = new Vector3F(-40, 0, 0);
      _view.Down(_view.Project2D(shape.Position));
      _view.Up(_view.Project2D(shape.Position));
      Assert.AreEqual(1, pSound->m_bPlaying, "the button moved with the shape");

      // Deselecting removes the button from the view.
      _view.SelectedShape = null;
      CollectionAssert.IsEmpty(_view.HotSpots);
    }

    [Test]
    public void CollisionShapesEntityAndMeshMoveTogether_EntityShowsOnlyWhileVisibleAndSelected()
    {
      SoundCollisionShape shape = Place<SoundCollisionShape>("Sound Collision Mesh");
      SetProperty(shape, "MeshFile", "meshes\\wall.vmesh");
      // The collision shape keeps two native objects, an entity and a mesh instance. Both receive
      // every position and orientation change, and GetObject3D returns the mesh instance.
      EngineInstanceSoundCollision instance = (EngineInstanceSoundCollision)shape._engineInstance;
      shape.Position = new Vector3F(4, 5, 6);
      shape.Orientation = new Vector3F(45, 0, 0);
      VisObject3D_cl* pEntity = (VisObject3D_cl*)instance.m_pEntity;
      Assert.IsTrue(instance.GetObject3D() == instance.m_pMeshInstance);
      Assert.AreEqual(new hkvVec3(4, 5, 6), pEntity->m_vPosition);
      Assert.AreEqual(new hkvVec3(4, 5, 6), instance.m_pMeshInstance->m_base.m_vPosition);
      Assert.AreEqual(new hkvVec3(45, 0, 0), pEntity->m_vOrientation);
      Assert.AreEqual(new hkvVec3(45, 0, 0), instance.m_pMeshInstance->m_base.m_vOrientation);

      // The entity's vis status is -1 only while the shape is both visible and selected, and 0 in
      // every other case checked here.
      Assert.AreEqual(0, VisBaseEntity_cl.Vis_BaseEntity_GetEntityVisStatus(instance.m_pEntity), "visible, not selected");
      _view.SelectedShape = shape;
      Assert.AreEqual(-1, VisBaseEntity_cl.Vis_BaseEntity_GetEntityVisStatus(instance.m_pEntity));
      instance.SetVisible(false);
      Assert.AreEqual(0, VisBaseEntity_cl.Vis_BaseEntity_GetEntityVisStatus(instance.m_pEntity), "selected, not visible");
      instance.SetVisible(true);
      _view.SelectedShape = null;
      Assert.AreEqual(0, VisBaseEntity_cl.Vis_BaseEntity_GetEntityVisStatus(instance.m_pEntity));
    }

    [Test]
    public void SavedSceneLoadsTheShapesWithTheirNativeObjects_ACloneIsAShapeOfItsOwn()
    {
      // A streaming 2D sound is chosen so the reloaded flags can be checked as Streaming | Looped,
      // without Is3D.
      SoundShape sound = PlaceSound("2D Streaming Sound");
      SetProperty(sound, "Volume", 0.25f);
      sound.Position = new Vector3F(7, 8, 9);
      SoundCollisionShape collision = Place<SoundCollisionShape>("Sound Collision Mesh");
      SetProperty(collision, "MeshFile", "meshes\\wall.vmesh");
      string file = Path.Combine(Path.GetTempPath(), "SoundEditorPluginTests.scene");
      EditorManager.Scene.Save(file);

      TestManager.Helpers.OpenSceneFromFile(file);
      // The file can be deleted right after opening because the assertions only read the loaded
      // scene.
      File.Delete(file);
      SoundShape loadedSound = EditorManager.Scene.AllShapes.OfType<SoundShape>().Single();
      SoundCollisionShape loadedCollision = EditorManager.Scene.AllShapes.OfType<SoundCollisionShape>().Single();
      Assert.AreEqual("sounds\\wind.wav", loadedSound.Filename);
      Assert.AreEqual((int)(SoundCreationFlags_e.Streaming | SoundCreationFlags_e.Looped), Native(loadedSound)->m_iFlags);
      Assert.AreEqual(0.25f, Native(loadedSound)->m_fVolume);
      Assert.AreEqual(new hkvVec3(7, 8, 9), Native(loadedSound)->m_base.m_vPosition);
      Assert.IsTrue(((EngineInstanceSoundCollision)loadedCollision._engineInstance).m_pMeshInstance != null);

      SoundShape clone = (SoundShape)loadedSound.Clone();
      // The clone is placed through its own action and gets a native sound of its own. Setting its
      // volume to 0.75 leaves the original at 0.25.
      EditorManager.Actions.Add(new AddShapeAction(clone, null, EditorManager.Scene.ActiveLayer));
      SetProperty(clone, "Volume", 0.75f);
      Assert.IsTrue(Native(clone) != Native(loadedSound));
      Assert.AreEqual(0.25f, Native(loadedSound)->m_fVolume);
      Assert.AreEqual(0.75f, Native(clone)->m_fVolume);
    }
  }
}
