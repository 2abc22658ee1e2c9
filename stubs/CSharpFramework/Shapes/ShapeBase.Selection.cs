// Stand-in for the editor framework: a shape hears when the view selects it and when the selection leaves it.
namespace CSharpFramework.Shapes
{
  public abstract partial class ShapeBase
  {
    /// <summary>The shape became the view's selection.</summary>
    public virtual void OnSelected()
    {
    }

    /// <summary>The selection left the shape.</summary>
    public virtual void OnUnSelected()
    {
    }
  }
}
