// Stand-in for the native engine: a colour of four bytes (red, green, blue, alpha).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VColorRef
{
    public byte r;
    public byte g;
    public byte b;
    public byte a;
}
