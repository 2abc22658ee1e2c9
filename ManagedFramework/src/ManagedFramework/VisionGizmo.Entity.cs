using CSharpFramework;
using CSharpFramework.Shapes;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public partial class VisionGizmo
  {
    /// <summary>
    /// Creates the gizmo entity on first use (or again when bForceRecreate); it is shown only
    /// while a drag mode is set and the gizmo is visible.
    /// </summary>
    unsafe void CreateGizmoEntity(ShapeDragMode eMode, bool bYawOnly, bool bForceRecreate)
    {
      if (m_spEntity == null)
        m_spEntity = VisBaseEntityPtr_New();
      if (VisBaseEntityPtr_GetPtr(m_spEntity) == null || bForceRecreate)
        VisBaseEntityPtr_Set(m_spEntity, Game_CreateEntity());
      if (m_pEntityRot == null)
        m_pEntityRot = (hkvMat3*)VBaseAlloc(sizeof(hkvMat3));
      if (m_pAxis == null)
        m_pAxis = (hkvVec3*)VBaseAlloc(sizeof(hkvVec3));

      VisBaseEntityPtr_SetVisible(m_spEntity, eMode != ShapeDragMode.DRAG_NONE && Visible);
    }

    /// <summary>
    /// The gizmo model keeps the editor's unit scaling, so it has the same size in every scene.
    /// </summary>
    unsafe void RecalcGizmoPos()
    {
      if (GetEntity() == null)
        return;
      m_fModelScaling = EditorManager.Settings.GlobalUnitScaling;
      VisBaseEntity_cl_SetScaling((VisObject3D_cl*)GetEntity(), m_fModelScaling);
    }
  }
}
