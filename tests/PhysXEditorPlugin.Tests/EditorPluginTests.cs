/*
 * Drives the PhysX editor plug-in through the editor host. The first test loads the plug-in
 * assembly with the host's loader and checks that exactly two creators in the "PhysX" category and
 * one test suite appear, then that unloading removes the creators again. The second test opens the
 * host's main form and creates a joint through the form. It edits the joint's type through the
 * property grid's own SetValue path and checks that the edit is one undoable and redoable action.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.PropertyEditors;
using EditorHost;
using NUnit.Framework;
using PhysXEditorPlugin.Shapes;
using PhysXManaged;

namespace PhysXEditorPlugin.Tests
{
  [TestFixture]
  public class EditorPluginTests
  {
    [Test]
    public void HostLoadRegistersCreatorsAndSuite_UnloadRemovesCreators()
    {
      PluginLoader loader = new PluginLoader();
      loader.Load(typeof(EditorPlugin).Assembly.Location);

      // Only creators whose category is "PhysX" are counted, so creators from other plug-ins do
      // not affect the equivalence check.
      IShapeCreatorPlugin[] creators = EditorManager.ShapeCreatorPlugins.Where(c => c.GetPluginCategory() == "PhysX").ToArray();
      CollectionAssert.AreEquivalent(new[] { "Joint Anchor", "Joint" }, creators.Select(c => c.GetPluginName()));
      NUnit.Core.TestSuite suite = TestManager.TestSuites.Single(s => s.Name == "PhysX Plugin Tests");
      Assert.AreEqual(typeof(JointShapeTest), ((NUnit.Core.TestFixture)suite.Tests.Single()).FixtureType);

      loader.UnloadAll();
      Assert.IsFalse(EditorManager.ShapeCreatorPlugins.Any(c => c.GetPluginCategory() == "PhysX"));
    }
 
    /// <summary>
    /// The main form and its property grid are WinForms controls, so the test runs on a
    /// single-threaded apartment thread.
    /// </summary>
    [Test, Apartment(System.Threading.ApartmentState.STA)]
    public void UndoOfAnEditInTheHostsGridRestoresTheValueBeforeIt()
    {
      // A fresh scene, an empty action stack and an engine manager are set before the form is
      // made, so the single undo below can only reverse the grid edit.
      EditorManager.Scene = new IScene();
      EditorManager.Actions.Clear();
      EditorManager.EngineManager = new ManagedFramework.VisionEngineManager();
      using (MainForm form = new MainForm())
      {
        form.Show();
        // CreateShape is private to MainForm and is reached by reflection. Single() then asserts
        // that exactly one shape ended up in the scene.
        typeof(MainForm).GetMethod("CreateShape", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new PhysXJointBaseShapeCreator() });
        PhysXJointBaseShape joint = (PhysXJointBaseShape)EditorManager.Scene.AllShapes.Single();
        ShapePropertyGrid grid = form.Controls.OfType<ShapePropertyGrid>().Single();
        // The grid's selection may sit at any depth, so it is walked up to the root item first.
        GridItem root = grid.SelectedGridItem;
        while (root.Parent != null)
          root = root.Parent;
        // Properties sit two levels under the root, below their category items, and exactly one of
        // them must carry the label "JointType".
        GridItem jointType = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "JointType");
        grid.SelectedGridItem = jointType;

        // what the grid does when the user picks a value
        object[] args = { PhysXJointType_e.Prismatic, null };
        // SetValue takes an object and a by-ref string. The null second slot of args receives that
        // string, and the call records the change as an action.
        jointType.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(jointType, args);
        Assert.AreEqual(PhysXJointType_e.Prismatic, joint.JointType);

        EditorManager.Actions.Undo();
        // Fixed is the type a newly created joint starts with, so one undo must bring it back.
        Assert.AreEqual(PhysXJointType_e.Fixed, joint.JointType);
        EditorManager.Actions.Redo();
        Assert.AreEqual(PhysXJointType_e.Prismatic, joint.JointType);
      }
      EditorManager.Scene.Close();
    }
  }
}
