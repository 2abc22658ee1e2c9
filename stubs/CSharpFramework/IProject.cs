// Stand-in for the editor framework: the events of the editor's project (loaded, closing).
using System;

namespace CSharpFramework
{
  public static class IProject
  {
    /// <summary>Raised after a project was opened.</summary>
    public static event EventHandler NewProjectLoaded;

    /// <summary>Raised before the project closes.</summary>
    public static event EventHandler ProjectClosing;

    public static void OnNewProjectLoaded()
    {
      NewProjectLoaded?.Invoke(EditorManager.Project, EventArgs.Empty);
    }

    public static void OnProjectClosing()
    {
      ProjectClosing?.Invoke(EditorManager.Project, EventArgs.Empty);
    }
  }
}
