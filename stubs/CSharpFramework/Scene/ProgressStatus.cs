// Stand-in for the editor framework: the progress of a long operation that the editor shows (percentage, abort request).
namespace CSharpFramework.Scene
{
  public class ProgressStatus
  {
    /// <summary>Progress in percent.</summary>
    public float Percentage { get; set; }

    /// <summary>True while the user may abort the operation.</summary>
    public bool IsAbortable { get; set; }

    /// <summary>Set when the user asked to abort.</summary>
    public bool WantsAbort { get; set; }
  }
}
