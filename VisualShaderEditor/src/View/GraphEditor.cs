/*
 * Provides the dockable visual shader editor panel: a node graph view with a toolbar for creating,
 * opening, saving, renaming and recompiling shaders, plus a side tree of shader nodes filtered by
 * render path. Toolbar clicks call into a ShaderEditorController assigned through the Controller
 * property. The controller's dirty and compile-state events feed back into UpdateStatus, which
 * recomputes button states from whether a scene and a loaded shader exist. Shader nodes arrive
 * through AddShaderCommand, are stored once per filter key, and ApplyFilterToTree rebuilds the
 * visible tree from one of those lists. Operations that rebuild the graph hide the view and run at
 * standard zoom, then restore the earlier zoom level.
 */
namespace VisualShaderEditor.View
{
    using CSharpFramework;
    using CSharpFramework.Clipboard;
    using CSharpFramework.Controls;
    using CSharpFramework.Docking;
    using CSharpFramework.Dialogs;
    using CSharpFramework.Helper;
    using CSharpFramework.ShortCuts;
    using CSharpFramework.View;
    using ManagedBase.LogManaged;
    using NodeSystem.Model;
    using NodeSystem.View;
    using ShaderEditorBase.Shader;
    using ShaderEditorManaged;
    using ShaderEditorPlugin.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using VisualShaderEditor.ShaderEditorSpecific;
    using VisualShaderEditor.ShaderEditorView;
    using VisualShaderEditor.ShaderSpecialization;
    using VisualShaderEditor.ShaderSpecialization.Nodes.ShaderInput.Parameter;
    using VisualShaderEditor.ShaderSpecialization.Nodes.ShaderInput.Texture;
    using VisualShaderEditor.ShaderSpecialization.Types;

    /// <summary>
    /// Dockable editor panel that hosts the node graph of a visual shader.
    /// </summary>
    public class GraphEditor : DockableForm, IEditorComponent
    {
        /// <summary>
        /// The three filter keys act as menu item tags, as keys of _AvailableTreeNodes and as
        /// substrings searched for in a command's UsageHint attribute, so changing one value
        /// changes all three uses at once.
        /// </summary>
        public const string FILTER_FORWARD_RENDERER = "Forward";
        public const string FILTER_DEFERRED_RENDERER = "Deferred";
        public const string FILTER_PARTICLE_EFFECTS = "Particle";
        private SplitContainer Splitter;
        private NodeViewControl MainNodeView;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonNew;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripButton toolStripButtonSave;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonPickMaterial;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonLivePreview;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonShaderCompileState;
        private ToolStripButton toolStripButtonSaveAndReload;
        private ToolStripButton toolStripButtonSaveAs;
        private ToolStripButton toolStripButtonRename;
        private ToolStripButton toolStripButtonRecompile;
        private ToolStripButton toolStripButtonAutomaticRecompile;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonToggleHighlighting;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButtonZoomInButton;
        private ToolStripButton toolStripButtonZoomOutButton;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton toolStripZoomStdButton;
        private Panel bufferPanel;
        private TreeView treeViewShaderNodes;
        private ImageList nodeIconList;
        private ToolStrip toolStripShaderNodes;
        private ToolStripDropDownButton toolStripDropDownFilterSelection;
        private ToolStripMenuItem toolStripForwardItem;
        private ToolStripMenuItem toolStripDeferredItem;
        private ToolStripMenuItem toolStripParticleItem;
        private ToolStripButton toolStripButtonExpandAll;
        private ToolStripButton toolStripButtonCollapseAll;
        /// <summary>
        /// Help button added to the main toolbar in the constructor; its custom context entry is
        /// _toolStripButtonHelp, which requests help from the controller.
        /// </summary>
        private ToolStripHelpButton _helpbutton = null;
        private ToolStripButton _toolStripButtonHelp = null;
        private ShaderEditorController _Controller;
        /// <summary>
        /// Tracks whether EditorManager_OnSelectedMaterialsChanged is currently subscribed, so
        /// HookOnSelectedMaterialsChanged never adds the handler twice or removes one that was
        /// never added.
        /// </summary>
        private bool _SelectedMaterialChangedHooked;
        /// <summary>
        /// True only after the controller reports a worst error of message or warning level; it
        /// gates the pick-material and live-preview buttons in UpdateStatus and starts as false, so
        /// both stay disabled until a compile state arrives.
        /// </summary>
        private bool _CurrentShaderCompiles;
        private IContainer components = null;
        /// <summary>
        /// Key of the filter last applied to the node tree; it starts empty, which matches no key,
        /// so the first ApplyFilterToTree call with a known key always rebuilds the tree.
        /// </summary>
        private string _SelectedFilter = "";
        /// <summary>
        /// Per-filter lists of ready-made tree nodes, filled by AddShaderCommand; one command can
        /// own a separate TreeNode in several lists.
        /// </summary>
        private Dictionary<string, List<TreeNode>> _AvailableTreeNodes;

        /// <summary>
        /// The constructor of your content. 
        /// </summary>
        /// <param name="container">The container that will host your document (through <see cref="DockableForm.DockingContainer"/> property)</param>
        public GraphEditor(DockingContainer container)
            : base(container)
        {
            // The designer controls must exist before the help button is added to toolStrip and
            // before UpdateStatus reads the buttons below.
            InitializeComponent();

            this.Text = "Visual Shader Editor";
            this.TabText = "Visual Shader Editor";
            _CurrentShaderCompiles = false;

            // Built before UpdateStatus runs because UpdateStatus sets
            // _toolStripButtonHelp.Enabled.
            this._helpbutton = new ToolStripHelpButton(this.Text, null, null);

            this._toolStripButtonHelp = new ToolStripButton("Get help for the selected node...");
            this._toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            this._helpbutton.CustomContextHelp = this._toolStripButtonHelp;
            this.toolStrip.Items.Add(this._helpbutton);

            EditorManager.SceneChanged += new SceneChangedEventHandler(this.EditorManager_SceneChanged);
            this.VisibleChanged += new EventHandler(this.GraphEditor_VisibleChanged);
            SurfaceShaderAssignmentDlg.HighlightSelectedSurfacesChanged += new EventHandler(this.SurfaceShaderAssignmentDlg_HighlightSelectedSurfacesChanged);
            // Runs while _Controller is still null, so has_shader is false and filterByFileName is
            // not reached; that is why _AvailableTreeNodes can be created after this call.
            this.UpdateStatus();
            this.HookOnSelectedMaterialsChanged(true);

            // The deferred entry is taken out of the drop-down menu, yet its node list is still
            // created below, so AddShaderCommand can keep filling it and ApplyFilterToTree still
            // accepts the deferred key.
            toolStripDropDownFilterSelection.DropDownItems.Remove(toolStripDeferredItem);
            this._AvailableTreeNodes = new Dictionary<string, List<TreeNode>>();
            this._AvailableTreeNodes[FILTER_FORWARD_RENDERER] = new List<TreeNode>();
            this._AvailableTreeNodes[FILTER_DEFERRED_RENDERER] = new List<TreeNode>();
            this._AvailableTreeNodes[FILTER_PARTICLE_EFFECTS] = new List<TreeNode>();
        }

