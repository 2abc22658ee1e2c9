// Stand-in for the editor framework: the action that sets one property of an object and tells the scene.
using System.ComponentModel;

namespace CSharpFramework.Actions
{
  public class SetPropertyAction : IAction
  {
    readonly object _component;
    readonly PropertyDescriptor _property;
    readonly object _oldValue;
    readonly object _newValue;

    public SetPropertyAction(object component, string propertyName, object newValue, object oldValue)
    {
      _component = component;
      _property = TypeDescriptor.GetProperties(component)[propertyName];
      _newValue = newValue;
      _oldValue = oldValue;
    }

    /// <summary>Sets the property to the new value; the old value is the property's current one.</summary>
    public SetPropertyAction(object component, string propertyName, object newValue)
      : this(component, propertyName, newValue, TypeDescriptor.GetProperties(component)[propertyName].GetValue(component))
    {
    }

    /// <summary>The action that sets the property to the new value; its old value is the property's current one.</summary>
    public static SetPropertyAction CreateSetPropertyAction(object component, string propertyName, object newValue)
    {
      object oldValue = TypeDescriptor.GetProperties(component)[propertyName].GetValue(component);
      return new SetPropertyAction(component, propertyName, newValue, oldValue);
    }

    public override string ShortName
    {
      get { return "Set " + _property.Name; }
    }

    public override void Do()
    {
      Set(_newValue);
    }

    public override void Undo()
    {
      Set(_oldValue);
    }

    void Set(object value)
    {
      _property.SetValue(_component, value);
      IScene.SendPropertyChangedEvent(new PropertyChangedArgs(_component, _property.Name));
    }
  }
}
