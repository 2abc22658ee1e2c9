// Stand-in for the native engine: the global log's calls (instance, log level, the managed writers' pass-through writer).
public static unsafe class UnmanagedProxy_GlobalLog
{
    private static hkvGlobalLog* s_pInstance = null;

    public static hkvGlobalLog* GetInstance()
    {
        if (s_pInstance == null)
        {
            s_pInstance = EngineStandIn.New<hkvGlobalLog>();
            s_pInstance->m_LogLevel = hkvLogMsgType.Enum.AllMessages;
        }
        return s_pInstance;
    }

    public static void SetLogLevel(hkvGlobalLog* pLog, hkvLogMsgType.Enum Level)
    {
        pLog->m_LogLevel = Level;
    }

    public static hkvLogMsgType.Enum GetLogLevel(hkvGlobalLog* pLog)
    {
        return pLog->m_LogLevel;
    }

    public static void AddPassThroughLogWriter(hkvGlobalLog* pLog)
    {
        pLog->m_bPassThroughWriter = true;
    }

    public static void RemovePassThroughLogWriter(hkvGlobalLog* pLog)
    {
        pLog->m_bPassThroughWriter = false;
    }
}
