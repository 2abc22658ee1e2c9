using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using EditorHost;
using NUnit.Framework;
using Speedtree5EditorPlugin;
using Speedtree5Managed;

namespace Speedtree5EditorPlugin.Tests
{
  /// <summary>
  /// What the editor program does around each test: the plug-in loaded, an empty scene, a view
  /// with the engine manager, a project folder; shapes enter the scene through actions.
  /// </summary>
  public abstract class HostScene
  {
    protected PluginLoader _loader;
    protected VisionViewBase _view;
    protected string _projectDir;
    protected MainForm _host;

    [SetUp]
    public void SetUpHost()
    {
      _projectDir = Path.Combine(Path.GetTempPath(), "st5tests_" + TestContext.CurrentContext.Test.ID);
      Directory.CreateDirectory(_projectDir);
      EditorManager.Project = new EditorProject(_projectDir);
      EditorManager.Scene = new IScene();
      EditorManager.Actions.Clear();
      EditorManager.EngineManager = new IEngineManager();
      _view = new VisionViewBase();
      _view.Size = new System.Drawing.Size(200, 200);
      EditorManager.ActiveView = _view;
      TestManager.IsRunning = true;
      _loader = new PluginLoader();
      _loader.Load(typeof(EditorPlugin).Assembly.Location);
    }

    [TearDown]
    public void TearDownHost()
    {
      _view.SelectedShape = null;
      if (_host != null)
      {
        // the plug-in's tool window and the docking area stay for the next tests
        foreach (Form owned in _host.OwnedForms)
          _host.RemoveOwnedForm(owned);
        EditorManager.ApplicationLayout.DockingArea.Parent = null;
        _host.Close();
      }
      EditorManager.Scene.Close();
      _loader.UnloadAll();
      Directory.Delete(_projectDir, true);
    }

    /// <summary>The editor host's main window with its engine manager, shown; its view is the active view.</summary>
    protected void OpenHost()
    {
      EditorManager.EngineManager = new ManagedFramework.VisionEngineManager();
      _host = new MainForm();
      _host.Show();
      _view = EditorManager.ActiveView;
    }

    /// <summary>Clicks the node of a shape of the first layer in the host's shape tree.</summary>
    protected void SelectInHost(ShapeBase shape)
    {
      TreeView tree = _host.Controls.OfType<TreeView>().Single();
      tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag == shape);
    }

    /// <summary>A group from the "Tree Group" creator, added to the scene like the Create menu does.</summary>
    protected SpeedTree5GroupShape CreateGroup(string modelFile)
    {
      IShapeCreatorPlugin creator = EditorManager.ShapeCreatorPlugins.Single(c => c.GetPluginName() == "Tree Group");
      SpeedTree5GroupShape group = (SpeedTree5GroupShape)creator.CreateShapeInstance();
      group.SingleModelFile = modelFile;
      EditorManager.Actions.Add(new AddShapeAction(group, null, EditorManager.Scene.ActiveLayer));
      return group;
    }

    protected static SpeedTreeInstanceProxyShape AddTree(SpeedTree5GroupShape group, float x, float y, float seed = 0f)
    {
      SpeedTreeInstanceProxyShape tree = new SpeedTreeInstanceProxyShape("Speedtree");
      tree.Position = new Vector3F(x, y, 0);
      tree.RandomSeed = seed;
      EditorManager.Actions.Add(new AddShapeAction(tree, group, group.ParentLayer, true));
      return tree;
    }

    /// <summary>Writes a .modelgroup file into the project and returns its project-relative name.</summary>
    protected string WriteModelGroup(string name, params string[] models)
    {
      string entries = string.Concat(models.Select(m => "<Entry Filename=\"" + m + "\" ScaleVariation=\"0\"/>"));
      File.WriteAllText(Path.Combine(_projectDir, name), "<ModelGroup>" + entries + "</ModelGroup>");
      return name;
    }

    protected static unsafe VSpeedTreeGroupCollection Native(SpeedTree5GroupShape group)
    {
      return *group.EngineGroup.m_pGroups;
    }
  }
}
