// Stand-in for the native engine: installs the engine's global revision control system.
public static unsafe class UnmanagedProxy_IVRevisionControlSystem
{
    private static IVRevisionControlSystem* s_pRCS = null;

    public static void SetRCSProvider(IVRevisionControlSystem* pRCS)
    {
        s_pRCS = pRCS;
    }
}
