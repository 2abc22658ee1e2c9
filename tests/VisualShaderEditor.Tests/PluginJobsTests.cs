using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.BaseTypes;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Scene;
using NodeSystem.Model;
using NUnit.Framework;
using ShaderEditorBase.Shader;
using VisualShaderEditor.ShaderEditorSpecific;
using VisualShaderEditor.ShaderSpecialization;
using static VisualShaderEditor.Tests.PluginFixture;

namespace VisualShaderEditor.Tests
{
    /// <summary>One test per job of the plug-in, through the plug-in as the host loaded it.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PluginJobsTests
    {
        [Test]
        public void StartBuildsPanelsPaletteAndHooks()
        {
            EditorPlugin plugin = EditorPlugin.Instance;
            TabControl.TabPageCollection tabs = EditorManager.ApplicationLayout.DockingArea.TabPages;
            Assert.That(tabs.Cast<TabPage>().Select(t => t.Controls[0]), Has.Member(plugin.GraphEditor).And.Member(plugin.ShaderProperties).And.Member(plugin.ShaderLog));
            Assert.That(plugin.GraphEditor.ShaderNodes.Nodes.Cast<TreeNode>().Select(n => n.Text), Is.EquivalentTo(new[] { "Constant", "Parameter", "Input", "Texture", "Texture (Material)", "Math", "Output" }));
            Assert.That(EditorManager.HelpSystem.GetHelpPage("Math", "vse-nodes"), Is.EqualTo("VisualShaderEditor/Nodes.htm"));
        }

        [Test]
        public void FileOpenLoadsAVsxThroughTheHost()
        {
            NewShader("Opened");
            Connect(Add("Color"), "Result", Add("Output"), "Color");
            Controller.Save(true);
            string path = Controller.GetShaderSavePath();
            Controller.Close();

            Assert.That(EditorManager.OpenCustomFile(path), Is.True);
            Assert.That(Controller.ShaderEffect.Name, Is.EqualTo("Opened"));
            Assert.That(Controller.ShaderLibrary.Filename, Is.EqualTo("Library.ShaderLib"));
            Assert.That(EditorPlugin.Instance.Graph.Nodes.Count, Is.EqualTo(2));
            Assert.That(EditorPlugin.Instance.Graph.Connections.Count, Is.EqualTo(1));
        }

        [Test]
        public void NewShaderFromTheEmptyTemplateJoinsTheLibrary()
        {
            NewShader("Fresh");
            Assert.That(Controller.ShaderEffect.Name, Is.EqualTo("Fresh"));
            Assert.That(Controller.ShaderLibrary.Effects, Has.Member(Controller.ShaderEffect));
            Assert.That(Controller.ShaderLibrary.Shaders, Has.Member(Controller.ShaderResource));
            Assert.That(Controller.GetShaderSavePath(), Is.EqualTo(Path.Combine(ProjectDir, "Fresh.vsx")));
            Assert.That(EditorPlugin.Instance.Graph.Nodes, Is.Empty);
        }

        [Test]
        public void EditingTheGraphConnectsBreaksDeletesAndFilters()
        {
            NewShader("Edited");
            ShaderCommand color = Add("Color"), add = Add("Add"), output = Add("Output");
            Connect(color, "Result", add, "A");
            Connect(add, "Result", output, "Color");
            Graph graph = EditorPlugin.Instance.Graph;
            Assert.That(graph.Connections.Count, Is.EqualTo(2));

            graph.RemoveConnectionTo(add.GetInputByName("A"));
            Assert.That(graph.Connections.Count, Is.EqualTo(1));

            Controller.RemoveNode(add);
            Assert.That(graph.Nodes, Is.EquivalentTo(new Node[] { color, output }));
            Assert.That(graph.Connections, Is.Empty);

            EditorPlugin.Instance.GraphEditor.ApplyFilterToTree("Particle");
            Assert.That(EditorPlugin.Instance.GraphEditor.SelectedFilter, Is.EqualTo("Particle"));
            EditorPlugin.Instance.GraphEditor.ApplyFilterToTree("Forward");
        }

        [Test]
        public void PropertyGridEditOfANodeRegeneratesTheShader()
        {
            NewShader("Props");
            ShaderCommand color = Add("Color");
            Connect(color, "Result", Add("Output"), "Color");
            Controller.CurrentSelectedCommand = color;
            DynamicPropertyCollection properties = Controller.GetPropertiesForCommand(color);

            TypeDescriptor.GetProperties(properties)["Color"].SetValue(properties, new Color4F { R = 0, G = 0.5f, B = 1, A = 1 });

            Assert.That(color.GetPropertyByName("Color").Value, Is.EqualTo("0,0.5,1,1"));
            Assert.That(Controller.ShaderResource.PixelShaderSource, Does.Contain("Result = float4(0,0.5,1,1);"));
            Assert.That(Controller.Dirty, Is.True);
        }

        [Test]
        public void GenerationCompilesAndReportsTheCompileState()
        {
            NewShader("Compiled");
            Connect(Add("Color"), "Result", Add("Output"), "Color");
            Controller.ForceShaderRegeneration(true);
            Assert.That(Controller.ShaderResource.PixelShaderSource, Does.Contain("Result = float4(1,1,1,1);"));
            Assert.That(Controller.ShaderResource.VertexShaderSource, Does.Contain("VS_OUT vs_main(VS_IN In)"));
            Assert.That(Controller.WorstError, Is.Not.EqualTo(ShaderErrorType.SHADER_ERROR));
            Assert.That(File.Exists(Path.Combine(ProjectDir, "Library.ShaderLib")), Is.True);
        }

        [Test]
        public void SaveCloseAndReopenKeepsTheGraph()
        {
            NewShader("RoundTrip");
            ShaderCommand constant = Add("Constant"), multiply = Add("Multiply"), output = Add("Output");
            constant.GetPropertyByName("Value").Value = "0.25";
            Connect(constant, "Result", multiply, "A");
            Connect(multiply, "Result", output, "Color");
            Controller.VSEShaderProperties.PassType = PassType_e.TransparentPass;
            Controller.VSEShaderProperties.CreateSkinningShader = true;
            Controller.Save(true);
            string path = Controller.GetShaderSavePath();
            string code = Controller.ShaderResource.PixelShaderSource;

            Controller.Close();
            Controller.LoadFromFile(path);

            Graph graph = EditorPlugin.Instance.Graph;
            Assert.That(graph.Nodes.Select(n => n.GUID), Is.EquivalentTo(new[] { constant.GUID, multiply.GUID, output.GUID }));
            Assert.That(graph.ConnectionsInOrder.Select(c => c.Key.GUID), Is.EqualTo(new[] { multiply.GetInputByName("A").GUID, output.GetInputByName("Color").GUID }));
            Assert.That(((ShaderCommand)graph.GetNodeByGUID(constant.GUID)).GetPropertyByName("Value").Value, Is.EqualTo("0.25"));
            Assert.That(Controller.ShaderResource.PixelShaderSource, Is.EqualTo(code));
            Assert.That(Controller.ShaderResource.VertexShaderSource, Does.Contain("#define SKINNING 1"));
            Assert.That(Controller.VSEShaderProperties.PassType, Is.EqualTo(PassType_e.TransparentPass));
            Assert.That(Controller.Dirty, Is.False);
        }

        [Test]
        public void ClosingTheSceneAsksToSaveADirtyShader()
        {
            NewShader("Prompted");
            Add("Color");
            Assert.That(Controller.Dirty, Is.True);
            EditorManager.SilentModeDialogResult = DialogResult.Yes;

            Assert.That(EditorManager.CloseScene(), Is.True);

            Assert.That(File.Exists(Path.Combine(ProjectDir, "Prompted.vsx")), Is.True);
            Assert.That(Controller.ShaderResource, Is.Null);
        }

        [Test]
        public void RenameMovesTheShaderInItsLibrary()
        {
            NewShader("OldName");
            Add("Color");
            Controller.Save(true);
            Controller.Rename("NewName");
            Assert.That(Controller.ShaderLibrary.Effects.Select(e => e.Name), Has.Member("NewName").And.No.Member("OldName"));
            Assert.That(File.Exists(Path.Combine(ProjectDir, "NewName.vsx")), Is.True);
            Assert.That(File.Exists(Path.Combine(ProjectDir, "OldName.vsx")), Is.False);
        }

        [Test]
        public void NodesGetALivePreview()
        {
            NewShader("Preview");
            ShaderCommand color = Add("Color");
            Controller.ForceShaderRegeneration(true);
            Assert.That(color.PreviewShaderSource, Does.Contain("return float4(1,1,1,1);").And.Contain("technique PreviewShader"));
            Assert.DoesNotThrow(() => Controller.ShaderPreviewRenderer.Update());
        }

        [Test]
        public void ApplyingToSelectedMaterialsAndRestoringTheBackups()
        {
            NewShader("Applied");
            Connect(Add("Color"), "Result", Add("Output"), "Color");
            Material material = new Material(null, "Stone");
            EditorManager.SelectedMaterialList = new ArrayList { material };

            Controller.ApplyShaderToSelectedMaterials(ShaderEditorController.TextureUsage.DO_NOT_USE_CUSTOM_TEXTURE);
            Assert.That(material.Shader.EffectName, Is.EqualTo("Applied"));
            Assert.That(material.Shader.EffectLibrary, Is.EqualTo("Library.ShaderLib"));

            Controller.RestoreMaterialBackups();
            Assert.That(material.Shader, Is.Null);
            EditorManager.SelectedMaterialList = null;
        }

        [Test]
        public void HelpOfANodeOpensItsGroupPage()
        {
            NewShader("Help");
            ShaderCommand add = Add("Add");
            Controller.HelpRequest(Controller.GetNodeControlByNode(add));
            Assert.That(EditorManager.HelpSystem.CurrentPage, Is.EqualTo("VisualShaderEditor/Nodes.htm#add"));
        }
    }
}
