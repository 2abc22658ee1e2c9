// Stand-in for the editor framework: the collection editor that adds items of the type a property's EditableTypeAttribute names.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace CSharpFramework.PropertyEditors
{
  /// <summary>Names the type of the items that a TypedCollectionEditor creates for the property.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class EditableTypeAttribute : Attribute
  {
    public EditableTypeAttribute(Type itemType)
    {
      ItemType = itemType;
    }

    public Type ItemType { get; private set; }
  }

  public class TypedCollectionEditor : CollectionEditor
  {
    public TypedCollectionEditor(Type type) : base(type)
    {
    }

    /// <summary>The EditableType of the edited property; object if it names none.</summary>
    protected override Type CreateCollectionItemType()
    {
      PropertyDescriptor property = Context != null ? Context.PropertyDescriptor : null;
      EditableTypeAttribute editable = property != null ? (EditableTypeAttribute)property.Attributes[typeof(EditableTypeAttribute)] : null;
      return editable != null ? editable.ItemType : base.CreateCollectionItemType();
    }
  }
}
