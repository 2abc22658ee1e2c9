// Stand-in for the editor framework: a 3D vector of floats.
using System;

namespace CSharpFramework.Math
{
  [Serializable]
  public partial struct Vector3F
  {
    public float X;
    public float Y;
    public float Z;

    public Vector3F(float x, float y, float z)
    {
      X = x; Y = y; Z = z;
    }

    public static Vector3F operator +(Vector3F a, Vector3F b)
    {
      return new Vector3F(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }

    public static Vector3F operator -(Vector3F a, Vector3F b)
    {
      return new Vector3F(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public override string ToString()
    {
      return string.Format("{0}, {1}, {2}", X, Y, Z);
    }
  }
}
