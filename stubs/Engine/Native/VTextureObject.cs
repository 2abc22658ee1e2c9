// Stand-in for the native engine: a texture (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VTextureObject
{
    public fixed byte m_data[64];

    /// <summary>1 for a 2D texture.</summary>
    public int bIsTexture2D;
}
