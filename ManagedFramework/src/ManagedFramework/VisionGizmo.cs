/*
 * Manages the transformation gizmo shown in the view. A native entity holds its model, which is
 * rebuilt when the drag mode, the visibility or the scene changes, and SetOrigin places it.
 * Changing the drag mode updates the base state, recreates the model, repositions it and raises
 * the gizmo-changed event, in that order. The native pointers owned here are the entity handle, a
 * rotation matrix and an axis. They are freed on dispose or, without disposing, by the unmanaged
 * cleanup path; both paths null the fields, so a repeated call does nothing.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CSharpFramework;
using CSharpFramework.Contexts;
using CSharpFramework.Visitors;
using CSharpFramework.Shapes;
using CSharpFramework.Scene;
using System.Runtime.InteropServices;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  /// <summary>
  /// Implementation of IEngineInstanceObject3D that represents a transformation gizmo.
  /// </summary>
  public partial class VisionGizmo : GizmoBase, IDisposable
  {
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // An explicit Dispose runs DestructorCode; a false argument runs UnmanagedCleanupCode, which
      // frees the same native pointers.
      if (disposing)
      {
        DestructorCode();
      }
      else  // Do not dispose managed resources.
      {
        UnmanagedCleanupCode();
      }
    }

    // Public Dispose method to be accessed by the user to reclaim resources.
    public sealed override void Dispose()
    {

      Dispose(true);

      GC.SuppressFinalize(this);
    }

    // member vars
    unsafe private VisBaseEntityPtr* m_spEntity;

    ShapeDragMode m_eCurrentDragMode = ShapeDragMode.DRAG_NONE;

    float m_fModelScaling = 1.0f;

    float m_fScreenDragSumX, m_fScreenDragSumY;

    unsafe private hkvMat3* m_pEntityRot;
    unsafe private hkvVec3* m_pAxis;


    unsafe void DestructorCode()
    {
      // release the ref to the gizmo entity
      if (m_spEntity != null)
      {
        VisBaseEntityPtr_Delete(m_spEntity, 1);
        m_spEntity = null;
      }

      if (m_pEntityRot != null) { delete(m_pEntityRot); m_pEntityRot = null; }
      if (m_pAxis != null) { delete(m_pAxis); m_pAxis = null; }
    }

    unsafe void UnmanagedCleanupCode()
    {
      if (m_spEntity != null)
      {
        VisBaseEntityPtr_Delete(m_spEntity, 1);
        m_spEntity = null;
      }

      if (m_pEntityRot != null) { delete(m_pEntityRot); m_pEntityRot = null; }
      if (m_pAxis != null) { delete(m_pAxis); m_pAxis = null; }
    }


    public void UpdateGizmoModel()
    {
      CreateGizmoEntity(DragMode, _bAnyYawOnly, false);
    }

    public void OnNewSceneInitialized()
    {
      UpdateGizmoModel();
    }

    public unsafe void OnSceneDeinitialized()
    {
      // Hides the entity without releasing the handle; the handle is released only in the two
      // cleanup paths.
      VisBaseEntityPtr_SetVisible(m_spEntity, false);
    }

    public override ShapeDragMode DragMode
    {
      set
      {
        // A repeated value is ignored, and so is any change while a mouse drag is in progress, so
        // the mode cannot switch in the middle of an active drag.
        if (m_eCurrentDragMode == value || IMouseContext.DraggingInProgress) return;

        m_eCurrentDragMode = value;
        // The base value must be set before UpdateGizmoModel, because that method reads DragMode
        // to choose which model to create.
        base.DragMode = value;

        UpdateGizmoModel();
        RecalcGizmoPos();

        OnGizmoChanged(new GizmoChangedArgs(value));
      }
    }

    override public void UpdateVisibleState()
    {
      base.UpdateVisibleState();
      UpdateGizmoModel();
    }

    public override void OnShowGizmo([MarshalAs(UnmanagedType.U1)] bool bShow)
    {

    }

    unsafe override public void SetOrigin(float x, float y, float z)
    {
      // Without an entity the origin is simply dropped, not stored for later.
      if (GetEntity() != null)
      {
        VisBaseEntity_cl_SetPosition((VisObject3D_cl*)GetEntity(), x, y, z);
      }
    }

    public float GetModelScaling()
    {
      return m_fModelScaling;
    }

    public static unsafe void MakeLocal(hkvVec3* vDestDelta, hkvVec3* vAxis1, hkvVec3* vAxis2, int iAxisComponent1, int iAxisComponent2)
    {
      // Projects the delta onto two axes and writes each projection into the chosen component of
      // an otherwise zero vector. Example: delta (1,2,3) with axes (1,0,0) and (0,1,0) and
      // components 2 and 0 gives (2,0,1). If both components are the same, the second projection
      // wins.
      float f1 = hkvVec3_dot(vDestDelta, vAxis1);
      float f2 = hkvVec3_dot(vDestDelta, vAxis2);

      hkvVec3_setZero(vDestDelta);
      *hkvVec3_get(vDestDelta, (uint)iAxisComponent1) = f1;
      *hkvVec3_get(vDestDelta, (uint)iAxisComponent2) = f2;
    }

    public static unsafe void MakeLocal(hkvVec3* vDestDelta, hkvVec3* vAxis, int iAxisComponent)
    {
      // Single-axis form: delta (1,2,3) with axis (0,0,1) and component 0 gives (3,0,0).
      float f = hkvVec3_dot(vDestDelta, vAxis);

      hkvVec3_setZero(vDestDelta);
      *hkvVec3_get(vDestDelta, (uint)iAxisComponent) = f;
    }

    public unsafe VisBaseEntity_cl* GetEntity()
    {
      // Returns the entity held by the handle field; SetOrigin treats a null result as having no
      // entity.
      return VisBaseEntityPtr_GetPtr(m_spEntity);
    }
  }
}
