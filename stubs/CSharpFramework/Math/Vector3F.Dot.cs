// Stand-in for the editor framework: the dot product of two 3D vectors.
namespace CSharpFramework.Math
{
  public partial struct Vector3F
  {
    public static float DotProduct(Vector3F a, Vector3F b)
    {
      return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }
  }
}
