using System;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.DockSite;
using CSharpFramework.BaseTypes;
using ManagedFramework;
using ParticleEditorFramework.Particle;

namespace ParticleManaged
{
  /// <summary>
  /// Wraps the native implementation of a VisParticleEffectFile_cl instance (particle effect file).
  /// Derives from ParticleEditorFramework.Particle.IParticleEffectTemplate
  /// 
  /// For undo and redo of the effect instance itself all actions are pointing to instances of this class
  /// and the changed state is saved in a memory stream.
  /// </summary>
  public partial class ParticleEffectTemplate : IParticleEffectTemplate, IDisposable
  {
    /// <summary>
    /// Owned native effect file; null until assigned, and released at most once through
    /// ReleaseNativeResources.
    /// </summary>
    public unsafe VisParticleEffectFile_cl* m_pFX;
    /// <summary>
    /// Ref-counted snapshot of the last stored effect state, used as the starting point for the
    /// next undo step.
    /// </summary>
    public unsafe VMemoryStream* m_pLastEffectState;

    unsafe public ParticleEffectTemplate()
    {
      m_pFX = null;
      m_pLastEffectState = null;
    }

    // native unmanaged resource release
    unsafe void ReleaseNativeResources()
    {
      // Each pointer is nulled after release so repeated Dispose calls never free the same object
      // twice.
      if (m_pFX != null)
      {
        // release resource
        ParticleEngineManager.ManagedModule_FreeManagedResourceRef((VManagedResource*)m_pFX);
        // clear pointer so that it is only destroyed once
        m_pFX = null;
      }
      if (m_pLastEffectState != null)
      {
        // this one just Release() it since it does not reference another native resource
        ParticleEngineManager.ManagedModule_FreeRefCountObject((VRefCounter*)m_pLastEffectState);
        m_pLastEffectState = null;
      }
    }

    unsafe public void UnloadNativeEffect()
    {
      if (m_pFX == null) return;
      // Flag 256 is set only for the duration of the unload and removed again afterwards, so the
      // resource keeps its other flags.
      ParticleEngineManager.VManagedResource_cl_AddResourceFlag((VManagedResource*)m_pFX, 256);
      // Unloads only a resource that is loaded; the resource object itself stays referenced by
      // m_pFX.
      if (ParticleEngineManager.VManagedResource_cl_IsLoaded((VManagedResource*)m_pFX)) { ParticleEngineManager.VManagedResource_cl_EnsureUnloaded((VManagedResource*)m_pFX); }
      ParticleEngineManager.VManagedResource_cl_RemoveResourceFlag((VManagedResource*)m_pFX, 256);
    }

    /// <summary>
    /// Imports the info from the native particle effect file object. Replaces existing descriptors
    /// </summary>
    unsafe public void DoImport()
    {
      // Descriptors are cleared before the null check, so an import without a native file leaves
      // an empty list.
      Descriptors.Clear();

      if (m_pFX == null)
        return;

      VisParticleEffectFile_cl* pFile = (VisParticleEffectFile_cl*)m_pFX;

      // emitter groups
      int iEmitterGroupCount = ParticleEngineManager.VisParticleEffectFile_cl_GetNumEmitterGroups((IntPtr)((void*)pFile));
      for (int k = 0; k < iEmitterGroupCount; k++)
      {
        VisParticleGroupDescriptor_cl* pGroupDesc = ParticleEngineManager.VisParticleEffectFile_cl_GetEmitterGroup((IntPtr)((void*)pFile), k);
        // Null groups are skipped, so the descriptor count can be lower than the native group
        // count.
        if (pGroupDesc == null) continue;
        ParticleEffectDescriptor subEffect = new ParticleEffectDescriptor(this);
        Descriptor_NativeToManaged(pGroupDesc, subEffect);
        AddDescriptor(subEffect);
      }

      // store the current state as undo state
      StoreCurrentStateForUndo();
    }

    /// <summary>
    /// Copies one random value in the direction given by bToNative; p and q must both be valid.
    /// </summary>
    unsafe public void StochasticalParam_Exchange(StochasticalParam p, VisStochasticalParam_cl* q, bool bToNative)
    {
      if (bToNative)
      {
        // set native param
        ParticleEngineManager.VisStochasticalParam_cl_SetFloat(q, p.Average, p.Variation);
      }
      else
      {
        // get native param
        p.Set(q->Avg, q->Var);
      }
    }

    /// <summary>
    /// Native curve y values live in [fYMin, fYMax] while managed ones are normalized to 0..1, e.g.
    /// with min 10 and max 30 a managed y of 0.5 becomes 20. Tangent y values are only scaled, not
    /// offset. Equal min and max give a zero scale toward native and a division by zero back.
    /// </summary>
    unsafe public void CurvePoint_Exchange(CurvePoint p, VCurvePoint2D* q, bool bToNative, float fYMin, float fYMax)
    {
      if (bToNative)
      {
        // set native param
        float fYScale = (fYMax - fYMin);
        q->x = p.Position.X; q->y = p.Position.Y * fYScale + fYMin;
        q->TangentIn.x = p.TangentIn.X; q->TangentIn.y = p.TangentIn.Y * fYScale;
        q->TangentOut.x = p.TangentOut.X; q->TangentOut.y = p.TangentOut.Y * fYScale;
      }
      else
      {
        // get native param
        float fInvScale = 1.0f / (fYMax - fYMin);
        p.Position.X = q->x; p.Position.Y = (q->y - fYMin) * fInvScale;
        p.TangentIn.X = q->TangentIn.x; p.TangentIn.Y = q->TangentIn.y * fInvScale;
        p.TangentOut.X = q->TangentOut.x; p.TangentOut.Y = q->TangentOut.y * fInvScale;
      }
    }

