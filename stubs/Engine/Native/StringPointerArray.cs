// Stand-in for the native engine: a growing array of string pointers (size at byte 4, storage at byte 8).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct StringPointerArray
{
    public fixed byte m_data[16];
}
