/*
 * Defines a small proxy shape that marks a point where a PhysX joint can attach, plus the creator
 * that spawns it from the shape list under the PhysX category. Each anchor offers a
 * LinkTargetPhysXJoint, so a joint shape's link source can connect to it. The joint then treats
 * the anchor's parent entity as the attached actor, or the world when there is none. Anchors use
 * point parenting and refuse rotation, and they draw themselves only while editing, not during
 * play.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.Drawing;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.PropertyEditors;
using CSharpFramework.Shapes;
using CSharpFramework.Docking;
using CSharpFramework.Serialization;
using CSharpFramework.View;
using CSharpFramework.Dialogs;
using CSharpFramework.BaseTypes;
using CSharpFramework.Math;

using PhysXManaged;

namespace PhysXEditorPlugin.Shapes
{
  // actual shape
  [Serializable, ShapeTypeNiceName("PhysX Attachment Proxy")]
  class PhysXJointAnchorShape : Shape3D
  {
    public PhysXJointAnchorShape(string nodeName) : base(nodeName)
    {
      // Rotation is blocked and a scene layer is required; the deserializing constructor adds the
      // same two hints when a saved anchor is loaded.
      this.AddHint(HintFlags_e.FORBIDDEN_ROTATE | HintFlags_e.REQUIRE_SCENELAYER);
    }

    public override int GetIconIndex()
    {
      return EditorManager.GUI.ShapeTreeImages.AddBitmap((Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\nail.png")), System.Drawing.Color.Black);
    }

    public override bool SupportsScripting
    {
      get { return false; }
    }
    protected override ParentingModes ParentingMode
    {
      get { return ParentingModes.PointParenting; }
    }
    #region Instance Creation

    public override void CreateEngineInstance(bool bCreateChildren)
    {
      SetEngineInstanceBaseProperties();
      base.CreateEngineInstance(bCreateChildren);
    }

    // Set common properties in the engine instance
    public override void SetEngineInstanceBaseProperties()
    {
      if (_engineInstance == null)
        return;
      base.SetEngineInstanceBaseProperties();
    }
    #endregion

    #region Rendering

    public override void RenderShape(VisionViewBase view, ShapeRenderMode mode)
    {
      // Draws only for selection picking, or in normal mode when the anchor sits on the active
      // layer; an anchor on another layer in normal mode returns here.
      if (mode != ShapeRenderMode.SELECTION && (mode != ShapeRenderMode.NORMAL || ParentLayer != EditorManager.Scene.ActiveLayer))
        return;
      if (EditorManager.InPlayingMode)
        return;

      // Sprite size follows the global unit scaling: with scaling 1 the sprite is 3 units wide and
      // the cross below spans 6.
      float s = 3.0f * EditorManager.Settings.GlobalUnitScaling;

      // render a small proxy sprite
      view.EngineManager.RenderSprite(RenderPosition, "textures\\nail32.dds", VisionColors.White, s, s);

      // add a small cross to the node...not really necessary, but better visible
      view.RenderCross(RenderPosition, s * 2.0f, VisionColors.Grey, 1.0f);      
    }
    #endregion

    #region Serialization code
    protected PhysXJointAnchorShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      AddHint(HintFlags_e.FORBIDDEN_ROTATE | HintFlags_e.REQUIRE_SCENELAYER);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }

    #endregion

    // Clone
    public override ShapeBase Clone()
    {
      PhysXJointAnchorShape clone = (PhysXJointAnchorShape)base.Clone();
      return clone;
    }

    public override void CreateAllLinks()
    {
      base.CreateAllLinks();
      // Exposes the link target that joint link sources accept, which is how a joint gets
      // connected to this anchor.
      LinkTargets.Add(new LinkTargetPhysXJoint(this));
    }

    #region EditorPlugType attributes

    public override EditorPluginInfo GetPluginInformation()
    {
      return EditorPlugin.EDITOR_PLUGIN_INFO;
    }
    #endregion
  }

  // shape creator
  class PhysXJointAnchorShapeCreator : IShapeCreatorPlugin
  {
    public PhysXJointAnchorShapeCreator()
    {
      IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap((Path.Combine(EditorManager.AppDataDir, "bitmaps\\Shapes\\nail.png")), System.Drawing.Color.Black);
    }

    public override string GetPluginName()
    {
      return "Joint Anchor";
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
      PhysXJointAnchorShape shape = new PhysXJointAnchorShape("JointAnchor");
      // Places the new anchor at the scene's current spawn position.
      shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
      return shape;
    }
  }
}
