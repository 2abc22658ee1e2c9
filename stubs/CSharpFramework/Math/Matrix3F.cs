// Stand-in for the editor framework: a 3x3 matrix of floats.
using System;

namespace CSharpFramework.Math
{
  [Serializable]
  public class Matrix3F
  {
    public float M11, M12, M13, M21, M22, M23, M31, M32, M33;

    /// <summary>
    /// The rotation of yaw about Z, then pitch about Y, then roll about X (degrees), as shapes
    /// orient themselves.
    /// </summary>
    public void FromEuler(float yaw, float pitch, float roll)
    {
      double y = yaw * System.Math.PI / 180.0, p = pitch * System.Math.PI / 180.0, r = roll * System.Math.PI / 180.0;
      float cy = (float)System.Math.Cos(y), sy = (float)System.Math.Sin(y);
      float cp = (float)System.Math.Cos(p), sp = (float)System.Math.Sin(p);
      float cr = (float)System.Math.Cos(r), sr = (float)System.Math.Sin(r);
      Set(cy * cp, cy * sp * sr - sy * cr, cy * sp * cr + sy * sr,
          sy * cp, sy * sp * sr + cy * cr, sy * sp * cr - cy * sr,
          -sp, cp * sr, cp * cr);
    }

    /// <summary>Sets the elements row by row.</summary>
    public void Set(float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
    {
      M11 = m11; M12 = m12; M13 = m13;
      M21 = m21; M22 = m22; M23 = m23;
      M31 = m31; M32 = m32; M33 = m33;
    }
  }
}
