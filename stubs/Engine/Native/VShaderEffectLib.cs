// Stand-in for the native engine: a shader library file.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VShaderEffectLib
{
    public VString FileName;
}
