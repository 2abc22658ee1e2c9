// Stand-in for the native engine: hkStringPtr, a pointer to zero-terminated 8-bit text.
public unsafe struct hkStringPtr
{
    public sbyte* m_pString;
}
