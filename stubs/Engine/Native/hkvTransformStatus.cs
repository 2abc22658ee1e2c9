// Stand-in for the native engine: the asset library's transform status (a flag and seven counts).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct hkvTransformStatus
{
    [FieldOffset(0)] public bool m_bTransforming;
    [FieldOffset(4)] public int m_iTotal;
    [FieldOffset(8)] public int m_iQueued;
    [FieldOffset(12)] public int m_iInProgress;
    [FieldOffset(16)] public int m_iSucceeded;
    [FieldOffset(20)] public int m_iFailed;
    [FieldOffset(24)] public int m_iSkipped;
    [FieldOffset(28)] public int m_iUpToDate;
}
