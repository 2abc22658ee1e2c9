using System;
using System.Globalization;
using System.Runtime.InteropServices;
using CSharpFramework.Math;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  /// <summary>
  /// Called by the remote platform with each message the device sends.
  /// </summary>
  [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
  public delegate void RemoteMessageCallback([MarshalAs(UnmanagedType.LPStr)] string message);

  public partial class VisionPlatformManager
  {
    private CSharpFramework.EditorManager.Mode m_ePlayMode;         ///< the mode last set on the remote instance

    /// <summary>
    /// Connects to the remote instance on first use; false if there is no connection.
    /// </summary>
    unsafe private bool EnsureConnected()
    {
      if (m_pPlatformInstance == null)
        m_pPlatformInstance = vPlatformStub_Connect((int)m_eRemoteInstanceType);
      return m_pPlatformInstance != null;
    }

    /// <summary>
    /// Sends one command line to the remote instance; false if it could not be sent.
    /// </summary>
    unsafe private bool SendCommand(string szCommand)
    {
      if (!EnsureConnected())
        return false;
      IntPtr pCommand = Marshal.StringToHGlobalAnsi(szCommand);
      try
      {
        return vPlatformStubBase_SendCommand(m_pPlatformInstance, (sbyte*)pCommand);
      }
      finally
      {
        Marshal.FreeHGlobal(pCommand);
      }
    }

    /// <summary>
    /// Moves the remote camera: "SetCamera x y z yaw pitch roll", invariant culture.
    /// </summary>
    private bool SetCamera(Vector3F camPosition, Vector3F camAngles)
    {
      return SendCommand(string.Format(CultureInfo.InvariantCulture, "SetCamera {0} {1} {2} {3} {4} {5}",
        camPosition.X, camPosition.Y, camPosition.Z, camAngles.X, camAngles.Y, camAngles.Z));
    }

    private void FireRemoteMessageSent(string message)
    {
      OnRemoteMessageSent(message);
    }

    unsafe private static void RemoteMessageCallbackInstaller(RemoteMessageCallback pCallback, IntPtr ihPlatform)
    {
      vPlatformStubBase_SetMessageCallback((vPlatformStubBase*)ihPlatform.ToPointer(), Marshal.GetFunctionPointerForDelegate(pCallback));
    }
  }
}
