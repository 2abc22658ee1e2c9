// Stand-in for the native engine: VBitfield, a field of bits of a given size.
public unsafe struct VBitfield
{
    public int m_iSize;
    /// <summary>The bits, 32 a word; null while the size is 0.</summary>
    public uint* m_pField;

    public int GetSize()
    {
        return m_iSize;
    }

    public bool GetBit(int iBit)
    {
        return iBit >= 0 && iBit < m_iSize && (m_pField[iBit >> 5] & (1u << (iBit & 31))) != 0;
    }
}
