// Stand-in for the editor framework: EditorManager's engine manager, the one the editor program creates at start.
namespace CSharpFramework
{
  public static partial class EditorManager
  {
    /// <summary>The engine manager the editor program created; the views render through it.</summary>
    public static IEngineManager EngineManager { get; set; }
  }
}
