// Stand-in for the native engine: hkvLogBridge, a native log interface that hands its messages to a managed LogInterface.
using System;

public struct hkvLogBridge
{
    /// <summary>GCHandle of the managed LogInterface.</summary>
    public IntPtr m_hLogInterface;
}
