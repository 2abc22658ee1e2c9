// Stand-in for the native engine: the asset library's asset browser widget and the assets picked in it.
public unsafe struct allatorAssetBrowserDlg
{
    public allatorQtWindowContainer m_container;
    /// <summary>Triggered when assets are picked.</summary>
    public hkvCallback m_OnSelectionChanged;
    public sbyte** m_pSelectedAssets;
    public int m_iSelectedAssetCount;
    /// <summary>Whether the pick is final (the browser's dialog may close).</summary>
    public bool m_bAccepted;
}
