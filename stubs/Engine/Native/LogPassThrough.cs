// Stand-in for the native engine: a log that keeps the messages passed to it (the message collection at byte 12).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public unsafe struct LogPassThrough
{
    [FieldOffset(0)] public fixed byte m_header[12];
    [FieldOffset(12)] public unmanaged_VLogMessageCollection m_Messages;
}
