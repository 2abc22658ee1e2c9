// Stand-in for the editor program: the shapes' relevant operations (Edit → Operations) on the selected shapes.
using System.Collections;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Shapes;

namespace EditorHost
{
  public partial class MainForm
  {
    readonly ToolStripMenuItem _operationsMenu = new ToolStripMenuItem("&Operations");

    void InitOperationsMenu(ToolStripMenuItem editMenu)
    {
      editMenu.DropDownItems.Add(_operationsMenu);
      editMenu.DropDownOpening += (s, e) => FillOperationsMenu();
    }

    /// <summary>
    /// The operations of the selected shape; one runs once on each selected shape that offers it
    /// (a name with a backslash is a submenu entry).
    /// </summary>
    void FillOperationsMenu()
    {
      _operationsMenu.DropDownItems.Clear();
      ShapeBase selected = SelectedShape;
      ArrayList operations = selected != null ? selected.RelevantOperations : null;
      if (operations != null)
      {
        foreach (string operation in operations)
        {
          string name = operation;
          ToolStripItemCollection items = _operationsMenu.DropDownItems;
          string[] path = name.Split('\\');
          for (int i = 0; i < path.Length - 1; i++)
          {
            ToolStripMenuItem sub = items.ContainsKey(path[i]) ? (ToolStripMenuItem)items[path[i]] : new ToolStripMenuItem(path[i]) { Name = path[i] };
            if (!items.Contains(sub))
              items.Add(sub);
            items = sub.DropDownItems;
          }
          items.Add(path[path.Length - 1], null, (s, e) => PerformOperation(name));
        }
      }
      _operationsMenu.Enabled = _operationsMenu.DropDownItems.Count > 0;
    }

    void PerformOperation(string name)
    {
      ShapeCollection shapes = new ShapeCollection();
      foreach (ShapeBase shape in EditorManager.SelectedShapes)
        if (shape.RelevantOperations != null && shape.RelevantOperations.Contains(name))
          shapes.Add(shape);
      for (int i = 0; i < shapes.Count; i++)
        shapes[i].PerformRelevantOperation(name, i, shapes.Count);
    }
  }
}
