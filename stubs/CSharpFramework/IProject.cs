// Stand-in for the editor framework: a project of the editor and the events of the editor's project (loaded, closing).
using System;

namespace CSharpFramework
{
  /// <summary>A project of the editor; the static events are those of the editor's project.</summary>
  public abstract class IProject
  {
    /// <summary>The project's folder; file names in the scene are relative to it.</summary>
    public abstract string ProjectDir { get; set; }

    public abstract bool CheckRelative(string absFileName);

    public abstract string MakeRelative(string absFileName);

    public abstract string MakeAbsolute(string relFileName);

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
