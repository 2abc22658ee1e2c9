using ManagedFramework;

namespace SoundManaged
{
	// the native side of a sound: created from its file with its flags, disposed with the engine instance
	public partial class EngineInstanceSound : IEngineInstanceObject3D
	{
		/// <summary>
		/// Replaces the native sound by a new one of the file with the flags, which are kept. No file
		/// leaves no native sound. Returns whether there is one.
		/// </summary>
		public bool CreateSound(string filename, SoundCreationFlags_e eFlags)
		{
			DisposeNativeInstance();
			m_eSoundFlags = eFlags;
			if (string.IsNullOrEmpty(filename))
				return false;
			unsafe
			{
				m_pSound = VisSoundAPI_cl.Vis_Sound_Create(filename, (int)eFlags);
				return m_pSound != null;
			}
		}

		public void DisposeNativeInstance()
		{
			unsafe
			{
				if (m_pSound == null)
					return;
				VisSoundAPI_cl.Vis_Sound_Dispose(m_pSound);
				m_pSound = null;
			}
		}
	}
}
