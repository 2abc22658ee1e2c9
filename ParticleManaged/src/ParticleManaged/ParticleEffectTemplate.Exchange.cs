using CSharpFramework;
using CSharpFramework.BaseTypes;
using ManagedFramework;
using ParticleEditorFramework.Particle;

namespace ParticleManaged
{
  public partial class ParticleEffectTemplate
  {
    /// <summary>
    /// Fills a descriptor from a native emitter group: its name and its emitter.
    /// </summary>
    unsafe public void Descriptor_NativeToManaged(VisParticleGroupDescriptor_cl* pSrc, ParticleEffectDescriptor pDest)
    {
      pDest.Name = ConversionUtils.VStringToString(pSrc->m_sName);
      if (pSrc->m_pEmitter != null)
        pDest.Emitter = Emitter_ToManaged(pSrc->m_pEmitter);
    }

    /// <summary>
    /// Copies a curve point by point in the direction given by bToNative; y is scaled as in
    /// CurvePoint_Exchange. The target takes the source's number of points.
    /// </summary>
    unsafe public void Curve2D_Exchange(Curve p, VCurve2D* q, bool bToNative, float fYMin, float fYMax)
    {
      if (bToNative)
      {
        q->m_Points.SetLength(p.Points.Count);
        for (int i = 0; i < p.Points.Count; i++)
          CurvePoint_Exchange(p.Points[i], q->m_Points.GetAt(i), true, fYMin, fYMax);
      }
      else
      {
        p.Points.Clear();
        for (int i = 0; i < q->m_Points.GetLength(); i++)
          CurvePoint_Exchange(p.SetCurvePoint((float)i), q->m_Points.GetAt(i), false, fYMin, fYMax);
      }
    }

    /// <summary>
    /// Stores the native effect's current state. If a state was stored before, the change from that
    /// one to this one goes onto the editor's undo stack as a ParticleEffectChangedAction.
    /// </summary>
    unsafe public void StoreCurrentStateForUndo()
    {
      if (m_pFX == null)
        return;

      VMemoryStream* pNewState = ParticleEngineManager.VisParticleEffectFile_cl_SaveToStream(m_pFX);
      if (m_pLastEffectState != null)
      {
        // the action takes over the reference to the last state and gets one of its own to the new state
        VRefCounter.AddRef((VRefCounter*)pNewState);
        EditorManager.Actions.Add(new ParticleEffectChangedAction(m_pLastEffectState, pNewState, this));
      }
      m_pLastEffectState = pNewState;
    }

    /// <summary>
    /// Sets the native effect back to a stored state and imports the descriptors again; the restored
    /// state becomes the start of the next undo step. False if nothing was restored.
    /// </summary>
    unsafe public bool RestoreEffect(VMemoryStream* pState)
    {
      if (m_pFX == null || !ParticleEngineManager.VisParticleEffectFile_cl_LoadFromStream(m_pFX, pState))
        return false;

      if (m_pLastEffectState != null)
        ParticleEngineManager.ManagedModule_FreeRefCountObject((VRefCounter*)m_pLastEffectState);
      m_pLastEffectState = null;
      DoImport();
      return true;
    }
  }
}
