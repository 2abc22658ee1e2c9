// Stand-in for the native engine: the asset library's manifest settings page; its close request callback is pointed to 24 bytes in.
public unsafe struct allatorManifestSettingsDlg
{
    public allatorQtWindowContainer m_container;
    public hkvCallback* m_pOnRequestClose;
    public hkvCallback m_OnRequestClose;
}
