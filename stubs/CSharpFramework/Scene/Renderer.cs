// Stand-in for the editor framework: the scene's renderer settings, owned by a scene object.
using System;
using System.Runtime.Serialization;

namespace CSharpFramework.Scene
{
  [Serializable]
  public class Renderer : ISerializable
  {
    public Renderer(ISceneObject pOwner)
    {
      Owner = pOwner;
    }

    protected Renderer(SerializationInfo info, StreamingContext context)
    {
    }

    [field: NonSerialized]
    public ISceneObject Owner { get; set; }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }
  }
}
