// Stand-in for the native engine: the asset library's window container (laid out as hkvQtWindowContainer).
public struct allatorQtWindowContainer
{
    public hkvQtWindowContainer m_container;
}
