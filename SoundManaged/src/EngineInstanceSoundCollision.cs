using ManagedFramework;

namespace SoundManaged
{
	// creation and removal of the collision mesh's helper entity and mesh instance
	public partial class EngineInstanceSoundCollision : IEngineInstanceObject3D
	{
		/// <summary>
		/// Creates the helper entity that shows the mesh file and the mesh instance that occludes
		/// sounds. No file creates neither. Starts visible and not selected, so the entity is hidden.
		/// </summary>
		public EngineInstanceSoundCollision(string meshFile)
		{
			m_bIsVisible = true;
			m_bSelected = false;
			unsafe
			{
				m_pEntity = null;
				m_pMeshInstance = null;
				if (!string.IsNullOrEmpty(meshFile))
				{
					m_pEntity = VisBaseEntity_cl.Create();
					VisBaseEntity_cl.Vis_BaseEntity_SetMesh(m_pEntity, meshFile);
					m_pMeshInstance = VisSoundAPI_cl.Vis_SoundCollisionMesh_Create(meshFile);
				}
			}
			UpdateVisibleStatus();
		}

		public override void DisposeObject()
		{
			unsafe
			{
				if (m_pEntity != null)
					VisBaseEntity_cl.Vis_BaseEntity_DisposeObject(m_pEntity);
				m_pEntity = null;
				if (m_pMeshInstance != null)
					VisSoundAPI_cl.Vis_SoundCollisionMesh_Dispose(m_pMeshInstance);
				m_pMeshInstance = null;
			}
		}
	}
}
