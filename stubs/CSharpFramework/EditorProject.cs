// Stand-in for the editor framework: the open project (its folder) and the conversion of file names relative to it.
using System;
using System.IO;

namespace CSharpFramework
{
  public class EditorProject : IProject
  {
    public EditorProject(string projectDir)
    {
      ProjectDir = projectDir;
    }

    /// <summary>The project's folder; file names in the scene are relative to it.</summary>
    public override string ProjectDir { get; set; }

    /// <summary>True if the absolute file name lies inside the project folder.</summary>
    public override bool CheckRelative(string absFileName)
    {
      string dir = Path.GetFullPath(ProjectDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Path.GetFullPath(absFileName).StartsWith(dir, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The file name relative to the project folder; a name outside the folder stays as it is.</summary>
    public override string MakeRelative(string absFileName)
    {
      if (string.IsNullOrEmpty(absFileName) || !Path.IsPathRooted(absFileName) || !CheckRelative(absFileName))
        return absFileName;
      return Path.GetFullPath(absFileName).Substring(Path.GetFullPath(ProjectDir).TrimEnd(Path.DirectorySeparatorChar).Length + 1);
    }

    /// <summary>The absolute file name of a name relative to the project folder.</summary>
    public override string MakeAbsolute(string relFileName)
    {
      if (string.IsNullOrEmpty(relFileName) || Path.IsPathRooted(relFileName))
        return relFileName;
      return Path.Combine(ProjectDir, relFileName);
    }
  }

  public static partial class EditorManager
  {
    /// <summary>The open project; the current folder until the host opens one.</summary>
    public static EditorProject Project { get; set; } = new EditorProject(Environment.CurrentDirectory);
  }
}
