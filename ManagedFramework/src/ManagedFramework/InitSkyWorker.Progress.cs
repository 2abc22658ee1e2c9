using System;
using System.Runtime.InteropServices;
using CSharpFramework.Dialogs;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  internal partial class InitSkyWorker
  {
    private SkyWorkerProgressCallback m_progressCallback;   ///< kept to avoid garbage collection while the engine calls it

    /// <summary>
    /// Sets up the progress dialog and the native handler that reports the sky's computation to it.
    /// </summary>
    unsafe public InitSkyWorker(VSkyBase* pSky, string strPath, [MarshalAs(UnmanagedType.U1)] bool bRecomputeLookups)
    {
      m_pSky = pSky;
      m_strPath = strPath;
      m_bRecomputeLookups = bRecomputeLookups;
      m_progress = new ProgressBarDlg("Computing sky lookups");
      // The delegate is stored in a field before its function pointer is taken, so it lives as
      // long as this worker.
      m_progressCallback = new SkyWorkerProgressCallback(UpdateProgress);
      m_pCallbackHandler = SkyWorkerCallbackHandler_Create(Marshal.GetFunctionPointerForDelegate(m_progressCallback));
    }

    unsafe private void DestructorCode()
    {
      // The native handler goes before the dialog it reports to is closed. The null checks let
      // this run more than once.
      if (m_pCallbackHandler != null)
      {
        SkyWorkerCallbackHandler_Delete(m_pCallbackHandler);
        m_pCallbackHandler = null;
      }
      if (m_progress != null)
      {
        CloseProgress(m_progress);
        m_progress = null;
      }
    }
  }
}
