// Stand-in for the native engine: a running script and the script resource it came from.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VScriptInstance
{
    public VManagedResource* m_pResource;
}
