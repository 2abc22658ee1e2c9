/*
 * Bridges the managed log and the native global log in both directions. HandleLogMessage sends a
 * managed message to the native global log. The first writer registered installs a native
 * pass-through writer, and removing the last writer uninstalls it. The native side then calls
 * PassLogMessageToWriters, which converts the raw strings and hands each message to every
 * registered managed writer. LogMsgType is cast by number to and from hkvLogMsgType.Enum, so the
 * numeric values on both sides must agree.
 */
using System;
using System.Collections.Generic;

namespace ManagedBase.LogManaged
{
    public interface GlobalLogWriterInterface
    {
        void WriteToLog(LogMsgType MsgType, string sText, int iIndentation, string sTag);
    }

    public interface LogInterface
    {
        void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag);
    }

    /// <summary>
    /// Levels are numeric: FatalError is 1 and Debug is 8. AllMessages and Debug share the value 8.
    /// EndBlock and BeginBlock are negative markers rather than severities.
    /// </summary>
    public enum LogMsgType
    {
        Error = 2,
        AllMessages = 8,
        Debug = 8,
        Dev = 7,
        Info = 6,
        Success = 5,
        Warning = 4,
        SeriousWarning = 3,
        FatalError = 1,
        None = 0,
        EndBlock = -1,
        BeginBlock = -2
    }

    public class GlobalLog : LogInterface
    {
        public virtual unsafe void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag)
        {
            // iIndentation is not passed to the native call; only the type, text and tag reach the
            // native log.
            UnmanagedProxy_LogInterface.HandleLogMessage(UnmanagedProxy_GlobalLog.GetInstance(), MsgType, sText, sTag);
        }

        /// <summary>
        /// Number of registered managed writers; the native pass-through writer is added to the
        /// native log while it is above zero.
        /// </summary>
        private static int s_iRegisteredPassThroughLogWriter = 0;
        private static GlobalLog s_Instance = null;
        private static List<GlobalLogWriterInterface> s_LogWriters = new List<GlobalLogWriterInterface>();

        public static GlobalLog GetInstance()
        {
            // Created lazily on first call, without locking.
            if (s_Instance == null) { s_Instance = new GlobalLog(); } return s_Instance;
        }

        /// <summary>
        /// Adds a writer that receives every message of the global log; the first one adds the
        /// native pass-through writer.
        /// </summary>
        public static unsafe void RegisterLogWriter(GlobalLogWriterInterface pWriter)
        {
            s_LogWriters.Add(pWriter);
            // The post-increment compares the old count, so only the 0 to 1 step installs the
            // native writer. Registering the same writer twice adds two list entries and raises
            // the count to 2.
            if (s_iRegisteredPassThroughLogWriter++ == 0)
            {
                UnmanagedProxy_GlobalLog.AddPassThroughLogWriter(UnmanagedProxy_GlobalLog.GetInstance());
            }
        }

        /// <summary>
        /// Removes a registered writer; the last one removes the native pass-through writer.
        /// </summary>
        public static unsafe void DeregisterLogWriter(GlobalLogWriterInterface pWriter)
        {
            // Returns without touching the count when the writer is not in the list. Remove takes
            // out only the first matching entry, so a writer registered twice needs two calls.
            if (!s_LogWriters.Remove(pWriter)) { return; }
            if (--s_iRegisteredPassThroughLogWriter == 0)
            {
                UnmanagedProxy_GlobalLog.RemovePassThroughLogWriter(UnmanagedProxy_GlobalLog.GetInstance());
            }
        }

        public static unsafe void SetLogLevel(LogMsgType Level)
        {
            // Converted by numeric value. For example, Warning (4) becomes native value 4.
            hkvLogMsgType.Enum hkvtype = (hkvLogMsgType.Enum)Level;
            UnmanagedProxy_GlobalLog.SetLogLevel(UnmanagedProxy_GlobalLog.GetInstance(), hkvtype);
        }

        public static unsafe LogMsgType GetLogLevel()
        {
            LogMsgType Type = new LogMsgType();
            hkvLogMsgType.Enum hkvtype = UnmanagedProxy_GlobalLog.GetLogLevel(UnmanagedProxy_GlobalLog.GetInstance());
            Type = (LogMsgType)hkvtype;
            return Type;
        }

        public static unsafe void PassLogMessageToWriters(hkvLogMsgType.Enum MsgType, sbyte* szMsg, int iIndentation, sbyte* szTag)
        {
            LogMsgType scriptmsg = (LogMsgType)MsgType;
            // Both native strings are read up to their terminating zero byte; the message is
            // delivered to writers as these copies.
            string str = new string(szMsg);
            string tag = new string(szTag);

            // Writers are called in registration order. An exception from one writer stops
            // delivery to the writers after it.
            for (int i = 0; i < s_LogWriters.Count; i++)
            {
                s_LogWriters[i].WriteToLog(scriptmsg, str, iIndentation, tag);
            }
        }
    }

}
