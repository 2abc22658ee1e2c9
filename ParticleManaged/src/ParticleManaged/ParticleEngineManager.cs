/*
 * Keeps process-wide native pointers for the particle editor and forwards requests to native
 * helper calls. InitOneTime clears the pointers, and RemoveParticleFXInstance must free the effect
 * instance before DeInitOneTime runs. SetActivate(false) frees that instance and redraws the
 * active view.
 */
using CSharpFramework;
using ManagedFramework;

namespace ParticleManaged
{
  /// <summary>
  /// Central access point for the particle editor;
  /// </summary>
  public partial class ParticleEngineManager
  {
    unsafe static IVisApp_cl* g_pStoreApp;
    unsafe static IVisRenderLoop_cl* g_pStoreRenderLoop;
    /// <summary>
    /// Owned here; freed only by RemoveParticleFXInstance.
    /// </summary>
    unsafe static VisParticleEffect_cl* g_pParticleFXInstance;

    // ******************************************** init deinit ***********************************************

    unsafe public static void InitOneTime() // called by ManagedModule.InitManagedModule.
    {
      g_pStoreApp = null;
      g_pStoreRenderLoop = null;
      g_pParticleFXInstance = null;
    }

    unsafe public static void DeInitOneTime() // called by ManagedModule.DeInitManagedModule.
    {
      // Expects RemoveParticleFXInstance to have run already.
      System.Diagnostics.Debug.Assert(g_pParticleFXInstance == null);
    }

    public static void SetActivate(bool bStatus)
    {
      // Only deactivation does anything; passing true has no effect here.
      if (!bStatus)
      {
        // we need to unset the reference to the effect we say that 
        RemoveParticleFXInstance();

        // force an immediate redraw of the active view
        EditorManager.ActiveView.UpdateView(false);
      }
    }

    public static void SetLooped(bool bLooped)
    {
      ParticleEngineManager.ParticleFXInstance_SetLooped(bLooped);
    }

    unsafe public static int GetResourceCount()
    {
      return ParticleEngineManager.VResourceManager_cl_GetResourceCount((VResourceManager*)ParticleEngineManager.VResourceManager_cl_GlobalManager());
    }

    unsafe public static string GetResourceFilename(int iIndex)
    {
      VManagedResource* pRes = ParticleEngineManager.VResourceManager_cl_GetResource((VResourceManager*)ParticleEngineManager.VResourceManager_cl_GlobalManager(), iIndex);
      // An index with no resource yields null instead of a filename.
      if (pRes == null) return null;
      return ConversionUtils.VStringToString(*ParticleEngineManager.VManagedResource_cl_GetFilename(pRes));
    }

    // ******************************************** particle effect instance ***********************************************


    unsafe public static VisParticleEffect_cl* GetParticleFXInstance()
    {
      return g_pParticleFXInstance;
    }

    unsafe public static void RemoveParticleFXInstance()
    {
      if (g_pParticleFXInstance == null)
        return;

      // delete effect
      ParticleEngineManager.VisParticleEffect_cl_Destroy(g_pParticleFXInstance);
      // Destroy runs before the reference is released, and the pointer is then cleared, so
      // repeated calls return early.
      ParticleEngineManager.VObject_cl_VRefCtrDestroyNative((VisObject3D_cl*)g_pParticleFXInstance);
      g_pParticleFXInstance = null;
    }
  }
}
