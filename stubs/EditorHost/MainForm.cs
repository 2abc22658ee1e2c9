// Stand-in for the editor program: the main window (docking area with the view, Create menu, scene shapes, property grid, undo/redo, links, drop to floor, files).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Dialogs;
using CSharpFramework.PropertyEditors;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;

namespace EditorHost
{
  public partial class MainForm : Form
  {
    readonly TreeView _shapeTree = new TreeView();
    readonly ShapePropertyGrid _propertyGrid = new ShapePropertyGrid();
    readonly Panel _dockingArea = new Panel();
    readonly VisionViewBase _view = new ManagedFramework.VisionView();
    readonly ToolStripMenuItem _createMenu = new ToolStripMenuItem("&Create");
    readonly ToolStripMenuItem _undoItem = new ToolStripMenuItem("&Undo");
    readonly ToolStripMenuItem _redoItem = new ToolStripMenuItem("&Redo");
    readonly ToolStripMenuItem _linkMenu = new ToolStripMenuItem("&Link");
    readonly ToolStripMenuItem _unlinkMenu = new ToolStripMenuItem("U&nlink");

    public MainForm()
    {
      Text = "Editor";
      Width = 1250;
      Height = 700;

      MenuStrip menu = new MenuStrip();
      ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
      fileMenu.DropDownItems.Add("&Open...", null, (s, e) => OpenCustomFile());
      fileMenu.DropDownItems.Add("&Load Scene...", null, (s, e) => LoadScene());
      fileMenu.DropDownItems.Add("&Save Scene...", null, (s, e) => SaveScene());
      fileMenu.DropDownItems.Add("E&xit", null, (s, e) => Close());
      ToolStripMenuItem editMenu = new ToolStripMenuItem("&Edit");
      _undoItem.ShortcutKeys = Keys.Control | Keys.Z;
      _undoItem.Click += (s, e) => EditorManager.Actions.Undo();
      _redoItem.ShortcutKeys = Keys.Control | Keys.Y;
      _redoItem.Click += (s, e) => EditorManager.Actions.Redo();
      ToolStripMenuItem dropToFloorMenu = new ToolStripMenuItem("&Drop to Floor");
      dropToFloorMenu.DropDownItems.Add("&Pivot", null, (s, e) => DropToFloor(DropToFloorMode.Pivot));
      dropToFloorMenu.DropDownItems.Add("&Bounding Box", null, (s, e) => DropToFloor(DropToFloorMode.BoundingBox));
      editMenu.DropDownItems.AddRange(new ToolStripItem[] { _undoItem, _redoItem, _linkMenu, _unlinkMenu, dropToFloorMenu });
      editMenu.DropDownOpening += (s, e) => FillLinkMenus();
      InitOperationsMenu(editMenu);
      _createMenu.DropDownOpening += (s, e) => FillCreateMenu();
      _createMenu.DropDownItems.Add("(none)");
      menu.Items.AddRange(new ToolStripItem[] { fileMenu, editMenu, _createMenu });
      menu.Items.Add(CreateAssetsMenu());

      _shapeTree.Dock = DockStyle.Left;
      _shapeTree.Width = 250;
      _shapeTree.HideSelection = false;
      _shapeTree.ImageList = EditorManager.GUI.ShapeTreeImages.ImageList;
      _shapeTree.AfterSelect += (s, e) => SelectShape(e.Node.Tag as ShapeBase);
      _propertyGrid.Dock = DockStyle.Right;
      _propertyGrid.Width = 330;
      _dockingArea.Dock = DockStyle.Fill;
      _view.Dock = DockStyle.Fill;
      _dockingArea.Controls.Add(_view);
      // The plug-ins' panels take the lower part of the docking area.
      EditorManager.ApplicationLayout.DockingArea.Dock = DockStyle.Bottom;
      EditorManager.ApplicationLayout.DockingArea.Height = 420;
      _dockingArea.Controls.Add(EditorManager.ApplicationLayout.DockingArea);
      EditorManager.ActiveView = _view;
      EditorManager.EngineManager.InitEngine();

      Controls.Add(_dockingArea);
      Controls.Add(_propertyGrid);
      Controls.Add(_shapeTree);
      Controls.Add(menu);
      MainMenuStrip = menu;

      EditorManager.Actions.Changed += Actions_Changed;
      UpdateAll();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      EditorManager.Actions.Changed -= Actions_Changed;
      EditorManager.Scene.Close();
      EditorManager.EngineManager.DeInitEngine();
      base.OnFormClosed(e);
    }

