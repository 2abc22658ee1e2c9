// Stand-in for the native engine: the sound plug-in's calls (create, dispose, volume, fade, cones, play); nothing is heard.

public static unsafe class VisSoundAPI_cl
{
    /// <summary>A new sound of the file with the flags (SoundCreationFlags_e); not playing.</summary>
    public static VSoundObject* Vis_Sound_Create(string filename, int iFlags)
    {
        VSoundObject* pSound = EngineStandIn.New<VSoundObject>();
        pSound->m_iFlags = iFlags;
        return pSound;
    }

    public static void Vis_Sound_Dispose(VSoundObject* pSound)
    {
        pSound->m_bPlaying = 0;
        pSound->m_bDisposed = 1;
    }

    public static void Vis_Sound_SetVolume(VSoundObject* pSound, float fVolume)
    {
        pSound->m_fVolume = fVolume;
    }

    public static void Vis_Sound_Set3DFadeDistance(VSoundObject* pSound, float fMin, float fMax)
    {
        pSound->m_fFadeMin = fMin;
        pSound->m_fFadeMax = fMax;
    }

    public static void Vis_Sound_SetConeAngles(VSoundObject* pSound, float fInside, float fOutside)
    {
        pSound->m_fConeInside = fInside;
        pSound->m_fConeOutside = fOutside;
    }

    public static void Vis_Sound_Play(VSoundObject* pSound, float fStartTime, bool bAlsoInEditor)
    {
        pSound->m_bPlaying = 1;
    }

    public static bool Vis_Sound_IsPlaying(VSoundObject* pSound)
    {
        return pSound->m_bPlaying != 0;
    }

    public static void Vis_Sound_Stop(VSoundObject* pSound)
    {
        pSound->m_bPlaying = 0;
    }

    /// <summary>A new instance of the mesh file's geometry that occludes sounds.</summary>
    public static VSoundCollisionMeshInstance* Vis_SoundCollisionMesh_Create(string meshFile)
    {
        return EngineStandIn.New<VSoundCollisionMeshInstance>();
    }

    public static void Vis_SoundCollisionMesh_Dispose(VSoundCollisionMeshInstance* pInstance)
    {
        pInstance->m_bDisposed = 1;
    }
}
