// Stand-in for the native engine: the shader compiler. It accepts every program and gives no disassembly.
public static class VShaderCompiler
{
    /// <summary>
    /// Compiles one shader program (szProfile "vs" or "ps") for one target platform bit; true on
    /// success. szDisassembly receives the compiled program's listing (null here).
    /// </summary>
    public static bool CompileProgram(string szSource, string szEntry, string szProfile, int iTargetPlatform, int iFlags, VProgressStatus pProgress, out string szDisassembly)
    {
        szDisassembly = null;
        return true;
    }
}
