// Stand-in for the editor framework: whether a saved object holds a value (files of older versions lack newer ones).
using System.Runtime.Serialization;

namespace CSharpFramework.Serialization
{
  public static partial class SerializationHelper
  {
    /// <summary>True if the serialized data holds a value of the name.</summary>
    public static bool HasElement(SerializationInfo info, string name)
    {
      foreach (SerializationEntry entry in info)
        if (entry.Name == name)
          return true;
      return false;
    }
  }
}
