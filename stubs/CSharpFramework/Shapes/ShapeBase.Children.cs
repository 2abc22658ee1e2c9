// Stand-in for the editor framework: whether a shape has children.
namespace CSharpFramework.Shapes
{
  public abstract partial class ShapeBase
  {
    public bool HasChildren()
    {
      return ChildCollection.Count > 0;
    }
  }
}
