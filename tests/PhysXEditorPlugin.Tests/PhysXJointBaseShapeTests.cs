/*
 * Checks joint and anchor shapes in an editor scene. Every change goes through the editor's action
 * stack so undo and redo can be tested, and every test starts from a new scene with an empty
 * stack. Shapes are added by their creators, linked from the joint's first link source to an
 * anchor's first link target, and edited through SetPropertyAction. Results are read from the
 * native joint built by the joint's engine instance, through NativeJoint. A recording engine
 * manager captures the sprites a joint draws, and the last test saves, reopens and clones a scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using NUnit.Framework;
using PhysXEditorPlugin.Shapes;
using PhysXManaged;
using PhysXManaged.Tests;
using VisionEditorPlugin.Shapes;
using VisionManaged;

namespace PhysXEditorPlugin.Tests
{
  /// <summary>
  /// Joints and anchors in the editor's scene, created, linked and edited through its actions.
  /// </summary>
  [TestFixture]
  public unsafe class PhysXJointBaseShapeTests
  {
    /// <summary>
    /// Stands in for the engine manager in a view. It keeps only the texture file name of each
    /// sprite the joint renders, so a test can tell which icon was drawn.
    /// </summary>
    class RecordingEngineManager : IEngineManager
    {
      public readonly List<string> Sprites = new List<string>();

      public override void RenderSprite(Vector3F pos, string textureFile, uint color, float sizeX, float sizeY)
      {
        Sprites.Add(textureFile);
      }
    }

    /// <summary>
    /// A new scene and an empty action stack mean that each Undo in a test reverses only actions
    /// that test added.
    /// </summary>
    [SetUp]
    public void SetUp()
    {
      EditorManager.Scene = new IScene();
      EditorManager.Actions.Clear();
    }

    [TearDown]
    public void TearDown()
    {
      TestManager.Helpers.CloseActiveProject();
    }

    /// <summary>
    /// The shape is added through AddShapeAction on the active layer, optionally under parent, so
    /// Undo removes it again. The cast throws if the creator makes some other shape type.
    /// </summary>
    static T Create<T>(IShapeCreatorPlugin creator, ShapeBase parent = null) where T : ShapeBase
    {
      T shape = (T)creator.CreateShapeInstance();
      EditorManager.Actions.Add(new AddShapeAction(shape, parent, EditorManager.Scene.ActiveLayer));
      return shape;
    }

    static EntityShape CreateEntity()
    {
      EntityShape entity = new EntityShape("Entity");
      EditorManager.Actions.Add(new AddShapeAction(entity, null, EditorManager.Scene.ActiveLayer));
      return entity;
    }

    /// <summary>
    /// Always links the joint's first link source to the anchor's first link target. As an action,
    /// it can be undone like any other edit.
    /// </summary>
    static void Link(PhysXJointBaseShape joint, PhysXJointAnchorShape anchor)
    {
      EditorManager.Actions.Add(new LinkAction((LinkSource)joint.LinkSources[0], (LinkTarget)anchor.LinkTargets[0]));
    }

    static EngineInstancePhysXJoint EngineJoint(PhysXJointBaseShape joint)
    {
      return (EngineInstancePhysXJoint)joint._engineInstance;
    }

    /// <summary>
    /// The current value is read through TypeDescriptor and handed to the action as its old value,
    /// which is what Undo restores. A property name that does not exist makes the indexer return
    /// null and the call throw.
    /// </summary>
    static void SetProperty(object component, string name, object value)
    {
      object old = System.ComponentModel.TypeDescriptor.GetProperties(component)[name].GetValue(component);
      EditorManager.Actions.Add(new SetPropertyAction(component, name, value, old));
    }

    [Test]
    public void CreatingAJointMakesItsEngineInstance_UndoRemovesIt()
    {
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      Assert.IsInstanceOf<EngineInstancePhysXJoint>(joint._engineInstance);
      // A new joint starts as a fixed joint, and its configuration counts as valid before any
      // anchor is linked.
      Assert.IsInstanceOf<FixedJointState>(joint.TypeProperties);
      Assert.IsTrue(EngineJoint(joint).IsConfigurationValid());

      EditorManager.Actions.Undo();
      // Undoing the add releases the engine instance as well as removing the shape.
      Assert.IsNull(joint._engineInstance);
      CollectionAssert.IsEmpty(EditorManager.Scene.AllShapes);
    }

    [Test]
    public void TypeAndTypePropertyEditsReachTheEngine_AndUndo()
    {
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      Link(joint, Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator(), CreateEntity()));

      SetProperty(joint, "JointType", PhysXJointType_e.Revolute);
      RevoluteJointState state = (RevoluteJointState)joint.TypeProperties;
      // A low limit of 90 degrees is expected at descriptor offset 116 as pi/2 radians, about
      // 1.5708.
      SetProperty(state.LimitDescription.LowLimit, "Value", 90f);
      SetProperty(state.BreakableSettings, "IsBreakable", true);

      vPhysXJoint* j = NativeJoint.Of(EngineJoint(joint));
      Assert.AreEqual((int)PhysXJointType_e.Revolute, j->m_iJointType);
      Assert.AreEqual(Math.PI / 2, NativeJoint.DescFloat(j, 116), 1e-5);
      Assert.AreEqual(1, j->m_bBreakable);

      // The two undos reverse the breakable edit and then the low-limit edit, newest first, and
      // leave the type at Revolute.
      EditorManager.Actions.Undo();
      EditorManager.Actions.Undo();
      // The native joint is read again after each undo or redo instead of reusing the earlier
      // pointer.
      j = NativeJoint.Of(EngineJoint(joint));
      Assert.AreEqual(0f, NativeJoint.DescFloat(j, 116));
      Assert.AreEqual(0, j->m_bBreakable);
      EditorManager.Actions.Redo();
      Assert.AreEqual(Math.PI / 2, NativeJoint.DescFloat(NativeJoint.Of(EngineJoint(joint)), 116), 1e-5);
    }

    [Test]
    public void TypeChoosesStateClassAndRotateHint()
    {
      // The shape is built directly, without an action, since only the mapping from type to state
      // class and rotate hint is checked.
      PhysXJointBaseShape joint = new PhysXJointBaseShape("Joint");
      Assert.IsTrue(joint.IsHintSet(HintFlags_e.FORBIDDEN_ROTATE));
      joint.JointType = PhysXJointType_e.Revolute;
      Assert.IsInstanceOf<RevoluteJointState>(joint.TypeProperties);
      // Rotating is allowed for a revolute joint and forbidden again for distance and fixed
      // joints.
      Assert.IsFalse(joint.IsHintSet(HintFlags_e.FORBIDDEN_ROTATE));
      joint.JointType = PhysXJointType_e.Distance;
      Assert.IsInstanceOf<DistanceJointState>(joint.TypeProperties);
      Assert.IsTrue(joint.IsHintSet(HintFlags_e.FORBIDDEN_ROTATE));
      joint.JointType = PhysXJointType_e.Prismatic;
      Assert.IsInstanceOf<PrismaticJointState>(joint.TypeProperties);

      JointStateBase kept = joint.TypeProperties;
      // Setting the type it already has keeps the same state object, so edited values are not
      // reset.
      joint.JointType = PhysXJointType_e.Prismatic;
      Assert.AreSame(kept, joint.TypeProperties);
    }

    [Test]
    public void LinkingAttachesEntityOrWorldActor_UnlinkRemovesIt()
    {
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      EntityShape entity = CreateEntity();
      entity.Position = new Vector3F(10, 0, 0);
      PhysXJointAnchorShape entityAnchor = Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator(), entity);
      entityAnchor.Position = new Vector3F(12, 0, 0);
      PhysXJointAnchorShape worldAnchor = Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator());
      worldAnchor.Position = new Vector3F(0, 5, 0);

      Link(joint, worldAnchor);
      // A joint linked only to a world anchor is not valid.
      Assert.IsFalse(EngineJoint(joint).IsConfigurationValid());
      Link(joint, entityAnchor);
      vPhysXJoint* j = NativeJoint.Of(EngineJoint(joint));
      Assert.IsTrue(j->m_pFirstEntity == null);
      // The world anchor takes the first slot with no entity, and its anchor is its world
      // position, y = 5.
      Assert.AreEqual(5f, j->m_vFirstAnchor.y);
      Assert.IsTrue(j->m_pSecondEntity == (vPhysXEntity*)entity._engineInstance.GetNativeObject().ToPointer());
      // The entity anchor's position is kept relative to its entity: 12 - 10 = 2 on x.
      Assert.AreEqual(2f, j->m_vSecondAnchor.x);

      // Undoing the last link removes the entity actor, which leaves only one actor defined.
      EditorManager.Actions.Undo();
      Assert.IsFalse(EngineJoint(joint).AreBothActorsDefined());
      Assert.IsFalse(EngineJoint(joint).IsConfigurationValid());
    }

    [Test]
    public void JointSourceLinksToAtMostTwoAnchors()
    {
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      PhysXJointAnchorShape[] anchors = Enumerable.Range(0, 3).Select(i => Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator())).ToArray();
      ShapeLink src = joint.LinkSources[0];
      ShapeLink target = anchors[0].LinkTargets[0];

      Assert.IsTrue(target.CanLink(src));
      // The source refuses a target whose link type differs from the anchor's own joint target.
      Assert.IsFalse(src.CanLink(new LinkTarget(anchors[0], "other", "LT_Other")));
      Link(joint, anchors[0]);
      Link(joint, anchors[1]);
      // With two anchors linked, a third anchor is refused, while the already linked target still
      // reports that it can link.
      Assert.IsFalse(src.CanLink(anchors[2].LinkTargets[0]));
      Assert.IsTrue(src.CanLink(target));
    }

    [Test]
    public void DrawsWarningWhileInvalid_StateWhenSelected()
    {
      RecordingEngineManager engine = new RecordingEngineManager();
      VisionViewBase view = new VisionViewBase();
      view.EngineManager = engine;
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      Link(joint, Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator()));

      // With only a world anchor the joint is invalid, so the selected joint draws the warning
      // sprite.
      joint.RenderShape(view, ShapeRenderMode.SELECTION);
      CollectionAssert.AreEqual(new[] { "textures\\warning32.dds" }, engine.Sprites);

      engine.Sprites.Clear();
      Link(joint, Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator(), CreateEntity()));
      joint.RenderShape(view, ShapeRenderMode.SELECTION);
      // Once an entity anchor is linked the joint is valid and draws its carabiner sprite instead.
      CollectionAssert.AreEqual(new[] { "textures\\carabiner32.dds" }, engine.Sprites);
    }

    [Test]
    public void SavedSceneLoadsJointStateAndLinks_CloneCopiesState()
    {
      PhysXJointBaseShape joint = Create<PhysXJointBaseShape>(new PhysXJointBaseShapeCreator());
      Link(joint, Create<PhysXJointAnchorShape>(new PhysXJointAnchorShapeCreator(), CreateEntity()));
      SetProperty(joint, "JointType", PhysXJointType_e.Distance);
      SetProperty(joint.TypeProperties, "MaxDistance", 7f);
      // A unique name in the temp folder keeps parallel or repeated runs from sharing a file, and
      // the finally block deletes it even if loading fails.
      string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".scene");
      try
      {
        EditorManager.Scene.Save(file);
        TestManager.Helpers.OpenSceneFromFile(file);
      }
      finally
      {
        File.Delete(file);
      }

      PhysXJointBaseShape loaded = EditorManager.Scene.AllShapes.OfType<PhysXJointBaseShape>().Single();
      Assert.AreEqual(PhysXJointType_e.Distance, loaded.JointType);
      Assert.AreEqual(7f, ((DistanceJointState)loaded.TypeProperties).MaxDistance);
      vPhysXJoint* j = NativeJoint.Of(EngineJoint(loaded));
      // After loading, the link to the entity anchor is rebuilt, so the native joint exists and
      // has an entity in its first slot.
      Assert.IsTrue(j != null && j->m_pFirstEntity != null);
      // The distance joint's maximum of 7 is expected at descriptor offset 116.
      Assert.AreEqual(7f, NativeJoint.DescFloat(j, 116));

      PhysXJointBaseShape clone = (PhysXJointBaseShape)loaded.Clone();
      // The clone gets its own state object with the same values and its own unique ID.
      Assert.AreNotSame(loaded.TypeProperties, clone.TypeProperties);
      Assert.AreEqual(7f, ((DistanceJointState)clone.TypeProperties).MaxDistance);
      Assert.AreNotEqual(loaded.UniqueID, clone.UniqueID);
    }
  }
}
