// Stand-in for the editor framework: EditorManager, the statics that the editor and its plug-ins share.
using System;
using System.Collections.Generic;
using System.IO;
using CSharpFramework.Actions;
using CSharpFramework.View;

namespace CSharpFramework
{
  /// <summary>
  /// The editor's shared state: scene, settings, active view, action stack, shape creators, GUI
  /// resources and the application data folder.
  /// </summary>
  public static partial class EditorManager
  {
    public enum Mode
    {
      Normal,
      /// <summary>The engine-side name of Normal: nothing runs.</summary>
      STOPPED = Normal,
      Simulate
    }

    static IScene _scene = new IScene();

    /// <summary>The open scene; never null.</summary>
    public static IScene Scene
    {
      get { return _scene; }
      set
      {
        IScene oldScene = _scene;
        _scene = value ?? new IScene();
        OnSceneChanged(oldScene, _scene);
      }
    }

    public static EditorSettings Settings { get; } = new EditorSettings();

    public static EditorGUI GUI { get; } = new EditorGUI();

    /// <summary>Undo/redo stack; Add runs the action.</summary>
    public static ActionStack Actions { get; } = new ActionStack();

    /// <summary>The shape creators of all plug-ins; the Create menu lists them.</summary>
    public static List<IShapeCreatorPlugin> ShapeCreatorPlugins { get; } = new List<IShapeCreatorPlugin>();

    public static VisionViewBase ActiveView { get; set; }

    /// <summary>The editor's data folder (bitmaps, textures).</summary>
    public static string AppDataDir { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData");

    public static Mode EditorMode { get; set; } = Mode.Normal;

    /// <summary>True while the scene runs (any mode but Normal).</summary>
    public static bool InPlayingMode
    {
      get { return EditorMode != Mode.Normal; }
    }

    /// <summary>Raised for a file the editor does not open itself; a plug-in that opens it sets Supported and Success.</summary>
    public static event LoadCustomFileEventHandler LoadCustomFile;

    /// <summary>Offers the file to the plug-ins; true if one of them opened it.</summary>
    public static bool OpenCustomFile(string absPathName)
    {
      CustomFileLoadingArgs e = new CustomFileLoadingArgs(absPathName);
      LoadCustomFile?.Invoke(null, e);
      return e.Supported && e.Success;
    }
  }

  public partial class EditorSettings
  {
    /// <summary>Scene units per metre-sized editor gizmo.</summary>
    public float GlobalUnitScaling { get; set; } = 1.0f;

    /// <summary>How far a ray from the view picks into the scene.</summary>
    public float MaxPickingDistance { get; set; } = 100000.0f;

    /// <summary>Whether saved shaders keep the texture files of material texture nodes.</summary>
    public bool SavePathForInputTextures { get; set; }
  }

  public class EditorGUI
  {
    /// <summary>Icons of the shape tree and the Create menu.</summary>
    public ShapeTreeImageList ShapeTreeImages { get; } = new ShapeTreeImageList();
  }

  public delegate void LoadCustomFileEventHandler(object sender, CustomFileLoadingArgs e);

  public class CustomFileLoadingArgs : EventArgs
  {
    public CustomFileLoadingArgs(string absPathName)
    {
      AbsPathName = absPathName;
    }

    public string AbsPathName { get; private set; }

    public string LowerCaseExt
    {
      get { return Path.GetExtension(AbsPathName).ToLowerInvariant(); }
    }

    /// <summary>Set by the plug-in that handles this file type.</summary>
    public bool Supported { get; set; }

    /// <summary>Set by the plug-in that opened the file.</summary>
    public bool Success { get; set; }

    /// <summary>
    /// Opens the project the file belongs to: the folder of the nearest *.project file above it, else
    /// the file's folder. Returns the project.
    /// </summary>
    public object LoadProject(bool bShowErrors)
    {
      for (string dir = Path.GetDirectoryName(Path.GetFullPath(AbsPathName)); dir != null; dir = Path.GetDirectoryName(dir))
        if (Directory.GetFiles(dir, "*.project").Length > 0)
          return EditorManager.Project = new EditorProject(dir);
      return EditorManager.Project = new EditorProject(Path.GetDirectoryName(Path.GetFullPath(AbsPathName)));
    }
  }
}
