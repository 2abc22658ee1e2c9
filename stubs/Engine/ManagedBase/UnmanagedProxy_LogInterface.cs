// Stand-in for the native engine: hkvLogInterface::HandleLogMessage of the global log, which hands each message to its pass-through writer.
using System.Text;
using ManagedBase.LogManaged;

public static unsafe class UnmanagedProxy_LogInterface
{
    /// <summary>
    /// Drops a message above the log level; else the pass-through writer, when added, hands it
    /// to the managed writers as 8-bit text.
    /// </summary>
    public static void HandleLogMessage(hkvGlobalLog* pLog, LogMsgType MsgType, string sText, string sTag)
    {
        hkvLogMsgType.Enum hkvtype = (hkvLogMsgType.Enum)MsgType;
        if (hkvtype > pLog->m_LogLevel || !pLog->m_bPassThroughWriter)
        {
            return;
        }
        fixed (byte* szMsg = Encoding.Default.GetBytes((sText ?? "") + "\0"), szTag = Encoding.Default.GetBytes((sTag ?? "") + "\0"))
        {
            GlobalLog.PassLogMessageToWriters(hkvtype, (sbyte*)szMsg, 0, (sbyte*)szTag);
        }
    }
}
