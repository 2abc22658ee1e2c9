// Stand-in for the native engine: the native side's flag that a managed revision control provider is active.
public static class UnmanagedProxy_IRCSProvider
{
    private static bool s_bProviderActive = false;

    public static void SetProvider(bool bActive)
    {
        s_bProviderActive = bActive;
    }
}
