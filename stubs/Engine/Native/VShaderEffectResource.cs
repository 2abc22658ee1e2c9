// Stand-in for the native engine: an effect of a shader library.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VShaderEffectResource
{
    /// <summary>The VShaderEffectLib that holds the effect.</summary>
    public void* pShaderLib;
    public VString Name;
}
