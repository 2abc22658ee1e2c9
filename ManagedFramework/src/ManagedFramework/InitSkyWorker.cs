/*
 * Holds native sky state and a progress dialog, and pushes progress values onto the thread that
 * owns the dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using CSharpFramework.Dialogs;
using System.Runtime.InteropServices;

namespace ManagedFramework
{
  internal partial class InitSkyWorker : IDisposable
  {
    unsafe public static void CloseProgress(ProgressBarDlg progress)
    {
      progress.Close();
    }

    unsafe public void UpdateProgress(float fPercentage)
    {
      // Progress is dropped while the dialog is hidden. Otherwise BeginInvoke queues
      // UpdateProgressBar on the dialog's owning thread and returns at once, so a caller on
      // another thread never touches the control directly and never waits for it.
      if (m_progress.Visible)
      {
        object[] parameters = {m_progress, fPercentage};

        m_progress.BeginInvoke(new Action<ProgressBarDlg, float>(InitSkyWorker.UpdateProgressBar), parameters);
      }
    }

    unsafe public static void UpdateProgressBar(ProgressBarDlg progress, float fPercentage)
    {
      progress.Progress = fPercentage;
    }


    unsafe private VSkyBase* m_pSky;
    private string m_strPath;
    private bool m_bRecomputeLookups;
    private ProgressBarDlg m_progress = null;
    unsafe private SkyWorkerCallbackHandler* m_pCallbackHandler;

    unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        // Invoke the destructor code.
        DestructorCode();
      }
    }

    // Public Dispose method to be accessed by the user to reclaim resources.
    public void Dispose()
    {
      // Invoke the Dispose method overload.
      Dispose(true);

      // Remove queueing for finalization.
      GC.SuppressFinalize(this);
    }

  }
}
