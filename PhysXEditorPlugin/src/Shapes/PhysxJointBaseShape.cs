/*
 * Defines the editor shape for a PhysX joint, together with the link source and link target that
 * connect joints to anchor shapes. JointType picks a matching JointStateBase object holding that
 * type's settings, and both are sent to an EngineInstancePhysXJoint once one exists. Linking to an
 * anchor registers it with the engine joint under the anchor's UniqueID, and unlinking removes
 * that key. Scene property-change events re-send the settings while the engine instance exists.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Shapes;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.UndoRedo;

using VisionEditorPlugin.Shapes;
using VisionManaged;

using PhysXManaged;

namespace PhysXEditorPlugin.Shapes
{
  // link source
  [Serializable]
  public class LinkSourcePhysXJoint : LinkSource
  {
    public LinkSourcePhysXJoint(Shape3D owner)
      : base(owner, "attach to proxy", "LS_PhysJoint")
    {
    }

    public LinkSourcePhysXJoint(Shape3D ownerShape, string linkName, string primaryStringId)
      : base(ownerShape, linkName, primaryStringId)
    {
    }

    // returns true if the linkSource can link to the given linkTarget (but this is not forced)
    public override bool CanLink(ShapeLink other)
    {
      // only allow linking to joint link targets
      if (!(other is LinkTargetPhysXJoint))
        return false;

      // if already linked, allow as we want to unlink
      if (HasLinkTo(other))
        return true;

      // check our own link count
      if (this.Links.Count >= 2)
        return false;

      // Example: a source with one link accepts a second anchor, but with two links a third target
      // is refused, while an existing link still passes the HasLinkTo check so it can be unlinked.
      return true;
    }

    protected LinkSourcePhysXJoint(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    // Serialization Methods
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }

  // link target
  [Serializable]
  public class LinkTargetPhysXJoint : LinkTarget
  {
    public LinkTargetPhysXJoint(Shape3D owner)
      : base(owner, "add joint here", "LT_PhysJoint")
    {
    }

    public LinkTargetPhysXJoint(Shape3D ownerShape, string linkName, string primaryStringId)
      : base(ownerShape, linkName, primaryStringId)
    {
    }

    public override bool CanLink(ShapeLink other)
    {
      // Any joint link source is accepted outright; other links fall back to the base class rules.
      if (other is LinkSourcePhysXJoint)
        return true;

      // check for linkage with the default behavior...
      return base.CanLink(other);
    }

    protected LinkTargetPhysXJoint(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    // Serialization Methods
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }

  // actual shape
  [Serializable, ShapeTypeNiceName("PhysX Joint")]
  class PhysXJointBaseShape : Shape3D
  {
    #region Construction

    public PhysXJointBaseShape(string nodeName) : base(nodeName)
    {
      this.AddHint(HintFlags_e.FORBIDDEN_ROTATE | HintFlags_e.REQUIRE_SCENELAYER);
      UpdateTypePropertyClass();
    }

    public override int GetIconIndex()
    {
      return EditorManager.GUI.ShapeTreeImages.AddBitmap((Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\carabiner.png")), System.Drawing.Color.Black);
    }
    #endregion

    #region Public Properties

    public override bool SupportsScripting
    {
      get { return false; }
    }

    protected override ParentingModes ParentingMode
    {
      get { return ParentingModes.PointParenting; }
    }
    #endregion

    #region Instance Creation

    public override void CreateEngineInstance(bool bCreateChildren)
    {
      // The engine joint is created before the base properties are set, because
      // SetEngineInstanceBaseProperties returns early while _engineInstance is null and would
      // never send the joint type.
      _engineInstance = new EngineInstancePhysXJoint();
      SetEngineInstanceBaseProperties();

      // Subscribes to scene-wide property changes so edits to the type properties reach the
      // engine; RemoveEngineInstance detaches it, and a fresh delegate for the same method and
      // target compares equal.
      IScene.PropertyChanged += new CSharpFramework.PropertyChangedEventHandler(IScene_PropertyChanged);

      base.CreateEngineInstance(bCreateChildren);
    }

    public override void RemoveEngineInstance(bool bRemoveChildren)
    {
      base.RemoveEngineInstance(bRemoveChildren);

      IScene.PropertyChanged -= new CSharpFramework.PropertyChangedEventHandler(IScene_PropertyChanged);
    }

    private EngineInstancePhysXJoint EngineJoint
    {
      get
      {
        return (EngineInstancePhysXJoint)_engineInstance;
      }
    }

    // Set common properties in the engine instance
    public override void SetEngineInstanceBaseProperties()
    {
      if (_engineInstance == null)
        return;
      base.SetEngineInstanceBaseProperties();

      // Rebuilds the property object for the current type if it is missing, then sends type and
      // properties together.
      if (_typeProperties == null)
        UpdateTypePropertyClass();
      EngineJoint.SetJointType(_jointType, _typeProperties);
    }
    #endregion

    #region Rendering

    public override void RenderShape(VisionViewBase view, ShapeRenderMode mode)
    {
      // display warning signs if the current configuration is broken
      if (EngineJoint != null && !EngineJoint.IsConfigurationValid())
      {
        // An invalid configuration shows a larger warning sprite in every render mode and skips
        // the normal sprite and visualization; with unit scaling 1 it is 10 units wide against 3
        // for the carabiner.
        float s = 10.0f * EditorManager.Settings.GlobalUnitScaling;
        view.EngineManager.RenderSprite(RenderPosition, "textures\\warning32.dds", VisionColors.White, s, s);
        return;
      }
      if (mode == ShapeRenderMode.SELECTION || (mode == ShapeRenderMode.NORMAL && ParentLayer == EditorManager.Scene.ActiveLayer))
      {
        float s = 3.0f * EditorManager.Settings.GlobalUnitScaling;
        view.EngineManager.RenderSprite(RenderPosition, "textures\\carabiner32.dds", VisionColors.White, s, s);

        // The carabiner sprite is drawn even without an engine instance; the joint-state
        // visualization needs one and is also skipped for editor proxy shapes.
        if (_engineInstance == null)
          return;
        if (IsHintSet(HintFlags_e.EDITORSHAPE_PROXY))
          return;

        if (mode == ShapeRenderMode.SELECTION)
        {
          EngineJoint.VisualizeJointState(view, mode);
        }
      }
    }
    #endregion

    #region Public Members

    [PropertyOrder(1), DependentProperties(new string[] { "TypeProperties" }), SortedCategory("Joint Type", 5), Description("The joint type (based on the types available in PhysX)")]
    public PhysXJointType_e JointType
    {
      get { return _jointType; }
      set
      {
        // Setting the current type again returns early, so the existing property object and its
        // edited values survive; a real change replaces it with a fresh default object and sends
        // both to any engine joint.
        if (_jointType == value)
          return;
        _jointType = value;
        UpdateTypePropertyClass();
        if (_engineInstance == null)
          return;
        EngineJoint.SetJointType(_jointType, _typeProperties);
      }
    }

    [TypeConverter(typeof (UndoableObjectConverter)), SortedCategory("Joint Type", 5), PropertyOrder(2)]
    public JointStateBase TypeProperties
    {
      get { return _typeProperties; }
      // The setter only stores the object; the engine receives its values through
      // IScene_PropertyChanged or the next SetEngineInstanceBaseProperties.
      set { _typeProperties = value; }
    }
    
    #endregion

    #region Private implementation
    PhysXJointType_e _jointType;
    JointStateBase _typeProperties;

	  protected const string CAT_JOINTTYPE = "Joint Type";
  	protected const int CATORDER_JOINTTYPE = 5;    
  	public const int LAST_CATEGORY_ORDER_ID = 5;

    void UpdateTypePropertyClass()
    {
      // Each handled type gets a new default state object; a value outside these four cases leaves
      // _typeProperties as it was, possibly null.
      switch (_jointType)
      {
        case PhysXJointType_e.Fixed:
          _typeProperties = new FixedJointState();
          break;

        case PhysXJointType_e.Distance:
          _typeProperties = new DistanceJointState();
          break;

        case PhysXJointType_e.Prismatic:
          _typeProperties = new PrismaticJointState();
          break;

        case PhysXJointType_e.Revolute:
          _typeProperties = new RevoluteJointState();
          break;
      }

      if (_typeProperties == null)
        return;

      // The rotation hint follows the state object: when SupportsRotation returns true,
      // FORBIDDEN_ROTATE is removed so the shape can be rotated; otherwise the hint is set again.
      if (_typeProperties.SupportsRotation())
        RemoveHint(HintFlags_e.FORBIDDEN_ROTATE);
      else
        AddHint(HintFlags_e.FORBIDDEN_ROTATE);
    }

    #endregion

    #region Serialization code

    protected PhysXJointBaseShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Only REQUIRE_SCENELAYER is added here, and the loaded property object is kept instead of
      // being rebuilt, so saved settings survive loading.
      AddHint(HintFlags_e.REQUIRE_SCENELAYER);
      _jointType = (PhysXJointType_e)info.GetValue("_jointType", typeof(PhysXJointType_e));
      _typeProperties = (JointStateBase)info.GetValue("_typeProperties", typeof(JointStateBase));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_jointType", _jointType);
      info.AddValue("_typeProperties", _typeProperties);
    }
    #endregion

    // Clone
    public override ShapeBase Clone()
    {
      PhysXJointBaseShape clone = (PhysXJointBaseShape)base.Clone();
      // Gives the clone its own copy of the property object, so editing one joint's settings does
      // not change the other's.
      clone._typeProperties = _typeProperties.Clone() as JointStateBase;
      return clone;
    }

    public override void CreateAllLinks()
    {
      base.CreateAllLinks();
      LinkSources.Add(new LinkSourcePhysXJoint(this));
    }

    public override void OnLink(LinkSource src, LinkTarget target)
    {
      base.OnLink(src, target);

      // Links whose source belongs to another shape are ignored here; only this joint's own source
      // registers actors.
      if (src.OwnerShape != this)
        return;

      PhysXJointAnchorShape anchor = GetAnchorFromLink(target);
      // Nothing is sent for targets not owned by an anchor, or before the engine joint exists.
      if (anchor == null || !HasEngineInstance())
        return;

      EngineInstanceEntity entity = GetEntityFromAnchor(anchor);
      if (entity != null)
      {
        // The anchor's position relative to its parent entity becomes the attachment offset; an
        // anchor without an entity parent or entity engine instance is attached to the world
        // instead, under the same UniqueID key.
        Vector3F localOffset = anchor.LocalSpacePosition;
        EngineJoint.AddEntityActor((long)anchor.UniqueID, entity, ref localOffset);
      }
      else
      {
        EngineJoint.AddWorldActor((long)anchor.UniqueID, anchor);
      }
    }

    public override void OnUnlink(LinkSource src, LinkTarget target)
    {
      base.OnUnlink(src, target);

      if (src.OwnerShape != this)
        return;

      PhysXJointAnchorShape anchor = GetAnchorFromLink(target);
      if (anchor == null || !HasEngineInstance())
        return;

      EngineJoint.RemoveActor((long)anchor.UniqueID);
    }

    private PhysXJointAnchorShape GetAnchorFromLink(LinkTarget linkTarget)
    {
      PhysXJointAnchorShape pivot = linkTarget.OwnerShape as PhysXJointAnchorShape;
      return pivot;
    }

    private EngineInstanceEntity GetEntityFromAnchor(PhysXJointAnchorShape anchorShape)
    {
      // Returns null when the anchor's parent is not an entity shape or its engine instance is not
      // an EngineInstanceEntity, which makes OnLink choose a world actor.
      EntityShape entityShape = anchorShape.Parent as EntityShape;
      if (entityShape == null)
        return null;
      EngineInstanceEntity engineEntity = entityShape._engineInstance as EngineInstanceEntity;
      if (engineEntity == null)
        return null;
      return engineEntity;
    }

    private void IScene_PropertyChanged(object sender, PropertyChangedArgs e)
    {
      // if the component is one of our property classes...
      if (e._component == _typeProperties ||
        e._component.GetType().Assembly == this.GetType().Assembly ||
        e._component.GetType().Assembly == typeof(JointStateBase).Assembly)
      {
        // reset the property classes (the user might have changed them in a custom dialogue)
        // I cannot *really* catch the value changes of the property classes, but for now, we
        // can just assume that if any value is changed, we want to apply changes
        if (_engineInstance != null && ParentLayer.Modifiable)
        {
          // A change to this joint's property object, or to any object whose type comes from this
          // plugin's or JointStateBase's assembly, re-sends the current settings, but only when
          // the engine joint exists and the layer is modifiable.
          EngineJoint.SetJointProperties(_typeProperties);
          ParentLayer.Modified = true;
        }
      }
    }

    #region EditorPlugType attributes

    public override EditorPluginInfo GetPluginInformation()
    {
      return EditorPlugin.EDITOR_PLUGIN_INFO;
    }
    #endregion
  }

  // shape creator
  class PhysXJointBaseShapeCreator : IShapeCreatorPlugin
  {
    public PhysXJointBaseShapeCreator()
    {
      IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap((Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\carabiner.png")), System.Drawing.Color.Black);
    }

    public override string GetPluginName()
    {
      return "Joint";
    }

    public override string GetPluginCategory()
    {
      return "PhysX";
    }

    public override string GetPluginDescription()
    {
      return null;
    }

    public override ShapeBase CreateShapeInstance()
    {
      // New joints start with the enum's default joint type, set up by the constructor.
      PhysXJointBaseShape shape = new PhysXJointBaseShape("Joint");
      shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
      return shape;
    }
  }
}
