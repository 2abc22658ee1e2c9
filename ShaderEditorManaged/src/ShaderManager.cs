/*
 * Adapts a progress status for engine callbacks, collects surfaces in a listener, and offers two
 * lookup helpers. ProgressWrapper copies the percentage to the wrapped status on each Update.
 * ShaderListener fills surface slots in order and marks itself active and dirty until Reset clears
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using CSharpFramework.Scene;
using ManagedFramework;
using ShaderEditorBase.Shader;

// Helper functions
class ProgressWrapper : VProgressStatus
{
  ProgressStatus mspStatus;

  public ProgressWrapper(ProgressStatus pStatus)
  {
    mspStatus = pStatus;
  }

  public void Update()
  {
    // Pumping pending window messages only for abortable work lets the UI take an abort click
    // between updates.
    if (mspStatus.IsAbortable)
      Application.DoEvents();

    mspStatus.Percentage = GetPercentageStatus();
  }

  public bool ShouldAbort()
  {
    // Abort is reported when either the engine-side request or the wrapped status asks for it.
    if (AbortIsRequested()) return true;
    return mspStatus.WantsAbort;
  }
}

namespace ShaderEditorManaged
{
  /////////////////////////////////////////////////////////////////////////
  //Shader Listener class
  unsafe class ShaderListener : IVisCallbackHandler_cl
  {
    bool m_bActive;
    bool m_bDirty;
    int m_iNumSurfaces;
    DynArray_cl<VisSurface_cl> m_surfaces;

    public void Reset()
    {
      // Clearing the used slots before zeroing the count drops the references from the previous
      // fill.
      for (int i = 0; i < m_iNumSurfaces; ++i)
        m_surfaces[i] = null;

      m_iNumSurfaces = 0;
      m_bDirty = false;
      m_bActive = false;
    }

    public void AddSurface(VisSurface_cl* pSurface)
    {
      // do not keep empty surfaces
      if (pSurface == null)
        return;

      m_surfaces[m_iNumSurfaces] = pSurface;
      m_iNumSurfaces++;

      m_bActive = true;
      m_bDirty = true;
    }
  }

  /////////////////////////////////////////////////////////////////////////

  // Helper functions
  static class ShaderHelpers
  {
    public static unsafe void VBitfieldToGenericList(List<string> pDest, VBitfield src)
    {
      pDest.Clear();

      // Each set bit adds its global flag name, so the names come out in bit order; bits 0 and 3
      // set give two names.
      for (int i = 0; i < src.GetSize(); ++i)
      {
        if (src.GetBit(i))
        {
          sbyte* szName = VShaderEffectLibManager.GetGlobalFlagNames().GetFlagName(i);
          Debug.Assert(szName != null && szName[0] != 0);
          pDest.Add(ConversionUtils.VStringToString(szName));
        }
      }
    }

    public static int FindParamIndex(ArrayList pParamList, string name)
    {
      ShaderEffectParam pParam = null;
      string cur = null;
      // Both names are lowercased so the match ignores case; the first match wins, and -1 means no
      // match.
      name = name.ToLower();

      for (int i = 0; i < pParamList.Count; ++i)
      {
        pParam = (ShaderEffectParam)pParamList[i];
        cur = pParam.Name.ToLower();

        if (cur.CompareTo(name) == 0)
          return i;
      }

      return -1;
    }
  }
}
