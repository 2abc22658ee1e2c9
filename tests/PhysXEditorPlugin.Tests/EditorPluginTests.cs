using System.Linq;
using CSharpFramework;
using EditorHost;
using NUnit.Framework;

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

      IShapeCreatorPlugin[] creators = EditorManager.ShapeCreatorPlugins.Where(c => c.GetPluginCategory() == "PhysX").ToArray();
      CollectionAssert.AreEquivalent(new[] { "Joint Anchor", "Joint" }, creators.Select(c => c.GetPluginName()));
      NUnit.Core.TestSuite suite = TestManager.TestSuites.Single(s => s.Name == "PhysX Plugin Tests");
      Assert.AreEqual(typeof(JointShapeTest), ((NUnit.Core.TestFixture)suite.Tests.Single()).FixtureType);

      loader.UnloadAll();
      Assert.IsFalse(EditorManager.ShapeCreatorPlugins.Any(c => c.GetPluginCategory() == "PhysX"));
    }
  }
}
