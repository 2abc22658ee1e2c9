// Stand-in for the editor framework: the base of all shapes (name, unique ID, hints, parent/children, links, engine instance life, serialization).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using CSharpFramework.Math;
using CSharpFramework.Scene;

namespace CSharpFramework.Shapes
{
  [Flags]
  public enum HintFlags_e
  {
    None = 0,
    /// <summary>The shape cannot be rotated.</summary>
    FORBIDDEN_ROTATE = 1,
    /// <summary>The shape can only live in a scene layer.</summary>
    REQUIRE_SCENELAYER = 2,
    /// <summary>The shape is an editor-only proxy of another shape.</summary>
    EDITORSHAPE_PROXY = 4,
    /// <summary>Other shapes may be dropped into this one as children.</summary>
    AcceptsChildTypes_Soft = 8,
    /// <summary>The shape tree shows the type's small icon.</summary>
    TypeSmallIcon = 16,
    /// <summary>The shape's orientation matters (the view shows its axes).</summary>
    HINT_OBJECT_ORIENTED = 32
  }

  public enum ShapeRenderMode
  {
    NORMAL,
    SELECTION
  }

  [Serializable]
  public class ShapeCollection : List<ShapeBase>
  {
    /// <summary>The center of the box around the positions of the 3D shapes.</summary>
    public Vector3F Center
    {
      get
      {
        Shape3D[] shapes = this.OfType<Shape3D>().ToArray();
        if (shapes.Length == 0)
          return Vector3F.Zero;
        return new Vector3F((shapes.Min(s => s.Position.X) + shapes.Max(s => s.Position.X)) * 0.5f,
          (shapes.Min(s => s.Position.Y) + shapes.Max(s => s.Position.Y)) * 0.5f,
          (shapes.Min(s => s.Position.Z) + shapes.Max(s => s.Position.Z)) * 0.5f);
      }
    }
  }

  [Serializable]
  public abstract partial class ShapeBase : ISerializable, ICloneable
  {
    static readonly Random s_idRandom = new Random();

    string _shapeName;
    ulong _uniqueID;
    HintFlags_e _hintFlags;
    ShapeBase _parent;
    ShapeCollection _children = new ShapeCollection();
    LinkCollection _linkSources = new LinkCollection();
    LinkCollection _linkTargets = new LinkCollection();

    protected ShapeBase(string nodeName)
    {
      _shapeName = nodeName;
      _uniqueID = NewUniqueID();
    }

    static ulong NewUniqueID()
    {
      byte[] bytes = new byte[8];
      lock (s_idRandom)
        s_idRandom.NextBytes(bytes);
      return BitConverter.ToUInt64(bytes, 0);
    }

    #region Properties

    public string ShapeName
    {
      get { return _shapeName; }
      set { _shapeName = value; }
    }

    /// <summary>Identifies the shape in its scene; kept when saved.</summary>
    public ulong UniqueID
    {
      get { return _uniqueID; }
    }

    [Browsable(false)]
    public ShapeBase Parent
    {
      get { return _parent; }
    }

    [Browsable(false)]
    public ShapeCollection ChildCollection
    {
      get { return _children; }
    }

    /// <summary>The layer whose root this shape is under.</summary>
    [Browsable(false)]
    public virtual Layer ParentLayer
    {
      get { return _parent != null ? _parent.ParentLayer : null; }
    }

    /// <summary>This shape, then its children's subtrees in order.</summary>
    [Browsable(false)]
    public IEnumerable<ShapeBase> ThisAndDescendants
    {
      get
      {
        yield return this;
        foreach (ShapeBase child in _children)
          foreach (ShapeBase s in child.ThisAndDescendants)
            yield return s;
      }
    }

    [Browsable(false)]
    public virtual bool SupportsScripting
    {
      get { return true; }
    }

    #endregion

    #region Hints

    public void AddHint(HintFlags_e hint)
    {
      _hintFlags |= hint;
    }

    public void RemoveHint(HintFlags_e hint)
    {
      _hintFlags &= ~hint;
    }

    public bool IsHintSet(HintFlags_e hint)
    {
      return (_hintFlags & hint) == hint;
    }

    #endregion

    #region Hierarchy

