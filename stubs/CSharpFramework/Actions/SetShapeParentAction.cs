// Stand-in for the editor framework: the action that gives a shape another parent (undo gives it back the old one).
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class SetShapeParentAction : IAction
  {
    readonly ShapeBase _shape;
    readonly ShapeBase _newParent;
    ShapeBase _oldParent;

    public SetShapeParentAction(ShapeBase shape, ShapeBase newParent)
    {
      _shape = shape;
      _newParent = newParent;
    }

    public override string ShortName
    {
      get { return "Set parent of " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _oldParent = _shape.Parent;
      _shape.SetParent(_newParent);
    }

    public override void Undo()
    {
      _shape.SetParent(_oldParent);
    }
  }
}
