/*
 * Wraps a native 3D engine object, returned by the abstract GetObject3D, so the editor's shape
 * layer can drive it. Unique IDs, parenting, trigger links, components and visibility are each
 * forwarded as native calls on that pointer. Several members check the pointer for null first and
 * do nothing if it is null, so a subclass whose native object does not exist yet is tolerated
 * there. Parent changes are copied into the native scene graph only when both shapes are of this
 * kind. Disposal runs the local cleanup and reaches the base Dispose through a finally block.
 */
using System;
using System.Runtime.InteropServices;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.Visitors;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public abstract class IEngineInstanceObject3D : IEngineShapeInstance, IDisposable
  {
    unsafe public IEngineInstanceObject3D()
    {
    }

    /// <summary>
    /// Each subclass implements this to return its native object, or null if it has none; every
    /// other member here reads the native object through this method.
    /// </summary>
    public abstract unsafe void *GetObject3D();

    public override unsafe void SetUniqueID(ulong iID)
    {
      // With no native object the ID is not stored anywhere. The 64-bit value is passed on as a
      // signed long, so IDs above long.MaxValue arrive as negative numbers.
      if (GetO3DPtr()!=null)
      {
        VisTypedEngineObject_cl_SetUniqueID((VisTypedEngineObject_cl*)GetO3DPtr(), (long)iID);
      }
    }

    public override unsafe IntPtr GetNativeObject()
    {
      return new IntPtr(GetObject3D());
    }

    public override unsafe void OnPostEngineInstanceCreation()
    {
      // this triggers the call of OnDeserialization
      ConversionUtils.CallOnDeserializationFunction((VisTypedEngineObject_cl*)GetO3DPtr());
    }

    public override unsafe void OnAttachToParent(CSharpFramework.IEngineShapeInstance pNewParent)
    {
      IEngineInstanceObject3D pParent = null;
      // Native children are attached only when this shape and the new parent both have native
      // objects and the parent is an IEngineInstanceObject3D; any other parent leaves the native
      // hierarchy unchanged.
      VisObject3D_cl* pO3D = (VisObject3D_cl*)GetObject3D();
      pParent = pNewParent as IEngineInstanceObject3D;
      if (pO3D != null && pParent != null)
      {
        VisObject3D_cl* pParentO3D = (VisObject3D_cl*)pParent.GetObject3D();

        if (pParentO3D != null)
          VisObject3D_cl_AddChild_cl(pParentO3D, pO3D);
      }
    }

    public override unsafe void OnDetachFromParent()
    {
      VisObject3D_cl* pO3D = (VisObject3D_cl*)GetObject3D();

      // Checking for a parent first means a shape that was never attached natively, for example
      // because its parent was not an IEngineInstanceObject3D, is left alone.
      if (pO3D != null && VisObject3D_cl_GetParent(pO3D) != null)
      {
        VisObject3D_cl_RemoveFromParent(pO3D);
      }
    }

    public override unsafe void GetNativeLinks(CSharpFramework.Shapes.Shape3D pOwner, CSharpFramework.Shapes.LinkCollection pSrcCollection,
                                               CSharpFramework.Shapes.LinkCollection pTgtCollection, CSharpFramework.Shapes.LinkCollection pBiDirCollection)
    {
      // The base links are collected first. Without a native object the method stops here and the
      // trigger steps are skipped.
      base.GetNativeLinks(pOwner, pSrcCollection, pTgtCollection, pBiDirCollection);

      VisObject3D_cl* pO3D = (VisObject3D_cl*)GetObject3D();
      if (pO3D == null)
        return;
      // trigger links
      {
        // Source and target trigger links are matched against the same native message context,
        // which is read from the object for each call.
        ConversionUtils.MatchupTriggerSourceLinks(pOwner, pSrcCollection, VisObject3D_cl_SendMsgContext_get((VisTypedEngineObject_cl*)pO3D), true);
        ConversionUtils.MatchupTriggerTargetLinks(pOwner, pTgtCollection, VisObject3D_cl_SendMsgContext_get((VisTypedEngineObject_cl*)pO3D), true);

        // Resets the collection's tag flag, then tags the bidirectional links of the target
        // trigger type and removes them, so afterwards the bidirectional collection holds no links
        // of that type.
        pBiDirCollection.CustomTag = false;
        pBiDirCollection.TagLinksOfType(typeof(LinkTargetTriggerComponent), true, true);
        pBiDirCollection.RemoveTagged();
      }
    }

    public override void OnRecomputeVisibility()
    {
      RecomputeVisibility();
    }

    override unsafe public bool SupportsComponents
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Components are supported exactly when a native object exists. Callers can check this
        // before CanAttachComponent, which passes the pointer on without its own null check.
        if (GetO3DPtr() == null)
          return false;
        else
          return true;
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    override unsafe public bool CanAttachComponent(ShapeComponent component, ref string sError)
    {
      return ConversionUtils.CanAttachComponent((VisTypedEngineObject_cl*)GetO3DPtr(), component, ref sError);
    }

    override unsafe public void OnAttachComponent(ShapeComponent component)
    {
      ConversionUtils.OnAttachComponent((VisTypedEngineObject_cl*)GetO3DPtr(), component);
    }

    override unsafe public void OnRemoveComponent(ShapeComponent component)
    {
      ConversionUtils.OnRemoveComponent((VisTypedEngineObject_cl*)GetO3DPtr(), component);
    }

    unsafe public void RecomputeVisibility()
    {
      if (GetO3DPtr()!=null)
      {
        // Does nothing without a native object; OnRecomputeVisibility routes its calls here.
        VisObject3D_cl_RecomputeVisibilityRecursive(GetO3DPtr());
      }
    }

    unsafe public void SendValueChangingMessage(string propertyName, string newValue)
    {
      ConversionUtils.SendValueChangingMessage((VisTypedEngineObject_cl*)GetO3DPtr(), propertyName, newValue);
    }



    /// <summary>
    /// Returns the same pointer as GetObject3D, typed as the native 3D object. Callers cast it
    /// further to the typed engine object where a native call needs that type.
    /// </summary>
    unsafe protected VisObject3D_cl *GetO3DPtr()
    {
      return (VisObject3D_cl *)GetObject3D();
    }

    private void DestructorCode()
    {
    }

    /// <summary>
    /// The virtual dispose method that allows
    /// classes inheriting from this one to dispose their resources.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Only an explicit Dispose does any work here; the finally makes sure base.Dispose still
      // runs if the cleanup throws.
      if (disposing)
      {
        try
        {
          // Invoke the destructor code.
          DestructorCode();
        }
        // need a finally in case it a destructor call corrupted state
        finally
        {
          // Invoke the base class dispose method
          base.Dispose();
        }
      }
    }

    // Public Dispose method to be accessed by the user to reclaim resources.
    public void Dispose()
    {
      // Invoke the Dispose method overload.
      Dispose(true);

      // Remove queueing for finalization.
      GC.SuppressFinalize(this);
    }

  }
}
