// Stand-in for the editor framework: the converter that shows an object's properties nested in the property grid, edited through undoable actions.
using System.ComponentModel;

namespace CSharpFramework.UndoRedo
{
  /// <summary>
  /// Expands the object in the property grid; the grid turns each nested edit into a
  /// SetPropertyAction on the object (see PropertyEditors.ShapePropertyGrid).
  /// </summary>
  public class UndoableObjectConverter : ExpandableObjectConverter
  {
  }
}
