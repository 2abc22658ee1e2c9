// Stand-in for the native engine: hkvUiService, the callbacks by which the asset library asks the application for help pages and to enable its windows.
using System.Runtime.InteropServices;

public unsafe struct hkvUiService
{
    public enum HelpSystemQuery
    {
        HasHelpPage = 0,
        ShowHelpPage = 1
    }

    /// <summary>A help query: the answer goes to m_bResult.</summary>
    public struct QueryHelpSystemData
    {
        public hkvCallbackData m_base;
        public HelpSystemQueryEnum m_query;
        public sbyte* m_szContext;
        public sbyte* m_szTopic;
        public bool m_bResult;
    }

    public hkvCallback m_OnQueryHelpSystem;
    public hkvCallback m_OnEnableWindow;

    static hkvUiService* s_pInstance;

    public static hkvUiService* GetInstance()
    {
        if (s_pInstance == null)
            s_pInstance = EngineStandIn.New<hkvUiService>();
        return s_pInstance;
    }
}
