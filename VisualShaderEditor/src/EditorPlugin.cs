using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using CSharpFramework;
using CSharpFramework.Contexts;
using CSharpFramework.Docking;
using CSharpFramework.Layout;
using CSharpFramework.Serialization;
using CSharpFramework.Menus;
using CSharpFramework.DynamicProperties;
using CSharpFramework.Commands;

using NodeSystem.View;
using NodeSystem.Model;
using ShaderEditorBase.Controls;
using VisualShaderEditor.ShaderEditorSpecific;
using VisualShaderEditor.Helper;
using VisualShaderEditor.View;
using VisualShaderEditor.ShaderSpecialization;

/// <summary>
/// Defines all classes that belong to the editor plugin implementation.
/// </summary>
namespace VisualShaderEditor
{
    /// <summary>
    /// Actual editor plugin
    /// </summary>
    public class EditorPlugin : IEditorPluginModule
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EditorPlugin()
        {
            _name = "Visual Shader Editor";
            _version = 1;
        }

        #region IEditorPluginModule Members
        /// <summary>
        /// Creates the panels, graph and controller and wires all events. Returns false and leaves
        /// the plugin unusable if the graph or controller cannot be built; event hooks after that
        /// point are then never attached.
        /// </summary>
        public override bool InitPluginModule()
        {
            // Set first so Instance is available to code running while the panels and controller
            // are built.
            _Me = this;

            // now create the actual editor
            _GraphEditor = new GraphEditor(EditorManager.ApplicationLayout.DockingArea);
            _GraphEditor.ShowDockable();
            _GraphEditor.VisibleChanged += new EventHandler(GraphEditor_VisibleChanged);

            // create the shader log panel
            _shaderLog = new ShaderLogPanel(EditorManager.ApplicationLayout.DockingArea);
            _shaderLog.ShowHint = WeifenLuo.WinFormsUI.DockState.DockBottomAutoHide;
            _shaderLog.ShowDockable();

            // init the graph and the controller
            try
            {
                _Graph = new NodeSystem.Model.Graph();
                // Controller creation can throw, so it sits in the try block; everything below
                // depends on _Controller being non-null.
                _Controller = new ShaderEditorController(_Graph, _GraphEditor.ViewControl, EditorManager.AppDataDir);
                _GraphEditor.Controller = _Controller;
                _GraphEditor.ViewControl.SelectionChanged += new NodeSystem.View.SelectionChangedEvent(ViewControl_SelectionChanged);
            }
            catch (Exception ex)
            {
                EditorManager.ShowMessageBox("There was an error initializing the Visual Shader Editor:\n\n" + ex.Message + "\n" + ex.StackTrace + "\n\n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // These subscriptions only happen once the controller exists, which is why
            // DeInitPluginModule guards their removal with a null check.
            _Controller.ShaderObjectChanged += new ShaderObjectChanged(_Controller_ShaderObjectChanged);
            _Controller.ShaderLoaded += new ShaderLoaded(_Controller_ShaderLoaded);

            // fill the node browser with all available shader commands
            List<ShaderCommand> commands = _Controller.AvailableShaderCommands();
            foreach (ShaderCommand command in commands)
            {
                _GraphEditor.AddShaderCommand(command);
            }
            // Only forward-path commands are shown in the node browser by default.
            _GraphEditor.ApplyFilterToTree("Forward");

            _GraphEditor.ShaderNodes.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(TreeControl_ItemDrag);

            // create the properties panel
            _PropertiesPanel = new ShaderProperties(EditorManager.ApplicationLayout.DockingArea);
            _PropertiesPanel.ShowDockable();
            _PropertiesPanel.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
            _PropertiesPanel.VisibleChanged += new EventHandler(PropertiesPanel_VisibleChanged);

            // init events
            EditorManager.SceneClosing += new CancelEventHandler(EditorManager_SceneClosing);
            EditorManager.LoadCustomFile += new LoadCustomFileEventHandler(EditorManager_LoadCustomFile);
            EditorManager.BeforeSceneClosing += new BeforeSceneClosing(EditorManager_BeforeSceneClosing);
            CSharpFramework.IScene.PropertyChanged += new CSharpFramework.PropertyChangedEventHandler(IScene_PropertyChanged);

            // add help for the different nodes
            EditorManager.HelpSystem.AddHelpContext("vse-nodes", Path.Combine(CSharpFramework.Help.IHelpSystem.HelpDataDir, "vse-nodes.csv"));

            return true;
        }
        /// <summary>
        /// Handle changes to the panel visibility if panel is made visible for the first time
        /// </summary>
        private void PropertiesPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the panel clears the selected command so the grid starts on the shader
            // resource rather than a stale node.
            if ((sender as ShaderProperties).Visible)
                _Controller.CurrentSelectedCommand = null;
        }
        /// <summary>
        /// Handles changes to the visibility of the visual graph
        /// </summary>
        private void GraphEditor_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the graph deselects any node and puts the material settings back from their
            // backups, so the live preview does not stay applied.
            if ((sender as CSharpFramework.Docking.DockableForm).Visible == false)
                _Controller.CurrentSelectedCommand = null;
            if ((sender as CSharpFramework.Docking.DockableForm).Visible == false)
                _Controller.RestoreMaterialBackups();
        }
        /// <summary>
        /// Handles closing the editor
        /// </summary>
        private void EditorManager_BeforeSceneClosing()
        {
            // Material backups are restored before the scene closes so previewed shaders are not
            // left on scene materials.
            _Controller.RestoreMaterialBackups();
        }
        /// <summary>
        /// Handle the loading of a .vsx file
        /// </summary>
        private void EditorManager_LoadCustomFile(object sender, CustomFileLoadingArgs e)
        {
            // already success? Skip!
            if (e.Success)
                return;

            // check for vsx extension
            if (e.LowerCaseExt != ".vsx")
                return;

            // now we know what's going on - so we "support" the loading of this extension
            e.Supported = true;

            // load the project first
            IProject depProject = (IProject)e.LoadProject(true);
            // LoadProject already reported the error, so no second message is shown here.
            if (depProject == null) // error while loading project (message already displayed)
                return;
            string refFilename = depProject.MakeRelative(e.AbsPathName);

            // The file is loaded through the graph editor, which also loads and applies the shader
            // library; the null check below relies on that.
            this.GraphEditor.LoadFromFile(e.AbsPathName);

            // shader library is loaded and applied in the LoadFromFile
            if (_Controller.ShaderLibrary == null)
                EditorManager.ShowMessageBox("The selected shader library could not be loaded!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // open the VSE layout
            Layout vseLayout = EditorManager.ApplicationLayout.FindLayout("Visual Shader Editor");
            // The layout switch is skipped silently if no layout of that name exists.
            if (vseLayout != null)
                EditorManager.ApplicationLayout.ActiveLayout = vseLayout;
            // loading successful
            e.Success = true;
        }
        /// <summary>
        /// A new file is parsed. Assign the values to the properties panel
        /// </summary>
        void _Controller_ShaderLoaded(string FileName)
        {
            // Properties for a freshly loaded file start on the shader resource, with the VSE tab
            // bound to its pass and vertex settings.
            _PropertiesPanel.SelectedObject = _Controller.ShaderResource;
            _PropertiesPanel.VSETabObject = _Controller.VSEShaderProperties;
        }
        /// <summary>
        /// Handle the closing of the editor
        /// </summary>
        void EditorManager_SceneClosing(object sender, CancelEventArgs e)
        {
            // Save is possible
            if (_Controller.Dirty)
            {
                // Only a dirty shader prompts. No saves without asking; Cancel keeps the scene
                // open.
                DialogResult result = EditorManager.ShowMessageBox("Your shader is unsaved, save now?", "Save?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    _Controller.Save(false);
                }
                // Cancel keeps the scene open, so the controller is left open as well.
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Restore material properties & cleanup
            _Controller.Close();
            _PropertiesPanel.VSETabObject = null;
        }
        /// <summary>
        /// Handle changes to the selection of the graph
        /// </summary>
        private void ViewControl_SelectionChanged(NodeControl Control)
        {
            // Clicking empty space with a node selected returns the grid to the shader resource;
            // with nothing selected, nothing changes.
            if (Control == null && _Controller.CurrentSelectedCommand != null)
            {
                _PropertiesPanel.SelectedObject = _Controller.ShaderResource;
                _Controller.CurrentSelectedCommand = null;
            }
            else if (Control != null)
            {
                // The cast gives null when the node is not a ShaderCommand, and that null is then
                // passed to GetPropertiesForCommand.
                _Controller.CurrentSelectedCommand = _Controller.GetNodeByNodeControl(Control) as ShaderCommand;
                _PropertiesPanel.SelectedObject = _Controller.GetPropertiesForCommand(_Controller.CurrentSelectedCommand);
            }
        }
        /// <summary>
        /// Handle changes to the property grid. Check if something actually changed
        /// and then touch the necessary values.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Grid edits to the shader resource itself mark the shader dirty here; node property
            // edits are marked dirty in IScene_PropertyChanged instead.
            if (_Controller.CurrentSelectedCommand == null)
            {
                _Controller.Dirty = true;
            }
        }
        /// <summary>
        /// Handles changes to descriptions and properties of node anmd also class properties.
        /// </summary>
        private void IScene_PropertyChanged(object sender, CSharpFramework.PropertyChangedArgs e)
        {
            if (e == null)
                return;
            // Only dynamic node properties with a selected command are handled; edits on other
            // objects are ignored.
            if (!(e._component is DynamicPropertyCollection) || _Controller.CurrentSelectedCommand == null)
                return;


            // A null property value becomes an empty string, so later checks always get a non-null
            // string.
            string val = (e._component as DynamicPropertyCollection).GetProperty(e._propertyName).Value != null ? (e._component as DynamicPropertyCollection).GetProperty(e._propertyName).Value.ToString() : "";
            // check if we are changing the comment
            if (e._propertyName == "Comment")
            {
                // Comments only affect the drawn graph, so they redraw and return without
                // recompiling.
                _Controller.CurrentSelectedCommand.Comment = val;
                _Controller.ForceRedraw();
                _Controller.Dirty = true;
                return;
            }
            // check if we are changing a texture
            else if (e._propertyName == "TextureFile")
            {
                foreach (ShaderCommandProperty prop in this._Controller.CurrentSelectedCommand.Properties)
                {
                    if (prop.Name == "TextureFile")
                    {
                        // The grid holds a project-relative path; the property stores the absolute
                        // one for the preview renderer.
                        prop.Value = EditorManager.Project.MakeAbsolute(val);
                        _Controller.CurrentSelectedCommand.Touch();
                        // check if we are changing a special texture like uterrain or cubemaps
                        string SamplerHint = prop.Owner.GetAttribute("SamplerHint");
                        // Built-in samplers are keyed by their SamplerHint and always registered
                        // as 2D; custom, cube and 3D textures are keyed by the user-chosen
                        // EngineName instead.
                        if (SamplerHint != "Custom_Texture" && SamplerHint != "Cubemap" && SamplerHint != "Texture3D")
                        {
                            _Controller.ShaderPreviewRenderer.RemoveTexture(prop.Owner.GetAttribute("SamplerHint"));
                            _Controller.ShaderPreviewRenderer.RegisterTexture(prop.Value, prop.Owner.GetAttribute("SamplerHint"), ShaderEditorBase.Shader.TextureType_e.D2);
                            _Controller.SetSamplerTexture(prop.Owner.GetAttribute("SamplerHint"), val);
                        }
                        else
                        {
                            string name = _Controller.CurrentSelectedCommand.GetPropertyByName("EngineName").Value;
                            // The SamplerHint must match a TextureType_e name or Enum.Parse
                            // throws.
                            _Controller.ShaderPreviewRenderer.RegisterTexture(prop.Value, name,
                                (ShaderEditorBase.Shader.TextureType_e)Enum.Parse(typeof(ShaderEditorBase.Shader.TextureType_e), _Controller.CurrentSelectedCommand.GetAttribute("SamplerHint")));
                            _Controller.SetSamplerTexture(name, val);
                        }
                        break;
                    }
                }
            }
            // check if we are changing an engine name of an internal keyword
            else if (e._propertyName == "EngineName" && (_Controller.CurrentSelectedCommand.GetAttribute("SamplerHint") == "Custom_Texture" || _Controller.CurrentSelectedCommand.GetAttribute("SamplerHint") == "Cubemap" || _Controller.CurrentSelectedCommand.GetAttribute("SamplerHint") == "Texture3D"))
            {
                // Read before the generic property loop below overwrites EngineName with the new
                // value.
                string oldName = _Controller.CurrentSelectedCommand.GetPropertyByName("EngineName").Value;
                // validate
                if (!this.ValidateIdentifier(val, true))
                {
                    (e._component as DynamicPropertyCollection).SetPropertyValue("EngineName", oldName);
                    // On a rejected name the grid is reset to the old value and the method returns
                    // before the property or shader is touched.
                    _PropertiesPanel.PropertyGrid.Refresh();
                    return;
                }
                // Duplicates are allowed here, so an existing identifier can be reused.
                _Controller.RenameIdentifier(oldName, val);
                _Controller.ShaderPreviewRenderer.RenameTexture(oldName, val);
            }
            // change properties
            foreach (ShaderCommandProperty prop in this._Controller.CurrentSelectedCommand.Properties)
            {
                if (prop.Name == e._propertyName)
                {
                    // Colors are stored as "R,G,B,A" text, for example 1,0.4,0.5,1; bools are
                    // stored lowercased, such as "true".
                    if (prop.Type != "color" && prop.Type != "bool")
                        prop.Value = val.ToString();
                    else if (prop.Type == "color")
                    {
                        CSharpFramework.BaseTypes.Color4F col = (CSharpFramework.BaseTypes.Color4F)(e._component as DynamicPropertyCollection).GetProperty(e._propertyName).Value;
                        prop.Value = col.R + "," + col.G + "," + col.B + "," + col.A;
                    }
                    else if (prop.Type == "bool")
                    {
                        prop.Value = val.ToLower();
                    }
                    _Controller.CurrentSelectedCommand.Touch();
                    break;
                }
            }
            _Controller.Dirty = true;
            // force re-generate shader if user wants it to be set up that way
            if (_Controller.AutomaticRecompileEnabled)
            {
                // The preview-only flag is set just for the duration of this regeneration.
                _Controller._CompileForPreviewOnly = true;
                _Controller.ForceShaderRegeneration(true);
                _Controller._CompileForPreviewOnly = false;
                _Controller.ApplyShaderToSelectedMaterials(ShaderEditorController.TextureUsage.USE_CUSTOM_TEXTURE);
            }
        }
        /// <summary>
        /// Check whether a given identifier is OK resp. available.
        /// </summary>
        /// <param name="NewValue">New value for the property</param>
        /// <param name="MayBeDuplicate">If true the check will return true even if the value is a duplicate</param>
        private bool ValidateIdentifier(string NewValue, bool MayBeDuplicate)
        {
            bool valueOK = false;
            // simple check for emptyness
            if (NewValue.Length == 0)
            {
                MessageBox.Show("Please enter an identifier.", "Error");
            }
            // check it it's a valid identifier
            else if (!(System.Text.RegularExpressions.Regex.Match(NewValue, "[_A-Za-z][_A-Za-z0-9]*").Length == NewValue.Length))
            {
                MessageBox.Show("'" + NewValue + "' is not a valid identifier.", "Error");
            }
            // check for duplicates if we don't allow them
            else if (_Controller.IsIdentifierDefined(NewValue) && !MayBeDuplicate)
            {
                MessageBox.Show("'" + NewValue + "' already defined.", "Error");
            }
            else
            {
                valueOK = true;
            }
            return valueOK;
        }
        /// <summary>
        /// Check whether a given identifier is OK resp. available.
        /// </summary>
        private bool ValidateIdentifier(string NewValue)
        {
            return this.ValidateIdentifier(NewValue, false);
        }
        /// <summary>
        /// Assigns a new shader object to the panel - right now this is only the main ShaderResource of the project.
        /// </summary>
        private void _Controller_ShaderObjectChanged(ShaderObjectChangedEventArgs args)
        {
            _PropertiesPanel.SelectedObject = args.ShaderResource;
        }
        /// <summary>
        /// Enables dragging on the node browser tab
        /// </summary>
        private void TreeControl_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Set the drag node and initiate the DragDrop
            _GraphEditor.ShaderNodes.DoDragDrop(((TreeNode)e.Item).Text, System.Windows.Forms.DragDropEffects.Copy);
        }
        /// <summary>
        /// Removes handlers only where the objects were created, since InitPluginModule can fail
        /// before the controller exists.
        /// </summary>
        public override bool DeInitPluginModule()
        {
            // de-init everything
            if (_GraphEditor != null)
            {
                _GraphEditor.ShaderNodes.ItemDrag -= new System.Windows.Forms.ItemDragEventHandler(TreeControl_ItemDrag);
                _GraphEditor.ViewControl.SelectionChanged -= new NodeSystem.View.SelectionChangedEvent(ViewControl_SelectionChanged);
            }

            EditorManager.SceneClosing -= new CancelEventHandler(EditorManager_SceneClosing);
            EditorManager.LoadCustomFile -= new LoadCustomFileEventHandler(EditorManager_LoadCustomFile);
            EditorManager.BeforeSceneClosing -= new BeforeSceneClosing(EditorManager_BeforeSceneClosing);
            if (_Controller != null)
            {
                _Controller.ShaderObjectChanged -= new ShaderObjectChanged(_Controller_ShaderObjectChanged);
                _Controller.ShaderLoaded -= new ShaderLoaded(_Controller_ShaderLoaded);
            }
            CSharpFramework.IScene.PropertyChanged -= new CSharpFramework.PropertyChangedEventHandler(IScene_PropertyChanged);
            EditorManager.HelpSystem.RemoveHelpContext("vse-nodes");
            return true;
        }
        #endregion
        /// <summary>
        /// Gets the property panel
        /// </summary>
        public ShaderProperties ShaderProperties
        {
            get
            {
                return _PropertiesPanel;
            }
        }
        /// <summary>
        /// Gets the GraphEditor showing the the node graph.
        /// </summary>
        public GraphEditor GraphEditor
        {
            get { return _GraphEditor; }
        }
        /// <summary>
        /// Gets the graph containing nodes.
        /// </summary>
        public Graph Graph
        {
            get { return _Graph; }
        }
        /// <summary>
        /// Gets the shader log panel
        /// </summary>
        public ShaderLogPanel ShaderLog
        {
            get { return _shaderLog; }
        }
        /// <summary>
        /// Get the shader editor controller
        /// </summary>
        public ShaderEditorController ShaderEditorController
        {
            get { return _Controller; }
        }
        /// <summary>
        /// Returns the singleton instance of this module
        /// </summary>
        public static EditorPlugin Instance
        {
            get { return _Me; }
        }
        #region Members
        private GraphEditor _GraphEditor;
        private ShaderLogPanel _shaderLog;
        private ShaderEditorController _Controller;
        private NodeSystem.Model.Graph _Graph;
        private ShaderProperties _PropertiesPanel;
        private static EditorPlugin _Me = null;
        #endregion
    }
}
