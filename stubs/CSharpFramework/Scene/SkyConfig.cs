// Stand-in for the editor framework: the scene's sky setup.
using System;
using System.Runtime.Serialization;

namespace CSharpFramework.Scene
{
  [Serializable]
  public class SkyConfig : ISerializable
  {
    public SkyConfig()
    {
    }

    protected SkyConfig(SerializationInfo info, StreamingContext context)
    {
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }
  }
}
