// Stand-in for the native engine: the engine's math helpers (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VisMath_cl
{
    public byte m_dummy;
}
