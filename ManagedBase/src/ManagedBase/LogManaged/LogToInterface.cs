/*
 * Writes messages of each level to a given log interface. Each public helper only picks its
 * LogMsgType and passes the format and arguments to LogMessage. LogMessage builds the text and
 * hands it to the interface's HandleLogMessage.
 */
using System;

namespace ManagedBase.LogManaged
{
    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: Log
    //
    // The helpers that write to a given log interface.
    //

    public partial class Log
    {
        /// <summary>
        /// Because of params, callers may pass no arguments, and LogMessage then uses the format as
        /// plain text.
        /// </summary>
        public static void FatalError(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.FatalError, MsgFormat, MsgArguments);
        }

        public static void Error(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Error, MsgFormat, MsgArguments);
        }

        public static void SeriousWarning(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.SeriousWarning, MsgFormat, MsgArguments);
        }

        public static void Warning(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Warning, MsgFormat, MsgArguments);
        }

        public static void Success(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Success, MsgFormat, MsgArguments);
        }

        public static void Info(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Info, MsgFormat, MsgArguments);
        }

        public static void Dev(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Dev, MsgFormat, MsgArguments);
        }

        public static void Debug(LogInterface pLogInterface, String MsgFormat, params String[] MsgArguments)
        {
            LogMessage(pLogInterface, LogMsgType.Debug, MsgFormat, MsgArguments);
        }

        /// <summary>
        /// Without arguments the text is logged as it is (so braces in it need no escaping);
        /// with arguments it is formatted first.
        /// </summary>
        private static void LogMessage(LogInterface pLogInterface, LogMsgType MsgType, String MsgFormat, String[] MsgArguments)
        {
            // Example: Error(log, "Missing {0}") logs "Missing {0}" unchanged, while Error(log,
            // "Missing {0}", "a.dds") logs "Missing a.dds". When arguments are given, a
            // placeholder past their count, such as {1} with a single argument, makes
            // String.Format throw a FormatException.
            String sText = (MsgArguments == null || MsgArguments.Length == 0) ? MsgFormat : String.Format(MsgFormat, MsgArguments);
            // The same 0 and null are passed for the last two parameters with every message.
            pLogInterface.HandleLogMessage(MsgType, sText, 0, null);
        }
    }

}
