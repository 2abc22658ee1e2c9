// Stand-in for the native engine: creates and deletes the hkvLogBlock of a managed LogBlock.
using System;
using System.Collections.Generic;
using System.Text;
using ManagedBase.LogManaged;

public static unsafe class UnmanagedProxy_LogBlock
{
    /// <summary>The native block and bridge of each managed LogBlock that is not deleted yet.</summary>
    private static Dictionary<LogBlock, IntPtr> s_Blocks = new Dictionary<LogBlock, IntPtr>();

    public static VString* NewString(string sText)
    {
        VString* pString = EngineStandIn.New<VString>();
        byte[] text = Encoding.Default.GetBytes(sText ?? "");
        pString->m_pString = (sbyte*)EngineStandIn.Alloc(text.Length + 1);
        for (int i = 0; i < text.Length; i++) pString->m_pString[i] = (sbyte)text[i];
        return pString;
    }

    /// <summary>Logs BeginBlock with the block's name to pLog.</summary>
    public static hkvLogBlock* CreateInstance(LogBlock pOwner, hkvLogBridge* pLog, VString* pName)
    {
        hkvLogBlock* pBlock = EngineStandIn.New<hkvLogBlock>();
        pBlock->m_pLog = pLog;
        pBlock->m_pName = pName;
        s_Blocks[pOwner] = (IntPtr)pBlock;
        UnmanagedProxy_LogBridgeManaged.HandleLogMessage(pLog, hkvLogMsgType.Enum.BeginBlock, new string(pName->m_pString), 0, null);
        return pBlock;
    }

    /// <summary>Logs EndBlock with the block's name, then deletes the block's bridge.</summary>
    public static void DeleteInstance(LogBlock pOwner)
    {
        IntPtr p;
        if (!s_Blocks.TryGetValue(pOwner, out p))
        {
            return;
        }
        s_Blocks.Remove(pOwner);
        hkvLogBlock* pBlock = (hkvLogBlock*)p;
        UnmanagedProxy_LogBridgeManaged.HandleLogMessage(pBlock->m_pLog, hkvLogMsgType.Enum.EndBlock, new string(pBlock->m_pName->m_pString), 0, null);
        UnmanagedProxy_LogBridgeManaged.DeleteBridge(pBlock->m_pLog);
    }
}
