// Stand-in for the native engine: a reference holding a VisScreenMask_cl pointer.
public unsafe struct ScreenMaskRef
{
    public VisScreenMask_cl* m_pPtr;
}
