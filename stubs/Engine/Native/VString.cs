// Stand-in for the native engine: VString, the engine's string (a pointer to zero-terminated 8-bit text).
public unsafe struct VString
{
    /// <summary>The zero-terminated text; null for an empty string.</summary>
    public sbyte* m_pString;
}
