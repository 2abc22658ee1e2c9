// Stand-in for the native engine: the data of a native dialog's request to close (1 accepts, 0 cancels).
public struct hkvRequestDialogCloseData
{
    public hkvCallbackData m_base;
    public int m_iResult;
}
