// Stand-in for the editor framework: an axis-aligned bounding box.
using System;

namespace CSharpFramework.Math
{
  [Serializable]
  public partial class BoundingBox
  {
    public Vector3F vMin;
    public Vector3F vMax;

    public void Set(float x1, float y1, float z1, float x2, float y2, float z2)
    {
      vMin = new Vector3F(x1, y1, z1);
      vMax = new Vector3F(x2, y2, z2);
    }
  }
}
