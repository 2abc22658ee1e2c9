// Stand-in for the editor framework: the zero vector and scaling of a 3D vector.
namespace CSharpFramework.Math
{
  public partial struct Vector3F
  {
    public static readonly Vector3F Zero = new Vector3F(0, 0, 0);

    public static Vector3F operator *(Vector3F v, float f)
    {
      return new Vector3F(v.X * f, v.Y * f, v.Z * f);
    }
  }
}
