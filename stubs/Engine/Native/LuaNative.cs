// Stand-in for the native engine: the Lua C API calls the parts make, over a small managed Lua state (stack, tables, globals, registry).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static unsafe class LuaNative
{
    public const int LUA_REGISTRYINDEX = -10000;
    public const int LUA_GLOBALSINDEX = -10002;
    public const int LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TNUMBER = 3, LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6;

    /// <summary>A Lua table: its keys in insertion order.</summary>
    class Table
    {
        public List<object> Keys = new List<object>();
        public Dictionary<object, object> Values = new Dictionary<object, object>();
    }

    /// <summary>A C function pushed with lua_pushcclosure.</summary>
    class Function
    {
        public IntPtr Pointer;
    }

    class State
    {
        public List<object> Stack = new List<object>();
        public Table Globals = new Table();
        public Table Registry = new Table();
    }

    static List<State> s_states = new List<State>();
    static Dictionary<string, IntPtr> s_strings = new Dictionary<string, IntPtr>();

    public static lua_State* luaL_newstate()
    {
        s_states.Add(new State());
        lua_State* L = EngineStandIn.New<lua_State>();
        L->m_iHandle = s_states.Count - 1;
        return L;
    }

    static State Get(lua_State* L)
    {
        return s_states[L->m_iHandle];
    }

    static object At(lua_State* L, int idx)
    {
        State s = Get(L);
        if (idx == LUA_GLOBALSINDEX) return s.Globals;
        if (idx == LUA_REGISTRYINDEX) return s.Registry;
        int i = idx > 0 ? idx - 1 : s.Stack.Count + idx;
        return (i >= 0 && i < s.Stack.Count) ? s.Stack[i] : null;
    }

    public static int lua_gettop(lua_State* L)
    {
        return Get(L).Stack.Count;
    }

    public static void lua_settop(lua_State* L, int idx)
    {
        List<object> stack = Get(L).Stack;
        int newTop = idx >= 0 ? idx : stack.Count + idx + 1;
        while (stack.Count > newTop) stack.RemoveAt(stack.Count - 1);
        while (stack.Count < newTop) stack.Add(null);
    }

    public static void lua_pushnil(lua_State* L)
    {
        Get(L).Stack.Add(null);
    }

    public static void lua_pushnumber(lua_State* L, double n)
    {
        Get(L).Stack.Add(n);
    }

    public static void lua_pushstring(lua_State* L, sbyte* s)
    {
        Get(L).Stack.Add(s == null ? null : new string(s));
    }

    public static void lua_pushcclosure(lua_State* L, IntPtr fn, int n)
    {
        // The n upvalues are popped and dropped in this stub, unlike Lua, which keeps them with
        // the closure.
        lua_settop(L, -n - 1);
        Get(L).Stack.Add(new Function { Pointer = fn });
    }

    public static void lua_createtable(lua_State* L, int narr, int nrec)
    {
        Get(L).Stack.Add(new Table());
    }

    /// <summary>t[k] = v, where t is the value at idx and v the value at the top; pops v.</summary>
    public static void lua_setfield(lua_State* L, int idx, sbyte* k)
    {
        Table t = (Table)At(L, idx);
        List<object> stack = Get(L).Stack;
        object v = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        string key = new string(k);
        if (v == null)
        {
            t.Keys.Remove(key);
            t.Values.Remove(key);
            return;
        }
        if (!t.Values.ContainsKey(key))
            t.Keys.Add(key);
        t.Values[key] = v;
    }

    /// <summary>Pops a key and pushes the next key and value of the table at idx; 0 after the last one.</summary>
    public static int lua_next(lua_State* L, int idx)
    {
        Table t = (Table)At(L, idx);
        List<object> stack = Get(L).Stack;
        object key = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        // A key that is not in the table makes this stub start again at the first key, unlike Lua,
        // which raises an error.
        int iNext = key == null ? 0 : t.Keys.IndexOf(key) + 1;
        if (iNext >= t.Keys.Count)
            return 0;
        stack.Add(t.Keys[iNext]);
        stack.Add(t.Values[t.Keys[iNext]]);
        return 1;
    }

    public static int lua_type(lua_State* L, int idx)
    {
        object v = At(L, idx);
        if (v == null) return LUA_TNIL;
        if (v is bool) return LUA_TBOOLEAN;
        if (v is double) return LUA_TNUMBER;
        if (v is string) return LUA_TSTRING;
        if (v is Table) return LUA_TTABLE;
        return LUA_TFUNCTION;
    }

    public static int lua_isstring(lua_State* L, int idx)
    {
        int t = lua_type(L, idx);
        return (t == LUA_TSTRING || t == LUA_TNUMBER) ? 1 : 0;
    }

    /// <summary>The string (or number as string) at idx; the text stays valid until the process ends.</summary>
    public static sbyte* lua_tolstring(lua_State* L, int idx, uint* len)
    {
        if (lua_isstring(L, idx) == 0)
            return null;
        // The number stays a number on the stack in this stub, unlike Lua, which replaces it there
        // with its string, so that lua_type then reports a string.
        string s = Convert.ToString(At(L, idx), System.Globalization.CultureInfo.InvariantCulture);
        IntPtr p;
        if (!s_strings.TryGetValue(s, out p))
            s_strings[s] = p = Marshal.StringToHGlobalAnsi(s);
        if (len != null)
            *len = (uint)s.Length;
        return (sbyte*)p;
    }
}
