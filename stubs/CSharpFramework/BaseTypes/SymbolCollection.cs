// Stand-in for the editor framework: the script symbols the script editor offers for completion.
using System.Collections.Generic;

namespace CSharpFramework.BaseTypes
{
  public enum SymbolType
  {
    VARIABLE,
    FUNCTION,
    TABLE
  }

  public class SymbolInfo
  {
    public SymbolInfo(string name, SymbolType type)
    {
      Name = name;
      Type = type;
    }

    public string Name { get; private set; }

    public SymbolType Type { get; private set; }

    public override bool Equals(object obj)
    {
      SymbolInfo other = obj as SymbolInfo;
      return other != null && other.Name == Name && other.Type == Type;
    }

    public override int GetHashCode()
    {
      return (Name ?? "").GetHashCode() ^ (int)Type;
    }

    public override string ToString()
    {
      return Name;
    }
  }

  public class SymbolCollection : List<SymbolInfo>
  {
  }
}
