/*
 * A disposable scope that opens a named block on a log interface through native proxies and ends
 * it on Dispose. The constructor creates the native name string, then a bridge to the given
 * interface, then the native block object that receives both.
 */
using System;

namespace ManagedBase.LogManaged
{
    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: LogBlock
    //

    public unsafe class LogBlock : IDisposable
    {
        private VString* m_sBlockName;
        private LogInterface m_pLogInterface;
        private hkvLogBlock* m_pLogBlock;
        private hkvLogBridge* m_pBridge;

        /// <summary>
        /// Begins a block named sBlockName in the log interface; Dispose ends it.
        /// </summary>
        public LogBlock(LogInterface pLogInterface, string sBlockName)
        {
            m_pLogInterface = pLogInterface;
            m_sBlockName = UnmanagedProxy_LogBlock.NewString(sBlockName);
            // The bridge and the name must exist before the block is created, because both are
            // passed to it; the managed object itself is passed too.
            m_pBridge = UnmanagedProxy_LogBridgeManaged.CreateInstance(pLogInterface);
            m_pLogBlock = UnmanagedProxy_LogBlock.CreateInstance(this, m_pBridge, m_sBlockName);
        }

        /// <summary>
        /// Native cleanup runs only through Dispose(true). The class has no finalizer, so a
        /// LogBlock that is never disposed never reaches DeleteInstance.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                UnmanagedProxy_LogBlock.DeleteInstance(this);
            }
        }

        /// Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
