// Stand-in for the native engine: the stored form of hkvUiService.HelpSystemQuery.
public struct HelpSystemQueryEnum
{
    public int m_value;
}
