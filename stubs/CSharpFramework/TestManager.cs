// Stand-in for the editor framework: the registry of the plug-ins' in-editor test suites and their helpers.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CSharpFramework
{
  public static class TestManager
  {
    /// <summary>The suites the plug-ins registered.</summary>
    public static List<NUnit.Core.TestSuite> TestSuites { get; } = new List<NUnit.Core.TestSuite>();

    /// <summary>True while the editor runs the test suites (no dialogs are shown then).</summary>
    public static bool IsRunning { get; set; }

    /// <summary>What in-editor tests call.</summary>
    public static class Helpers
    {
      /// <summary>The folder of the test scenes.</summary>
      public static string TestDataDir
      {
        get { return Path.Combine(EditorManager.AppDataDir, "TestData"); }
      }

      public static void OpenSceneFromFile(string fileName)
      {
        CloseActiveProject();
        EditorManager.Scene = IScene.Load(fileName.Replace('\\', Path.DirectorySeparatorChar));
      }

      public static void ProcessEvents()
      {
        Application.DoEvents();
      }

      /// <summary>Closes the scene; an empty one takes its place.</summary>
      public static void CloseActiveProject()
      {
        EditorManager.Scene.Close();
        EditorManager.Scene = new IScene();
        EditorManager.Actions.Clear();
      }
    }
  }
}
