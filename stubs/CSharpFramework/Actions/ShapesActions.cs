// Stand-in for the editor framework: the actions that add shapes to the scene or remove them, as one undo step.
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace CSharpFramework.Actions
{
  public class AddShapesAction : GroupAction
  {
    /// <param name="parent">The new parent; null for the top level of the layer.</param>
    public AddShapesAction(ShapeCollection shapes, ShapeBase parent, Layer layer, bool bNewShapes, string name)
      : base(name)
    {
      foreach (ShapeBase shape in shapes)
        Add(new AddShapeAction(shape, parent, layer, bNewShapes));
    }
  }

  public class RemoveShapesAction : GroupAction
  {
    public RemoveShapesAction(ShapeCollection shapes)
      : base("Remove shapes")
    {
      foreach (ShapeBase shape in shapes)
        Add(new RemoveShapeAction(shape));
    }
  }
}
