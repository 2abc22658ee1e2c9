// Stand-in for the native engine: an asset profile (its name and target platform).
public unsafe struct hkvAssetProfile
{
    public sbyte* m_szName;
    public int m_ePlatform;
}
