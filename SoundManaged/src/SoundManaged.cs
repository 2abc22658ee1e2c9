/*
 * Wraps native engine objects so the editor can place and drive them: one class holds a native
 * sound object and another holds a sound collision entity paired with its mesh instance.
 * Transform, visibility and playback calls go straight to the native API through pointers that are
 * null-checked on every call, so each call does nothing while its pointer is unset. The collision
 * wrapper combines its visible and selected flags into one visibility mask on the entity. The
 * static module class hands the sound engine plugin to the managed module at init and passes it
 * back at deinit.
 */
using System.Windows.Forms;

using CSharpFramework;
using CSharpFramework.View;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Dialogs;
using CSharpFramework.Actions;
using CSharpFramework.Shapes;

using ManagedFramework;

namespace SoundManaged
{
	/// <summary>
	/// Apart from None, every value is a distinct power of two, so the values can be OR-ed
	/// together.
	/// </summary>
	public enum SoundCreationFlags_e
	{
		None = 0,
		Is3D = 256,
		Looped = 1,
		Paused = 4,
		Mute = 8,
		NoDispose = 16,
		Streaming = 512,
	}

	// a sound placed into the 3D world
	public partial class EngineInstanceSound : IEngineInstanceObject3D
	{
		bool m_bIsVisible;
		/// <summary>
		/// Null until assigned; every method checks it first, so IsPlaying returns false and the
		/// other calls do nothing until it is set.
		/// </summary>
		unsafe VSoundObject* m_pSound;
		SoundCreationFlags_e m_eSoundFlags;

		public EngineInstanceSound()
		{
			m_bIsVisible = true;
			unsafe
			{
				m_pSound = null;
			}
			m_eSoundFlags = SoundCreationFlags_e.None;
		}

		public override void DisposeObject()
		{
			DisposeNativeInstance();
		}

		public override void SetVisible(bool bStatus)
		{
			m_bIsVisible = bStatus;
		}

		public override void SetPosition(float x, float y, float z)
		{
			unsafe
			{
				// The pointer is read into a local once, so the null check and the native call use
				// the same value.
				VSoundObject* pSound = m_pSound;
				if (pSound != null) 
					VisBase_cl.Vis_Object3D_SetPosition((VisObject3D_cl*)pSound,x,y,z);
			}
		}

		public override void SetOrientation(float yaw,float pitch, float roll)
		{
			unsafe
			{
				VSoundObject* pSound = m_pSound;
				if (pSound != null) 
					VisBase_cl.Vis_Object3D_SetOrientation((VisObject3D_cl*)pSound, yaw, pitch, roll);
			}
		}

		/// <summary>
		/// Scaling is not applied to the sound object.
		/// </summary>
		public override void SetScaling(float x, float y, float z)
		{
			return;
		}

		public override bool GetLocalBoundingBox(ref BoundingBox bbox)
		{
			// The box is a cube centred on the origin, five scaled units to each side; with
			// GlobalUnitScaling 2 it spans -10 to 10 on every axis.
			float s = EditorManager.Settings.GlobalUnitScaling*5f;
			float n = -s;
			bbox.Set(n,n,n, s,s,s);
			return true;
		}

		public override void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
		{
		}

		public override unsafe void* GetObject3D()
		{
			return m_pSound;
		}

		// interface
		public void SetVolume(float fVol)
		{
			unsafe
			{
				if (m_pSound != null)
					VisSoundAPI_cl.Vis_Sound_SetVolume(m_pSound, fVol);
			}
		}

		public void Set3DFadeDistance(float fMin, float fMax)
		{
			unsafe
			{
				if (m_pSound != null)
					VisSoundAPI_cl.Vis_Sound_Set3DFadeDistance(m_pSound,fMin,fMax);
			}
		}

		public void SetConeAngles(bool bDirectional, float fInside, float fOutside)
		{
			unsafe
			{
				// A non-directional sound gets -1 for both angles instead of the given values.
				if (m_pSound != null)
					VisSoundAPI_cl.Vis_Sound_SetConeAngles(m_pSound,bDirectional ? fInside : -1f, bDirectional ? fOutside : -1f);
			}
		}

