/*
 * Runs each job of the visual shader editor plug-in through the instance the host loaded, using
 * the shared state from the statically imported PluginFixture members: Controller, ProjectDir,
 * MainForm and the NewShader, Add and Connect helpers. Most tests start a fresh shader with
 * NewShader, add nodes by type name, connect named outputs to named inputs, and then check the
 * graph, the generated shader source, the library, or the files in the project folder. Private
 * dialog and control members are reached by reflection where no public entry exists. The fixture
 * runs in a single-threaded apartment because the tests create, show and click Windows Forms
 * controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.BaseTypes;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Scene;
using NodeSystem.Model;
using NodeSystem.View;
using VisualShaderEditor.View;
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
            // Start must have docked all three panels, filled the node palette with exactly these
            // seven groups, and answered the "vse-nodes" help key with the node page; StopTests
            // expects that answer to be gone after unloading.
            Assert.That(EditorManager.ApplicationLayout.DockingArea.Controls, Has.Member(plugin.GraphEditor).And.Member(plugin.ShaderProperties).And.Member(plugin.ShaderLog));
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

            // The shader is reopened only through the host's OpenCustomFile, so the host must hand
            // the .vsx path to the plug-in, which reloads the name, the library and both nodes
            // with their single connection.
            Assert.That(EditorManager.OpenCustomFile(path), Is.True);
            Assert.That(Controller.ShaderEffect.Name, Is.EqualTo("Opened"));
            Assert.That(Controller.ShaderLibrary.Filename, Is.EqualTo("Library.ShaderLib"));
            Assert.That(EditorPlugin.Instance.Graph.Nodes.Count, Is.EqualTo(2));
            Assert.That(EditorPlugin.Instance.Graph.Connections.Count, Is.EqualTo(1));

            Controller.Close();
            string loose = Path.Combine(ProjectDir, "Loose.vsx");
            // A loose copy of the bundled empty template is expected to make LoadFromFile throw
            // with a message naming the missing shader library.
            File.Copy(Path.Combine(Controller.GetDataDirectory(), "Templates", "empty.vsx"), loose);
            Assert.That(() => Controller.LoadFromFile(loose), Throws.Exception.With.Message.Contains("no shader library"));
        }

        [Test]
        public void NewShaderFromTheEmptyTemplateJoinsTheLibrary()
        {
            NewShader("Fresh");
            Assert.That(Controller.ShaderEffect.Name, Is.EqualTo("Fresh"));
            Assert.That(Controller.ShaderLibrary.Effects, Has.Member(Controller.ShaderEffect));
            Assert.That(Controller.ShaderLibrary.Shaders, Has.Member(Controller.ShaderResource));
            // The save path is the project folder plus the shader name and .vsx, and the empty
            // template leaves the graph with no nodes.
            Assert.That(Controller.GetShaderSavePath(), Is.EqualTo(Path.Combine(ProjectDir, "Fresh.vsx")));
            Assert.That(EditorPlugin.Instance.Graph.Nodes, Is.Empty);
        }

        [Test]
        public void TheCreationDialogSuggestsANameWithTheTemplatesTag()
        {
            string templates = Path.Combine(ProjectDir, "Templates");
            Directory.CreateDirectory(templates);
            // The file stays empty; the list entry is expected to show its name without the .vsx
            // extension.
            File.WriteAllText(Path.Combine(templates, "Water.custom.vsx"), "");
            ShaderEffectLib library = new ShaderEffectLib("Library.ShaderLib");
            library.FullPath = Path.Combine(ProjectDir, "Library.ShaderLib");
            using (ShaderCreation dialog = new ShaderCreation(library) { AbsTemplateDir = templates })
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // Building the template list and suggesting a name are private to the dialog, so
                // both are invoked by reflection.
                typeof(ShaderCreation).GetMethod("prepareTemplateList", flags).Invoke(dialog, null);
                ListView list = (ListView)typeof(ShaderCreation).GetField("listViewTemplates", flags).GetValue(dialog);
                dialog.Show();
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "Water.custom").Selected = true;
                // a name that already ends in the tag of a group made at run time keeps it once
                ((TextBox)typeof(ShaderCreation).GetField("textBoxShaderName", flags).GetValue(dialog)).Text = "Lake.custom";
                string name = (string)typeof(ShaderCreation).GetMethod("suggestNameForSelectedTemplate", flags).Invoke(dialog, new object[] { "" });
                // The typed name already ends in ".custom", so the suggestion adds only ".vsx" and
                // does not repeat the tag.
                Assert.That(name, Is.EqualTo("Lake.custom.vsx"));
                Assert.That(dialog.SelectedTemplate, Is.EqualTo(Path.Combine(templates, "Water.custom.vsx")));
            }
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

            // RemoveConnectionTo takes the input side, so removing the link into A leaves only the
            // Add to Output link.
            graph.RemoveConnectionTo(add.GetInputByName("A"));
            Assert.That(graph.Connections.Count, Is.EqualTo(1));

            // Removing the Add node also drops its remaining link to Output, so the graph keeps
            // two nodes and no connections.
            Controller.RemoveNode(add);
            Assert.That(graph.Nodes, Is.EquivalentTo(new Node[] { color, output }));
            Assert.That(graph.Connections, Is.Empty);

            TreeNodeCollection groups = EditorPlugin.Instance.GraphEditor.ShaderNodes.Nodes;
            // The same top-level group collection is read again after each filter: "Particle"
            // hides the Texture (Material) group and "Forward" brings it back.
            EditorPlugin.Instance.GraphEditor.ApplyFilterToTree("Particle");
            Assert.That(groups.Cast<TreeNode>().Select(n => n.Text), Has.No.Member("Texture (Material)"));
            EditorPlugin.Instance.GraphEditor.ApplyFilterToTree("Forward");
            Assert.That(groups.Cast<TreeNode>().Select(n => n.Text), Has.Member("Texture (Material)"));
        }

        [Test]
        public void DuplicatingOneOrSeveralNodesAndZooming()
        {
            NewShader("Duplicated");
            ShaderCommand color = Add("Color"), add = Add("Add");
            Connect(color, "Result", add, "A");
            color.GetPropertyByName("Color").Value = "0,1,0,1";
            NodeViewControl view = EditorPlugin.Instance.GraphEditor.ViewControl;
            MethodInfo processCmdKey = typeof(NodeViewControl).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
            Graph graph = EditorPlugin.Instance.Graph;

            Controller.GetNodeControlByNode(color).Active = true;
            // Ctrl+D is sent straight to ProcessCmdKey with an empty message; the key data alone
            // selects the duplicate command for the single active node.
            processCmdKey.Invoke(view, new object[] { new Message(), Keys.Control | Keys.D });
            ShaderCommand copy = graph.Nodes.OfType<ShaderCommand>().Last();
            Assert.That(graph.Nodes.Count, Is.EqualTo(3));
            Assert.That(copy.Type, Is.EqualTo("Color"));
            // The copy is expected at the end of the node list, with the colour string copied
            // unchanged.
            Assert.That(copy.GetPropertyByName("Color").Value, Is.EqualTo("0,1,0,1"));

            // The private selection list is filled by hand so that both connected nodes are
            // duplicated together: 3 + 2 = 5 nodes, and 1 original + 1 copied link = 2
            // connections.
            List<NodeControl> selection = (List<NodeControl>)typeof(NodeViewControl).GetField("_Selection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            selection.Clear();
            selection.Add(Controller.GetNodeControlByNode(color));
            selection.Add(Controller.GetNodeControlByNode(add));
            processCmdKey.Invoke(view, new object[] { new Message(), Keys.Control | Keys.D });
            Assert.That(graph.Nodes.Count, Is.EqualTo(5));
            Assert.That(graph.Connections.Count, Is.EqualTo(2), "the copies keep the connection between them");

            int level = view.ZoomLevel;
            // Zoom in raises the level by one, and the standard-zoom button returns it to the
            // level read before.
            typeof(GraphEditor).GetMethod("toolStripZoomInButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(EditorPlugin.Instance.GraphEditor, new object[] { null, EventArgs.Empty });
            Assert.That(view.ZoomLevel, Is.EqualTo(level + 1));
            typeof(GraphEditor).GetMethod("toolStripZoomStdButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(EditorPlugin.Instance.GraphEditor, new object[] { null, EventArgs.Empty });
            Assert.That(view.ZoomLevel, Is.EqualTo(level));
        }

        [Test]
        public void PropertyGridEditOfANodeRegeneratesTheShader()
        {
            NewShader("Props");
            ShaderCommand color = Add("Color");
            Connect(color, "Result", Add("Output"), "Color");
            // The main form is shown so that activating the node gives the property grid a
            // selected item; it is hidden again once the edit is made.
            MainForm.Show();
            Controller.GetNodeControlByNode(color).Active = true;   // a click on the node
            // the graph and the panel are docked side by side: both stay visible
            Assert.That(EditorPlugin.Instance.GraphEditor.Visible && EditorPlugin.Instance.ShaderProperties.Visible, Is.True);

            GridItem item = EditorPlugin.Instance.ShaderProperties.PropertyGrid.SelectedGridItem;
            // From the selected item the walk climbs to the root, then looks two levels down for
            // the single "Color" entry.
            while (item.Parent != null)
                item = item.Parent;
            item = item.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "Color");
            // what the grid does with the text the user types
            object[] args = { "0, 0.5, 1, 1", null };
            // SetValue takes the typed text and an out string slot, which is left null in args;
            // the runtime grid item type is asked for this public overload.
            item.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(item, args);
            MainForm.Hide();

            // The text typed with spaces is stored without them, regenerates the pixel shader
            // literal and marks the shader dirty, while the converter still shows it with spaces.
            Assert.That(color.GetPropertyByName("Color").Value, Is.EqualTo("0,0.5,1,1"));
            Assert.That(Controller.ShaderResource.PixelShaderSource, Does.Contain("Result = float4(0,0.5,1,1);"));
            Assert.That(Controller.Dirty, Is.True);
            Assert.That(TypeDescriptor.GetConverter(item.Value).ConvertToString(item.Value), Is.EqualTo("0, 0.5, 1, 1"));
        }

        [Test]
        public void GenerationCompilesAndReportsTheCompileState()
        {
            NewShader("Compiled");
            Connect(Add("Color"), "Result", Add("Output"), "Color");
            // Forcing regeneration writes both shader sources and the library file into the
            // project, and a white colour node feeding Output must not leave an error state.
            Controller.ForceShaderRegeneration(true);
            Assert.That(Controller.ShaderResource.PixelShaderSource, Does.Contain("Result = float4(1,1,1,1);"));
            Assert.That(Controller.ShaderResource.VertexShaderSource, Does.Contain("VS_OUT vs_main(VS_IN In)"));
            Assert.That(Controller.WorstError, Is.Not.EqualTo(ShaderErrorType.SHADER_ERROR));
            Assert.That(File.Exists(Path.Combine(ProjectDir, "Library.ShaderLib")), Is.True);

            // The compiler's log messages set the compile state
            int changes = 0;
            // Each log message that raises the worst error fires the event once: SeriousWarning
            // gives a warning, FatalError an error, so the counter ends at 2.
            ShaderCompileStateChanged counter = () => changes++;
            Controller.ShaderCompileStateChanged += counter;
            Controller.HandleLogMessage(ManagedBase.LogManaged.LogMsgType.SeriousWarning, "slow", 0, "");
            Assert.That(Controller.WorstError, Is.EqualTo(ShaderErrorType.SHADER_WARNING));
            Controller.HandleLogMessage(ManagedBase.LogManaged.LogMsgType.FatalError, "broken", 0, "");
            Assert.That(Controller.WorstError, Is.EqualTo(ShaderErrorType.SHADER_ERROR));
            Controller.ShaderCompileStateChanged -= counter;
            Assert.That(changes, Is.EqualTo(2));
        }

        [Test]
        public void SaveCloseAndReopenKeepsTheGraph()
        {
            NewShader("RoundTrip");
            ShaderCommand constant = Add("Constant"), multiply = Add("Multiply"), output = Add("Output");
            constant.GetPropertyByName("Value").Value = "0.25";
            Connect(constant, "Result", multiply, "A");
            Connect(multiply, "Result", output, "Color");
            // The pass type and skinning flag are saved with the shader; after reloading, skinning
            // shows up in the vertex source as "#define SKINNING 1".
            Controller.VSEShaderProperties.PassType = PassType_e.TransparentPass;
            Controller.VSEShaderProperties.CreateSkinningShader = true;
            Controller.Save(true);
            string path = Controller.GetShaderSavePath();
            string code = Controller.ShaderResource.PixelShaderSource;

            Controller.Close();
            Controller.LoadFromFile(path);

            Graph graph = EditorPlugin.Instance.Graph;
            // Nodes keep their GUIDs across save and load, and ConnectionsInOrder is keyed by
            // input, in the order Multiply.A then Output.Color.
            Assert.That(graph.Nodes.Select(n => n.GUID), Is.EquivalentTo(new[] { constant.GUID, multiply.GUID, output.GUID }));
            Assert.That(graph.ConnectionsInOrder.Select(c => c.Key.GUID), Is.EqualTo(new[] { multiply.GetInputByName("A").GUID, output.GetInputByName("Color").GUID }));
            Assert.That(((ShaderCommand)graph.GetNodeByGUID(constant.GUID)).GetPropertyByName("Value").Value, Is.EqualTo("0.25"));
            Assert.That(Controller.ShaderResource.PixelShaderSource, Is.EqualTo(code));
            Assert.That(Controller.ShaderResource.VertexShaderSource, Does.Contain("#define SKINNING 1"));
            Assert.That(Controller.VSEShaderProperties.PassType, Is.EqualTo(PassType_e.TransparentPass));
            // The regenerated pixel source must match the one from before saving, and a freshly
            // loaded shader is not dirty.
            Assert.That(Controller.Dirty, Is.False);
        }

        [Test]
        public void ClosingTheSceneAsksToSaveADirtyShaderAndCancelKeepsIt()
        {
            NewShader("Prompted");
            Add("Color");
            Assert.That(Controller.Dirty, Is.True);
            // With Cancel as the silent-mode answer, CloseScene returns false and the dirty shader
            // keeps its single node.
            EditorManager.SilentModeDialogResult = DialogResult.Cancel;
            Assert.That(EditorManager.CloseScene(), Is.False);
            Assert.That(Controller.Dirty, Is.True);
            Assert.That(EditorPlugin.Instance.Graph.Nodes.Count, Is.EqualTo(1));
            EditorManager.SilentModeDialogResult = DialogResult.Yes;

            // With Yes, closing the scene saves Prompted.vsx into the project folder and leaves no
            // shader resource open.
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
            // Renaming a saved shader changes its entry in the library and moves the .vsx file, so
            // only NewName.vsx remains.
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
            // Each node gets its own preview shader, here one returning the node's constant white
            // colour inside a PreviewShader technique; updating the preview renderer must not
            // throw.
            Assert.That(color.PreviewShaderSource, Does.Contain("return float4(1,1,1,1);").And.Contain("technique PreviewShader"));
            Assert.DoesNotThrow(() => Controller.ShaderPreviewRenderer.Update());
        }

        [Test]
        public void ApplyingToSelectedMaterialsAndRestoringTheBackups()
        {
            NewShader("Applied");
            Connect(Add("Color"), "Result", Add("Output"), "Color");
            Material material = new Material(null, "Stone");
            // The assignment dialog's shared instance puts the Stone material into the editor's
            // material selection, which ApplyShaderToSelectedMaterials then reads.
            ShaderEditorPlugin.Dialogs.SurfaceShaderAssignmentDlg.Me.AssignMaterial(material, false);

            Controller.ApplyShaderToSelectedMaterials(ShaderEditorController.TextureUsage.DO_NOT_USE_CUSTOM_TEXTURE);
            Assert.That(material.Shader.EffectName, Is.EqualTo("Applied"));
            Assert.That(material.Shader.EffectLibrary, Is.EqualTo("Library.ShaderLib"));

            // Restoring the backups puts back the shader the material had before the apply, which
            // here is none.
            Controller.RestoreMaterialBackups();
            Assert.That(material.Shader, Is.Null);
            // The selection is cleared so that later tests start with no selected materials.
            EditorManager.SelectedMaterialList = null;
        }

        [Test]
        public void HelpOfANodeOpensItsGroupPage()
        {
            NewShader("Help");
            ShaderCommand add = Add("Add");
            Controller.HelpRequest(Controller.GetNodeControlByNode(add));
            // The help page is the node's group page with the node type, in lowercase, as the
            // anchor.
            Assert.That(EditorManager.HelpSystem.CurrentPage, Is.EqualTo("VisualShaderEditor/Nodes.htm#add"));
        }
    }
}
