// Stand-in for the editor framework: the state of the scene's renderer node that the editor asks the engine about.
using CSharpFramework.Shapes;

namespace CSharpFramework.Scene
{
  public abstract class IRendererNodeManager
  {
    public abstract bool GetPostprocessorEnabled(ShapeComponent postprocessor);

    /// <summary>The time of day, 0 to 1.</summary>
    public abstract float GetCurrentTime();
  }
}
