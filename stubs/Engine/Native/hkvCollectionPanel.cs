// Stand-in for the native engine: the asset library's collection panel widget.
public struct hkvCollectionPanel
{
    public hkvQtWindowContainer m_container;
}
