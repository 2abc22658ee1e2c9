// Stand-in for the editor framework: type lookup by name and the engine's string form of a value.
using System;
using System.Globalization;
using System.Reflection;
using CSharpFramework.BaseTypes;
using CSharpFramework.Math;

namespace CSharpFramework.Serialization
{
  public static partial class SerializationHelper
  {
    /// <summary>The type of the full name in the loaded assemblies; null if none has it.</summary>
    public static Type GetType(string typeName)
    {
      Type type = Type.GetType(typeName);
      if (type != null)
        return type;
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        type = assembly.GetType(typeName);
        if (type != null)
          return type;
      }
      return null;
    }

    /// <summary>
    /// The value as the engine parses it: numbers in invariant culture, vectors and colours as
    /// comma separated components, booleans as TRUE/FALSE, null as an empty string.
    /// </summary>
    public static string GetEngineStringFromObject(object value)
    {
      if (value == null)
        return "";
      if (value is bool)
        return (bool)value ? "TRUE" : "FALSE";
      if (value is Vector3F)
      {
        Vector3F v = (Vector3F)value;
        return Join(v.X, v.Y, v.Z);
      }
      if (value is Vector2F)
      {
        Vector2F v = (Vector2F)value;
        return Join(v.X, v.Y);
      }
      if (value is Color4F)
      {
        Color4F c = (Color4F)value;
        return Join(c.R, c.G, c.B, c.A);
      }
      IFormattable formattable = value as IFormattable;
      if (formattable != null)
        return formattable.ToString(null, CultureInfo.InvariantCulture);
      return value.ToString();
    }

    static string Join(params float[] values)
    {
      return string.Join(",", Array.ConvertAll(values, f => f.ToString(CultureInfo.InvariantCulture)));
    }
  }
}
