// Stand-in for the editor framework: the axes of a 3D shape's orientation.
using System.ComponentModel;
using CSharpFramework.Math;

namespace CSharpFramework.Shapes
{
  public partial class Shape3D
  {
    /// <summary>The x-axis of the orientation in world space (the first column of RotationMatrix).</summary>
    [Browsable(false)]
    public Vector3F XAxis
    {
      get
      {
        Matrix3F m = RotationMatrix;
        return new Vector3F(m.M11, m.M21, m.M31);
      }
    }
  }
}
