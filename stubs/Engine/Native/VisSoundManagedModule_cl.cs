// Stand-in for the native engine: the sound plug-in's engine plug-in and the module the managed side registers with it.

public static unsafe class VisSoundManagedModule_cl
{
    static IVisPlugin_cl* s_pPlugin;
    static IVisPlugin_cl* s_pModule;

    /// <summary>The sound engine plug-in, created on first use.</summary>
    public static IVisPlugin_cl* GetEnginePlugin_SoundEnginePlugin()
    {
        if (s_pPlugin == null)
            s_pPlugin = EngineStandIn.New<IVisPlugin_cl>();
        return s_pPlugin;
    }

    /// <summary>Initializes the plug-in and makes it the module the sound calls go through.</summary>
    public static void VSoundManaged_SetModule(IVisPlugin_cl* pPlugin)
    {
        pPlugin->m_bInitialized = 1;
        s_pModule = pPlugin;
    }

    public static void VSoundManaged_DeInitModule(IVisPlugin_cl* pPlugin)
    {
        pPlugin->m_bInitialized = 0;
        if (s_pModule == pPlugin)
            s_pModule = null;
    }

    /// <summary>The module set by VSoundManaged_SetModule; null after VSoundManaged_DeInitModule.</summary>
    public static IVisPlugin_cl* VSoundManaged_GetModule()
    {
        return s_pModule;
    }
}
