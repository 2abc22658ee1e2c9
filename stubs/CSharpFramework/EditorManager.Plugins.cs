// Stand-in for the editor framework: what the plug-ins' panels use of the editor: layout, help, clipboard, message boxes, selected materials, scene events.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CSharpFramework.Clipboard;
using CSharpFramework.Help;
using CSharpFramework.Layout;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public delegate void SceneChangedEventHandler(object sender, SceneChangedArgs e);

  public delegate void BeforeSceneClosing();

  public class SceneChangedArgs : EventArgs
  {
    public SceneChangedArgs(IScene oldscene, IScene newscene)
    {
      this.oldscene = oldscene;
      this.newscene = newscene;
    }

    public IScene oldscene;
    public IScene newscene;
  }

  public static partial class EditorManager
  {
    public enum DirectoryType
    {
      USERDOC
    }

    static IList _selectedMaterialList;

    public static ApplicationLayout ApplicationLayout { get; } = new ApplicationLayout();

    public static IHelpSystem HelpSystem { get; } = new IHelpSystem();

    public static EditorClipboard Clipboard { get; } = new EditorClipboard();

    public static IRendererNodeManager RendererNodeManager { get; set; } = new NoRendererNodeManager();

    /// <summary>While set, message boxes are not shown: they give SilentModeDialogResult.</summary>
    public static bool SilentMode { get; set; }

    public static DialogResult SilentModeDialogResult { get; set; } = DialogResult.OK;

    /// <summary>Raised before the scene closes; a handler may cancel.</summary>
    public static event CancelEventHandler SceneClosing;

    /// <summary>Raised when the scene closes for good.</summary>
    public static event BeforeSceneClosing BeforeSceneClosing;

    /// <summary>Raised after another scene became the editor's scene.</summary>
    public static event SceneChangedEventHandler SceneChanged;

    public static event EventHandler OnSelectedMaterialsChanged;

    public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      if (SilentMode)
        return SilentModeDialogResult;
      return MessageBox.Show(text, caption, buttons, icon);
    }

    public static DialogResult ShowMessageBox(string text)
    {
      return ShowMessageBox(text, "Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>The folder of that kind.</summary>
    public static string GetDirectory(DirectoryType type)
    {
      return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }

    /// <summary>The materials selected in the editor; setting it raises OnSelectedMaterialsChanged.</summary>
    public static IList SelectedMaterialList
    {
      get { return _selectedMaterialList; }
      set
      {
        _selectedMaterialList = value;
        if (OnSelectedMaterialsChanged != null)
          OnSelectedMaterialsChanged(null, EventArgs.Empty);
      }
    }

    /// <summary>The one selected material, or null.</summary>
    public static Material SelectedMaterial
    {
      get { return _selectedMaterialList != null && _selectedMaterialList.Count == 1 ? _selectedMaterialList[0] as Material : null; }
      set { SelectedMaterialList = value != null ? new ArrayList { value } : null; }
    }

    /// <summary>Closes the scene, an empty one takes its place; false if a handler of SceneClosing cancelled.</summary>
    public static bool CloseScene()
    {
      CancelEventArgs e = new CancelEventArgs();
      if (SceneClosing != null)
        SceneClosing(null, e);
      if (e.Cancel)
        return false;
      if (BeforeSceneClosing != null)
        BeforeSceneClosing();
      Scene.Close();
      Scene = new IScene();
      Actions.Clear();
      return true;
    }

    static void OnSceneChanged(IScene oldScene, IScene newScene)
    {
      if (SceneChanged != null)
        SceneChanged(null, new SceneChangedArgs(oldScene, newScene));
    }

    /// <summary>The renderer node's state while the engine has none.</summary>
    class NoRendererNodeManager : IRendererNodeManager
    {
      public override bool GetPostprocessorEnabled(ShapeComponent postprocessor)
      {
        return false;
      }

      public override float GetCurrentTime()
      {
        return 0.0f;
      }
    }
  }
}
