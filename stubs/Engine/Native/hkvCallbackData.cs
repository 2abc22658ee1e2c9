// Stand-in for the native engine: hkvCallbackData, the base of the data a callback passes on (its sender follows the vtable slot).
public unsafe struct hkvCallbackData
{
    public void* m_pVTable;
    /// <summary>The callback that was triggered.</summary>
    public hkvCallback* m_pSender;
}
