/*
 * Static shortcuts, one for each severity from fatal error to debug. Each passes its format string
 * and string arguments to the Log overload of the same name that takes a LogInterface first, using
 * the GlobalLog singleton as that interface.
 */
using System;

namespace ManagedBase.LogManaged
{
    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: Log
    //
    // Static logging helpers that write to the global log.
    //

  
    public partial class Log
    {
        /// <summary>
        /// The arguments are strings only, passed on as the same array; the format string is not
        /// checked here.
        /// </summary>
        public static void FatalError(String MsgFormat, params String[] MsgArguments)
        {
            Log.FatalError(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Error(String MsgFormat, params String[] MsgArguments)
        {
            Log.Error(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void SeriousWarning(String MsgFormat, params String[] MsgArguments)
        {
            Log.SeriousWarning(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Warning(String MsgFormat, params String[] MsgArguments)
        {
            Log.Warning(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Success(String MsgFormat, params String[] MsgArguments)
        {
            Log.Success(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Info(String MsgFormat, params String[] MsgArguments)
        {
            Log.Info(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Dev(String MsgFormat, params String[] MsgArguments)
        {
            Log.Dev(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }

        public static void Debug(String MsgFormat, params String[] MsgArguments)
        {
            Log.Debug(GlobalLog.GetInstance(), MsgFormat, MsgArguments);
        }
    }

}
