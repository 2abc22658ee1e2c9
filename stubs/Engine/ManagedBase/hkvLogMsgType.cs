// Stand-in for the native engine: hkvLogMsgType, the native log's message types (the values of ManagedBase.LogManaged.LogMsgType; the names the stand-in uses).
public struct hkvLogMsgType
{
    public enum Enum
    {
        BeginBlock = -2,
        EndBlock = -1,
        AllMessages = 8,
    }
}
