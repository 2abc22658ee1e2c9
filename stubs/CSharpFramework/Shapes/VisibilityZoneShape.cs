// Stand-in for the editor framework: a visibility zone of the scene; the visibility builder gives it its native zone.
using System;
using System.Runtime.Serialization;

namespace CSharpFramework.Shapes
{
  [Serializable]
  public class VisibilityZoneShape : Shape3D
  {
    public VisibilityZoneShape(string nodeName) : base(nodeName)
    {
    }

    protected VisibilityZoneShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>The engine's zone; zero until the visibility is applied to the engine.</summary>
    [NonSerialized]
    public IntPtr NativeZonePointer = IntPtr.Zero;
  }
}
