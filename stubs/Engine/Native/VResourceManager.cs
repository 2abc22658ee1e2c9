// Stand-in for the native engine: a resource manager (opaque; its VResourceList starts at byte 12).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VResourceManager
{
    public fixed byte m_data[32];

    public VString m_szManagerName;
}
