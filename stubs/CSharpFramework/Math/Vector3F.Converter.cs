// Stand-in for the editor framework: a vector shown and edited as "x, y, z" in the property grid.
using System;
using System.ComponentModel;
using System.Globalization;

namespace CSharpFramework.Math
{
  [TypeConverter(typeof(Vector3FConverter))]
  public partial struct Vector3F
  {
  }

  public class Vector3FConverter : TypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      string text = value as string;
      if (text == null)
        return base.ConvertFrom(context, culture, value);
      string[] parts = text.Split(',');
      if (parts.Length != 3)
        throw new FormatException("Expected x, y, z");
      return new Vector3F(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is Vector3F)
      {
        Vector3F v = (Vector3F)value;
        return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", v.X, v.Y, v.Z);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
