using CSharpFramework.BaseTypes;

namespace ManagedFramework
{
  public partial class ScriptManager
  {
    /// <summary>
    /// Functions complete as functions, tables as tables (their members follow a dot), anything
    /// else as a variable.
    /// </summary>
    private unsafe static SymbolType GetSymbolTypeForValue(lua_State* L, int iIndex)
    {
      switch (LuaNative.lua_type(L, iIndex))
      {
        case LuaTypeFunction:
          return SymbolType.FUNCTION;
        case LuaTypeTable:
          return SymbolType.TABLE;
        default:
          return SymbolType.VARIABLE;
      }
    }
  }
}
