/*
 * Bridges the editor to the engine's global Lua script manager. It loads and unloads the manager,
 * sets its think interval, reports the scene script's file, and walks Lua tables to list symbol
 * names with their types. The listing methods take the Lua state from the script manager and
 * traverse with lua_next. Each value is popped so its key stays on top for the next step, and the
 * stack ends as it started. Global script instances are created in the Lua state once, lazily,
 * before the globals are listed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CSharpFramework.BaseTypes;
using CSharpFramework.Visitors;
using CSharpFramework.Scene;
using static ManagedFramework.NativeMethods;



namespace ManagedFramework
{
  public partial class ScriptManager
  {
    // lua pseudo indices and value types
    private const int LuaGlobalsIndex = -10002;
    /// <summary>
    /// Lua pseudo-index of the registry table, which GetFunctionsFromMetaTables iterates. The two
    /// type codes below are compared with the results of lua_type.
    /// </summary>
    private const int LuaRegistryIndex = -10000;
    private const int LuaTypeTable = 5;
    private const int LuaTypeFunction = 6;

    unsafe static public void SetThinkInterval(float fInterval)
    {
      // The global resource manager is converted to the script manager interface by a fixed byte
      // offset. GetGlobalSymbols and GetFunctionsFromMetaTables undo this by subtracting the same
      // offset.
      VScriptResourceManager_cl_SetThinkInterval((IVScriptManager*)((byte*)VScriptResourceManager_GlobalManager() + 224), fInterval);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    unsafe static public bool GetSceneScriptFile(ref string scriptFilename)
    {
      IVScriptManager* pScriptManager = IVScriptManager_GetGlobalManager();

      if (pScriptManager != null)
      {
        // Returns false and leaves the filename untouched when there is no global manager or no
        // scene script. Otherwise it writes the script resource's filename to the ref argument.
        VScriptInstance* pMainScript = VScriptInstancePtr_GetPtr(IVScriptManager_GetSceneScript(pScriptManager));
        if (pMainScript != null)
        {
          scriptFilename = ConversionUtils.VStringToString(VManagedResource_GetFilename((VManagedResource*)VScriptInstance_GetResource(pMainScript)));
          return true;
        }
      }

      return false;
    }


    /// <summary>
    /// Set once the global script instances exist in the Lua state. It is static and nothing here
    /// resets it, so the instances are created only once per process.
    /// </summary>
    static bool bGlobalsRegistered = false;

    public static unsafe CSharpFramework.BaseTypes.SymbolCollection GetGlobalSymbols()
    {
      SymbolCollection result = new SymbolCollection();
      IVScriptManager* pScriptManager = IVScriptManager_GetGlobalManager();
      // A null script manager passes a null pointer to GetLuaState instead of applying the offset
      // to null.
      lua_State* m_state = VScriptResourceManager_GetLuaState(pScriptManager != null ? (VScriptResourceManager*)((byte*)pScriptManager - 224) : null);

      EnsureGlobalScriptInstances(m_state);

      // iterate through the global lua environment and add all strings with their types
      LuaNative.lua_pushnil(m_state);  /* first key */
      // Each key that lua_isstring accepts becomes one symbol, typed from its value at index -1.
      // Other keys are skipped but still iterated.
      while (LuaNative.lua_next(m_state, LuaGlobalsIndex) != 0)
      {
        /* uses 'key' (at index -2) and 'value' (at index -1) */
        if (LuaNative.lua_isstring(m_state, -2) != 0)
        {
          sbyte* pName = LuaNative.lua_tolstring(m_state, -2, null);
          string tempName = ConversionUtils.VStringToString(pName);
          SymbolInfo info = new SymbolInfo(tempName, ScriptManager.GetSymbolTypeForValue(m_state, -1));
          result.Add(info);
        }

        /* removes 'value'; keeps 'key' for next iteration */
        LuaNative.lua_settop(m_state, -(1) - 1);
      }

      // An empty result is returned as null rather than as an empty collection, so callers must
      // handle null.
      return (result.Count > 0) ? result : null;
    }

    public static unsafe SymbolCollection GetFunctionsFromMetaTables()
    {
      SymbolCollection result = new SymbolCollection();

      IVScriptManager* pScriptManager = IVScriptManager_GetGlobalManager();
      lua_State* m_state = VScriptResourceManager_GetLuaState(pScriptManager != null ? (VScriptResourceManager*)((byte*)pScriptManager - 224) : null);


      // iterate through the lua registry and add the functions of all its tables
      LuaNative.lua_pushnil(m_state);  /* first key */
      // Uses two nested lua_next loops. The outer loop walks the registry; for each string-keyed
      // table, the inner loop walks that table, which sits at index -2 once the nil key is pushed.
      while (LuaNative.lua_next(m_state, LuaRegistryIndex) != 0)
      {
        /* uses 'key' (at index -2) and 'value' (at index -1) */
        if (LuaNative.lua_isstring(m_state, -2) != 0 && LuaNative.lua_type(m_state, -1) == LuaTypeTable)
        {
          LuaNative.lua_pushnil(m_state);  /* first key */
          // When the inner lua_next returns 0 it pops its own key, leaving the outer key and the
          // table. The settop that follows then pops the table, so the outer key is back on top.
          while (LuaNative.lua_next(m_state, -2) != 0)
          {
            /* uses 'key' (at index -2) and 'value' (at index -1) */
            if (LuaNative.lua_isstring(m_state, -2) != 0 && LuaNative.lua_type(m_state, -1) == LuaTypeFunction)
            {
              // skip internal functions starting with __
              sbyte* pName = LuaNative.lua_tolstring(m_state, -2, null);
              // Names whose first two characters are both underscores are skipped, for example
              // __index. A name of just "_" is kept, because its second byte is the terminator.
              if (pName[0] != '_' || pName[1] != '_')
              {
                string tname = ConversionUtils.VStringToString(pName);
                CSharpFramework.BaseTypes.SymbolInfo info = new SymbolInfo(tname, ScriptManager.GetSymbolTypeForValue(m_state, -1));
                // A function name found in several tables is added only once.
                if (!result.Contains(info))
                  result.Add(info);
              }
            }
            /* removes 'value'; keeps 'key' for next iteration */
            LuaNative.lua_settop(m_state, -(1) - 1);
          }
        }
        /* removes 'value'; keeps 'key' for next iteration */
        LuaNative.lua_settop(m_state, -(1) - 1);
      }

      return (result.Count > 0) ? result : null;
    }

    unsafe static public void UnloadGlobalScriptManager()
    {
      VScriptResourceManager_cl_UnloadGlobalManager(VScriptResourceManager_GlobalManager());
    }

    unsafe static public void LoadGlobalScriptManager()
    {
      VScriptResourceManager_cl_LoadGlobalManager(VScriptResourceManager_GlobalManager());
    }

    private unsafe static void EnsureGlobalScriptInstances(lua_State* L)
    {
      // The native global-instance creation runs only on the first call; later calls do nothing,
      // even with a different Lua state.
      if (!bGlobalsRegistered)
      {
        VLUA_CreateGlobalInstances(L);
        bGlobalsRegistered = true;
      }
    }
  }
}
