// Stand-in for the native engine: a resource manager's list (count at byte 4, VManagedResource** storage at byte 8).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VResourceList
{
    public fixed byte m_data[16];
}
