using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Scene;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using VisionManaged;

namespace RalveLin
{
  /// <summary>
  /// A base implementation for a shared Havok constraint instance.
  /// </summary>
  public abstract partial class EngineInstanceHavokConstraintBase : IEngineShapeInstance
  {
    #region Constructor

    public EngineInstanceHavokConstraintBase()
    {
      try
      {
        // Anchors start empty; the first AddWorldAnchor or AddEntityAnchor fills the first slot,
        // the next one fills the second.
        m_pFirstAnchor = null;
        m_pSecondAnchor = null;
        m_bConfigurationValid = true;
        m_bDisposed = false;
      }
      catch
      {
        ((IDisposable)this).Dispose();
        throw;
      }
    }

    #endregion

    #region Private members
 
    /// <summary>
    /// Instance disposal code
    /// </summary>
    public override void DisposeObject()
    {
      // Both anchors are disposed and cleared, so a later RemoveAnchor or AddAnchor sees empty
      // slots. m_bDisposed makes the Add methods refuse afterwards.
      if (m_pFirstAnchor != null)
      {
        m_pFirstAnchor.Dispose();
      }
      m_pFirstAnchor = null;

      if (m_pSecondAnchor != null)
      {
        m_pSecondAnchor.Dispose();
      }
      m_pSecondAnchor = null;

      m_bDisposed = true;

    }
    #endregion

    #region Native object access functions
    
    /// <summary>
    /// Recreate a wrapped native Havok constraint object after its parameters have been changed.
    /// </summary>
    protected abstract void RecreateNativeObject();

    /// <summary>
    /// Update the key of the wrapped constraint native object.
    /// </summary>
    protected abstract void UpdateObjectKey();

    #endregion

    public override void SetVisible(bool bStatus)
    {
    }

    public override void SetPosition(float x, float y, float z)
    {
      m_posX = x;
      m_posY = y;
      m_posZ = z;
      
    }

    public override void SetScaling(float x, float y, float z)
    {
    }

    public override bool GetLocalBoundingBox(ref BoundingBox bbox)
    {
      // The box is a fixed cube of 5 units per side from the centre, scaled by the global unit
      // scale. With scaling 1 it spans -5 to 5 on each axis, whatever the anchors are.
      float f = 5.0f * EditorManager.Settings.GlobalUnitScaling;
      bbox.Set(-f, -f, -f, f, f, f);
      return true;
    }

    /// <summary>
    /// Set the shape-unique object key
    /// </summary>
    public override void SetObjectKey(string key)
    {
      // The key is cached before UpdateObjectKey runs, because subclasses read m_sCachedObjectKey
      // when they apply it to the native object.
      m_sCachedObjectKey = key;
      UpdateObjectKey();
    }

    /// <summary>
    /// Add a new anchor to the constraint instance.
    /// </summary>
    /// <param name="iAnchorId">The unique identifier for the anchor.</param>
    /// <param name="pStaticAnchorShape">A CSharpFramework shape for the static anchor.</param>
    /// <returns></returns>
    public bool AddWorldAnchor(long iAnchorId, Shape3D pStaticAnchorShape)
    {
      if (m_bDisposed)
      {
        Debug.Assert(false, "Engine instance has already been disposed!");
        return false;
      }
      // The caller should not add duplicate anchors
      if ((m_pFirstAnchor != null && m_pFirstAnchor.GetId() == iAnchorId) ||
          (m_pSecondAnchor != null && m_pSecondAnchor.GetId() == iAnchorId))
      {
        return true;
      }
      // At most two anchors are kept. A third distinct id returns false and the existing ones stay
      // unchanged.
      if (AreBothAnchorsDefined())
      {
        // We want at most two anchors in the constraint.
        return false;
      }
      if (m_pFirstAnchor == null)
      {
        m_pFirstAnchor = new AnchorDescription(iAnchorId, pStaticAnchorShape);
      }
      else if (m_pSecondAnchor == null)
      {
        m_pSecondAnchor = new AnchorDescription(iAnchorId, pStaticAnchorShape);
      }
      else
      {
        Debug.Assert(false);
        return false;
      }
      // Every change of anchors rebuilds the native constraint, because anchors are fixed when it
      // is created.
      RecreateNativeObject();

      return true;
    }

