// Stand-in for the editor framework: the actions that move, rotate and scale a shape (Do sets the new value, Undo the old one).
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class MoveShapeAction : IAction
  {
    readonly Shape3D _shape;
    readonly Vector3F _oldPos;
    readonly Vector3F _newPos;

    public MoveShapeAction(Shape3D shape, Vector3F oldPos, Vector3F newPos)
    {
      _shape = shape;
      _oldPos = oldPos;
      _newPos = newPos;
    }

    public override string ShortName
    {
      get { return "Move " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _shape.Position = _newPos;
    }

    public override void Undo()
    {
      _shape.Position = _oldPos;
    }
  }

  public class RotateShapeAction : IAction
  {
    readonly Shape3D _shape;
    readonly Vector3F _oldOri;
    readonly Vector3F _newOri;

    public RotateShapeAction(Shape3D shape, Vector3F oldOri, Vector3F newOri)
    {
      _shape = shape;
      _oldOri = oldOri;
      _newOri = newOri;
    }

    public override string ShortName
    {
      get { return "Rotate " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _shape.Orientation = _newOri;
    }

    public override void Undo()
    {
      _shape.Orientation = _oldOri;
    }
  }

  public class ScaleShapeAction : IAction
  {
    readonly Shape3D _shape;
    readonly Vector3F _oldScale;
    readonly Vector3F _newScale;

    public ScaleShapeAction(Shape3D shape, Vector3F oldScale, Vector3F newScale)
    {
      _shape = shape;
      _oldScale = oldScale;
      _newScale = newScale;
    }

    public override string ShortName
    {
      get { return "Scale " + _shape.ShapeName; }
    }

    public override void Do()
    {
      _shape.Scaling = _newScale;
    }

    public override void Undo()
    {
      _shape.Scaling = _oldScale;
    }
  }
}
