/*
 * Pushes the editor's visibility zones into the engine's scene manager, and frees the temporary
 * native zone handles on reset or dispose. ApplyToEngine first detaches every zone from any native
 * pointer. It then either switches the engine to complete visibility, or builds native zones and
 * registers one per editor zone.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CSharpFramework.IO;
using CSharpFramework.BaseTypes;
using CSharpFramework.Scene;
using CSharpFramework.Shapes;
using CSharpFramework.DockSite;
using CSharpFramework;
using System.Runtime.InteropServices;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public partial class VisionVisibilityBuilder : IVisibilityBuilder, IDisposable
  {
    unsafe public VisionVisibilityBuilder() : base()
    {
      m_pspTempZones = null;
    }

    unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        // Invoke the destructor code.
        DestructorCode();
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool ApplyToEngine()
    {
      int i;
      // This runs before any early return, so no zone keeps a pointer from an earlier build, even
      // when the engine is not initialized.
      for (i = 0; i < VisibilityZones.Count; i++)
      {
        VisibilityZoneShape pZone = (VisibilityZoneShape)VisibilityZones[i];
        pZone.NativeZonePointer = IntPtr.Zero;
      }

      if (!EditorManager.EngineManager.IsInitialized())
        return false;

      IVisSceneManager_cl *pManager = IVisSceneManager_cl_GetGlobalManager();

      // With visibility turned off, the scene manager is set to complete visibility and the call
      // still succeeds.
      if (UseInEngine == false)
      {
        if (pManager != null)
          IVisSceneManager_cl_SetCompleteVisibility(pManager);

        FinishVisibility();
        return true;
      }

      if (!base.ApplyToEngine())
        return false;

      // create all the individual visibility zones
      BuildNativeZones();

      if (pManager != null)
      {
        IVisSceneManager_cl_SetCompleteVisibility(pManager);
        for (i = 0; i < VisibilityZones.Count; i++)
        {
          // Relies on BuildNativeZones having left at least VisibilityZones.Count handles at
          // m_pspTempZones, one per zone and in the same order.
          IVisSceneManager_cl_AddVisibilityZone(pManager, VisibilityZonePtr_GetPtr(m_pspTempZones + i));
        }
      }

      FinishVisibility();

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool Reset(CSharpFramework.IScene pScene)
    {
      // The temporary handles are released and nulled before the base reset, so Reset and
      // DestructorCode can both run without freeing the same handles twice.
      if (m_pspTempZones != null)
      {
        VisibilityZonePtr_Delete(m_pspTempZones, 3);
        m_pspTempZones = null;
      }

      if (!base.Reset(pScene))
        return false;

      return true;
    }

    unsafe public sealed override void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }



    unsafe private void DestructorCode()
    {
      if (m_pspTempZones != null)
      {
        VisibilityZonePtr_Delete(m_pspTempZones, 3);
        m_pspTempZones = null;
      }
    }
    unsafe VisibilityZonePtr* m_pspTempZones;    // multiple temporary handles
  }
}
