// Stand-in for the native engine: the asset library's tag manager.
public struct allatorAssetTagManager
{
    public int m_iTagCount;
}