    void Actions_Changed(object sender, EventArgs e)
    {
      UpdateAll();
    }

    /// <summary>The area plug-ins dock their panels into.</summary>
    public Control DockingArea
    {
      get { return _dockingArea; }
    }

    ShapeBase SelectedShape
    {
      get { return _propertyGrid.SelectedObject as ShapeBase; }
    }

    void SelectShape(ShapeBase shape)
    {
      // Ctrl adds the shape to the selection
      ShapeCollection selection = (ModifierKeys & Keys.Control) != 0 ? EditorManager.SelectedShapes : new ShapeCollection();
      if (shape != null && !selection.Contains(shape))
        selection.Add(shape);
      EditorManager.SelectedShapes = selection;
      _propertyGrid.SelectedObject = shape;
      _view.SelectedShape = shape;
      _view.Invalidate();
    }

    void UpdateAll()
    {
      _undoItem.Enabled = EditorManager.Actions.CanUndo;
      _undoItem.Text = "&Undo " + (EditorManager.Actions.CanUndo ? EditorManager.Actions.UndoAction.ShortName : "");
      _redoItem.Enabled = EditorManager.Actions.CanRedo;
      _redoItem.Text = "&Redo " + (EditorManager.Actions.CanRedo ? EditorManager.Actions.RedoAction.ShortName : "");

      ShapeBase selected = SelectedShape;
      _shapeTree.BeginUpdate();
      _shapeTree.Nodes.Clear();
      foreach (Layer layer in EditorManager.Scene.Layers)
      {
        TreeNode layerNode = _shapeTree.Nodes.Add(layer.Name);
        layerNode.ImageIndex = layerNode.SelectedImageIndex = -1;
        AddShapeNodes(layerNode.Nodes, layer.Root.ChildCollection);
        layerNode.ExpandAll();
      }
      _shapeTree.EndUpdate();
      // a removed shape, or one of a closed scene
      if (selected != null && !EditorManager.Scene.Layers.Contains(selected.ParentLayer))
        selected = null;
      SelectShape(selected);
      _propertyGrid.Refresh();
    }

    void AddShapeNodes(TreeNodeCollection nodes, ShapeCollection shapes)
    {
      foreach (ShapeBase shape in shapes)
      {
        object[] niceNames = shape.GetType().GetCustomAttributes(typeof(ShapeTypeNiceNameAttribute), true);
        string typeName = niceNames.Length > 0 ? ((ShapeTypeNiceNameAttribute)niceNames[0]).NiceName : shape.GetType().Name;
        TreeNode node = nodes.Add(shape.ShapeName + " (" + typeName + ")");
        node.Tag = shape;
        node.ImageIndex = node.SelectedImageIndex = shape.GetIconIndex();
        AddShapeNodes(node.Nodes, shape.ChildCollection);
      }
    }

    void FillCreateMenu()
    {
      _createMenu.DropDownItems.Clear();
      Dictionary<string, ToolStripMenuItem> categories = new Dictionary<string, ToolStripMenuItem>();
      foreach (IShapeCreatorPlugin creator in EditorManager.ShapeCreatorPlugins)
      {
        IShapeCreatorPlugin c = creator;
        ToolStripMenuItem item = new ToolStripMenuItem(c.GetPluginName(), IconOf(c.IconIndex), (s, e) => CreateShape(c));
        item.ToolTipText = c.GetPluginDescription();
        string category = c.GetPluginCategory();
        if (string.IsNullOrEmpty(category))
        {
          _createMenu.DropDownItems.Add(item);
          continue;
        }
        ToolStripMenuItem categoryItem;
        if (!categories.TryGetValue(category, out categoryItem))
        {
          categoryItem = new ToolStripMenuItem(category);
          categories.Add(category, categoryItem);
          _createMenu.DropDownItems.Add(categoryItem);
        }
        categoryItem.DropDownItems.Add(item);
      }
      if (_createMenu.DropDownItems.Count == 0)
        _createMenu.DropDownItems.Add("(none)");
    }

