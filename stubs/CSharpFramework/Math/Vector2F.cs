// Stand-in for the editor framework: a 2D vector of floats.
using System;

namespace CSharpFramework.Math
{
  [Serializable]
  public struct Vector2F
  {
    public float X;
    public float Y;

    public Vector2F(float x, float y)
    {
      X = x; Y = y;
    }
  }
}
