// Stand-in for the editor framework: a colour of four floats, shown and edited as "r, g, b, a" in the property grid.
using System;
using System.ComponentModel;
using System.Globalization;

namespace CSharpFramework.BaseTypes
{
  [Serializable]
  [TypeConverter(typeof(Color4FConverter))]
  public struct Color4F
  {
    public float R;
    public float G;
    public float B;
    public float A;

    /// <summary>Reads "R,G,B,A" (invariant culture); missing components are 0, e.g. "1,0.5" gives 1,0.5,0,0.</summary>
    public static Color4F Parse(string text)
    {
      float[] c = new float[4];
      string[] parts = (text ?? "").Split(',');
      for (int i = 0; i < c.Length && i < parts.Length; i++)
        float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out c[i]);
      return new Color4F { R = c[0], G = c[1], B = c[2], A = c[3] };
    }
  }

  public class Color4FConverter : TypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      string text = value as string;
      return text != null ? Color4F.Parse(text) : base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is Color4F)
      {
        Color4F c = (Color4F)value;
        return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", c.R, c.G, c.B, c.A);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
