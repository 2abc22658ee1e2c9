using CSharpFramework;
using System;
using System.Runtime.Serialization;
using CSharpFramework.Scene;
using CSharpFramework.IO;
using CSharpFramework.Math;

namespace ManagedFramework
{
  /// <summary>
  /// Represents a sky object in vision
  /// </summary>
  [Serializable]
  public class VisionSky : SkyConfig
  {
    /// <summary>
    /// Constructor used for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public VisionSky(SerializationInfo info, StreamingContext context) : base(info,context)
    {
    }

    /// <summary>
    /// Default constructor for new skies; the other one is used when deserializing.
    /// </summary>
    public VisionSky() : base()
    {
    }
    
  }
}
