// Stand-in for the editor framework: what a shape asks of its engine instance for parenting, components, links and visibility.
using System;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public abstract partial class IEngineShapeInstance
  {
    public virtual void SetUniqueID(ulong iID)
    {
    }

    /// <summary>Called once the engine instance and its properties are set up.</summary>
    public virtual void OnPostEngineInstanceCreation()
    {
    }

    public virtual void OnAttachToParent(IEngineShapeInstance pNewParent)
    {
    }

    public virtual void OnDetachFromParent()
    {
    }

    /// <summary>Adds the links that the engine object holds to the shape's link collections.</summary>
    public virtual void GetNativeLinks(Shape3D pOwner, LinkCollection pSrcCollection, LinkCollection pTgtCollection, LinkCollection pBiDirCollection)
    {
    }

    public virtual void OnRecomputeVisibility()
    {
    }

    public virtual bool SupportsComponents
    {
      get { return false; }
    }

    public virtual bool CanAttachComponent(ShapeComponent component, ref string sError)
    {
      return false;
    }

    public virtual void OnAttachComponent(ShapeComponent component)
    {
    }

    public virtual void OnRemoveComponent(ShapeComponent component)
    {
    }

    public virtual void Dispose()
    {
      DisposeObject();
    }
  }
}
