using System;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using VisionManaged;

namespace PhysXManaged
{
	public partial class ActorDescription
	{
		/// <summary>
		/// Constructor for an entity actor; the entity is held through a weak pointer, at the
		/// given position relative to it.
		/// </summary>
		public unsafe ActorDescription(Int64 iActorId, vPhysXEntity* pEntity, ref Vector3F vRelEntityPos)
		{
			this.iActorId = iActorId;
			m_pStaticAnchorShape = null;
			m_pEntityPtr = VEntityWeakPtr.New(pEntity);
			this.vRelEntityPos = vRelEntityPos;
		}

		/// <summary>
		/// Releases the weak pointer to the entity.
		/// </summary>
		public unsafe void Release()
		{
			if (m_pEntityPtr == null)
				return;
			VEntityWeakPtr.Delete(m_pEntityPtr);
			m_pEntityPtr = null;
		}
	}

	public partial class EngineInstancePhysXJoint
	{
		/// <summary>
		/// Applies changed type properties; the native joint is rebuilt from them.
		/// </summary>
		public void SetJointProperties(JointStateBase jointState)
		{
			m_pJointState = jointState;
			RecreateNativeJoint();
		}

		/// <summary>
		/// The native joint is made from the type, its state and the actors, and none of them
		/// can change afterwards, so any change builds it again. A joint needs a state, an actor
		/// and at least one entity: between world actors alone it would join the world to
		/// itself, and its configuration is invalid.
		/// </summary>
		protected unsafe void RecreateNativeJoint()
		{
			if (m_pJoint != null)
			{
				Module1.vPhysXJointDelete(m_pJoint);
				m_pJoint = null;
			}
			m_bConfigurationValid = true;
			if (m_pJointState == null || (m_pFirstActorSetup == null && m_pSecondActorSetup == null))
				return;

			vPhysXEntity* pFirstEntity = m_pFirstActorSetup != null ? m_pFirstActorSetup.GetEntity() : null;
			vPhysXEntity* pSecondEntity = m_pSecondActorSetup != null ? m_pSecondActorSetup.GetEntity() : null;
			if (pFirstEntity == null && pSecondEntity == null)
			{
				m_bConfigurationValid = false;
				return;
			}

			VVertex3f vFirstAnchor, vSecondAnchor;
			GetActorAnchor(m_pFirstActorSetup, &vFirstAnchor);
			GetActorAnchor(m_pSecondActorSetup, &vSecondAnchor);

			NxJointDesc* pDesc = m_pJointState.GetNativeDesc();
			m_pJoint = Module1.vPhysXJointCreate((int)m_jointType, pDesc, pFirstEntity, pSecondEntity, &vFirstAnchor, &vSecondAnchor);
			Module1.delete(pDesc);
			m_bConfigurationValid = m_pJoint != null;

			UpdateBreakableState();
		}

		/// <summary>
		/// The actor's anchor; a missing actor is the world at the joint's position.
		/// </summary>
		unsafe void GetActorAnchor(ActorDescription pActor, VVertex3f* pvAnchor)
		{
			if (pActor != null)
			{
				pActor.GetAnchorPosition(pvAnchor);
				return;
			}
			pvAnchor->x = m_posX; pvAnchor->y = m_posY; pvAnchor->z = m_posZ;
		}

		/// <summary>
		/// The native entity of the entity's engine instance; null if it has none.
		/// </summary>
		protected unsafe vPhysXEntity* GetNativeEntityFromEngineInstance(EngineInstanceEntity pEntity)
		{
			if (pEntity == null)
				return null;
			return (vPhysXEntity*)pEntity.GetNativeObject().ToPointer();
		}

		/// <summary>
		/// Draws the joint state between the two anchors.
		/// </summary>
		public unsafe void VisualizeJointState(VisionViewBase view, ShapeRenderMode mode)
		{
			if (m_pJointState == null)
				return;
			VVertex3f vStart, vEnd, vJointPos, vJointDir;
			GetActorAnchor(m_pFirstActorSetup, &vStart);
			GetActorAnchor(m_pSecondActorSetup, &vEnd);
			vJointPos.x = m_posX; vJointPos.y = m_posY; vJointPos.z = m_posZ;
			vJointDir.x = m_dirX; vJointDir.y = m_dirY; vJointDir.z = m_dirZ;
			m_pJointState.Visualize(Module1.GetDebugRenderInterface(), &vStart, &vEnd, &vJointPos, &vJointDir);
		}
	}
}
