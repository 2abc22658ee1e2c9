using System;

namespace ManagedBase.LogManaged
{
    /// <summary>
    /// LogBridge for using unmanaged Log classes in C#
    /// </summary>
    /// <remarks>
    /// use dispose() (or using(...){...}) after usage to clear unmanaged data.
    /// </remarks>
    public unsafe class LogBridgeManaged : IDisposable
    {
		/// Dispose() calls Dispose(true)
		public void Dispose()
		{
			// Standard dispose pattern; suppressing finalization after an explicit Dispose keeps
			// the native instance from being released twice.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
#region structs
#endregion // structs
public hkvLogBridge *m_pBridge;
#region functions
/// <summary>
/// Creates the native bridge that hands what the native log classes log to pLogInterface.
/// </summary>
public LogBridgeManaged(LogInterface pLogInterface)
{
    m_pBridge = UnmanagedProxy_LogBridgeManaged.CreateInstance(pLogInterface);
}
public IntPtr GetLogInterface()
{
    // Exposes the raw native bridge pointer; it is only valid until Dispose deletes the instance.
    IntPtr pLogBridge = (IntPtr)m_pBridge;
    return pLogBridge;
}
		protected virtual void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				UnmanagedProxy_LogBridgeManaged.DeleteInstance(this);
			}
		}
#endregion // functions
    }

}
