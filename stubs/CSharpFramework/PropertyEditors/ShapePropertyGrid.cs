// Stand-in for the editor framework: the property grid of the selected shape; every edit becomes an undoable action.
using System.Windows.Forms;
using CSharpFramework.Actions;

namespace CSharpFramework.PropertyEditors
{
  public class ShapePropertyGrid : PropertyGrid
  {
    public ShapePropertyGrid()
    {
      PropertySort = PropertySort.Categorized;
    }

    /// <summary>
    /// The grid has already set the value; the action sets it again, tells the scene and keeps
    /// the old value for Undo. A nested property's owner is the value of its parent item.
    /// </summary>
    protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
    {
      GridItem parent = e.ChangedItem.Parent;
      object owner = parent != null && parent.GridItemType == GridItemType.Property ? parent.Value : SelectedObject;
      EditorManager.Actions.Add(new SetPropertyAction(owner, e.ChangedItem.PropertyDescriptor.Name, e.ChangedItem.Value, e.OldValue));
      base.OnPropertyValueChanged(e);
      Refresh();
    }
  }
}
