// Stand-in for the native engine: the scene manager (visibility zones of the scene).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVisSceneManager_cl
{
    /// <summary>The zones added since the last SetCompleteVisibility.</summary>
    public int m_iZoneCount;
    /// <summary>1 when the visibility was finished (zones connected).</summary>
    public int m_bFinished;

    static IVisSceneManager_cl* s_pGlobal;

    public static IVisSceneManager_cl* GetGlobalManager()
    {
        if (s_pGlobal == null)
            s_pGlobal = EngineStandIn.New<IVisSceneManager_cl>();
        return s_pGlobal;
    }
}
