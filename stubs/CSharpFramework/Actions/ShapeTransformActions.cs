// Stand-in for the editor framework: the actions that move, rotate and scale a shape (Do sets the new value, Undo the old one).
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  /// <summary>Sets one vector of a shape's transformation.</summary>
  public abstract class ShapeTransformAction : IAction
  {
    protected readonly Shape3D _shape;
    readonly Vector3F _oldValue;
    readonly Vector3F _newValue;
    readonly string _verb;

    protected ShapeTransformAction(string verb, Shape3D shape, Vector3F oldValue, Vector3F newValue)
    {
      _verb = verb;
      _shape = shape;
      _oldValue = oldValue;
      _newValue = newValue;
    }

    public override string ShortName
    {
      get { return _verb + " " + _shape.ShapeName; }
    }

    public override void Do()
    {
      Set(_newValue);
    }

    public override void Undo()
    {
      Set(_oldValue);
    }

    protected abstract void Set(Vector3F value);
  }

  public class MoveShapeAction : ShapeTransformAction
  {
    public MoveShapeAction(Shape3D shape, Vector3F oldPos, Vector3F newPos) : base("Move", shape, oldPos, newPos)
    {
    }

    protected override void Set(Vector3F value)
    {
      _shape.Position = value;
    }
  }

  public class RotateShapeAction : ShapeTransformAction
  {
    public RotateShapeAction(Shape3D shape, Vector3F oldOri, Vector3F newOri) : base("Rotate", shape, oldOri, newOri)
    {
    }

    protected override void Set(Vector3F value)
    {
      _shape.Orientation = value;
    }
  }

  public class ScaleShapeAction : ShapeTransformAction
  {
    public ScaleShapeAction(Shape3D shape, Vector3F oldScale, Vector3F newScale) : base("Scale", shape, oldScale, newScale)
    {
    }

    protected override void Set(Vector3F value)
    {
      _shape.Scaling = value;
    }
  }
}
