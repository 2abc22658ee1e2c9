// Stand-in for the native engine: the names of the shader libraries' global flags, by bit index (none are named).
public unsafe class VShaderGlobalFlagNames
{
    /// <summary>The zero-terminated name of flag iIndex; null if it has none.</summary>
    public sbyte* GetFlagName(int iIndex)
    {
        return null;
    }
}
