// Stand-in for the native engine: hkvGlobalLog, the engine's global log.
public struct hkvGlobalLog
{
    /// <summary>Messages of a higher type than this level are dropped.</summary>
    public hkvLogMsgType.Enum m_LogLevel;
    /// <summary>Whether the pass-through writer, which hands each message to the managed writers, is added.</summary>
    public bool m_bPassThroughWriter;
}
