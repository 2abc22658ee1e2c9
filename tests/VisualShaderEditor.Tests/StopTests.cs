using CSharpFramework;
using NUnit.Framework;
using static VisualShaderEditor.Tests.PluginFixture;

namespace VisualShaderEditor.Tests
{
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class StopTests
    {
        /// <summary>The host unloads the plug-in: its hooks are gone. The plug-in is loaded again for the other tests.</summary>
        [Test]
        public void StopRemovesTheHostHooks()
        {
            Loader.UnloadAll();
            try
            {
                Assert.That(EditorManager.HelpSystem.GetHelpPage("Math", "vse-nodes"), Is.Null);
                Assert.That(EditorManager.OpenCustomFile(System.IO.Path.Combine(ProjectDir, "Missing.vsx")), Is.False);
            }
            finally
            {
                Loader.Load(typeof(EditorPlugin).Assembly.Location);
            }
        }
    }
}
