// Stand-in for the native engine: the Lua script resource manager; its IVScriptManager interface is at byte 224.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe struct VScriptResourceManager
{
    [FieldOffset(0)] public lua_State* m_pLuaState;
    /// <summary>1 while the manager is loaded (LoadGlobalManager).</summary>
    [FieldOffset(8)] public int m_bLoaded;
    [FieldOffset(224)] public IVScriptManager m_ScriptManager;

    static VScriptResourceManager* s_pGlobal;

    /// <summary>The global manager with its Lua state.</summary>
    public static VScriptResourceManager* GlobalManager()
    {
        if (s_pGlobal == null)
        {
            s_pGlobal = EngineStandIn.New<VScriptResourceManager>();
            s_pGlobal->m_pLuaState = LuaNative.luaL_newstate();
        }
        return s_pGlobal;
    }
}
