// Stand-in for the native engine: VString, the engine's string (a pointer to zero-terminated 8-bit text).
public unsafe struct VString
{
    /// <summary>The zero-terminated text; null for an empty string.</summary>
    public sbyte* m_pString;

    /// <summary>A copy of the text in native memory (null stays an empty string).</summary>
    public static VString FromString(string s)
    {
        VString str;
        str.m_pString = s == null ? null : (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(s);
        return str;
    }
}
