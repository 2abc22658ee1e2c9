// Stand-in for the native engine: the asset library's profile settings page.
public struct hkvProfileSettingsDlg
{
    public hkvQtWindowContainer m_container;
    public bool m_bModifiable;
}
