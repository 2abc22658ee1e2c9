// Stand-in for the native engine: the file access manager and asset calls of the base library.
public static class VisBaseManaged
{
    private static bool s_bFAMInitialized = false;

    public static bool FAMIsInitialized()
    {
        return s_bFAMInitialized;
    }

    public static void FAMInitialize()
    {
        s_bFAMInitialized = true;
    }

    /// <summary>The stand-in keeps no variant mappings, so there is nothing to clear.</summary>
    public static void ClearVariantKeys()
    {
    }
}
