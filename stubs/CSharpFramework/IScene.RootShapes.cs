// Stand-in for the editor framework: the scene's top-level shapes.
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public partial class IScene
  {
    /// <summary>The top-level shapes of all layers.</summary>
    public ShapeCollection RootShapes
    {
      get
      {
        ShapeCollection shapes = new ShapeCollection();
        foreach (Layer layer in Layers)
          shapes.AddRange(layer.Root.ChildCollection);
        return shapes;
      }
    }
  }
}
