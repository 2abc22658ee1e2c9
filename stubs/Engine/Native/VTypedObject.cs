// Stand-in for the native engine: the typed-object view of a native object (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTypedObject
{
    public fixed byte m_data[8];
}
