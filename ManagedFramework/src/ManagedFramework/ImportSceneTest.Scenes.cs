using System;
using System.IO;
using CSharpFramework;

namespace ManagedFramework
{
  public partial class ImportSceneTest
  {
    /// <summary>
    /// Opens the scene of the given index among the test scenes (by file name); false when there is
    /// no scene of that index.
    /// </summary>
    private bool LoadSceneNumber(int iScene)
    {
      string dir = TestManager.Helpers.TestDataDir;
      if (!Directory.Exists(dir))
        return false;
      string[] scenes = Directory.GetFiles(dir, "*.scene");
      Array.Sort(scenes, StringComparer.OrdinalIgnoreCase);
      if (iScene < 0 || iScene >= scenes.Length)
        return false;
      TestManager.Helpers.OpenSceneFromFile(scenes[iScene]);
      return true;
    }
  }
}
