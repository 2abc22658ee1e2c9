// Stand-in for the native engine: the sample application that starts the engine and loads a scene (opaque; text lines from byte 4476).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisSampleApp
{
    public fixed byte m_data[4496];
}
