// Stand-in for the editor framework: a scene layer, the root of its shapes.
using System;
using CSharpFramework.Shapes;

namespace CSharpFramework.Scene
{
  [Serializable]
  public class Layer
  {
    public Layer(string name)
    {
      Name = name;
      Root = new LayerRootShape(this);
    }

    public string Name { get; set; }

    /// <summary>The shape whose children are the layer's top-level shapes.</summary>
    public ShapeBase Root { get; private set; }

    /// <summary>The shape new shapes are added under; null for the top level.</summary>
    [field: NonSerialized]
    public ShapeBase ActiveShape { get; set; }

    /// <summary>False while the layer is locked.</summary>
    public bool Modifiable { get; set; } = true;

    [NonSerialized]
    bool _modified;

    /// <summary>True once the layer changed since it was saved.</summary>
    public bool Modified
    {
      get { return _modified; }
      set { _modified = value; }
    }
  }
}
