// Stand-in for the editor framework: a set of dynamic property types, and the collection of their values as the property grid shows and edits it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace CSharpFramework.DynamicProperties
{
  public class DynamicPropertyCollectionType : List<DynamicPropertyType>
  {
    public DynamicPropertyCollectionType(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
  }

  public partial class DynamicPropertyType
  {
    public DynamicPropertyType(string name, Type nativeType, object defaultValue, string description) : this(name, nativeType)
    {
      DefaultValue = defaultValue;
      Description = description;
    }

    public object DefaultValue { get; private set; }

    public string Description { get; private set; }

    public void AddAttribute(Attribute attribute)
    {
      _attributes.Add(attribute);
    }

    /// <summary>Values must match the pattern; the message ({0} is the value) tells why not.</summary>
    public void AddValidationAttribute(Regex pattern, string message)
    {
      _attributes.Add(new RegexValidationAttribute(pattern, message));
    }

    /// <summary>The property is an asset chosen in the asset browser of the given types ("Texture").</summary>
    public void AddAssetBrowseAttribute(string[] assetTypes)
    {
      _attributes.Add(new BitmapBrowseAttribute(string.Join(" | ", assetTypes)));
    }
  }

  /// <summary>A value of the property must match the pattern.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class RegexValidationAttribute : Attribute
  {
    public RegexValidationAttribute(Regex pattern, string message)
    {
      Pattern = pattern;
      Message = message;
    }

    public Regex Pattern { get; private set; }

    public string Message { get; private set; }
  }

  /// <summary>The property grid shows the collection's properties; an edit raises IScene.PropertyChanged.</summary>
  public partial class DynamicPropertyCollection : ICustomTypeDescriptor
  {
    public DynamicPropertyCollection()
    {
    }

    /// <summary>A collection of the type's properties, each at its default value.</summary>
    public DynamicPropertyCollection(object owner, DynamicPropertyCollectionType collectionType)
    {
      Owner = owner;
      CollectionType = collectionType;
      foreach (DynamicPropertyType type in collectionType)
        _properties.Add(new DynamicProperty(type, type.DefaultValue));
    }

    public object Owner { get; private set; }

    public DynamicPropertyCollectionType CollectionType { get; private set; }

    /// <summary>The property of that name, or null.</summary>
    public DynamicProperty GetProperty(string name)
    {
      foreach (DynamicProperty property in _properties)
        if (property.PropertyType.Name == name)
          return property;
      return null;
    }

    /// <summary>Sets the value of the named property; false if there is none.</summary>
    public bool SetPropertyValue(string name, object value)
    {
      DynamicProperty property = GetProperty(name);
      if (property == null)
        return false;
      property.Value = value;
      return true;
    }

    #region ICustomTypeDescriptor
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
      foreach (DynamicProperty property in _properties)
        descriptors.Add(new DynamicPropertyDescriptor(property));
      return new PropertyDescriptorCollection(descriptors.ToArray());
    }

    public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
    public AttributeCollection GetAttributes() { return AttributeCollection.Empty; }
    public string GetClassName() { return CollectionType != null ? CollectionType.Name : GetType().Name; }
    public string GetComponentName() { return null; }
    public TypeConverter GetConverter() { return new TypeConverter(); }
    public EventDescriptor GetDefaultEvent() { return null; }
    public PropertyDescriptor GetDefaultProperty() { return null; }
    public object GetEditor(Type editorBaseType) { return null; }
    public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
    public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
    public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    #endregion

    class DynamicPropertyDescriptor : PropertyDescriptor
    {
      readonly DynamicProperty _property;

      public DynamicPropertyDescriptor(DynamicProperty property)
        : base(property.PropertyType.Name, property.PropertyType.Attributes.ToArray())
      {
        _property = property;
      }

      public override string Description
      {
        get { return _property.PropertyType.Description; }
      }

      public override Type ComponentType { get { return typeof(DynamicPropertyCollection); } }
      public override bool IsReadOnly { get { return false; } }
      public override Type PropertyType { get { return _property.PropertyType.NativeType; } }
      public override bool CanResetValue(object component) { return false; }
      public override void ResetValue(object component) { }
      public override bool ShouldSerializeValue(object component) { return false; }

      public override object GetValue(object component)
      {
        return _property.Value;
      }

      /// <summary>Checks the value against the validation patterns, stores it and raises IScene.PropertyChanged.</summary>
      public override void SetValue(object component, object value)
      {
        foreach (Attribute attribute in _property.PropertyType.Attributes)
        {
          RegexValidationAttribute validation = attribute as RegexValidationAttribute;
          if (validation != null && !validation.Pattern.IsMatch(value as string ?? ""))
            throw new ArgumentException(string.Format(validation.Message, value));
        }
        _property.Value = value;
        IScene.SendPropertyChangedEvent(new PropertyChangedArgs(component, Name));
      }
    }
  }
}
