// Stand-in for the editor framework: dynamic properties (the variables of an engine object as the property grid shows them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace CSharpFramework.DynamicProperties
{
  public partial class DynamicPropertyType
  {
    List<Attribute> _attributes = new List<Attribute>();
    List<string> _editorHints = new List<string>();

    public DynamicPropertyType(string name, Type nativeType)
    {
      Name = name;
      NativeType = nativeType;
    }

    public string Name { get; private set; }

    public Type NativeType { get; set; }

    public List<Attribute> Attributes
    {
      get { return _attributes; }
    }

    /// <summary>The editor hints of the variable ("Clamp(0,1)", …).</summary>
    public List<string> EditorHints
    {
      get { return _editorHints; }
    }

    /// <summary>The property is edited with a file browser of the given filter ("Texture | 2D").</summary>
    public void AddBitmapBrowseAttribute(string filter)
    {
      _attributes.Add(new BitmapBrowseAttribute(filter));
    }

    /// <summary>The property references a scene object by key.</summary>
    public void AddSceneObjectKeyAttribute(IEngineManager.ObjectKeyType_e keyTypes)
    {
      _attributes.Add(new SceneObjectKeyAttribute(keyTypes));
    }

    public void AddEditorHint(string hint)
    {
      _editorHints.Add(hint);
    }
  }

  public class DynamicProperty
  {
    public DynamicProperty(DynamicPropertyType type, object value)
    {
      PropertyType = type;
      Value = value;
    }

    public DynamicPropertyType PropertyType { get; private set; }

    public object Value { get; set; }
  }

  public partial class DynamicPropertyCollection
  {
    ArrayList _properties = new ArrayList();

    public ArrayList Properties
    {
      get { return _properties; }
    }
  }

  /// <summary>The property is a file name chosen in a file browser of the filter.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class BitmapBrowseAttribute : Attribute
  {
    public BitmapBrowseAttribute(string filter)
    {
      Filter = filter;
    }

    public string Filter { get; private set; }
  }

  /// <summary>The scene object key types a property references.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class SceneObjectKeyAttribute : Attribute
  {
    public SceneObjectKeyAttribute(IEngineManager.ObjectKeyType_e keyTypes)
    {
      KeyTypes = keyTypes;
    }

    public IEngineManager.ObjectKeyType_e KeyTypes { get; private set; }
  }
}
