using System;
using CSharpFramework.Math;
using VisionManaged;

namespace RalveLin
{
  public abstract partial class EngineInstanceHavokConstraintBase
  {
    /// <summary>
    /// The anchor in the first slot; null while it is empty.
    /// </summary>
    public AnchorDescription FirstAnchor
    {
      get
      {
        return m_pFirstAnchor;
      }
    }

    /// <summary>
    /// The anchor in the second slot; null while it is empty.
    /// </summary>
    public AnchorDescription SecondAnchor
    {
      get
      {
        return m_pSecondAnchor;
      }
    }

    /// <summary>
    /// Stores the orientation (degrees) and the constraint axis, the rotated x axis. Like the
    /// position, it is used when the native constraint is next created.
    /// </summary>
    public override void SetOrientation(float yaw, float pitch, float roll)
    {
      m_oriY = yaw;
      m_oriP = pitch;
      m_oriR = roll;
      Matrix3F rotation = new Matrix3F();
      rotation.FromEuler(yaw, pitch, roll);
      m_dirX = rotation.M11;
      m_dirY = rotation.M21;
      m_dirZ = rotation.M31;
    }

    /// <summary>
    /// The native entity of the entity's engine instance; null if it has none.
    /// </summary>
    protected unsafe VisBaseEntity_cl* GetNativeEntityFromEngineInstance(EngineInstanceEntity pEntity)
    {
      if (pEntity == null)
      {
        return null;
      }
      return (VisBaseEntity_cl*)pEntity.GetNativeObject().ToPointer();
    }

    /// <summary>
    /// The anchor's entity and pivot; a missing anchor is the world at the constraint's position.
    /// </summary>
    protected unsafe VisBaseEntity_cl* GetAnchorSetup(AnchorDescription pAnchor, hkvVec3* pvPivot)
    {
      if (pAnchor == null)
      {
        *pvPivot = new hkvVec3(m_posX, m_posY, m_posZ);
        return null;
      }
      pAnchor.GetPivot(pvPivot);
      return pAnchor.GetEntity();
    }
  }
}
