// Stand-in for the native engine: the asset library's asset manager (its switches, transform status and callbacks).
public struct allatorAssetManager
{
    public bool m_bAddToRCS;
    public bool m_bAddThumbnailsToRCS;
    public bool m_bAutomaticAssetTransform;
    public bool m_bBackgroundProcessing;
    public hkvTransformStatus m_TransformStatus;
    public hkvCallback m_OnTransformStatusChanged;
    public hkvCallback m_OnEngineMessage;
}
