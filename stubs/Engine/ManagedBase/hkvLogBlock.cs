// Stand-in for the native engine: hkvLogBlock, a named block of log messages (BeginBlock when created, EndBlock when deleted).
public unsafe struct hkvLogBlock
{
    public hkvLogBridge* m_pLog;
    public VString* m_pName;
}
