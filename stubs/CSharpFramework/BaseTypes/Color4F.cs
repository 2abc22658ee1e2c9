// Stand-in for the editor framework: a colour of four floats.
using System;

namespace CSharpFramework.BaseTypes
{
  [Serializable]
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
}
