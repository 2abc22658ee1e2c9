// Stand-in for the native engine: the asset library's profile manager (the project's profiles and its callbacks).
public unsafe struct allatorProfileManager
{
    public hkvCallback m_OnProfilesLoaded;
    public hkvCallback m_OnProfilesUnloaded;
    public hkvAssetProfile* m_pProfiles;
    public int m_iProfileCount;
    /// <summary>Index of the active profile; -1 for none.</summary>
    public int m_iActiveProfile;
}
