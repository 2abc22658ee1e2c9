// Stand-in for the editor framework: the engine manager's line drawing (the renderer is not rebuilt: draws nothing).
using CSharpFramework.Math;

namespace CSharpFramework
{
  public partial class IEngineManager
  {
    /// <summary>Draws a line from start to end.</summary>
    public virtual void RenderLine(Vector3F start, Vector3F end, uint color, float lineWidth)
    {
    }
  }
}
