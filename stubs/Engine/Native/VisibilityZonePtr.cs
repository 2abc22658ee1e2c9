// Stand-in for the native engine: a smart pointer to a visibility zone.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisibilityZonePtr
{
    public VisVisibilityZone_cl* m_pPtr;
}