    /// <summary>
    /// Add a new moving anchor to the constraint instance.
    /// </summary>
    /// <param name="iAnchorId">The unique identifier for the anchor.</param>
    /// <param name="pEntity">The entity around which the anchor is attached.</param>
    /// <param name="pLocalSpacePosition">The local space position of the anchor.</param>
    /// <returns></returns>
    public unsafe bool AddEntityAnchor(long iAnchorId, EngineInstanceEntity pEntity, ValueType pLocalSpacePosition)
    {
      if (m_bDisposed)
      {
        Debug.Assert(false, "Engine instance has already been disposed!");
        return false;
      }
      // The caller should not add duplicate anchors
      if ((m_pFirstAnchor != null && m_pFirstAnchor.GetId() == iAnchorId) ||
          (m_pSecondAnchor != null && m_pSecondAnchor.GetId() == iAnchorId))
      {
        return true;
      }
      if (AreBothAnchorsDefined())
      {
        // We want at most two anchors in the constraint.
        return false;
      }
      // An entity with no native counterpart cannot be anchored. In that case false is returned
      // before any slot is filled.
      VisBaseEntity_cl* pNativeEntity = GetNativeEntityFromEngineInstance(pEntity);
      if (pNativeEntity == null)
      {
        return false;
      }
      if (m_pFirstAnchor == null)
      {
        m_pFirstAnchor = new AnchorDescription(iAnchorId, pNativeEntity, pLocalSpacePosition);
      }
      else if (m_pSecondAnchor == null)
      {
        m_pSecondAnchor = new AnchorDescription(iAnchorId, pNativeEntity, pLocalSpacePosition);
      }
      else
      {
        Debug.Assert(false);
        return false;
      }
      RecreateNativeObject();

      return true;
    }
    
    /// <summary>
    /// Remove an anchor from the constraint instance.
    /// </summary>
    /// <param name="iAnchorId">The unique identifier for the anchor.</param>
    /// <returns></returns>
    public bool RemoveAnchor(long iAnchorId)
    {
      // After disposal, removal is reported as success so that teardown code can call it
      // unconditionally.
      if (m_bDisposed)
      {
        return true;
      }
      if (m_pFirstAnchor != null && m_pFirstAnchor.GetId() == iAnchorId)
      {
        if (m_pFirstAnchor != null)
        {
          m_pFirstAnchor.Dispose();
        }
        m_pFirstAnchor = null;
      }
      else if (m_pSecondAnchor != null && m_pSecondAnchor.GetId() == iAnchorId)
      {
        if (m_pSecondAnchor != null)
        {
          m_pSecondAnchor.Dispose();
        }
        m_pSecondAnchor = null;
      }
      else
      {
        // An unknown id is not an error. It returns true without rebuilding the native object.
        return true;
      }

      RecreateNativeObject();

      return true;
    }

    /// <summary>
    /// Get true if both anchors are defined.
    /// </summary>
    /// <returns></returns>
    public bool AreBothAnchorsDefined()
    {
      if (m_pFirstAnchor != null && m_pSecondAnchor != null)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Check if the currently defined constraint configuration is supported by the native wrapper object.
    /// </summary>
    /// <returns></returns>
    public bool IsConfigurationValid()
    {
      // A live native object means the configuration was accepted. Otherwise the flag recorded at
      // the last creation attempt decides.
      if (GetNativeObject() != IntPtr.Zero)
      {
        return true;
      }
      return m_bConfigurationValid;
    }

    #region Instance data

    /// <summary>
    /// Position is stored only here; SetVisible and SetScaling are ignored by this instance.
    /// </summary>
    protected float m_posX;
    protected float m_posY;
    protected float m_posZ;
    protected float m_dirX;
    protected float m_dirY;
    protected float m_dirZ;
    protected float m_oriY;
    protected float m_oriP;
    protected float m_oriR;

    /// <summary>
    /// First anchor.
    /// </summary>
    protected AnchorDescription m_pFirstAnchor;

    /// <summary>
    /// Second anchor.
    /// </summary>
    protected AnchorDescription m_pSecondAnchor;

    /// <summary>
    /// Was native constraint created with a valid configuration?.
    /// </summary>
    protected bool m_bConfigurationValid;

    /// <summary>
    /// Disposal status
    /// </summary>
    protected bool m_bDisposed;

    /// <summary>
    /// The constraint default object key
    /// </summary>
    protected string m_sCachedObjectKey;
    #endregion
  }


}
