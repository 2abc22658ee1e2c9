/*
 * Prepares the visual shader editor plug-in in the editor host for the tests of this namespace. It
 * turns on silent mode, makes a temporary project, sets the Vision engine manager, loads the
 * plug-in and creates a main form. The form is disposed, the plug-in unloaded and the folder
 * deleted afterwards. The static helpers build shaders through the plug-in's controller and graph
 * editor, and Add and Connect act on the controller's current shader.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CSharpFramework;
using EditorHost;
using NodeSystem.Model;
using NUnit.Framework;
using ShaderEditorBase.Shader;
using VisualShaderEditor.ShaderEditorSpecific;
using VisualShaderEditor.ShaderSpecialization;

namespace VisualShaderEditor.Tests
{
    /// <summary>
    /// Loads the plug-in the way the editor host does (PluginLoader on the plug-in assembly) into a
    /// temporary project, once for all tests of the assembly.
    /// </summary>
    [SetUpFixture]
    public class PluginFixture
    {
        public static PluginLoader Loader;
        public static MainForm MainForm;
        public static string ProjectDir;

        [OneTimeSetUp]
        public void LoadPlugin()
        {
            EditorManager.SilentMode = true;
            // Application data is read from the Data folder beside the test assembly.
            EditorManager.AppDataDir = Path.Combine(Path.GetDirectoryName(typeof(PluginFixture).Assembly.Location), "Data");
            ProjectDir = Path.Combine(Path.GetTempPath(), "vse-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ProjectDir);
            // The project folder gets an empty Test.project file before EditorProject is built on
            // it.
            File.WriteAllText(Path.Combine(ProjectDir, "Test.project"), "");
            EditorManager.Project = new EditorProject(ProjectDir);
            EditorManager.EngineManager = new ManagedFramework.VisionEngineManager();
            Loader = new PluginLoader();
            Loader.Load(typeof(EditorPlugin).Assembly.Location);
            // The main form is created only after the plug-in has loaded.
            MainForm = new MainForm();
        }

        [OneTimeTearDown]
        public void UnloadPlugin()
        {
            // The form is disposed before the plug-in is unloaded and the project folder deleted.
            MainForm.Dispose();
            Loader.UnloadAll();
            Directory.Delete(ProjectDir, true);
        }

        public static ShaderEditorController Controller
        {
            get { return EditorPlugin.Instance.ShaderEditorController; }
        }

        /// <summary>A new shader from the empty template in a new library, as the New button does after its dialogs.</summary>
        public static void NewShader(string name)
        {
            // In silent mode dialogs take this result, so the questions the New button asks are
            // answered No.
            EditorManager.SilentModeDialogResult = DialogResult.No;
            ShaderEffectLib library = new ShaderEffectLib("Library.ShaderLib");
            // The library file path lies inside the temporary project folder.
            library.FullPath = Path.Combine(ProjectDir, "Library.ShaderLib");
            Controller.ShaderLibrary = library;
            EditorPlugin.Instance.GraphEditor.NewFile(name);
        }

        public static ShaderCommand Add(string type)
        {
            // Each node is placed at (10, 10) and cast to ShaderCommand; the cast throws if the
            // node is of another type.
            return (ShaderCommand)Controller.AddNode(type, new Point(10, 10));
        }

        public static void Connect(ShaderCommand from, string output, ShaderCommand to, string input)
        {
            // Pins are looked up by name; the named output of from is joined to the named input of
            // to.
            Controller.ConnectPins(from.GetOutputByName(output), to.GetInputByName(input));
        }
    }
}
