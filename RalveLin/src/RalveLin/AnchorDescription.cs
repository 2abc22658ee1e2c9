using System;
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace RalveLin
{
  /// <summary>
  /// One anchor of a constraint: a static point in the world (an anchor shape), or an entity with a
  /// position in the entity's local space.
  /// </summary>
  public unsafe class AnchorDescription : IDisposable
  {
    #region Constructors

    /// <summary>
    /// A static anchor at the position of the anchor shape.
    /// </summary>
    public AnchorDescription(long iAnchorId, Shape3D pStaticAnchorShape)
    {
      m_iAnchorId = iAnchorId;
      m_pStaticAnchorShape = pStaticAnchorShape;
      m_pEntityPtr = null;
    }

    /// <summary>
    /// A moving anchor on the entity, which is held through a weak pointer; the local space
    /// position is a boxed Vector3F.
    /// </summary>
    public AnchorDescription(long iAnchorId, VisBaseEntity_cl* pEntity, ValueType pLocalSpacePosition)
    {
      m_iAnchorId = iAnchorId;
      m_pStaticAnchorShape = null;
      m_pEntityPtr = VEntityWeakPtr.New(pEntity);
      m_vLocalSpacePosition = (Vector3F)pLocalSpacePosition;
    }

    #endregion

    public long GetId()
    {
      return m_iAnchorId;
    }

    /// <summary>
    /// The anchor's entity; null for a static anchor.
    /// </summary>
    public VisBaseEntity_cl* GetEntity()
    {
      if (m_pEntityPtr == null)
      {
        return null;
      }
      return (VisBaseEntity_cl*)m_pEntityPtr->m_pProxy->m_pEntity;
    }

    /// <summary>
    /// The pivot the native constraint is created with: the local space position on the entity, or
    /// the anchor shape's position in the world.
    /// </summary>
    internal void GetPivot(hkvVec3* pvPivot)
    {
      Vector3F vPivot = m_pEntityPtr != null ? m_vLocalSpacePosition : m_pStaticAnchorShape.Position;
      pvPivot->x = vPivot.X;
      pvPivot->y = vPivot.Y;
      pvPivot->z = vPivot.Z;
    }

    /// <summary>
    /// Releases the weak pointer to the entity.
    /// </summary>
    public void Dispose()
    {
      if (m_pEntityPtr != null)
      {
        VEntityWeakPtr.Delete(m_pEntityPtr);
      }
      m_pEntityPtr = null;
      m_pStaticAnchorShape = null;
    }

    #region Instance data

    protected long m_iAnchorId;
    protected Shape3D m_pStaticAnchorShape;
    protected VEntityWeakPtr* m_pEntityPtr;
    protected Vector3F m_vLocalSpacePosition;

    #endregion
  }
}
