// Stand-in for the native engine: the data of a message of the asset library's engine (0 error, 1 and 2 warnings).
public struct hkvEngineMessageData
{
    public hkvCallbackData m_base;
    public int m_iType;
    public hkStringPtr m_sMessage;
}
