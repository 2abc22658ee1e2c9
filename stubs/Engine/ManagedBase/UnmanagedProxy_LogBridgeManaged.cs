// Stand-in for the native engine: creates, deletes and logs through hkvLogBridge.
using System;
using System.Runtime.InteropServices;
using ManagedBase.LogManaged;

public static unsafe class UnmanagedProxy_LogBridgeManaged
{
    public static hkvLogBridge* CreateInstance(LogInterface pLogInterface)
    {
        hkvLogBridge* pBridge = EngineStandIn.New<hkvLogBridge>();
        pBridge->m_hLogInterface = GCHandle.ToIntPtr(GCHandle.Alloc(pLogInterface));
        return pBridge;
    }

    public static void DeleteInstance(LogBridgeManaged pBridgeManaged)
    {
        DeleteBridge(pBridgeManaged.m_pBridge);
        pBridgeManaged.m_pBridge = null;
    }

    public static void DeleteBridge(hkvLogBridge* pBridge)
    {
        if (pBridge != null && pBridge->m_hLogInterface != IntPtr.Zero)
        {
            GCHandle.FromIntPtr(pBridge->m_hLogInterface).Free();
            pBridge->m_hLogInterface = IntPtr.Zero;
        }
    }

    /// <summary>The bridge's HandleLogMessage: hands the message to the managed LogInterface.</summary>
    public static void HandleLogMessage(hkvLogBridge* pBridge, hkvLogMsgType.Enum MsgType, string sText, int iIndentation, string sTag)
    {
        LogInterface pLogInterface = (LogInterface)GCHandle.FromIntPtr(pBridge->m_hLogInterface).Target;
        pLogInterface.HandleLogMessage((LogMsgType)MsgType, sText, iIndentation, sTag);
    }
}
