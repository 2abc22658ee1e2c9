// Stand-in for the editor framework: the engine instance's disposal and object key (Dispose calls DisposeObject once the shape drops it).
using System;

namespace CSharpFramework
{
  public abstract partial class IEngineShapeInstance : IDisposable
  {
    /// <summary>Removes the engine objects; called on object deletion or when the scene unloads.</summary>
    public virtual void DisposeObject()
    {
    }

    /// <summary>The shape's object key, by which the scene's scripts find the engine object.</summary>
    public virtual void SetObjectKey(string key)
    {
    }
  }
}
