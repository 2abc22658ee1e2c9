// Stand-in for the editor framework: the property grid of the selected shape; every edit becomes an undoable action.
using System.Windows.Forms;
using CSharpFramework.Actions;

namespace CSharpFramework.PropertyEditors
{
  public class ShapePropertyGrid : PropertyGrid
  {
    GridItem _itemBeforeEdit;
    object _valueBeforeEdit;

    public ShapePropertyGrid()
    {
      PropertySort = PropertySort.Categorized;
    }

    /// <summary>
    /// Keeps the value the selected item shows before it is edited: Mono's grid passes the new
    /// value as the event's OldValue.
    /// </summary>
    protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
    {
      base.OnSelectedGridItemChanged(e);
      KeepValueBeforeEdit();
    }

    protected override void OnSelectedObjectsChanged(System.EventArgs e)
    {
      base.OnSelectedObjectsChanged(e);
      KeepValueBeforeEdit();
    }

    public override void Refresh()
    {
      base.Refresh();
      KeepValueBeforeEdit();
    }

    void KeepValueBeforeEdit()
    {
      _itemBeforeEdit = SelectedGridItem;
      _valueBeforeEdit = _itemBeforeEdit != null ? _itemBeforeEdit.Value : null;
    }

    /// <summary>
    /// The grid has already set the value; the action sets it again, tells the scene and keeps
    /// the old value for Undo. A nested property's owner is the value of its parent item.
    /// </summary>
    protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
    {
      GridItem parent = e.ChangedItem.Parent;
      object owner = parent != null && parent.GridItemType == GridItemType.Property ? parent.Value : SelectedObject;
      object oldValue = e.ChangedItem == _itemBeforeEdit ? _valueBeforeEdit : e.OldValue;
      EditorManager.Actions.Add(new SetPropertyAction(owner, e.ChangedItem.PropertyDescriptor.Name, e.ChangedItem.Value, oldValue));
      base.OnPropertyValueChanged(e);
      Refresh();
    }
  }
}
