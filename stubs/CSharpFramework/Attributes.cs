// Stand-in for the editor framework: the property attributes that the property grid reads.
using System;
using System.ComponentModel;

namespace CSharpFramework
{
  /// <summary>Position of a property within its category.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyOrderAttribute : Attribute
  {
    public PropertyOrderAttribute(int order)
    {
      Order = order;
    }

    public int Order { get; private set; }
  }

  /// <summary>A category with its position among the categories.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class SortedCategoryAttribute : CategoryAttribute
  {
    public SortedCategoryAttribute(string category, int order) : base(category)
    {
      Order = order;
    }

    public int Order { get; private set; }
  }

  /// <summary>Properties whose values change when this one does; the grid shows them again after each edit.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class DependentPropertiesAttribute : Attribute
  {
    public DependentPropertiesAttribute(string[] propertyNames)
    {
      PropertyNames = propertyNames;
    }

    public string[] PropertyNames { get; private set; }
  }
}
