// Stand-in for the editor framework: the bounding box's corners by name, its validity, overlap and growth by a placed box.
namespace CSharpFramework.Math
{
  public partial class BoundingBox
  {
    /// <summary>An empty box: not valid until something is added to it.</summary>
    public BoundingBox()
    {
      vMin = new Vector3F(float.MaxValue, float.MaxValue, float.MaxValue);
      vMax = new Vector3F(-float.MaxValue, -float.MaxValue, -float.MaxValue);
    }

    public float X1 { get { return vMin.X; } }
    public float Y1 { get { return vMin.Y; } }
    public float Z1 { get { return vMin.Z; } }
    public float X2 { get { return vMax.X; } }
    public float Y2 { get { return vMax.Y; } }
    public float Z2 { get { return vMax.Z; } }

    /// <summary>False for an empty box.</summary>
    public bool Valid
    {
      get { return vMin.X <= vMax.X && vMin.Y <= vMax.Y && vMin.Z <= vMax.Z; }
    }

    /// <summary>True if the boxes overlap (boxes that only touch do not).</summary>
    public bool Intersects(BoundingBox other)
    {
      return vMin.X < other.vMax.X && vMax.X > other.vMin.X
        && vMin.Y < other.vMax.Y && vMax.Y > other.vMin.Y
        && vMin.Z < other.vMax.Z && vMax.Z > other.vMin.Z;
    }

    public void AddPoint(Vector3F p)
    {
      vMin = new Vector3F(System.Math.Min(vMin.X, p.X), System.Math.Min(vMin.Y, p.Y), System.Math.Min(vMin.Z, p.Z));
      vMax = new Vector3F(System.Math.Max(vMax.X, p.X), System.Math.Max(vMax.Y, p.Y), System.Math.Max(vMax.Z, p.Z));
    }

    /// <summary>Grows the box by the corners of a box rotated by rotation, then moved to position.</summary>
    public void AddOrientedBox(BoundingBox box, Vector3F position, Matrix3F rotation)
    {
      for (int i = 0; i < 8; i++)
      {
        float x = (i & 1) != 0 ? box.vMax.X : box.vMin.X;
        float y = (i & 2) != 0 ? box.vMax.Y : box.vMin.Y;
        float z = (i & 4) != 0 ? box.vMax.Z : box.vMin.Z;
        AddPoint(new Vector3F(
          position.X + rotation.M11 * x + rotation.M12 * y + rotation.M13 * z,
          position.Y + rotation.M21 * x + rotation.M22 * y + rotation.M23 * z,
          position.Z + rotation.M31 * x + rotation.M32 * y + rotation.M33 * z));
      }
    }
  }
}
