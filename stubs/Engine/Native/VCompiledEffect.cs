// Stand-in for the native engine: a shader effect compiled with its instance parameters.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VCompiledEffect
{
    /// <summary>The VShaderEffectResource it was compiled from.</summary>
    public void* pEffectResource;
    /// <summary>The instance parameters ("name=value;").</summary>
    public VString sInstanceParams;
    /// <summary>The creation flags (1: for models, 2: unique).</summary>
    public int m_iFlags;
}
