using System;

namespace RalveLin
{
    public partial class EngineInstanceHavokConstraint
    {
        /// <summary>
        /// The native constraint is made from the type, its state and the anchors, and none of them
        /// can change afterwards, so any change builds it again. It needs a state and at least one
        /// anchor on an entity: between the world and itself nothing can be constrained, and the
        /// configuration is invalid.
        /// </summary>
        protected override unsafe void RecreateNativeObject()
        {
            if (m_pConstraint != null)
            {
                NativeMethods.vHavokConstraint_UnRef((VRefCounter*)m_pConstraint);
                m_pConstraint = null;
            }
            m_bConfigurationValid = true;
            if (m_pConstraintState == null || (m_pFirstAnchor == null && m_pSecondAnchor == null))
                return;

            // After the ordering, the first anchor has the entity if either has one.
            EnsureAnchorOrder();
            AnchorDescription pFirstAnchor = m_pFirstAnchor != null ? m_pFirstAnchor : m_pSecondAnchor;
            AnchorDescription pSecondAnchor = m_pFirstAnchor != null ? m_pSecondAnchor : null;
            if (pFirstAnchor.GetEntity() == null)
            {
                m_bConfigurationValid = false;
                return;
            }

            vHavokConstraintDesc* pDesc = NativeMethods.vHavokConstraintDesc_New((int)m_constraintType);
            pDesc->m_pFirstEntity = GetAnchorSetup(pFirstAnchor, &pDesc->m_vFirstPivot);
            pDesc->m_pSecondEntity = GetAnchorSetup(pSecondAnchor, &pDesc->m_vSecondPivot);
            pDesc->m_vConstraintPivot = new hkvVec3(m_posX, m_posY, m_posZ);
            pDesc->m_vConstraintAxis = new hkvVec3(m_dirX, m_dirY, m_dirZ);
            m_pConstraintState.FillNativeDesc(pDesc);
            m_pConstraint = NativeMethods.vHavokConstraint_Create(pDesc);
            NativeMethods.vHavokConstraintDesc_Delete(pDesc);
            m_bConfigurationValid = m_pConstraint != null;

            UpdateObjectKey();
        }

        /// <summary>
        /// Applies the cached object key to the native constraint
        /// </summary>
        protected override unsafe void UpdateObjectKey()
        {
            if (m_pConstraint != null)
                NativeMethods.vHavokConstraint_SetObjectKey(m_pConstraint, m_sCachedObjectKey);
        }
    }
}