        /// <summary>
        /// The destructor. 
        /// </summary>
        ~GraphEditor()
        {
            // Finalizer removes the same static and instance subscriptions the constructor and
            // Controller setter add; C# delegate removal matches on target and method, so a
            // freshly built delegate removes the one added earlier.
            EditorManager.SceneChanged -= new SceneChangedEventHandler(this.EditorManager_SceneChanged);
            this.VisibleChanged -= new EventHandler(this.GraphEditor_VisibleChanged);
            SurfaceShaderAssignmentDlg.HighlightSelectedSurfacesChanged -= new EventHandler(this.SurfaceShaderAssignmentDlg_HighlightSelectedSurfacesChanged);
            if (_Controller != null)
                _Controller.DirtyFlagChanged -= new DirtyFlagChanged(this.Controller_DirtyFlagChanged);

            // Passing false goes through the hook flag, so nothing is removed if the material
            // handler is not subscribed at that moment.
            HookOnSelectedMaterialsChanged(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the managed path disposes the designer container, which owns the node icon
            // image list.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void OnCut()
        {
        }
        public void OnCopy()
        {
        }
        public void OnPaste()
        {
        }
        public void OnDelete()
        {
        }
        public bool CanCut()
        {
            return false;
        }
        public bool CanCopy()
        {
            return false;
        }
        public bool CanPaste()
        {
            return false;
        }
        public bool CanDelete()
        {
            return false;
        }
        /// <summary>
        /// Hands out the editor-wide clipboard rather than one owned by this panel.
        /// </summary>
        public EditorClipboard Clipboard
        {
            get { return EditorManager.Clipboard; }
        }
        /// <summary>
        /// Returns false for Delete and F1 and true for every other key code, keeping those two
        /// keys out of global shortcut handling while this component is involved.
        /// </summary>
        public bool AllowGlobalShortCut(ShortCutAction shortcut)
        {
            bool isDel = (shortcut.KeyCode == Keys.Delete);
            bool isF1 = (shortcut.KeyCode == Keys.F1);
            
            return (!isDel && !isF1);
        }
        public string GetDataTypeName()
        {
            return "VSE-Node";
        }

        /// <summary>
        /// On a scene change to a non-null scene, a dirty shader triggers a prompt: Yes saves
        /// through the Save button handler and No discards. Either answer then closes the
        /// controller. Cancel returns at once, leaving the shader open and skipping the status
        /// refresh.
        /// </summary>
        private void EditorManager_SceneChanged(object sender, SceneChangedArgs e)
        {
            if (e.newscene != null)
            {
                if (_Controller.Dirty)
                {
                    DialogResult result = EditorManager.ShowMessageBox("Your current shader is unsaved, save now?", "Visual Shader Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                        return;
                    if (result == DialogResult.Yes)
                        ToolButtonSave_Click(null, null);
                }
                _Controller.Close();
            }
            // A null new scene closes nothing; the refresh alone disables scene-dependent buttons
            // because EditorManager.Scene is then null.
            this.UpdateStatus();
        }


        /// <summary>
        /// Maps the controller's worst error to the compile-state icon and to
        /// _CurrentShaderCompiles; message and warning levels both count as compiling. Any other
        /// value asserts in debug builds and is treated as not compiling.
        /// </summary>
        private void Controller_ShaderCompileStateChanged()
        {
            if (_Controller == null)
                return;

            switch (_Controller.WorstError)
            {
                case ShaderErrorType.SHADER_MESSAGE:
                    toolStripButtonShaderCompileState.Image = VisualShaderEditor.Properties.Resources.scroll_ok;
                    _CurrentShaderCompiles = true;
                    break;
                case ShaderErrorType.SHADER_WARNING:
                    toolStripButtonShaderCompileState.Image = VisualShaderEditor.Properties.Resources.scroll_warning;
                    _CurrentShaderCompiles = true;
                    break;
                case ShaderErrorType.SHADER_ERROR:
                    toolStripButtonShaderCompileState.Image = VisualShaderEditor.Properties.Resources.scroll_error;
                    _CurrentShaderCompiles = false;
                    break;
                default:
                    System.Diagnostics.Debug.Assert(false);
                    _CurrentShaderCompiles = false;
                    break;
            }
            // Refreshing here enables or disables picking and live preview as soon as the compile
            // result changes.
            this.UpdateStatus();
        }

        /// <summary>
        /// The shader library manager is activated and the material-selection handler hooked only
        /// while the panel is visible, so hiding the panel stops shaders being applied to selected
        /// materials.
        /// </summary>
        private void GraphEditor_VisibleChanged(object sender, EventArgs e)
        {
            ShaderLibManager.SetActivate(this.Visible);
            HookOnSelectedMaterialsChanged(this.Visible);
        }

        private void EditorManager_OnSelectedMaterialsChanged(object sender, EventArgs e)
        {
            // Each selection change applies the current shader to the newly selected materials
            // without a custom texture, then refreshes the property grid so it shows the updated
            // material data.
            _Controller.ApplyShaderToSelectedMaterials(ShaderEditorController.TextureUsage.DO_NOT_USE_CUSTOM_TEXTURE);
            EditorPlugin.Instance.ShaderProperties.PropertyGrid.Refresh();
        }

        private void HookOnSelectedMaterialsChanged(bool Hook)
        {
            // Repeated calls with the same value are ignored, which keeps show/hide cycles from
            // stacking duplicate subscriptions.
            if (Hook == _SelectedMaterialChangedHooked)
                return;

            if (Hook)
                EditorManager.OnSelectedMaterialsChanged += new EventHandler(this.EditorManager_OnSelectedMaterialsChanged);
            else
                EditorManager.OnSelectedMaterialsChanged -= new EventHandler(this.EditorManager_OnSelectedMaterialsChanged);

            _SelectedMaterialChangedHooked = Hook;
        }

        /// <summary>
        /// A dirty-flag change only matters to the Save button and tab text, both of which
        /// UpdateStatus recomputes.
        /// </summary>
        private void Controller_DirtyFlagChanged(bool DirtyFlag)
        {
            this.UpdateStatus();
        }

        public NodeViewControl ViewControl
        {
            get { return this.MainNodeView; }
        }

        public TreeView ShaderNodes
        {
            get { return this.treeViewShaderNodes; }
        }

        public ImageList ImageList
        {
            get { return this.nodeIconList; }
        }

        /// <summary>
        /// Holds the filter key last applied through ApplyFilterToTree, one of the FILTER constants
        /// once any filter has been applied.
        /// </summary>
        public string SelectedFilter
        {
            get { return _SelectedFilter; }
        }

        /// <summary>
        /// Recomputes every toolbar state from two facts: a scene is loaded, and a controller with
        /// a shader resource exists. The &amp;&amp; chains guarantee _Controller is only
        /// dereferenced when has_shader is true.
        /// </summary>
        private void UpdateStatus()
        {
            bool has_scene = EditorManager.Scene != null;
            bool has_shader = has_scene && _Controller != null && _Controller.ShaderResource != null;

            this.toolStripButtonNew.Enabled = has_scene;
            this.toolStripButtonOpen.Enabled = has_scene;
            this.toolStripButtonSave.Enabled = has_shader && _Controller.Dirty;
            this.toolStripButtonSaveAs.Enabled = has_shader;
            this.treeViewShaderNodes.Enabled = has_shader;
            this.toolStripShaderNodes.Enabled = has_shader;
            this.toolStripButtonPickMaterial.Enabled = has_shader && _CurrentShaderCompiles;
            this.toolStripButtonToggleHighlighting.Checked = ShaderEditorPlugin.Dialogs.SurfaceShaderAssignmentDlg.HighlightSelectedSurfaces;
            this.toolStripButtonLivePreview.Enabled = has_shader && _CurrentShaderCompiles;
            this.toolStripButtonLivePreview.Checked = has_shader && _Controller.PreviewTimerEnabled;
            this.toolStripButtonShaderCompileState.Enabled = has_shader;
            this.toolStripButtonSaveAndReload.Enabled = has_shader;
            this.toolStripButtonRename.Enabled = has_shader;
            this.toolStripButtonRecompile.Enabled = has_shader;
            this.toolStripButtonAutomaticRecompile.Enabled = has_shader;
            // Guarded separately because this line is evaluated even without a shader, and
            // _Controller may still be null.
            this.toolStripButtonAutomaticRecompile.Checked = _Controller != null ? _Controller.AutomaticRecompileEnabled : false;
            this.toolStripButtonToggleHighlighting.Enabled = has_scene;
            this._toolStripButtonHelp.Enabled = has_scene;

            // Zoom buttons also depend on the node view's own limits, e.g. zoom-in disabled once
            // CanZoomIn is false.
            this.toolStripButtonZoomInButton.Enabled = has_shader && (this.MainNodeView.CanZoomIn);
            this.toolStripButtonZoomOutButton.Enabled = has_shader && (this.MainNodeView.CanZoomOut);
            this.toolStripZoomStdButton.Enabled = has_shader && (this.MainNodeView.ZoomLevelStd);

            // With a shader loaded the tab shows its name and save path, e.g. "Visual Shader
            // Editor - MyShader (path)".
            this.TabText = has_shader ?
                "Visual Shader Editor - " + _Controller.ShaderEffect.Name + " (" + _Controller.GetShaderSavePath() + ")" :
                "Visual Shader Editor";

            // Every status refresh re-derives the node filter from the shader name, so a name
            // ending in a known filter keyword switches the tree automatically.
            if (has_shader)
                filterByFileName(_Controller.ShaderEffect.Name);
        }

        /// <summary>
        /// New shader flow: offer to save a dirty shader, ask whether to reuse or create a library,
        /// obtain the library, then run ShaderCreation. The controller's library changes only after
        /// that dialog returns OK. Cancelling the first choice dialog does nothing further.
        /// </summary>
        private void ToolButtonNew_Click(object sender, EventArgs e)
        {
            if (this._Controller.Dirty)
            {
                DialogResult result = EditorManager.ShowMessageBox("Your current shader is unsaved, save now?", "Visual Shader Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return;
                if (result == DialogResult.Yes)
                    ToolButtonSave_Click(null, null);
            }

            CSharpFramework.Dialogs.BinaryChoiceDlg choicedlg = new CSharpFramework.Dialogs.BinaryChoiceDlg();
            choicedlg.Caption = "Create new shader library or use existing?";
            choicedlg.Description = "Do you want to add the new shader to an existing shader library or a do you want to create a new one?";
            choicedlg.Choice1Text = "Use existing shader library";
            choicedlg.Choice2Text = "Create new shader library";
            choicedlg.Choice1Selected = true;

            choicedlg.ShowDialog();

            ShaderEffectLib library = null;
            if (choicedlg.DialogResult == DialogResult.OK)
            {
                string selectedLibraryDirectory = "";
                if (choicedlg.Choice1Selected)
                {
                    // open an existing library and use it as the source of the new shader
                    CSharpFramework.Dialogs.OpenFileDlg dialog = new CSharpFramework.Dialogs.OpenFileDlg();
                    dialog.Caption = "Opening a Shader Library";
                    dialog.Description = "Please select the shader library you want to open and press OK to continue";
                    dialog.Filter      = new string[] { ".ShaderLib" };
                    dialog.InitialDirectory = EditorManager.Project.ProjectDir;
                    dialog.Text = "Open Shader Library";

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The library is loaded by project-relative name, but FullPath keeps the
                        // absolute path so Save As and Rename can later resolve it without the
                        // project directory.
                        string newLibFile = EditorManager.Project.MakeRelative(dialog.FileName);
                        library = ShaderLibManager.LoadShaderLibrary(newLibFile, true);
                        if (library != null)
                            library.FullPath = dialog.FileName;

                        // A failed load only shows the error; library stays null, so the code
                        // below skips shader creation and just refreshes the status.
                        if (library == null)
                        {
                            EditorManager.ShowMessageBox("The selected shader library could not be loaded!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        selectedLibraryDirectory = Path.GetDirectoryName(dialog.FileName);
                    }
                }
                else if (choicedlg.Choice2Selected)
                {
                    // create a new library
                    CSharpFramework.Dialogs.CreateFileDlg diag = new CSharpFramework.Dialogs.CreateFileDlg();

                    diag.Caption = "Creating a new Shader Library";
                    diag.Description = "Enter the name of the new shader library and select the directory to create it in. Then press OK to continue.";
                    diag.Filter      = new string[] { ".ShaderLib" };
                    diag.InitialDirectory = EditorManager.Project.ProjectDir;
                    diag.Text        = "Create Shader Library";
                    diag.Ext         = ".ShaderLib";
                    // Proposes a file name in the project directory that no existing file uses,
                    // built from the "Library" base and the ShaderLib extension.
                    diag.FileName    = FileHelper.CreateUniqueFilename(EditorManager.Project.ProjectDir, "Library", "ShaderLib", 2);

                    if (diag.ShowDialog() == DialogResult.OK)
                    {
                        string relativeFile = EditorManager.Project.MakeRelative(diag.FileName);
                        // A new library object is built in memory from the chosen name; this
                        // method does not write it to disk.
                        library = new ShaderEffectLib(relativeFile);
                        library.FullPath = diag.FileName;
                        selectedLibraryDirectory = Path.GetDirectoryName(diag.FileName);
                    }
                }

                if (library != null)
                {
                    ShaderCreation dialog = new ShaderCreation(library);
                    // The creation dialog checks for name clashes in the library's own directory,
                    // not the project root.
                    dialog.OverwriteCheckDirectory = selectedLibraryDirectory;
                    dialog.AbsTemplateDir = _Controller.GetDataDirectory() + "Templates" + System.IO.Path.DirectorySeparatorChar;

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        _Controller.ShaderLibrary = library;
                        // A chosen template seeds the new graph; without one, NewFile falls back
                        // to the empty template.
                        if (dialog.SelectedTemplate != null)
                            NewFromTemplate(dialog.SelectedTemplate, dialog.ShaderName);
                        else
                            NewFile(dialog.ShaderName);
                    }
                    else
                    {
                        this.UpdateStatus();
                    }
                }
                else
                {
                    this.UpdateStatus();
                }
            }
        }

        /// <summary>
        /// Creates a shader from the empty.vsx file in the data directory's Templates folder.
        /// </summary>
        public void NewFile(string newShaderName)
        {
            NewFromTemplate(_Controller.GetDataDirectory() + "Templates" + System.IO.Path.DirectorySeparatorChar + "empty.vsx", newShaderName);
        }

        /// <summary>
        /// Loading an existing file reuses the template path with no new name.
        /// </summary>
        public void LoadFromFile(string shaderToLoad)
        {
            NewFromTemplate(shaderToLoad, null);
        }

        /// <summary>
        /// Hides the node view and resets it to standard zoom while the controller rebuilds the
        /// graph, then restores the earlier zoom level and shows the view again whether or not
        /// loading succeeded.
        /// </summary>
        public void NewFromTemplate(string templateName, string newShaderName)
        {
            this.MainNodeView.Visible = false;

            int oldZoomLevel = MainNodeView.ZoomLevel;
            MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);

            try
            {
                _Controller.NewFromTemplate(templateName, newShaderName);
            }
            catch (System.Exception e)
            {
                EditorManager.ShowMessageBox("Couldn't load the shader!\n\nReason: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // On failure the controller's library, effect and resource are cleared, so
                // has_shader turns false and UpdateStatus disables every shader-dependent control
                // instead of leaving a half-loaded graph active.
                _Controller.ShaderLibrary = null;
                _Controller.ShaderEffect = null;
                _Controller.ShaderResource = null;
            }

            MainNodeView.ZoomToLevel(oldZoomLevel);
            this.MainNodeView.Visible = true;

            this.UpdateStatus();
        }

        /// <summary>
        /// Same unsaved-changes prompt as New; only .vsx files are offered, starting in the project
        /// directory.
        /// </summary>
        private void ToolButtonOpen_Click(object sender, EventArgs e)
        {
            if (this._Controller.Dirty)
            {
                DialogResult result = EditorManager.ShowMessageBox("Your current shader is unsaved, save now?", "Visual Shader Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return;
                if (result == DialogResult.Yes)
                    ToolButtonSave_Click(null, null);
            }

            CSharpFramework.Dialogs.OpenFileDlg dialog = new CSharpFramework.Dialogs.OpenFileDlg();

            dialog.Caption = "Open a shader";
            dialog.Description = "Enter the name of the Visual Shader to load or select it. Then press OK to continue.";
            dialog.Filter = new string[] { ".vsx" };
            dialog.InitialDirectory = EditorManager.Project.ProjectDir;
            dialog.Text = "Open a shader";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                LoadFromFile(dialog.FileName);
            }
            else
            {
                this.UpdateStatus();
            }
        }

        /// <summary>
        /// Saves with the same hide-and-reset-zoom wrapper used for loading; errors become a
        /// message box. This handler does not refresh the status itself; the Save button updates
        /// through Controller_DirtyFlagChanged when the controller raises that event.
        /// </summary>
        private void ToolButtonSave_Click(object sender, EventArgs e)
        {
            this.MainNodeView.Visible = false;

            int oldZoomLevel = MainNodeView.ZoomLevel;
            MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);
            try
            {
                _Controller.Save(false);
            }
            catch (System.Exception exc)
            {
                EditorManager.ShowMessageBox("A problem occurred: " + exc.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainNodeView.ZoomToLevel(oldZoomLevel);

            this.MainNodeView.Visible = true;
        }

        private void ToolButtonPickMaterial_Click(object sender, EventArgs e)
        {
            // Particle shaders are recognised by the vertex shader name containing "particle" in
            // any letter case, and picking is refused for them.
            if (_Controller.VSEShaderProperties.VertexShader.ToLowerInvariant().Contains("particle"))
            {
                string message = "Preview picking for particle shaders is not supported. This feature only works for forward and deferred shaders.";
                EditorManager.ShowMessageBox(message, "Shader Preview", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Surface highlighting is switched on only if the assignment dialog exists and has
                // its highlight option set.
                if (SurfaceShaderAssignmentDlg.Me != null && SurfaceShaderAssignmentDlg.Me.GetHighlightSelected())
                    ShaderLibManager.SetHighlightSelectedSurfaces(true);

                // assign the pick handling function
                if (SurfaceShaderAssignmentDlg.Me != null)
                {
                    // Installs a pick handler on the active view so the next pick in the scene
                    // assigns the shader through the assignment dialog; without a dialog instance
                    // the click has no effect.
                    EditorManager.ActiveView.PickHandler = new SurfaceShaderAssignmentDlg.AssignShaderPickHandler(SurfaceShaderAssignmentDlg.Me, false);
                }
            }
        }

        private void ToolButtonToggleHighlighting_Click(object sender, EventArgs e)
        {
            // The button uses CheckOnClick, so Checked already holds the new state when Click
            // fires; the static flag is written from it.
            SurfaceShaderAssignmentDlg.HighlightSelectedSurfaces = this.toolStripButtonToggleHighlighting.Checked;
        }

        private void SurfaceShaderAssignmentDlg_HighlightSelectedSurfacesChanged(object sender, EventArgs e)
        {
            // Keeps the button in step when the flag is changed elsewhere, including the echo of
            // this panel's own toggle.
            this.toolStripButtonToggleHighlighting.Checked = SurfaceShaderAssignmentDlg.HighlightSelectedSurfaces;
        }

        /// <summary>
        /// The relevant controller which takes care of the shader handling activities.
        /// </summary>
        public ShaderEditorController Controller
        {
            get
            {
                return _Controller;
            }
            set
            {
                if (_Controller != null)
                {
                    _Controller.DirtyFlagChanged -= new DirtyFlagChanged(this.Controller_DirtyFlagChanged);
                    _Controller.ShaderCompileStateChanged -= new ShaderCompileStateChanged(this.Controller_ShaderCompileStateChanged);
                }

                _Controller = value;

                if (value != null)
                {
                    _Controller.DirtyFlagChanged += new DirtyFlagChanged(this.Controller_DirtyFlagChanged);
                    _Controller.ShaderCompileStateChanged += new ShaderCompileStateChanged(this.Controller_ShaderCompileStateChanged);
                }
            }
        }

        private void ToolButtonLivePreview_Click(object sender, EventArgs e)
        {
            if (_Controller == null)
                return;

            // Flips the preview timer, then refreshes so the button's checked state mirrors
            // PreviewTimerEnabled.
            _Controller.PreviewTimerControl(!_Controller.PreviewTimerEnabled);
            this.UpdateStatus();
        }

        /// <summary>
        /// Builds a summary of generation errors: an entry identical to the one just before it is
        /// skipped, keys are cut to 64 characters and values to 256. The counter is tested before
        /// it increments, so entries 1 to 4 pass and the fifth distinct entry is added followed by
        /// "... (and more)".
        /// </summary>
        private void ToolButtonShaderCompileState_Click(object sender, EventArgs e)
        {
            if (_Controller == null)
                return;

            string msg = "";
            int cnt = 0;

            string lastKey = "";
            string lastValue = "";
            foreach (KeyValuePair<ShaderErrorType, string> errorMsg in _Controller.ShaderGenerationErrors)
            {
                string thisKey = errorMsg.Key.ToString();
                string thisValue = errorMsg.Value;
                if ((thisKey == lastKey) && (thisValue == lastValue))
                    continue;  // don't display the same message 2x

                msg += truncateString(thisKey, 64) + ":\n";
                msg += truncateString(thisValue, 256) + "\n\n";
                if (cnt++ > 3)
                {
                    msg += "... (and more)";
                    break;
                }

                lastKey = thisKey;
                lastValue = thisValue;
            }

            // No collected entries means an information box; otherwise a Yes/No box offers the
            // full log.
            if (msg.Length == 0)
            {
                msg = "Everything is fine!";
                EditorManager.ShowMessageBox(msg, "Shader compile state", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                msg += "\nShow Shader Log..?";
                if (EditorManager.ShowMessageBox(msg, "Shader compile state", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    ShaderDisassembleInfo disinfo = new ShaderDisassembleInfo();
                    // The log is cleared first so validation output from this run is not mixed
                    // with older entries, then the resource is revalidated for its target
                    // platforms and the log panel is shown.
                    EditorPlugin.Instance.ShaderLog.Log.Clear();
                    bool success = ShaderLibManager.ValidateShaderResource(this.Controller.ShaderLibrary, Controller.ShaderResource,
                                                                     EditorPlugin.Instance.ShaderLog.Log, disinfo, ShaderLibraryPanel.OverrideFlags, Controller.ShaderResource.TargetPlatforms, false);

                    EditorPlugin.Instance.ShaderLog.ShowDockable();
                }
            }
        }

        /// <summary>
        /// Shortens a string to exactly maxLen characters including a trailing "...". Example:
        /// maxLen 64 and a 70-character message give the first 61 characters plus "...", 64 in
        /// total. Limits of 3 or less leave the text untouched.
        /// </summary>
        private string truncateString(string msg, int maxLen)
        {
            if ((maxLen > 3) && (msg.Length > maxLen))
                return msg.Substring(0, maxLen - 3) + "...";
            else
                return msg;
        }

        /// <summary>
        /// Same hide-and-reset-zoom wrapper as Save, but ends with a status refresh.
        /// </summary>
        private void ToolButtonSaveAndReload_Click(object sender, EventArgs e)
        {
            this.MainNodeView.Visible = false;

            int oldZoomLevel = MainNodeView.ZoomLevel;
            MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);

            try
            {
                _Controller.SaveAndReload();
            }
            catch (System.Exception exc)
            {
                EditorManager.ShowMessageBox("A problem occurred: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainNodeView.ZoomToLevel(oldZoomLevel);

            this.MainNodeView.Visible = true;
            this.UpdateStatus();
        }

        private void ToolButtonSaveAs_Click(object sender, EventArgs e)
        {
            ShaderSaveAsDlg dialog = new ShaderSaveAsDlg();
            // Name clashes are checked in the folder of the current shader's save path.
            dialog.OverwriteCheckDirectory = System.IO.Path.GetDirectoryName(_Controller.GetShaderSavePath());


            CSharpFramework.Dialogs.OpenFileDlg fileSelectDialog = new CSharpFramework.Dialogs.OpenFileDlg();
            fileSelectDialog.Caption = "Select another Shader Library";
            fileSelectDialog.Description = "Please select the shader library where you would like to add your shader";
            fileSelectDialog.Filter = new string[] {".ShaderLib"};
            fileSelectDialog.InitialDirectory = EditorManager.Project.ProjectDir;
            fileSelectDialog.Text = "Select Shader Library";
            // The file dialog is handed to the Save As dialog, which may use it to pick another
            // library; its FileName becomes the target library passed to SaveAs below.
            dialog.ShaderLibSelesctionDialog = fileSelectDialog;
            if (_Controller.ShaderLibrary != null)
            {
                // Every effect already in the current library, including the open shader itself,
                // is a forbidden name, so the new name must be unused in that library.
                foreach (var s in _Controller.ShaderLibrary.Effects)
                    dialog.ForbiddenShaderNames.Add(s.Name);

                // Without a stored absolute path, the library's Filename is combined with the
                // project directory, matching how libraries are loaded by relative name.
                if ((_Controller.ShaderLibrary.FullPath == null) || (_Controller.ShaderLibrary.FullPath == ""))
                    dialog.CurrentShaderLibAbsPath = System.IO.Path.Combine(EditorManager.Project.ProjectDir, _Controller.ShaderLibrary.Filename);
                else
                    dialog.CurrentShaderLibAbsPath = _Controller.ShaderLibrary.FullPath;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.MainNodeView.Visible = false;

                int oldZoomLevel = MainNodeView.ZoomLevel;
                MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);
                try
                {
                    _Controller.SaveAs(dialog.ShaderName, dialog.ShaderLibSelesctionDialog.FileName);
                }
                catch (System.Exception exc)
                {
                    EditorManager.ShowMessageBox("A problem occurred: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                MainNodeView.ZoomToLevel(oldZoomLevel);

                this.MainNodeView.Visible = true;
            }
            this.UpdateStatus();
        }

        /// <summary>
        /// Rename reuses the Save As dialog in rename mode, with the same forbidden-name and
        /// library-path setup but no library selection.
        /// </summary>
        private void ToolButtonRename_Click(object sender, EventArgs e)
        {
            ShaderSaveAsDlg renameDlg = new ShaderSaveAsDlg();
            renameDlg.IsRenameDialog = true;
            renameDlg.OverwriteCheckDirectory = System.IO.Path.GetDirectoryName(_Controller.GetShaderSavePath());

            if (_Controller.ShaderLibrary != null)
            {
                foreach (var s in _Controller.ShaderLibrary.Effects)
                    renameDlg.ForbiddenShaderNames.Add(s.Name);

                if ((_Controller.ShaderLibrary.FullPath == null) || (_Controller.ShaderLibrary.FullPath == ""))
                    renameDlg.CurrentShaderLibAbsPath = System.IO.Path.Combine(EditorManager.Project.ProjectDir, _Controller.ShaderLibrary.Filename);
                else
                    renameDlg.CurrentShaderLibAbsPath = _Controller.ShaderLibrary.FullPath;
            }

            if (renameDlg.ShowDialog() == DialogResult.OK)
            {
                this.MainNodeView.Visible = false;

                int oldZoomLevel = MainNodeView.ZoomLevel;
                MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);
                try
                {
                    _Controller.Rename(renameDlg.ShaderName);
                }
                catch (System.Exception exc)
                {
                    EditorManager.ShowMessageBox("A problem occurred: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                MainNodeView.ZoomToLevel(oldZoomLevel);

                this.MainNodeView.Visible = true;
            }
            this.UpdateStatus();
        }

        private void ToolButtonRecompile_Click(object sender, EventArgs e)
        {
            // Regeneration reports back through ShaderCompileStateChanged, which updates the
            // compile icon and status.
            _Controller.ForceShaderRegeneration();
        }

        private void toolStripButtonAutomaticRecompile_Click(object sender, EventArgs e)
        {
            // Toggled on the controller, then UpdateStatus sets the button's checked state from
            // it.
            _Controller.AutomaticRecompileEnabled = !_Controller.AutomaticRecompileEnabled;
            UpdateStatus();
        }

        private void toolStripButtonHelp_Click(object sender, System.EventArgs e)
        {
            // A null argument asks the controller for help with no node passed in.
            this._Controller.HelpRequest(null);
        }

        /// <summary>
        /// Each zoom step re-evaluates all three zoom buttons, because reaching a limit or standard
        /// zoom changes which of them are usable.
        /// </summary>
        private void toolStripZoomOutButton_Click(object sender, EventArgs e)
        {
            MainNodeView.Zoom(NodeViewControl.ZoomMode.small);

            this.toolStripButtonZoomInButton.Enabled = (this.MainNodeView.CanZoomIn);
            this.toolStripButtonZoomOutButton.Enabled = (this.MainNodeView.CanZoomOut);
            this.toolStripZoomStdButton.Enabled = (this.MainNodeView.ZoomLevelStd);
        }

        private void toolStripZoomInButton_Click(object sender, EventArgs e)
        {
            MainNodeView.Zoom(NodeViewControl.ZoomMode.big);

            this.toolStripButtonZoomInButton.Enabled = (this.MainNodeView.CanZoomIn);
            this.toolStripButtonZoomOutButton.Enabled = (this.MainNodeView.CanZoomOut);
            this.toolStripZoomStdButton.Enabled = (this.MainNodeView.ZoomLevelStd);
        }

        private void toolStripZoomStdButton_Click(object sender, EventArgs e)
        {
            MainNodeView.Zoom(NodeViewControl.ZoomMode.reset);

            this.toolStripButtonZoomInButton.Enabled = (this.MainNodeView.CanZoomIn);
            this.toolStripButtonZoomOutButton.Enabled = (this.MainNodeView.CanZoomOut);
            this.toolStripZoomStdButton.Enabled = (this.MainNodeView.ZoomLevelStd);
        }

        /// <summary>
        /// Filters the tree view by a given name (keywords are separated by '.')
        /// </summary>
        /// <param name="fileName">Name to filter</param>
        private void filterByFileName(string fileName)
        {
            fileName = FileHelper.RemoveExtension(fileName, "vsx");
            string[] splitted = fileName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitted.Length > 1)
            {
                string lastText = splitted[splitted.Length - 1];
                string reducedString = StringHelper.StartWithCapitalLetter(lastText);
                // Goes through the plugin's GraphEditor instance rather than this object.
                EditorPlugin.Instance.GraphEditor.ApplyFilterToTree(reducedString);
            }
        }

        public void ApplyFilterToTree(string filterString)
        {
            // Reapplying the current filter or an unknown key returns at once, leaving the tree as
            // it is.
            if (_SelectedFilter == filterString || !_AvailableTreeNodes.ContainsKey(filterString))
                return;

            foreach (ToolStripMenuItem curMenuItem in toolStripDropDownFilterSelection.DropDownItems)
            {
                // Menu items are matched by their Tag string; with the deferred item removed from
                // the menu, applying that filter clears all checks and leaves the button text
                // unchanged.
                curMenuItem.Checked = ((string)curMenuItem.Tag == filterString);
                if (curMenuItem.Checked)
                    toolStripDropDownFilterSelection.Text = curMenuItem.Text;
            }

            treeViewShaderNodes.BeginUpdate();
            // Clearing detaches the stored TreeNode objects from their old parents, which lets
            // them be re-added under new group nodes below.
            treeViewShaderNodes.Nodes.Clear();

            foreach (TreeNode curNode in _AvailableTreeNodes[filterString])
            {
                ShaderCommand shaderCommand = curNode.Tag as ShaderCommand;
                Debug.Assert(shaderCommand != null);
                // Commands are grouped by their Group string; an empty group goes under
                // "Miscellaneous", which gets no image key and so shows the tree's default image.
                string subTreeName = shaderCommand.Group.Length > 0 ? shaderCommand.Group : "Miscellaneous";
                if (!treeViewShaderNodes.Nodes.ContainsKey(subTreeName))
                {
                    TreeNode subNode = treeViewShaderNodes.Nodes.Add(subTreeName, subTreeName);
                    if (shaderCommand.Group.Length > 0)
                    {
                        // Group names double as image-list keys, so a group such as "Math" uses
                        // the icon registered under that key.
                        subNode.ImageKey = subTreeName;
                        subNode.SelectedImageKey = subTreeName;
                    }
                }
                treeViewShaderNodes.Nodes[subTreeName].Nodes.Add(curNode);
            }

            // Sorting after all nodes are added orders both groups and their children by text,
            // independent of registration order.
            treeViewShaderNodes.Sort();
            treeViewShaderNodes.ExpandAll();

            _SelectedFilter = filterString;
            treeViewShaderNodes.EndUpdate();
        }

        /// <summary>
        /// Builds one tree node per command and filter: text from Type, tooltip from Description,
        /// and the command stored in Tag, which ApplyFilterToTree reads back. A non-empty
        /// OutputInfo becomes the icon key and a tooltip prefix, e.g. "PerPixel: description".
        /// </summary>
        private void addShaderCommand(string subTree, ShaderCommand shaderCommand)
        {
            Debug.Assert(shaderCommand != null);
            TreeNode node = new TreeNode(shaderCommand.Type);
            node.ToolTipText = shaderCommand.Description;
            node.Tag = shaderCommand;
            string outputInfo = shaderCommand.GetAttribute("OutputInfo");
            if (outputInfo.Length > 0)
            {
                node.ImageKey = outputInfo;
                node.SelectedImageKey = outputInfo;
                node.ToolTipText = outputInfo + ": " + node.ToolTipText;
            }
            _AvailableTreeNodes[subTree].Add(node);
        }

        /// <summary>
        /// Files a command under every filter whose key appears in its UsageHint; the match is an
        /// ordinal substring test, so "Forward Particle" lands in the forward and particle lists.
        /// An empty hint puts the command in all three lists.
        /// </summary>
        public void AddShaderCommand(ShaderCommand shaderCommand)
        {
            string usageHint = shaderCommand.GetAttribute("UsageHint");
            bool containsForwardRenderer = usageHint.Contains(FILTER_FORWARD_RENDERER);
            bool containsDeferredRenderer = usageHint.Contains(FILTER_DEFERRED_RENDERER);
            bool containsParticleEffect = usageHint.Contains(FILTER_PARTICLE_EFFECTS);

            bool defaultCase = usageHint.Length < 1;

            if (defaultCase || containsForwardRenderer)
            {
                addShaderCommand(FILTER_FORWARD_RENDERER, shaderCommand);
            }

            if (defaultCase || containsDeferredRenderer)
            {
                addShaderCommand(FILTER_DEFERRED_RENDERER, shaderCommand);
            }

            if (defaultCase || containsParticleEffect)
            {
                addShaderCommand(FILTER_PARTICLE_EFFECTS, shaderCommand);
            }
        }

        /// <summary>
        /// Each filter menu item carries its filter key in Tag, so one handler serves all of them.
        /// </summary>
        private void toolStripMenuFilterItem_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            Debug.Assert(menuItem != null);
            Debug.Assert(menuItem.Tag != null);
            ApplyFilterToTree((string)menuItem.Tag);
        }

        private void toolStripButtonExpandAll_Click(object sender, System.EventArgs e)
        {
            treeViewShaderNodes.ExpandAll();
        }

        private void toolStripButtonCollapseAll_Click(object sender, System.EventArgs e)
        {
            treeViewShaderNodes.CollapseAll();
        }

        /// <summary>
        /// A positive wheel delta zooms in one step; zero or negative zooms out, e.g. 120 zooms in
        /// and -120 zooms out. The zoom buttons are then re-evaluated as in the toolbar handlers.
        /// </summary>
        private void OnMouseScroll(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
                this.MainNodeView.Zoom(NodeViewControl.ZoomMode.big);
            else
                this.MainNodeView.Zoom(NodeViewControl.ZoomMode.small);

            this.toolStripButtonZoomInButton.Enabled = (this.MainNodeView.CanZoomIn);
            this.toolStripButtonZoomOutButton.Enabled = (this.MainNodeView.CanZoomOut);
            this.toolStripZoomStdButton.Enabled = (this.MainNodeView.ZoomLevelStd);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphEditor));
            this.Splitter = new System.Windows.Forms.SplitContainer();
            this.bufferPanel = new System.Windows.Forms.Panel();
            this.MainNodeView = new NodeSystem.View.NodeViewControl();
            this.treeViewShaderNodes = new System.Windows.Forms.TreeView();
            this.nodeIconList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripShaderNodes = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownFilterSelection = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripForwardItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDeferredItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripParticleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAndReload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRecompile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAutomaticRecompile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPickMaterial = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonToggleHighlighting = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLivePreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShaderCompileState = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomInButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomStdButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.Splitter)).BeginInit();
            this.Splitter.Panel1.SuspendLayout();
            this.Splitter.Panel2.SuspendLayout();
            this.Splitter.SuspendLayout();
            this.bufferPanel.SuspendLayout();
            this.toolStripShaderNodes.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Splitter
            // 
            this.Splitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Splitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.Splitter.Location = new System.Drawing.Point(0, 28);
            this.Splitter.Name = "Splitter";
            // 
            // Splitter.Panel1
            // 
            this.Splitter.Panel1.Controls.Add(this.bufferPanel);
            // 
            // Splitter.Panel2
            // 
            this.Splitter.Panel2.Controls.Add(this.treeViewShaderNodes);
            this.Splitter.Panel2.Controls.Add(this.toolStripShaderNodes);
            this.Splitter.Size = new System.Drawing.Size(773, 482);
            this.Splitter.SplitterDistance = 583;
            this.Splitter.TabIndex = 0;
            // 
            // bufferPanel
            // 
            this.bufferPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bufferPanel.BackgroundImage")));
            this.bufferPanel.Controls.Add(this.MainNodeView);
            this.bufferPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bufferPanel.Location = new System.Drawing.Point(0, 0);
            this.bufferPanel.Name = "bufferPanel";
            this.bufferPanel.Size = new System.Drawing.Size(583, 482);
            this.bufferPanel.TabIndex = 0;
            // 
            // MainNodeView
            // 
            this.MainNodeView.AllowDrop = true;
            this.MainNodeView.AutoScroll = true;
            this.MainNodeView.AutoScrollMargin = new System.Drawing.Size(100, 100);
            this.MainNodeView.AutoScrollMinSize = new System.Drawing.Size(3000, 2000);
            this.MainNodeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MainNodeView.BackgroundImage")));
            this.MainNodeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MainNodeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainNodeView.Location = new System.Drawing.Point(0, 0);
            this.MainNodeView.Name = "MainNodeView";
            this.MainNodeView.Size = new System.Drawing.Size(583, 482);
            this.MainNodeView.TabIndex = 0;
            this.MainNodeView.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnMouseScroll);
            // 
            // treeViewShaderNodes
            // 
            this.treeViewShaderNodes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewShaderNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewShaderNodes.FullRowSelect = true;
            this.treeViewShaderNodes.ImageIndex = 0;
            this.treeViewShaderNodes.ImageList = this.nodeIconList;
            this.treeViewShaderNodes.Indent = 15;
            this.treeViewShaderNodes.LineColor = System.Drawing.Color.Gray;
            this.treeViewShaderNodes.Location = new System.Drawing.Point(0, 25);
            this.treeViewShaderNodes.Name = "treeViewShaderNodes";
            this.treeViewShaderNodes.SelectedImageIndex = 0;
            this.treeViewShaderNodes.ShowNodeToolTips = true;
            this.treeViewShaderNodes.Size = new System.Drawing.Size(186, 457);
            this.treeViewShaderNodes.TabIndex = 3;
            // 
            // nodeIconList
            // 
            this.nodeIconList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nodeIconList.ImageStream")));
            this.nodeIconList.TransparentColor = System.Drawing.Color.Transparent;
            this.nodeIconList.Images.SetKeyName(0, "Empty");
            this.nodeIconList.Images.SetKeyName(1, "PerPixel");
            this.nodeIconList.Images.SetKeyName(2, "PerVertex");
            this.nodeIconList.Images.SetKeyName(3, "Global");
            this.nodeIconList.Images.SetKeyName(4, "Constant");
            this.nodeIconList.Images.SetKeyName(5, "Effect");
            this.nodeIconList.Images.SetKeyName(6, "Input");
            this.nodeIconList.Images.SetKeyName(7, "Lighting");
            this.nodeIconList.Images.SetKeyName(8, "Math (Util)");
            this.nodeIconList.Images.SetKeyName(9, "Math");
            this.nodeIconList.Images.SetKeyName(10, "Output");
            this.nodeIconList.Images.SetKeyName(11, "Parameter");
            this.nodeIconList.Images.SetKeyName(12, "Projector");
            this.nodeIconList.Images.SetKeyName(13, "Scene Buffers (unsupported on MobileForwardRenderer)");
            this.nodeIconList.Images.SetKeyName(14, "Logic");
            this.nodeIconList.Images.SetKeyName(15, "Texture");
            this.nodeIconList.Images.SetKeyName(16, "Texture (Material)");
            // 
            // toolStripShaderNodes
            // 
            this.toolStripShaderNodes.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripShaderNodes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownFilterSelection,
            this.toolStripButtonExpandAll,
            this.toolStripButtonCollapseAll});
            this.toolStripShaderNodes.Location = new System.Drawing.Point(0, 0);
            this.toolStripShaderNodes.Name = "toolStripShaderNodes";
            this.toolStripShaderNodes.Size = new System.Drawing.Size(186, 25);
            this.toolStripShaderNodes.TabIndex = 3;
            // 
            // toolStripDropDownFilterSelection
            // 
            this.toolStripDropDownFilterSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripForwardItem,
            this.toolStripDeferredItem,
            this.toolStripParticleItem});
            this.toolStripDropDownFilterSelection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownFilterSelection.Image")));
            this.toolStripDropDownFilterSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownFilterSelection.Name = "toolStripDropDownFilterSelection";
            this.toolStripDropDownFilterSelection.Size = new System.Drawing.Size(129, 22);
            this.toolStripDropDownFilterSelection.Text = "Forward Renderer";
            this.toolStripDropDownFilterSelection.ToolTipText = "Filter the node tree according to the intended use of the shader";
            // 
            // toolStripForwardItem
            // 
            this.toolStripForwardItem.Checked = true;
            this.toolStripForwardItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripForwardItem.Name = "toolStripForwardItem";
            this.toolStripForwardItem.Size = new System.Drawing.Size(169, 22);
            this.toolStripForwardItem.Tag = FILTER_FORWARD_RENDERER;
            this.toolStripForwardItem.Text = "Forward Renderer";
            this.toolStripForwardItem.Click += new System.EventHandler(this.toolStripMenuFilterItem_Click);
            // 
            // toolStripDeferredItem
            // 
            this.toolStripDeferredItem.Name = "toolStripDeferredItem";
            this.toolStripDeferredItem.Size = new System.Drawing.Size(169, 22);
            this.toolStripDeferredItem.Tag = FILTER_DEFERRED_RENDERER;
            this.toolStripDeferredItem.Text = "Deferred Renderer";
            this.toolStripDeferredItem.Click += new System.EventHandler(this.toolStripMenuFilterItem_Click);
            // 
            // toolStripParticleItem
            // 
            this.toolStripParticleItem.Name = "toolStripParticleItem";
            this.toolStripParticleItem.Size = new System.Drawing.Size(169, 22);
            this.toolStripParticleItem.Tag = FILTER_PARTICLE_EFFECTS;
            this.toolStripParticleItem.Text = "Particle Effect";
            this.toolStripParticleItem.Click += new System.EventHandler(this.toolStripMenuFilterItem_Click);
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExpandAll.Image = global::VisualShaderEditor.Properties.Resources.expand_all;
            this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonExpandAll.Text = "Expand All";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCollapseAll.Image = global::VisualShaderEditor.Properties.Resources.collapse_all;
            this.toolStripButtonCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCollapseAll.Text = "Collapse All";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.toolStripButtonCollapseAll_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripSeparator1,
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripButtonSaveAs,
            this.toolStripButtonRename,
            this.toolStripButtonSaveAndReload,
            this.toolStripSeparator2,
            this.toolStripButtonRecompile,
            this.toolStripButtonAutomaticRecompile,
            this.toolStripSeparator5,
            this.toolStripButtonPickMaterial,
            this.toolStripButtonToggleHighlighting,
            this.toolStripSeparator3,
            this.toolStripButtonLivePreview,
            this.toolStripSeparator4,
            this.toolStripButtonShaderCompileState,
            this.toolStripSeparator6,
            this.toolStripButtonZoomInButton,
            this.toolStripZoomStdButton,
            this.toolStripButtonZoomOutButton,
            this.toolStripSeparator7});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(773, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = global::VisualShaderEditor.Properties.Resources.document_add;
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Text = "New shader";
            this.toolStripButtonNew.Click += new System.EventHandler(this.ToolButtonNew_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = global::VisualShaderEditor.Properties.Resources.folder_out;
            this.toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonOpen.Text = "Open an existing shader";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.ToolButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::VisualShaderEditor.Properties.Resources.disk_blue;
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave.Text = "Save the shader";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolButtonSave_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = global::VisualShaderEditor.Properties.Resources.disk_blue_add2;
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSaveAs.Text = "Save as";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ToolButtonSaveAs_Click);
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Image = global::VisualShaderEditor.Properties.Resources.save_as;
            this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRename.Text = "Rename Shader";
            this.toolStripButtonRename.Click += new System.EventHandler(this.ToolButtonRename_Click);
            // 
            // toolStripButtonSaveAndReload
            // 
            this.toolStripButtonSaveAndReload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAndReload.Image = global::VisualShaderEditor.Properties.Resources.save_and_reload;
            this.toolStripButtonSaveAndReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAndReload.Name = "toolStripButtonSaveAndReload";
            this.toolStripButtonSaveAndReload.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSaveAndReload.Text = "Save and reload.";
            this.toolStripButtonSaveAndReload.Click += new System.EventHandler(this.ToolButtonSaveAndReload_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonRecompile
            // 
            this.toolStripButtonRecompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRecompile.Image = global::VisualShaderEditor.Properties.Resources.recycle;
            this.toolStripButtonRecompile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRecompile.Name = "toolStripButtonRecompile";
            this.toolStripButtonRecompile.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRecompile.Text = "Force Shader Recompilation";
            this.toolStripButtonRecompile.Click += new System.EventHandler(this.ToolButtonRecompile_Click);
            // 
            // toolStripButtonAutomaticRecompile
            // 
            this.toolStripButtonAutomaticRecompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAutomaticRecompile.Image = global::VisualShaderEditor.Properties.Resources.recycle_preferences;
            this.toolStripButtonAutomaticRecompile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAutomaticRecompile.Name = "toolStripButtonAutomaticRecompile";
            this.toolStripButtonAutomaticRecompile.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAutomaticRecompile.Text = "Toggle Automatic Recompilation Of The Shader";
            this.toolStripButtonAutomaticRecompile.Click += new System.EventHandler(this.toolStripButtonAutomaticRecompile_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonPickMaterial
            // 
            this.toolStripButtonPickMaterial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPickMaterial.Image = global::VisualShaderEditor.Properties.Resources.pipette;
            this.toolStripButtonPickMaterial.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPickMaterial.Name = "toolStripButtonPickMaterial";
            this.toolStripButtonPickMaterial.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPickMaterial.Text = "Pick a material for live preview.";
            this.toolStripButtonPickMaterial.Click += new System.EventHandler(this.ToolButtonPickMaterial_Click);
            // 
            // toolStripButtonToggleHighlighting
            // 
            this.toolStripButtonToggleHighlighting.CheckOnClick = true;
            this.toolStripButtonToggleHighlighting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonToggleHighlighting.Image = global::VisualShaderEditor.Properties.Resources.cube_blue_preferences;
            this.toolStripButtonToggleHighlighting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonToggleHighlighting.Name = "toolStripButtonToggleHighlighting";
            this.toolStripButtonToggleHighlighting.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonToggleHighlighting.Text = "Toggle the highlighting of picked materials.";
            this.toolStripButtonToggleHighlighting.Click += new System.EventHandler(this.ToolButtonToggleHighlighting_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonLivePreview
            // 
            this.toolStripButtonLivePreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLivePreview.Image = global::VisualShaderEditor.Properties.Resources.lightbulb_on;
            this.toolStripButtonLivePreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLivePreview.Name = "toolStripButtonLivePreview";
            this.toolStripButtonLivePreview.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLivePreview.Text = "Enable / Disable the live preview";
            this.toolStripButtonLivePreview.Click += new System.EventHandler(this.ToolButtonLivePreview_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShaderCompileState
            // 
            this.toolStripButtonShaderCompileState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShaderCompileState.Image = global::VisualShaderEditor.Properties.Resources.scroll_ok;
            this.toolStripButtonShaderCompileState.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShaderCompileState.Name = "toolStripButtonShaderCompileState";
            this.toolStripButtonShaderCompileState.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonShaderCompileState.Text = "Shader Compile State";
            this.toolStripButtonShaderCompileState.Click += new System.EventHandler(this.ToolButtonShaderCompileState_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonZoomInButton
            // 
            this.toolStripButtonZoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomInButton.Image")));
            this.toolStripButtonZoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomInButton.Name = "toolStripButtonZoomInButton";
            this.toolStripButtonZoomInButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonZoomInButton.Text = "Zoom In";
            this.toolStripButtonZoomInButton.Click += new System.EventHandler(this.toolStripZoomInButton_Click);
            // 
            // toolStripZoomStdButton
            // 
            this.toolStripZoomStdButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomStdButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZoomStdButton.Image")));
            this.toolStripZoomStdButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomStdButton.Name = "toolStripZoomStdButton";
            this.toolStripZoomStdButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripZoomStdButton.Text = "Zoom 100%";
            this.toolStripZoomStdButton.Click += new System.EventHandler(this.toolStripZoomStdButton_Click);
            // 
            // toolStripButtonZoomOutButton
            // 
            this.toolStripButtonZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomOutButton.Image")));
            this.toolStripButtonZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomOutButton.Name = "toolStripButtonZoomOutButton";
            this.toolStripButtonZoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonZoomOutButton.Text = "Zoom Out";
            this.toolStripButtonZoomOutButton.Click += new System.EventHandler(this.toolStripZoomOutButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // GraphEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(773, 510);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.Splitter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GraphEditor";
            this.Text = "Visual Shader Editor";
            this.Splitter.Panel1.ResumeLayout(false);
            this.Splitter.Panel2.ResumeLayout(false);
            this.Splitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Splitter)).EndInit();
            this.Splitter.ResumeLayout(false);
            this.bufferPanel.ResumeLayout(false);
            this.toolStripShaderNodes.ResumeLayout(false);
            this.toolStripShaderNodes.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
