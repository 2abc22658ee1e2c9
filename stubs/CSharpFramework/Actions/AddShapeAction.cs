// Stand-in for the editor framework: the action that puts a shape into the scene (its links and engine instance with it).
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class AddShapeAction : IAction
  {
    readonly ShapeBase _shape;
    readonly ShapeBase _parent;
    readonly Layer _layer;

    /// <param name="parent">The new parent; null for the top level of the layer.</param>
    public AddShapeAction(ShapeBase shape, ShapeBase parent, Layer layer)
    {
      _shape = shape;
      _layer = layer;
      _parent = parent ?? layer.Root;
    }

    /// <param name="bNewShape">True for a shape that was just created (the stand-in treats both alike).</param>
    public AddShapeAction(ShapeBase shape, ShapeBase parent, Layer layer, bool bNewShape)
      : this(shape, parent, layer)
    {
    }

    public override string ShortName
    {
      get { return "Add " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _shape.SetParent(_parent);
      // a shape that enters a scene for the first time gets its links
      if (_shape.LinkSources.Count == 0 && _shape.LinkTargets.Count == 0)
        _shape.CreateAllLinks();
      _shape.CreateEngineInstance(true);
      foreach (ShapeBase s in _shape.ThisAndDescendants)
        s.OnAddedToScene();
      _layer.Modified = true;
    }

    public override void Undo()
    {
      foreach (ShapeBase s in _shape.ThisAndDescendants)
        s.OnRemoveFromScene();
      _shape.RemoveEngineInstance(true);
      _shape.SetParent(null);
      _layer.Modified = true;
    }
  }
}
