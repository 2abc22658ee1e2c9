using ManagedBase.LogManaged;

namespace ManagedFramework
{
  public partial class VisionLogConsole
  {
    /// <summary>
    /// Prints the message to the editor's log as it is, braces included.
    /// </summary>
    public virtual void Print(string s)
    {
      Log.Info("{0}", s);
    }
  }
}
