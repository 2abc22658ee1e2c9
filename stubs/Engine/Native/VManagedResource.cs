// Stand-in for the native engine: a managed resource (opaque; resource flags at byte 20).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VManagedResource
{
    public fixed byte m_data[32];
}
