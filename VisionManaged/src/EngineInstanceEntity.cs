using System;
using CSharpFramework;

namespace VisionManaged
{
  /// <summary>
  /// The engine instance of an entity shape: the native entity in the scene.
  /// </summary>
  public class EngineInstanceEntity : IEngineShapeInstance
  {
    public unsafe EngineInstanceEntity()
    {
      m_pEntity = VisBaseEntity_cl.Create();
    }

    public override unsafe IntPtr GetNativeObject()
    {
      return new IntPtr(m_pEntity);
    }

    protected unsafe VisBaseEntity_cl* m_pEntity;
  }
}
