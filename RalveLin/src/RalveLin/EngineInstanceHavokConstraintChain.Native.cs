using System;

namespace RalveLin
{
  public partial class EngineInstanceHavokConstraintChain
  {
    /// <summary>
    /// The native chain is made from the type, its state and the two anchors it hangs between, and
    /// none of them can change afterwards, so any change builds it again.
    /// </summary>
    protected override unsafe void RecreateNativeObject()
    {
      if (m_pConstraintChain != null)
      {
        VRefCounter.Release((VRefCounter*)m_pConstraintChain);
        m_pConstraintChain = null;
      }
      m_bConfigurationValid = true;
      if (m_pState == null || !AreBothAnchorsDefined())
      {
        return;
      }

      vHavokConstraintChainDesc* pDesc = m_pState.GetNativeDesc();
      pDesc->m_pFirstEntity = GetAnchorSetup(m_pFirstAnchor, &pDesc->m_vFirstPivot);
      pDesc->m_pSecondEntity = GetAnchorSetup(m_pSecondAnchor, &pDesc->m_vSecondPivot);
      m_pConstraintChain = NativeMethods.vHavokConstraintChain_Create((int)m_eType, pDesc);
      NativeMethods.vHavokConstraintChainDesc_Delete(pDesc);
      m_bConfigurationValid = m_pConstraintChain != null;

      UpdateObjectKey();
    }

    /// <summary>
    /// Applies the cached object key to the native chain.
    /// </summary>
    protected override unsafe void UpdateObjectKey()
    {
      if (m_pConstraintChain != null)
      {
        NativeMethods.vHavokConstraintChain_SetObjectKey(m_pConstraintChain, m_sCachedObjectKey);
      }
    }
  }

  public partial class BallAndSocketConstraintChainState
  {
    protected override unsafe vHavokConstraintChainDesc* CreateNativeDesc()
    {
      return NativeMethods.vHavokBallAndSocketConstraintChainDesc_New();
    }
  }

  public partial class StiffSpringConstraintChainState
  {
    protected override unsafe vHavokConstraintChainDesc* CreateNativeDesc()
    {
      return NativeMethods.vHavokStiffSpringConstraintChainDesc_New();
    }
  }
}