    /// <summary>Makes this shape the last child of the parent (null: no parent).</summary>
    public void SetParent(ShapeBase parent)
    {
      ShapeBase oldParent = _parent;
      if (_parent != null)
        _parent._children.Remove(this);
      _parent = parent;
      if (parent != null)
        parent._children.Add(this);
      OnParentChanged(oldParent, parent);
    }

    #endregion

    #region Engine instance

    public virtual void CreateEngineInstance(bool bCreateChildren)
    {
      if (bCreateChildren)
        foreach (ShapeBase child in _children)
          child.CreateEngineInstance(true);
    }

    public virtual void RemoveEngineInstance(bool bRemoveChildren)
    {
      if (bRemoveChildren)
        foreach (ShapeBase child in _children)
          child.RemoveEngineInstance(true);
    }

    public virtual void RenderShape(CSharpFramework.VisionViewBase view, ShapeRenderMode mode)
    {
    }

    #endregion

    #region Components

    [NonSerialized]
    ShapeComponentCollection _components;

    /// <summary>The components attached to the shape.</summary>
    [Browsable(false)]
    public ShapeComponentCollection Components
    {
      get { return _components ?? (_components = new ShapeComponentCollection()); }
    }

    [Browsable(false)]
    public int ComponentCount
    {
      get { return Components.Count; }
    }

    #endregion

    #region Links

    /// <summary>The links this shape starts.</summary>
    [Browsable(false)]
    public LinkCollection LinkSources
    {
      get { return _linkSources; }
    }

    /// <summary>The links that other shapes can make to this one.</summary>
    [Browsable(false)]
    public LinkCollection LinkTargets
    {
      get { return _linkTargets; }
    }

    /// <summary>Fills LinkSources and LinkTargets; called once when the shape first enters a scene.</summary>
    public virtual void CreateAllLinks()
    {
    }

    /// <summary>A link was made; both owners hear it.</summary>
    public virtual void OnLink(LinkSource src, LinkTarget target)
    {
    }

    /// <summary>A link was removed; both owners hear it.</summary>
    public virtual void OnUnlink(LinkSource src, LinkTarget target)
    {
    }

    #endregion

    #region Plug-in information

    public virtual int GetIconIndex()
    {
      return -1;
    }

    public virtual EditorPluginInfo GetPluginInformation()
    {
      return null;
    }

    #endregion

    #region Serialization and cloning

    protected ShapeBase(SerializationInfo info, StreamingContext context)
    {
      _shapeName = info.GetString("_shapeName");
      _uniqueID = info.GetUInt64("_uniqueID");
      _hintFlags = (HintFlags_e)info.GetValue("_hintFlags", typeof(HintFlags_e));
      _parent = (ShapeBase)info.GetValue("_parent", typeof(ShapeBase));
      _children = (ShapeCollection)info.GetValue("_children", typeof(ShapeCollection));
      _linkSources = (LinkCollection)info.GetValue("_linkSources", typeof(LinkCollection));
      _linkTargets = (LinkCollection)info.GetValue("_linkTargets", typeof(LinkCollection));
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("_shapeName", _shapeName);
      info.AddValue("_uniqueID", _uniqueID);
      info.AddValue("_hintFlags", _hintFlags);
      info.AddValue("_parent", _parent);
      info.AddValue("_children", _children);
      info.AddValue("_linkSources", _linkSources);
      info.AddValue("_linkTargets", _linkTargets);
    }

    /// <summary>
    /// A copy with a new unique ID, outside the scene: no parent, no children, no links and no
    /// engine instance.
    /// </summary>
    public virtual ShapeBase Clone()
    {
      ShapeBase clone = (ShapeBase)MemberwiseClone();
      clone._uniqueID = NewUniqueID();
      clone._parent = null;
      clone._children = new ShapeCollection();
      clone._linkSources = new LinkCollection();
      clone._linkTargets = new LinkCollection();
      return clone;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    #endregion

    public override string ToString()
    {
      return _shapeName;
    }
  }

  /// <summary>The root of a layer's shapes.</summary>
  [Serializable]
  class LayerRootShape : ShapeBase
  {
    Layer _layer;

    public LayerRootShape(Layer layer) : base("Root")
    {
      _layer = layer;
    }

    LayerRootShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      _layer = (Layer)info.GetValue("_layer", typeof(Layer));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_layer", _layer);
    }

    public override Layer ParentLayer
    {
      get { return _layer; }
    }
  }
}
