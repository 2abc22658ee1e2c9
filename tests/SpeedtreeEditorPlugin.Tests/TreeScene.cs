using System.IO;
using System.Linq;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using EditorHost;
using NUnit.Framework;
using SpeedtreeManaged;

namespace SpeedtreeEditorPlugin.Tests
{
  /// <summary>
  /// What the editor program does around each test: both tree plug-ins loaded, an empty scene and
  /// a view; shapes come from the plug-in's creators and enter the scene through actions.
  /// </summary>
  public abstract class TreeScene
  {
    protected PluginLoader _loader;
    protected VisionViewBase _view;
    protected string _projectDir;

    [SetUp]
    public void SetUpHost()
    {
      _projectDir = Path.Combine(Path.GetTempPath(), "st4tests_" + TestContext.CurrentContext.Test.ID);
      Directory.CreateDirectory(_projectDir);
      EditorManager.Project = new EditorProject(_projectDir);
      EditorManager.Scene = new IScene();
      EditorManager.Actions.Clear();
      EditorManager.EngineManager = new IEngineManager();
      _view = new VisionViewBase();
      EditorManager.ActiveView = _view;
      _loader = new PluginLoader();
      _loader.Load(typeof(Speedtree5EditorPlugin.EditorPlugin).Assembly.Location);
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    [TearDown]
    public void TearDownHost()
    {
      _view.SelectedShape = null;
      EditorManager.Scene.Close();
      _loader.UnloadAll();
      Directory.Delete(_projectDir, true);
    }

    /// <summary>A shape from the named creator, added to the scene like the Create menu does.</summary>
    protected T Create<T>(string creatorName, float x, float y) where T : CSharpFramework.Shapes.Shape3D
    {
      T shape = (T)EditorManager.ShapeCreatorPlugins.Single(c => c.GetPluginName() == creatorName).CreateShapeInstance();
      shape.Position = new Vector3F(x, y, 0);
      EditorManager.Actions.Add(new AddShapeAction(shape, null, EditorManager.Scene.ActiveLayer, true));
      return shape;
    }

    protected SpeedTreeShape CreateTree(string modelFile, float x, float y)
    {
      SpeedTreeShape tree = Create<SpeedTreeShape>("Tree", x, y);
      tree.ModelFile = modelFile;
      return tree;
    }

    /// <summary>The engine's tree of the shape; null without one.</summary>
    protected static unsafe VTreeObject* Native(SpeedTreeShape tree)
    {
      return (VTreeObject*)((EngineInstanceSpeedtree)tree._engineInstance).GetObject3D();
    }
  }
}
