// Stand-in for the editor framework: the asset profiles of the project (one per target platform) as the editor sees them.
using System;
using System.Collections.Generic;

namespace CSharpFramework.AssetManagement
{
  public abstract class IProfileManager
  {
    /// <summary>An asset profile: its name and the platform it transforms assets for.</summary>
    public class Profile
    {
      public Profile(string profileName, TargetDevice_e platform)
      {
        ProfileName = profileName;
        Platform = platform;
      }

      public string ProfileName { get; private set; }
      public TargetDevice_e Platform { get; private set; }
    }

    /// <summary>The loaded profiles by name.</summary>
    protected Dictionary<string, Profile> _profiles = new Dictionary<string, Profile>();

    /// <summary>The profile the editor works with; null when none is loaded.</summary>
    protected string _activeProfileName;

    public event EventHandler ProfilesLoadedEvent;
    public event EventHandler ProfilesUnloadedEvent;

    public abstract Profile GetProfileByName(string profileName);

    public abstract List<Profile> GetProfiles();

    public abstract bool IsTargetPlatformSupported(TargetDevice_e platform);

    protected void OnProfilesLoaded(EventArgs e)
    {
      ProfilesLoadedEvent?.Invoke(this, e);
    }

    protected void OnProfilesUnloaded(EventArgs e)
    {
      ProfilesUnloadedEvent?.Invoke(this, e);
    }

    public virtual void Dispose()
    {
    }
  }
}
