// Stand-in for the editor framework: EditorManager's progress status of the running long operation.
using CSharpFramework.Scene;

namespace CSharpFramework
{
  public static partial class EditorManager
  {
    /// <summary>The progress the editor shows for the running long operation.</summary>
    public static ProgressStatus Progress { get; } = new ProgressStatus();
  }
}