    static System.Drawing.Image IconOf(int iconIndex)
    {
      ImageList images = EditorManager.GUI.ShapeTreeImages.ImageList;
      return iconIndex >= 0 && iconIndex < images.Images.Count ? images.Images[iconIndex] : null;
    }

    void CreateShape(IShapeCreatorPlugin creator)
    {
      ShapeBase shape = creator.CreateShapeInstance();
      if (shape == null)
        return;
      EditorManager.Actions.Add(new AddShapeAction(shape, null, EditorManager.Scene.ActiveLayer));
      SelectShape(shape);
    }

    /// <summary>
    /// Link: the selected shape's sources to every other shape's targets that both sides accept.
    /// Unlink: the links the selected shape's sources have.
    /// </summary>
    void FillLinkMenus()
    {
      _linkMenu.DropDownItems.Clear();
      _unlinkMenu.DropDownItems.Clear();
      ShapeBase selected = SelectedShape;
      if (selected != null)
      {
        foreach (LinkSource src in selected.LinkSources)
        {
          foreach (LinkTarget target in src.Links)
          {
            LinkSource s1 = src; LinkTarget t1 = target;
            _unlinkMenu.DropDownItems.Add(src.LinkName + ": " + target, null, (s, e) => EditorManager.Actions.Add(new UnlinkAction(s1, t1)));
          }
          foreach (ShapeBase other in EditorManager.Scene.AllShapes)
          {
            if (other == selected)
              continue;
            foreach (LinkTarget target in other.LinkTargets)
            {
              if (src.HasLinkTo(target) || !src.CanLink(target) || !target.CanLink(src))
                continue;
              LinkSource s1 = src; LinkTarget t1 = target;
              _linkMenu.DropDownItems.Add(src.LinkName + ": " + target, null, (s, e) => EditorManager.Actions.Add(new LinkAction(s1, t1)));
            }
          }
        }
      }
      _linkMenu.Enabled = _linkMenu.DropDownItems.Count > 0;
      _unlinkMenu.Enabled = _unlinkMenu.DropDownItems.Count > 0;
    }

    /// <summary>Adds the drop to floor action that each selected shape gives.</summary>
    void DropToFloor(DropToFloorMode mode)
    {
      foreach (ShapeBase shape in EditorManager.SelectedShapes)
      {
        IAction action = shape is Shape3D ? ((Shape3D)shape).GetCustomDropToFloorAction(mode, null) : null;
        if (action != null)
          EditorManager.Actions.Add(action);
      }
    }

    void OpenCustomFile()
    {
      OpenFileDlg dlg = new OpenFileDlg();
      dlg.Caption = "Open";
      if (dlg.ShowDialog() != DialogResult.OK)
        return;
      if (!EditorManager.OpenCustomFile(dlg.FileName))
        MessageBox.Show(this, "No plug-in opens " + dlg.FileName, Text);
    }

    void LoadScene()
    {
      OpenFileDlg dlg = new OpenFileDlg();
      dlg.Caption = "Load Scene";
      dlg.Filter = new string[] { ".scene" };
      if (dlg.ShowDialog() != DialogResult.OK)
        return;
      LoadScene(dlg.FileName);
    }

    /// <summary>Closes the scene and loads the file in its place.</summary>
    public void LoadScene(string fileName)
    {
      if (!EditorManager.CloseScene())
        return;
      EditorManager.Scene = IScene.Load(fileName);
      EditorManager.Actions.Clear();
    }

    void SaveScene()
    {
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Filter = "Scene|*.scene";
        dlg.FileName = EditorManager.Scene.FileName;
        if (dlg.ShowDialog(this) != DialogResult.OK)
          return;
        EditorManager.Scene.Save(dlg.FileName);
      }
    }
  }
}
