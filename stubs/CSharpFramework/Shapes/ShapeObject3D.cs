// Stand-in for the editor framework: the base of 3D shapes whose engine instance is an engine 3D object.
using System;
using System.Runtime.Serialization;

namespace CSharpFramework.Shapes
{
  [Serializable]
  public class ShapeObject3D : Shape3D
  {
    public ShapeObject3D(string name) : base(name)
    {
    }

    protected ShapeObject3D(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
