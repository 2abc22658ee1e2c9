// Stand-in for the native engine: a particle effect file resource (its emitter groups) and the particle effects' resource manager.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisParticleEffectFile_cl
{
    /// <summary>Resource flag: the resource is loaded.</summary>
    public const int RESOURCEFLAG_LOADED = 1;

    public VManagedResource m_base;
    public int m_iGroupCount;
    public VisParticleGroupDescriptor_cl** m_pGroups;

    static VResourceManager* s_pManager;

    /// <summary>
    /// The particle effects' resource manager, one per process; its resource list keeps the count at
    /// byte 16 and the VManagedResource** storage at byte 20.
    /// </summary>
    public static VResourceManager* GlobalManager()
    {
        if (s_pManager == null)
            s_pManager = EngineStandIn.New<VResourceManager>();
        return s_pManager;
    }

    /// <summary>
    /// The loaded effect file of that name (the stand-in reads no file: it has no groups until
    /// AddEmitterGroup), added to the global manager's resources.
    /// </summary>
    public static VisParticleEffectFile_cl* Create(string szFilename)
    {
        VisParticleEffectFile_cl* pFile = EngineStandIn.New<VisParticleEffectFile_cl>();
        pFile->m_base.FileName = VString.FromString(szFilename);
        *(int*)(pFile->m_base.m_data + 20) = RESOURCEFLAG_LOADED;

        byte* pList = GlobalManager()->m_data + 12;
        int iCount = *(int*)(pList + 4);
        VManagedResource** pResources = (VManagedResource**)EngineStandIn.Alloc((iCount + 1) * sizeof(void*));
        for (int i = 0; i < iCount; i++)
            pResources[i] = (*(VManagedResource***)(pList + 8))[i];
        pResources[iCount] = &pFile->m_base;
        *(VManagedResource***)(pList + 8) = pResources;
        *(int*)(pList + 4) = iCount + 1;
        return pFile;
    }

    /// <summary>Appends a group of that name with a zeroed emitter.</summary>
    public static VisParticleGroupDescriptor_cl* AddEmitterGroup(VisParticleEffectFile_cl* pFile, string szName)
    {
        VisParticleGroupDescriptor_cl* pGroup = EngineStandIn.New<VisParticleGroupDescriptor_cl>();
        pGroup->m_sName = VString.FromString(szName);
        pGroup->m_pEmitter = EngineStandIn.New<VisParticleEmitter_cl>();

        VisParticleGroupDescriptor_cl** pGroups = (VisParticleGroupDescriptor_cl**)EngineStandIn.Alloc((pFile->m_iGroupCount + 1) * sizeof(void*));
        for (int i = 0; i < pFile->m_iGroupCount; i++)
            pGroups[i] = pFile->m_pGroups[i];
        pGroups[pFile->m_iGroupCount] = pGroup;
        pFile->m_pGroups = pGroups;
        pFile->m_iGroupCount++;
        return pGroup;
    }
}
