using System;
using System.Windows.Forms;
using CSharpFramework;
using CSharpFramework.Visitors;
using CSharpFramework.Shapes;
using CSharpFramework.Math;
using CSharpFramework.DockSite;
using System.Runtime.InteropServices;

namespace ManagedFramework
{
  /// <summary>
  /// Implements access to the vRemote platform instance to allow transferring content to remote devices
  /// </summary>
  public partial class VisionPlatformManager : IPlatformManager, IDisposable
  {
    /// <summary>
    /// Fields are set inside try so a failure part way still disposes the half-built manager.
    /// </summary>
    unsafe public VisionPlatformManager()
    {
      bool bRes = false;
      try
      {
        m_pPlatformInstance = null;
        m_eRemoteInstanceType = RemoteMachineType.IPHONE;
        m_szRemoteInstanceName = "";
        m_ePlayMode = EditorManager.Mode.STOPPED;
        m_szCurrentRemoteAppDir = string.Empty;
        m_szCurrentRemoteAppName = string.Empty;

        bRes = true;
      }
      finally
      {
        if (!bRes) Dispose();
      }
    }

    public override void DisposeManager()
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool IsInitialized()
    {
      // Connected means a native platform instance pointer is held; nothing else is checked.
      bool bState = (m_pPlatformInstance != null) ? true : false;

      return bState;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe public override bool RegisterMessageCallback()
    {
      if (!EnsureConnected())
      {
        return false;
      }

      // register callback
      RemoteMessageCallback pCallback = new RemoteMessageCallback(this.FireRemoteMessageSent);
      // The delegate is kept in a field so the garbage collector does not free it while native
      // code still calls it.
      m_pRemoteCallback = pCallback;

      IntPtr ihPlatform = new IntPtr(m_pPlatformInstance);
      RemoteMessageCallbackInstaller(pCallback, ihPlatform);


      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool LoadScene(string sceneDir, string sceneName)
    {
      string szCommand = null;

      // The directory is quoted so paths with spaces stay one argument; the scene name is not
      // quoted.
      szCommand = "LaunchScene \"" + sceneDir + "\" " + sceneName;
      bool pbResult = SendCommand(szCommand);

      // The scene is remembered even if the command fails, so a later restart retries it.
      m_szCurrentRemoteAppDir = sceneDir;
      m_szCurrentRemoteAppName = sceneName;

      return pbResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool SetEditorMode(EditorManager.Mode mode)
    {
      string szCommand = null;
      string szMode = null;

      // The mode is sent as its integer value, e.g. a mode with value 2 becomes "SetEditorMode 2".
      szMode = ((int)mode).ToString();

      szCommand = "SetEditorMode " + szMode;

      if (SendCommand(szCommand))
      {
        // The local play mode changes only after the remote side accepted the command.
        m_ePlayMode = mode;
        return true;
      }

      return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool CreateCamera()
    {
      bool pbResult = SendCommand("EnableMouseCamera");
      return pbResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool RestartCurrentScene()
    {
      // Restart needs both a directory and a name from an earlier LoadScene; null or empty means
      // nothing was loaded.
      if ((m_szCurrentRemoteAppDir == null) || (m_szCurrentRemoteAppName == null))
      {
        return false;
      }

      if (m_szCurrentRemoteAppDir.Equals(string.Empty) || m_szCurrentRemoteAppName.Equals(string.Empty))
      {
        return false;
      }

      if (!LoadScene(m_szCurrentRemoteAppDir, m_szCurrentRemoteAppName))
      {
        return false;
      }

      // After reloading, the remote camera is moved to match the editor's active view.
      Vector3F camPosition = EditorManager.ActiveView.CameraPosition;
      Vector3F camAngles = EditorManager.ActiveView.CameraAngles;
      SetCamera(camPosition, camAngles);

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool CanRestart()
    {
      // Unlike RestartCurrentScene this does not check for null; the constructor sets both to
      // empty.
      if (m_szCurrentRemoteAppDir.Equals(string.Empty) || m_szCurrentRemoteAppName.Equals(string.Empty))
      {
        return false;
      }

      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool SetSharedDirectory(string commonDir)
    {
      string szCommand = null;

      szCommand = "SetCommonDir " + commonDir;
      bool pbResult = SendCommand(szCommand);

      m_szCommonDir = commonDir;

      return pbResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool AddSharedDirectory(string commonDir)
    {
      string szCommand = null;

      szCommand = "AddCommonDir " + commonDir;
      bool pbResult = SendCommand(szCommand);

      m_szCommonDir = commonDir;

      return pbResult;
    }

    // IDisposable handling

    private void DestructorCode()
    {
    }

    /// <summary>
    /// The virtual dispose method that allows
    /// classes inheriting from this one to dispose their resources.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          // Invoke the destructor code.
          DestructorCode();
        }
        // need a finally in case it a destructor call corrupted state
        finally
        {
          // Invoke the base class dispose method
          base.Dispose();
        }
      }
    }

    // Public Dispose method to be accessed by the user to reclaim resources.
    public void Dispose()
    {
      // Invoke the Dispose method overload.
      Dispose(true);

      // Remove queueing for finalization.
      System.GC.SuppressFinalize(this);
    }

    // data members
    unsafe private vPlatformStubBase* m_pPlatformInstance;       ///< pointer to vPlatformStub object that implements the stuff
    private RemoteMachineType m_eRemoteInstanceType;                    ///< type of remote device platform
    private string m_szRemoteInstanceName;                        ///< name of remote instance we're connected to
    /// <summary>
    /// Holds the callback delegate for the lifetime of the manager.
    /// </summary>
    private RemoteMessageCallback m_pRemoteCallback;    ///< needs to be saved to avoid garbage collection while in use
    private string m_szCurrentRemoteAppDir;                       ///< remembers the current remote application's asset dir (in case it needs to be restarted)
    private string m_szCurrentRemoteAppName;                      ///< remembers the current remote application's name     (in case it needs to be restarted)
    private string m_szCommonDir;                                 ///< current common dir
  }
}
