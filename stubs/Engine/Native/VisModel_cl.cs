// Stand-in for the native engine: a model file resource (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisModel_cl
{
    public fixed byte m_data[64];
}