		public void Play()
		{
			unsafe
			{
				if (m_pSound != null)
					VisSoundAPI_cl.Vis_Sound_Play(m_pSound,0f,true);
			}
		}

		public bool IsPlaying()
		{
			unsafe
			{
				if (m_pSound != null)
					return VisSoundAPI_cl.Vis_Sound_IsPlaying(m_pSound);
			}
			return false;
		}

		public void Stop()
		{
			unsafe
			{
				if (m_pSound != null)
					VisSoundAPI_cl.Vis_Sound_Stop(m_pSound);
			}
		}

		public bool IsValid() { unsafe {return m_pSound!=null;}}
	}


	// collision mesh (dummy object - pretend it's a Entity)
	public partial class EngineInstanceSoundCollision : IEngineInstanceObject3D
	{
		/// <summary>
		/// Neither flag alone decides visibility; UpdateVisibleStatus combines them.
		/// </summary>
		public bool m_bIsVisible;
		public bool m_bSelected;

		public unsafe VisBaseEntity_cl *m_pEntity;
		public unsafe VSoundCollisionMeshInstance* m_pMeshInstance;

		public override void SetVisible(bool bStatus)
		{
			m_bIsVisible = bStatus;
			UpdateVisibleStatus();
		}

		public override void SetPosition(float x, float y, float z)
		{
			unsafe
			{
				// The entity and mesh instance are moved separately, and either may be null
				// without affecting the other.
				VisBaseEntity_cl* entity = m_pEntity;
				if (entity != null) 
					VisBase_cl.Vis_Object3D_SetPosition((VisObject3D_cl*)entity,x,y,z);
				VSoundCollisionMeshInstance* instance = m_pMeshInstance;
				if (instance != null) 
					VisBase_cl.Vis_Object3D_SetPosition((VisObject3D_cl*)instance,x,y,z);
			}
		}

		public override void SetOrientation(float yaw,float pitch, float roll)
		{
			unsafe
			{
				VisBaseEntity_cl* entity = m_pEntity;
				if (entity != null) 
					VisBase_cl.Vis_Object3D_SetOrientation((VisObject3D_cl*)entity, yaw, pitch, roll);
				VSoundCollisionMeshInstance* instance = m_pMeshInstance;
				if (instance != null) 
					VisBase_cl.Vis_Object3D_SetOrientation((VisObject3D_cl*)instance, yaw, pitch, roll);
			}
		}

		public override void TraceShape(Shape3D ownerShape, Vector3F rayStart, Vector3F rayEnd, ref ShapeTraceResult result)
		{
		}

		/// <summary>
		/// The mesh instance, not the entity, is returned as this object's 3D object.
		/// </summary>
		public override unsafe void* GetObject3D()
		{
			return m_pMeshInstance;
		}

		public unsafe void UpdateVisibleStatus()
		{
			VisBaseEntity_cl* entity = m_pEntity;
			// The entity is drawn only when it is both visible and selected; visible true with
			// selected false gives a mask of 0, which hides it.
			if (entity!= null)
				VisBaseEntity_cl.Vis_BaseEntity_SetEntityVisStatus(entity, (int)(m_bIsVisible && m_bSelected ? 0xFFFFFFFF : 0u));
		}

		/// <summary>
		/// Both setters refresh the mask, so the order of SetSelected and SetVisible calls does not
		/// matter.
		/// </summary>
		public void SetSelected(bool bStatus)
		{
			m_bSelected = bStatus;
			UpdateVisibleStatus();
		}
	}

	public class ManagedModule
	{
		/// <summary>
		/// The plugin is looked up with the same getter that DeInitManagedModule uses to pass it
		/// back for teardown.
		/// </summary>
		public static unsafe void InitManagedModule()
		{
			VisSoundManagedModule_cl.VSoundManaged_SetModule(VisSoundManagedModule_cl.GetEnginePlugin_SoundEnginePlugin());
		}
		public static unsafe void DeInitManagedModule()
		{
			VisSoundManagedModule_cl.VSoundManaged_DeInitModule(VisSoundManagedModule_cl.GetEnginePlugin_SoundEnginePlugin());
		}
	}
}
