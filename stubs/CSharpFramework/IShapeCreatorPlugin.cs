// Stand-in for the editor framework: a creator of one shape type, listed in the Create menu.
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public abstract class IShapeCreatorPlugin
  {
    /// <summary>Index into EditorManager.GUI.ShapeTreeImages; -1 for none.</summary>
    public int IconIndex { get; set; } = -1;

    public abstract string GetPluginName();

    public virtual string GetPluginCategory()
    {
      return null;
    }

    public virtual string GetPluginDescription()
    {
      return null;
    }

    /// <summary>A new shape, not yet in the scene.</summary>
    public abstract ShapeBase CreateShapeInstance();
  }
}
