// Stand-in for the native engine: the data of the request to enable or disable the application's windows.
public struct hkvEnableWindowData
{
    public hkvCallbackData m_base;
    public bool m_bEnable;
}