    /// <summary>
    /// Builds a new managed emitter of the native emitter's type and copies its settings; the
    /// native emitter is read only.
    /// </summary>
    unsafe public ParticleEmitterBase Emitter_ToManaged(VisParticleEmitter_cl* pSrc)
    {
      // create emitter
      ParticleEmitterBase pDest = ParticleEmitterBase.CreateTypeInstance(ParticleEngineManager.VisParticleEmitter_cl_GetTypeID(pSrc));

      // set params
      pDest._p0 = pSrc->m_ZoneOption[0];
      pDest._p1 = pSrc->m_ZoneOption[1];
      pDest._p2 = pSrc->m_ZoneOption[2];
      pDest._p3 = pSrc->m_ZoneOption[3];

      pDest._bEmitFromSurface = pSrc->m_bEmitFromSurface;

      pDest._fConeAngle = pSrc->fConeAngle;
      pDest._fMinConeAngle = pSrc->m_fMinConeAngle;

      StochasticalParam_Exchange(pDest._particlesPerSec, &(pSrc->particlesPerSec), false);
      StochasticalParam_Exchange(pDest._fixParticleCount, &(pSrc->fixParticleCount), false);
      StochasticalParam_Exchange(pDest._startupFillPercentage, &(pSrc->startupFillPercentage), false);
      // Count curve uses the range 0..1, so its values pass through unscaled.
      Curve2D_Exchange(pDest._countCurve, &(pSrc->countCurve), false, 0.0f, 1.0f);
      pDest._fCountLookupTime = pSrc->fCountLookupTime;
      pDest._bRandomOffset = pSrc->m_bRandomOffset;
      pDest._emitterMask = ConversionUtils.VStringToString(*((VString*)(&(pSrc->m_szEmitterMask))));

      return pDest;
    }

    /// <summary>
    /// Only the disposing path releases native memory; no finalizer is declared here.
    /// </summary>
    protected virtual void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
        // managed and native resource release
        ReleaseNativeResources();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Undo/redo step holding the effect states before and after a change; it owns both stream
  /// references and releases them in OnDispose.
  /// </summary>
  public class ParticleEffectChangedAction : IAction, IDisposable
  {
    public delegate void ParticleEffectChangedActionDelegate(ParticleEffectTemplate pEffect);

    public static event ParticleEffectChangedActionDelegate UndoRedoEvent;

    private ParticleEffectTemplate m_pParticleEffect;
    private unsafe VMemoryStream* m_pPrevEffectState;
    private unsafe VMemoryStream* m_pNextEffectState;
    /// <summary>
    /// The first Do follows a change that is already applied, so it must not restore the next state
    /// again.
    /// </summary>
    private bool m_bFirstTime;

    protected static void raise_UndoRedoEvent(ParticleEffectTemplate pEffect)
    {
      // Copied to a local so a handler removed between the check and the call does not cause a
      // null call.
      ParticleEffectChangedActionDelegate handler = UndoRedoEvent;
      if (handler != null)
        handler(pEffect);
    }

    /// <summary>
    /// Takes over the caller's references to both streams; the caller must not release them as
    /// well.
    /// </summary>
    unsafe public ParticleEffectChangedAction(VMemoryStream* pPrevEffectState, VMemoryStream* pNextEffectState, ParticleEffectTemplate pParticleEffect)
    {
      m_bFirstTime = true;
      m_pPrevEffectState = pPrevEffectState;
      m_pNextEffectState = pNextEffectState;
      m_pParticleEffect = pParticleEffect;
    }

    protected virtual void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
        // managed and native resource release
        OnDispose();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    unsafe public override void Do()
    {
      if (m_bFirstTime)
      {
        m_bFirstTime = false;
      }
      else
      {
        // Listeners are notified only when the restore succeeds.
        bool bSucc = m_pParticleEffect.RestoreEffect(m_pNextEffectState);
        if (bSucc)
          raise_UndoRedoEvent(m_pParticleEffect);  // notify everyone who is listening to these undo/redo events. e.g. active instance has to take over the effect
      }
    }

    unsafe public override void Undo()
    {
      bool bSucc = m_pParticleEffect.RestoreEffect(m_pPrevEffectState);
      if (bSucc)
        raise_UndoRedoEvent(m_pParticleEffect);  // notify everyone who is listening to these undo/redo events. e.g. active instance has to take over the effect
    }

    public override string ShortName
    {
      get { return "Effect Changed"; }
    }

    public override string LongName
    {
      get { return "Particle Effect Changed"; }
    }

    unsafe public override void OnDispose()
    {
      if (m_pPrevEffectState != null)
      {
        ParticleEngineManager.ManagedModule_FreeRefCountObject((VRefCounter*)m_pPrevEffectState); // release counter
        m_pPrevEffectState = null;
      }
      if (m_pNextEffectState != null)
      {
        ParticleEngineManager.ManagedModule_FreeRefCountObject((VRefCounter*)m_pNextEffectState); // release counter
        m_pNextEffectState = null;
      }

      // Dropping the effect reference after release means Do or Undo after disposal throws instead
      // of using freed streams.
      m_pParticleEffect = null;
    }
  }
}
