// The handle holders that the callback handlers carry 8 bytes in: each keeps the GCHandle of the
// managed object that its handler's callbacks go to (see Module1's Allocate/Free/Get functions).

public unsafe struct AssetManagerRoot
{
    public void* m_pHandle;
}

public unsafe struct ProfileManagerRoot
{
    public void* m_pHandle;
}

public unsafe struct AssetBrowserDlgRoot
{
    public void* m_pHandle;
}

public unsafe struct AssetBrowserPanelRoot
{
    public void* m_pHandle;
}

public unsafe struct CollectionPanelRoot
{
    public void* m_pHandle;
}

public unsafe struct ManifestSettingsDlgRoot
{
    public void* m_pHandle;
}
