// Stand-in for the editor framework: a shape entering and leaving the scene and its parent, its relevant operations and property flags.
using System.Collections;
using System.ComponentModel;

namespace CSharpFramework.Shapes
{
  [System.Flags]
  public enum PropertyFlags_e
  {
    None = 0,
    /// <summary>The property grid shows the property but does not let it be changed.</summary>
    ReadOnly = 1,
    /// <summary>The property grid does not show the property.</summary>
    Hidden = 2
  }

  /// <summary>The property a shape is asked about in GetPropertyFlags.</summary>
  public class PropertyFlagsProviderInfo
  {
    public PropertyFlagsProviderInfo(PropertyDescriptor descriptor)
    {
      Descriptor = descriptor;
    }

    public PropertyDescriptor Descriptor { get; private set; }

    public string Name
    {
      get { return Descriptor.Name; }
    }
  }

  public abstract partial class ShapeBase
  {
    /// <summary>The shape (with its children) entered the scene: added, or loaded with it.</summary>
    public virtual void OnAddedToScene()
    {
    }

    /// <summary>The shape is about to leave the scene.</summary>
    public virtual void OnRemoveFromScene()
    {
    }

    /// <summary>After SetParent gave the shape another parent (either may be null).</summary>
    protected virtual void OnParentChanged(ShapeBase oldParent, ShapeBase newParent)
    {
    }

    /// <summary>After the shape was loaded from a scene file.</summary>
    public virtual void OnDeserialization()
    {
    }

    /// <summary>Makes the shape the last child of this one.</summary>
    public void AddChild(ShapeBase child)
    {
      child.SetParent(this);
    }

    [Browsable(false)]
    public virtual bool SupportsComponents
    {
      get { return true; }
    }

    /// <summary>The names of the operations the shape's context menu offers; null for none.</summary>
    [Browsable(false)]
    public virtual ArrayList RelevantOperations
    {
      get { return null; }
    }

    /// <summary>True if the operation can run on this shape together with the other selected one.</summary>
    public virtual bool CanGroupRelevantOperation(string name, ShapeBase otherShape)
    {
      return false;
    }

    /// <summary>Runs the operation; with several shapes selected, once per shape (index of count).</summary>
    public virtual void PerformRelevantOperation(string name, int iShapeIndex, int iShapeCount)
    {
    }

    public virtual PropertyFlags_e GetPropertyFlags(PropertyFlagsProviderInfo pd)
    {
      return PropertyFlags_e.None;
    }
  }
}
