// Stand-in for the native engine: a Lua state (a handle; LuaNative keeps its stack and tables).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct lua_State
{
    public int m_iHandle;
}
