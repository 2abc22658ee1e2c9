/*
 * Renderer node manager that reports whether a postprocessing component is enabled in the engine,
 * and exposes a time-of-day value that starts at 0.5.
 */
using System.Drawing.Design;
using CSharpFramework;
using CSharpFramework.Serialization;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.View;
using CSharpFramework.UndoRedo;
using CSharpFramework.Dialogs;
using CSharpFramework.DockSite;
using CSharpFramework.Visitors;
using CSharpFramework.Actions;
using CSharpFramework.Layers;
using CSharpFramework.Math;
using System.Runtime.InteropServices;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public class VisionRendererNodeManager : IRendererNodeManager
  {
    public VisionRendererNodeManager()
    {
      m_fDayTime = 0.5f;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool GetPostprocessorEnabled(ShapeComponent postprocessor)
    {
      VPostProcessingBaseComponent *pComponent = (VPostProcessingBaseComponent *)postprocessor.NativePtr.ToPointer();
      // A component with no native object counts as disabled rather than causing a failure.
      if (pComponent == null)
      {
        return false;
      }

      return VPostProcessingBaseComponent_IsEnabled(pComponent);
    }

    public override float GetCurrentTime()
    {
      return m_fDayTime;
    }

    /// <summary>
    /// Public and not validated; GetCurrentTime returns whatever value was last assigned.
    /// </summary>
    public float m_fDayTime;
  }
}
