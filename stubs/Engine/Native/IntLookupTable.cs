// Stand-in for the native engine: an int to int table (keys from byte 0, values from byte 4096, count at byte 8192).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IntLookupTable
{
    public fixed byte m_data[8196];
}
