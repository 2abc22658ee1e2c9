/*
 * Lets the editor place single Speedtree trees and convert them into version 5.0 groups.
 * SpeedTreeShape keeps a model file, a wind phase offset and a visibility bitmask. It serializes
 * them and pushes them to its EngineInstanceSpeedtree when the instance is created or a property
 * changes. The branch and leaf wind strengths are static, so every tree shares them. Conversion
 * runs through the relevant-operation mechanism: each selected tree is queued in a static
 * collection, and the last one posts a ConvertToVersion5Action. That action groups the trees by
 * their .srt file and swaps them for instance proxies inside one GroupAction.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework;
using CSharpFramework.Shapes;
using CSharpFramework.Math;
using CSharpFramework.Serialization;
using CSharpFramework.Scene;
using CSharpFramework.UndoRedo;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Actions;
using SpeedtreeManaged;
using CSharpFramework.Visitor;
using CSharpFramework.PropertyEditors;
using CSharpFramework.Controls;
using CSharpFramework.Dialogs;
using CSharpFramework.Serialization.Vegetation;
using CSharpFramework.Helper;
using Speedtree5EditorPlugin;

namespace SpeedtreeEditorPlugin
{
  /// <summary>
  /// Batch action that converts the trees to version 5.0
  /// </summary>
  public class ConvertToVersion5Action : GroupAction
  {
    /// <summary>
    /// Builds one group shape per distinct .srt file and moves each tree into it as an instance
    /// proxy. Every entry in oldTrees must be a SpeedTreeShape, because the foreach casts each one.
    /// Example: trees using pine.spt, oak.spt and pine.spt yield two groups, pine.srt with two
    /// instances and oak.srt with one.
    /// </summary>
    public ConvertToVersion5Action(ShapeCollection oldTrees) : base("Convert trees to 5.0")
    {
      ShapeCollection speedtreeShapes = new ShapeCollection();

      // All new groups are placed at the center of the whole old collection; each instance below
      // keeps its own world position.
      Vector3F vCenter = oldTrees.Center;
      foreach (SpeedTreeShape oldTree in oldTrees)
      {
        // A tree without a model file gets no instance, but the RemoveShapesAction at the end
        // still removes it.
        if (string.IsNullOrEmpty(oldTree.ModelFile))
        {
          continue;
        }
        // Only the extension changes, for example trees\pine.spt becomes trees\pine.srt, so the
        // new file is looked up beside the old model.
        string newFilename = Path.ChangeExtension(oldTree.ModelFile, ".srt");

        // find a group with the same referenced mesh
        SpeedTree5GroupShape targetShape = null;
        // Linear search over the groups created in this call only; groups already in the scene are
        // never reused.
        foreach (SpeedTree5GroupShape shape in speedtreeShapes)
        {
          if (shape.GetGroupEntryByModelFile(newFilename)!=null)
          {
            targetShape = shape;
            break;
          }
        }

        // No group holds this file yet, so a new one is made with it as its single model and added
        // to the list searched for later trees.
        if (targetShape==null)
        {
          targetShape = new SpeedTree5GroupShape("Speedtree Group");
          targetShape.Position = vCenter;
          targetShape.SingleModelFile = newFilename;
          speedtreeShapes.Add(targetShape);
        }

        // add the new instance
        SpeedTreeInstanceProxyShape instance = new SpeedTreeInstanceProxyShape(oldTree.ShapeName);
        targetShape.AddChild(instance);
        // Position, orientation and scaling are copied from the old tree after the proxy is
        // attached to its group.
        instance.Position = oldTree.Position;
        instance.Orientation = oldTree.Orientation;
        instance.Scaling = oldTree.Scaling;
      }

      // modification / adding to scene
      {
        // add to current layer
        Layer activeLayer = EditorManager.Scene.ActiveLayer;

        // The new groups are added to the active layer, passing the layer's active shape, before
        // the old trees are removed; both run as parts of this group action.
        this.Add(new AddShapesAction(speedtreeShapes, activeLayer.ActiveShape, activeLayer, true, "Speedtree Group"));
        this.Add(new RemoveShapesAction(oldTrees));
      }
    }
  }

  [ShapeTypeNiceNameAttribute("Tree")]
  [Serializable()]
  public class SpeedTreeShape : ShapeObject3D
  {
    #region shared properties

    /// <summary>
    /// Static, so one branch and one leaf strength are shared by every tree; loading any tree that
    /// stores them overwrites the shared value.
    /// </summary>
    static private float _fBranchWind = 0.3f;
    static private float _fLeafWind = 0.3f;

    #endregion

    #region shape variables

    // serialized members
    private string _filename;
    private float _fWindPhaseOfs;
    /// <summary>
    /// All bits are set by default, and trees deserialized without this key keep that value.
    /// </summary>
    private UInt32 _visibleBitmask = 0xffffffff;

    #endregion

    /// <summary>
    /// Creates a new SpeedTree shape instance
    /// </summary>
    /// <param name="name"></param>
    public SpeedTreeShape(string name) : base(name)
    {
      AddHint(HintFlags_e.HINT_OBJECT_ORIENTED);
    }

    public override int GetIconIndex()
    {
      return EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\Speedtree.bmp"), Color.Magenta);
    }

    /// <summary>
    /// Uses an "as" cast, so it yields null if _engineInstance holds a different type.
    /// </summary>
    private EngineInstanceSpeedtree EngineInstance
    {
      get
      {
        return (_engineInstance as EngineInstanceSpeedtree);
      }
    }

    #region Engine instance handling

    /// <summary>
    /// Sets the base property of the engine instance.
    /// </summary>
    public override void SetEngineInstanceBaseProperties()
    {
      // The model file is pushed before the base call; the other per-tree values are pushed only
      // after it, once an engine instance is confirmed. The static wind strengths are not passed
      // here.
      if (HasEngineInstance())
      {
        EngineInstance.SetModelFile(_filename);
      }

      base.SetEngineInstanceBaseProperties();
      if (!HasEngineInstance())
        return;

      // set individual properties
      EngineInstance.SetWindMatrixOffset(_fWindPhaseOfs);
      EngineInstance.SetVisibleBitmask(_visibleBitmask);
      EngineInstance.UpdateLightGridColors();

    }

    /// <summary>
    /// see base documentation
    /// </summary>
    /// <param name="bCreateChildren"></param>
    public override void CreateEngineInstance(bool bCreateChildren)
    {
      base.CreateEngineInstance(bCreateChildren);

      // The base sets up its part first; this instance then replaces _engineInstance and receives
      // all stored values at once.
      _engineInstance = new EngineInstanceSpeedtree();
      SetEngineInstanceBaseProperties();
    }

    /// <summary>
    /// Callback function invoked after the shape has been added to the scene
    /// </summary>
    public override void OnAddedToScene()
    {
      base.OnAddedToScene();
      // Subscribed here and removed in OnRemoveFromScene, so only trees that are in the scene
      // refresh their light grid colors after a snapshot restore.
      EditorManager.SceneEvent += new SceneEventHandler(EditorManager_SceneEvent);
    }

    private void EditorManager_SceneEvent(object sender, SceneEventArgs e)
    {
      // If a resource snapshot has been restored, update the light grid colors
      if (e.action == SceneEventArgs.Action.ResourceSnapShotRestored)
      {
        if (HasEngineInstance())
        {
          EngineInstance.UpdateLightGridColors();
        }
      }
    }

    /// <summary>
    /// Callback function invoked before the shape is being removed from the scene
    /// </summary>
    public override void OnRemoveFromScene()
    {
      // A new delegate instance still unsubscribes the handler, because delegates compare equal by
      // target and method.
      EditorManager.SceneEvent -= new SceneEventHandler(EditorManager_SceneEvent);
      base.OnRemoveFromScene();
    }


    #endregion
    /// <summary>
    /// Constructor for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected SpeedTreeShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // _filename is read unconditionally, so every stored tree must contain it. The other keys
      // are optional and fall back to the field defaults: offset 0 and all visibility bits set.
      _filename = info.GetString("_filename");

      // shared wind strengths
      if (SerializationHelper.HasElement(info, "_fBranchWind"))
        _fBranchWind = info.GetSingle("_fBranchWind");
      if (SerializationHelper.HasElement(info, "_fLeafWind"))
        _fLeafWind = info.GetSingle("_fLeafWind");
      
      if (SerializationHelper.HasElement(info, "_fWindPhaseOfs"))
        _fWindPhaseOfs = info.GetSingle("_fWindPhaseOfs");
      if (SerializationHelper.HasElement(info, "_visibleBitmask"))
        _visibleBitmask = info.GetUInt32("_visibleBitmask");

      // The serialization constructor does not run the public one, so the hint is added again
      // here.
      AddHint(HintFlags_e.HINT_OBJECT_ORIENTED);
    }

    /// <summary>
    /// Called when this class is being serialized
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("_filename", _filename);
      // The shared static wind strengths are written with every tree, so each saved tree carries
      // the current global values.
      info.AddValue("_fBranchWind", _fBranchWind);
      info.AddValue("_fLeafWind", _fLeafWind);
      info.AddValue("_fWindPhaseOfs", _fWindPhaseOfs);
      info.AddValue("_visibleBitmask", _visibleBitmask);
    }

    #region categories
    protected const string CAT_PROPERTIES = "Tree Properties";
    protected const int CATORDER_PROPERTIES = 5; //< shape class at first

    protected const string CAT_GLOBALWIND = "Global Wind";
    /// <summary>
    /// Equals LAST_CATEGORY_ORDER_ID, that is 6, which places Global Wind after Tree Properties
    /// (5).
    /// </summary>
    protected const int CATORDER_GLOBALWIND = LAST_CATEGORY_ORDER_ID;

    public const int LAST_CATEGORY_ORDER_ID = CATORDER_PROPERTIES + 1; // + any number of categories
    #endregion

    #region Property functions

    [SortedCategory(CAT_PROPERTIES, CATORDER_PROPERTIES)]
    [PropertyOrder(1), Description("Speedtree model file (.spt file extension)")]
    [Editor(typeof(FilenameEditor), typeof(System.Drawing.Design.UITypeEditor)), FileDialogFilter(new string[] { ".spt" })]
    public string ModelFile
    {
      get
      {
        return _filename;
      }
      // An unchanged name returns early, so the engine model is reset only on a real change.
      set
      {
        //check for equality
        if (_filename == value)
          return;

        _filename = value;
        SetEngineInstanceBaseProperties();
      }
    }

    /// <summary>
    /// Sets the visibility bitmask that determines the visibility in the rendering contexts.
    /// </summary>
    [SortedCategory(CAT_PROPERTIES, CATORDER_PROPERTIES)]
    [PropertyOrder(2), Description("Visibility bitmask that determines the visible status in the rendering contexts")]
    public FlagsInt32_e VisibleBitmask
    {
      get
      {
        return (FlagsInt32_e)_visibleBitmask;
      }
      set
      {
        // Converting through int keeps the bit pattern, so a flags value of -1 stores 0xffffffff.
        // Only the bitmask is pushed, not the other properties.
        _visibleBitmask = (UInt32) ((int)value);
        if (HasEngineInstance())
          EngineInstance.SetVisibleBitmask(_visibleBitmask);
      }
    }

    [SortedCategory(CAT_PROPERTIES, CATORDER_PROPERTIES)]
    [Editor(typeof(SliderEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SliderRange(0.0f, 100.0f, 200)]
    [PropertyOrder(3), Description("Per-object wind phase offset (percentage value)")]
    public float WindPhaseOffset
    {
      get
      {
        return _fWindPhaseOfs;
      }
      set
      {
        // The equality test compares the raw input with the stored value, which is already
        // wrapped.
        if (_fWindPhaseOfs == value)
          return;
        _fWindPhaseOfs = value;

        // Out-of-range offsets wrap into 0..100. IEEERemainder rounds the quotient to the nearest
        // even integer, so 150 gives -50 and then +100 gives 50, while -30 gives -30 and then 70.
        // Exactly 100 is kept as it is.
        if (_fWindPhaseOfs>100.0f||_fWindPhaseOfs<0.0f)
          _fWindPhaseOfs = (float)Math.IEEERemainder(_fWindPhaseOfs,100.0f);
        if (_fWindPhaseOfs<0.0f)
          _fWindPhaseOfs+=100.0f;

        if (HasEngineInstance())
          EngineInstance.SetWindMatrixOffset(_fWindPhaseOfs);
      }
    }

    /// <summary>
    /// Hidden from the property grid by Browsable(false), but still serialized with each tree.
    /// </summary>
    [SortedCategory(CAT_GLOBALWIND, CATORDER_GLOBALWIND)]
    [PropertyOrder(1), Description("Global wind strength for the tree branches (waving amplitude)")]
    [Editor(typeof(SliderEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SliderRange(0.0f, 2.0f, 100)]
    [Browsable(false)]
    public float BranchStrength
    {
      get
      {
        return _fBranchWind;
      }
      set
      {
        if (_fBranchWind == value)
          return;
        _fBranchWind = value;

        // Clamped to the slider range 0..2; because the field is static, the new value applies to
        // every tree.
        if (_fBranchWind<0.0f)
          _fBranchWind = 0.0f;
        else if (_fBranchWind>2.0f)
          _fBranchWind = 2.0f;
        SetEngineInstanceBaseProperties();
      }
    }

    [SortedCategory(CAT_GLOBALWIND, CATORDER_GLOBALWIND)]
    [PropertyOrder(1), Description("Global wind strength for the tree feaves (rotating amplitude)")]
    [Editor(typeof(SliderEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SliderRange(0.0f, 2.0f, 100)]
    [Browsable(false)]
    public float LeafStrength
    {
      get
      {
        return _fLeafWind;
      }
      set
      {
        if (_fLeafWind == value)
          return;
        _fLeafWind = value;

        // Same 0..2 clamping as BranchStrength, applied to the shared leaf strength.
        if (_fLeafWind<0.0f)
          _fLeafWind = 0.0f;
        else if (_fLeafWind>2.0f)
          _fLeafWind = 2.0f;
        SetEngineInstanceBaseProperties();
      }
    }
    #endregion

    #region Plugin Info
    /// <summary>
    /// see base documentation
    /// </summary>
    /// <returns></returns>
    public override EditorPluginInfo GetPluginInformation()
    {
      return EditorPlugin.EDITOR_PLUGIN_INFO;
    }
    #endregion

    #region Relevant operations

    static string RO_CONVERT_VERS_5 = "Convert to version 5.0 group";

    public override System.Collections.ArrayList RelevantOperations
    {
      get
      {
        // Extends the base list, or makes a new one if the base returns none, so the base
        // operations stay available.
        ArrayList pRes = base.RelevantOperations;
        if (pRes==null)
          pRes = new ArrayList(4);

        // new speedtree5 version:
        pRes.Add(RO_CONVERT_VERS_5);

        return pRes;
      }
    }

    // Shared queue object between multiple instances that is being initialized at the beginning.
    static ShapeCollection _convertQueue = null;

    /// <summary>
    /// Performs the operation that this shape or its children support
    /// </summary>
    /// <param name="name"></param>
    public override void PerformRelevantOperation(string name, int iShapeIndex, int iShapeCount)
    {
      if (name==RO_CONVERT_VERS_5)
      {
        // Called once per selected shape with its index and the total count. Index 0 starts a
        // fresh queue, and the last index posts one ConvertToVersion5Action for all of them, so
        // calls must arrive in order starting at 0. With a single shape, index 0 of count 1
        // creates the queue and posts it at once.
        if (iShapeIndex==0)
          _convertQueue = new ShapeCollection();
        _convertQueue.Add(this);

        if (iShapeIndex==iShapeCount-1)
          EditorManager.Actions.Add(new ConvertToVersion5Action(_convertQueue));

        return;
      }

      // Any other operation name is handled by the base.
      base.PerformRelevantOperation(name, iShapeIndex, iShapeCount);
    }
    #endregion
  }
}
