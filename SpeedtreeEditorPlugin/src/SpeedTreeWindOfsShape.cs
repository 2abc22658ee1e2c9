/*
 * Provides a helper shape that computes wind phase offsets for Speedtree trees from their distance
 * along the shape's X axis. Its wave length and randomness are serialized and passed to an
 * EngineInstanceSpeedtreeWindOfs for rendering. They can be edited as properties or by dragging
 * two distance hotspots that exist only while the shape is selected. Its relevant operations
 * collect SpeedTreeShape objects from the scene, the selection or its own children. Each tree's
 * WindPhaseOffset is then set through a SetPropertyAction inside one action group.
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
using SpeedtreeManaged;
using CSharpFramework.Visitor;
using CSharpFramework.PropertyEditors;
using CSharpFramework.View;
using CSharpFramework.Actions;

namespace SpeedtreeEditorPlugin
{
  [ShapeTypeNiceNameAttribute("TreeWindOfs")]
  [Serializable()]
  public class SpeedTreeWindOfsShape : Shape3D
  {
    /// <summary>
    /// Prefix of the three operation names; PerformRelevantOperation compares against the same
    /// concatenated strings, so both sides must stay identical.
    /// </summary>
    static string ROCAT_ASSIGN = "Assign Wind Offset\\";

    private HotSpotDistance _hotSpotWaveLen;
    private HotSpotDistance _hotSpotRandom;

    public SpeedTreeWindOfsShape(string name) : base(name)
    {
      // The field initializer has already set 500, so the default is scaled by the global unit,
      // for example to 1000 with a scaling of 2. Deserialized shapes skip this and keep their
      // stored value.
      _fWaveLength *= EditorManager.Settings.GlobalUnitScaling;
    }

    public override int GetIconIndex()
    {
      return EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\SpeedtreeWind.bmp"), Color.Magenta);
    }


    [System.ComponentModel.Browsable (false)]
    private EngineInstanceSpeedtreeWindOfs EngineInstance
    {
      get
      {
        // A direct cast, so a different instance type throws here instead of yielding null.
        return (EngineInstanceSpeedtreeWindOfs)_engineInstance;
      }

    }

    public override void CreateEngineInstance(bool bCreateChildren)
    {
      base.CreateEngineInstance (bCreateChildren);

      _engineInstance = new EngineInstanceSpeedtreeWindOfs();
      SetEngineInstanceBaseProperties();
    }


    public override void SetEngineInstanceBaseProperties()
    {
      base.SetEngineInstanceBaseProperties (); // base variables

      if (!HasEngineInstance())
        return;

      // Both parameters are sent together, after the base properties and only when an engine
      // instance exists.
      EngineInstance.SetParameter(_fWaveLength, _fRandomness);
    }


    public override void RenderShape(VisionViewBase view, CSharpFramework.Shapes.ShapeRenderMode mode)
    {
      base.RenderShape (view, mode); // base representation (including thumbnail)

      // Tests the field itself, because the property getter would already cast.
      if (_engineInstance!=null)
        EngineInstance.RenderShape(view,mode);

    }

        
    /// <summary>
    /// Constructor for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected SpeedTreeWindOfsShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Both keys are read unconditionally, so every stored shape must contain them.
      _fWaveLength = info.GetSingle("_fWaveLength");
      _fRandomness = info.GetSingle("_fRandomness");
    }

    /// <summary>
    /// Called when this class is being serialized
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData (info, context);
      info.AddValue("_fWaveLength", _fWaveLength);
      info.AddValue("_fRandomness", _fRandomness);
    }

    #region categories

    protected const string CAT_PROPERTIES = "Wind Ofs";
    protected const int CATORDER_PROPERTIES = 5; //< shape class at first

    public const int LAST_CATEGORY_ORDER_ID = CATORDER_PROPERTIES;
    #endregion

    #region Properties

    float _fWaveLength = 500.0f;
    [SortedCategory(CAT_PROPERTIES, CATORDER_PROPERTIES), PropertyOrder(1)]
    [Description("The wavelength for the offset generation in world units")]
    public float WaveLength
    {
      get
      {
        return _fWaveLength;
      }
      set
      {
        _fWaveLength = value;

        // The floor of 1 keeps the division in GetOffsetForPosition from using zero or a negative
        // length.
        if (_fWaveLength<1.0f)
          _fWaveLength = 1.0f;

        // The randomness hotspot is drawn scaled by WaveLength/200, so it must be rescaled
        // whenever the wave length changes.
        if (_hotSpotRandom!=null)
          _hotSpotRandom.DisplayScaling = PercentageUnitScaling;

        SetEngineInstanceBaseProperties();
      }
    }

    float _fRandomness = 20.0f;
    [SortedCategory(CAT_PROPERTIES, CATORDER_PROPERTIES), PropertyOrder(2)]
    [Description("Percentage value that adds randomness to each instance")]
    public float Randomness
    {
      get
      {
        return _fRandomness;
      }
      set
      {
        _fRandomness = value;

        // Clamped to 0..100 because GetOffsetForPosition uses it as a percentage.
        if (_fRandomness<0.0f)
          _fRandomness = 0.0f;
        else if (_fRandomness>100.0f)
          _fRandomness = 100.0f;

        SetEngineInstanceBaseProperties();
      }
    }


    #endregion

    #region Relevant operations



    // list of all relevant operations
    public override System.Collections.ArrayList RelevantOperations
    {
      get
      {
        ArrayList pRes = base.RelevantOperations;
        if (pRes==null)
          pRes = new ArrayList(4);

        pRes.Add(ROCAT_ASSIGN+"all trees");
        pRes.Add(ROCAT_ASSIGN+"selected trees");    
        pRes.Add(ROCAT_ASSIGN+"shape child trees");   
        return pRes;
      }
    }

    /// <summary>
    /// Performs the operation that this shape or its children support
    /// </summary>
    /// <param name="name"></param>
    public override void PerformRelevantOperation(string name, int iShapeIndex, int iShapeCount)
    {
      // Each case collects trees from a different root set: all scene root shapes, the current
      // selection, or this shape's own children.
      if (name==ROCAT_ASSIGN+"all trees")
      {
        AssignOffsetToTrees(EditorManager.Scene.RootShapes);
        return;
      }

      if (name==ROCAT_ASSIGN+"selected trees")
      {
        AssignOffsetToTrees(EditorManager.SelectedShapes);
        return;
      }
      if (name==ROCAT_ASSIGN+"shape child trees")
      {
        AssignOffsetToTrees(base.ChildCollection);
        return;
      }

      base.PerformRelevantOperation(name, iShapeIndex, iShapeCount);
    }

    void RecursiveAddTrees(ShapeCollection dest, ShapeCollection shapes)
    {
      if (shapes==null)
        return;
      // Depth first, and a tree's children are still searched after the tree itself is added. A
      // tree reachable through two entries, such as a selected group and a selected tree inside
      // it, is added once per path.
      foreach (ShapeBase pShape in shapes)
      {
        if (pShape is SpeedTreeShape)
          dest.Add(pShape);
        if (pShape.HasChildren())
          RecursiveAddTrees(dest,pShape.ChildCollection);
      }
    }

    // random generator used to perturb offsets
    static System.Random _rnd = new System.Random();

    // callback function which calculates the wind offset for this position
    public float GetOffsetForPosition(Vector3F pos)
    {
      // The offset from this shape, projected on its X axis and measured in wave lengths, sets the
      // phase. A random term of 0.5 to 1.0 times Randomness percent is added. Example: 750 units
      // along X with WaveLength 500 gives 1.5, and Randomness 20 with NextDouble 0 adds 0.1,
      // giving 1.6.
      Vector3F dir = pos - Position;
      double dElevation = Vector3F.DotProduct(XAxis,dir)/WaveLength + ((_rnd.NextDouble()*0.5+0.5) * Randomness * 0.01);
      // IEEERemainder(1.6, 1) is -0.4, and subtracting Floor(-0.4) = -1 gives 0.6, so the method
      // returns 60. After the floor step the value lies in 0 to just under 1 before it is scaled
      // by 100.
      dElevation = Math.IEEERemainder(dElevation, 1.0);
      dElevation -= Math.Floor(dElevation);
      return (float)(dElevation*100.0);
    }
    
    // Assigns the current wind offset parameters to all tree shapes
    public void AssignOffsetToTrees(CSharpFramework.Shapes.ShapeCollection shapes)
    {
      // Null or empty input, or input with no trees beneath it, leaves the action stack untouched.
      if (shapes==null||shapes.Count==0)
        return;

      ShapeCollection trees = new ShapeCollection();
      RecursiveAddTrees(trees,shapes);
      if (trees.Count==0)
        return;

      // very, VERY slow since each property is being set separately
      EditorManager.Actions.StartGroup("Set Wind Offset");
      // Each tree's offset comes from its own position with a fresh random term. The
      // SetPropertyAction items are collected between StartGroup and EndGroup under one name.
      foreach (SpeedTreeShape tree in trees)
      {
        float fNewOfs = GetOffsetForPosition(tree.Position);
        // The property is addressed by name, so the string must match
        // SpeedTreeShape.WindPhaseOffset, whose setter wraps the value and pushes it to the
        // engine.
        EditorManager.Actions.Add(new SetPropertyAction(tree,"WindPhaseOffset",fNewOfs));
      }
      EditorManager.Actions.EndGroup();
    }

    #endregion

    #region transform - mousetracking
    
    // calculate percentage from World Units
    float PercentageUnitScaling
    {
      get
      {
        // Example: a WaveLength of 500 gives 2.5.
        return WaveLength/200.0f;
      }
    }

    // create hotspot
    public override void OnSelected()
    {
      base.OnSelected ();

      // create hotspot for wavelength
      _hotSpotWaveLen = new HotSpotDistance(this,"textures\\Hotspot_L.dds", VisionColors.RGBA(220,220,255,255),HotSpotBase.PickType.VISUAL, 4);
      // Both hotspots lie along the shape's X axis and are registered with the active view; their
      // fields stay set until OnUnSelected.
      _hotSpotWaveLen.StartDistance = WaveLength;
      _hotSpotWaveLen.Axis = XAxis;
      _hotSpotWaveLen.ToolTipText = "Wave length";
      // The wave length hotspot uses the global unit scaling, while the randomness hotspot below
      // uses WaveLength/200.
      _hotSpotWaveLen.DisplayScaling = 1.0f*EditorManager.Settings.GlobalUnitScaling;
      EditorManager.ActiveView.HotSpots.Add(_hotSpotWaveLen);

      // create hotspot for randomness
      _hotSpotRandom = new HotSpotDistance(this,"textures\\Hotspot_R.dds", VisionColors.Red,HotSpotBase.PickType.VISUAL, 4);
      _hotSpotRandom.StartDistance = Randomness;
      _hotSpotRandom.Axis = XAxis;
      _hotSpotRandom.ToolTipText = "Randomness";
      _hotSpotRandom.DisplayScaling = PercentageUnitScaling;
      EditorManager.ActiveView.HotSpots.Add(_hotSpotRandom);
    }

    void SafeRemoveHotSpot(HotSpotBase hotSpot)
    {
      if (hotSpot==null)
        return;
      EditorManager.ActiveView.HotSpots.Remove(hotSpot);
      // The hotspot is taken out of the view's list and also told to remove itself.
      hotSpot.Remove();
    }

    // kill hotspot
    public override void OnUnSelected()
    {
      SafeRemoveHotSpot(_hotSpotWaveLen);
      // The fields are cleared so that later drag callbacks no longer match a removed hotspot.
      _hotSpotWaveLen = null;

      SafeRemoveHotSpot(_hotSpotRandom);
      _hotSpotRandom = null;

      base.OnUnSelected ();
    }

    // callback when hotspot has been moved
    public override void OnHotSpotDrag(HotSpotBase hotSpot,VisionViewBase view, float fDeltaX, float fDeltaY)
    {
      // transform shape by hotspot
      if (hotSpot==_hotSpotWaveLen)
      {
        // Assigning through the property applies its clamping, and StartDistance is then reset to
        // the clamped value.
        WaveLength = _hotSpotWaveLen.CurrentDistance;
        _hotSpotWaveLen.StartDistance = WaveLength;
      }
      if (hotSpot==_hotSpotRandom)
      {
        Randomness = _hotSpotRandom.CurrentDistance;
        _hotSpotRandom.StartDistance = Randomness;
      }
    }

        // callback when hotspot dragging starts
    public override void OnHotSpotDragBegin(HotSpotBase hotSpot,VisionViewBase view)
    {
      if (hotSpot==_hotSpotWaveLen)
      {
        _hotSpotWaveLen.StartDistance = WaveLength;
      }
      if (hotSpot==_hotSpotRandom)
      {
        _hotSpotRandom.StartDistance = Randomness;
      }
    }

    // callback when hotspot dragging has been finished
    public override void OnHotSpotDragEnd(HotSpotBase hotSpot,VisionViewBase view)
    {
      if (hotSpot==_hotSpotWaveLen && _hotSpotWaveLen.HasChanged)
      {
        // Runs only if the hotspot changed. The property is first set back to the hotspot's
        // StartDistance, and the dragged value is then applied through a SetPropertyAction, so the
        // final change goes through the action system.
        float fNewData = _hotSpotWaveLen.CurrentDistance;
        WaveLength = _hotSpotWaveLen.StartDistance;
        EditorManager.Actions.Add(new SetPropertyAction(this,"WaveLength",fNewData)); 
      }

      if (hotSpot==_hotSpotRandom && _hotSpotRandom.HasChanged)
      {
        float fNewData = _hotSpotRandom.CurrentDistance;
        Randomness = _hotSpotRandom.StartDistance;
        EditorManager.Actions.Add(new SetPropertyAction(this,"Randomness",fNewData)); 
      }
    }

    // called before the hotspots is about to be rendered so the position can still be altered
    public override void OnHotSpotEvaluatePosition(HotSpotBase hotSpot)
    {
      // Runs before rendering. The axis follows the shape's current X axis after any rotation, and
      // outside a drag the start distance follows the property, so edits made elsewhere show on
      // the hotspot.
      if (hotSpot==_hotSpotWaveLen)
      {
        _hotSpotWaveLen.Axis = XAxis;
        if (!_hotSpotWaveLen.IsDragging)
          _hotSpotWaveLen.StartDistance = WaveLength;  
      }

      if (hotSpot==_hotSpotRandom)
      {
        _hotSpotRandom.Axis = XAxis;
        if (!_hotSpotRandom.IsDragging)
          _hotSpotRandom.StartDistance = Randomness;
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
  }
}
