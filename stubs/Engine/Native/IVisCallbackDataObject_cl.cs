// Stand-in for the native engine: IVisCallbackDataObject_cl, the data of an engine callback (its sender follows the vtable slot).
public unsafe struct IVisCallbackDataObject_cl
{
    public void* m_pVTable;
    public hkvCallback* m_pSender;
}
