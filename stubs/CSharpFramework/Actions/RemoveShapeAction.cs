// Stand-in for the editor framework: the action that takes a shape out of the scene (undo puts it back at its place under its parent).
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class RemoveShapeAction : IAction
  {
    readonly ShapeBase _shape;
    ShapeBase _parent;
    int _index;

    public RemoveShapeAction(ShapeBase shape)
    {
      _shape = shape;
    }

    public override string ShortName
    {
      get { return "Remove " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _parent = _shape.Parent;
      _index = _parent != null ? _parent.ChildCollection.IndexOf(_shape) : -1;
      foreach (ShapeBase s in _shape.ThisAndDescendants)
        s.OnRemoveFromScene();
      _shape.RemoveEngineInstance(true);
      _shape.SetParent(null);
    }

    public override void Undo()
    {
      _shape.SetParent(_parent);
      if (_parent != null && _index >= 0 && _index < _parent.ChildCollection.Count - 1)
      {
        // back to its old place among the siblings
        _parent.ChildCollection.Remove(_shape);
        _parent.ChildCollection.Insert(_index, _shape);
      }
      _shape.CreateEngineInstance(true);
      foreach (ShapeBase s in _shape.ThisAndDescendants)
        s.OnAddedToScene();
    }
  }
}
