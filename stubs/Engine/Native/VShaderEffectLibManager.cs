// Stand-in for the native engine: VShaderEffectLibManager, the engine's loaded shader libraries (nothing is loaded or reloaded).
public static class VShaderEffectLibManager
{
    private static VShaderGlobalFlagNames s_GlobalFlagNames = new VShaderGlobalFlagNames();

    public static VShaderGlobalFlagNames GetGlobalFlagNames()
    {
        return s_GlobalFlagNames;
    }

    /// <summary>Loads a library file into the engine so that materials can use its effects.</summary>
    public static void LoadShaderLibrary(string szFilename)
    {
    }

    /// <summary>Reloads every loaded library and updates the effects that use it.</summary>
    public static void ReloadAllShaderLibs()
    {
    }
}
