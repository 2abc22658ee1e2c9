// Stand-in for the editor framework: the connection to a remote device that plays the scene (vRemote).
using System;

namespace CSharpFramework
{
  public enum RemoteMachineType
  {
    IPHONE
  }

  public delegate void RemoteMessageEventHandler(object sender, string message);

  public abstract class IPlatformManager
  {
    /// <summary>A message the remote device sent.</summary>
    public event RemoteMessageEventHandler RemoteMessageSent;

    protected void OnRemoteMessageSent(string message)
    {
      RemoteMessageSent?.Invoke(this, message);
    }

    public abstract void DisposeManager();
    public abstract bool IsInitialized();
    public abstract bool RegisterMessageCallback();
    public abstract bool LoadScene(string sceneDir, string sceneName);
    public abstract bool SetEditorMode(EditorManager.Mode mode);
    public abstract bool CreateCamera();
    public abstract bool RestartCurrentScene();
    public abstract bool CanRestart();
    public abstract bool SetSharedDirectory(string commonDir);
    public abstract bool AddSharedDirectory(string commonDir);

    public virtual void Dispose()
    {
    }
  }
}
