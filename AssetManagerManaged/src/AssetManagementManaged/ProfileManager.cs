/*
 * Exposes the profiles held in the base class's _profiles collection, keyed by name, along with
 * the active profile name. Init creates a native callback handler bound to this object. Dispose
 * calls DeInit before base cleanup, and a failed Init is disposed before its exception escapes.
 * ProfilesUnloaded empties the collection and raises the base class's unloaded event.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using CSharpFramework;
    using CSharpFramework.AssetManagement;
    using CSharpFramework.DynamicProperties.Tasks;
    using CSharpFramework.Dialogs;

    public unsafe partial class ProfileManager : IProfileManager, IDisposable
    {
        // Private data
        private ProfileManagerCallbackHandler* m_pCallbackHandler = null;

        public ProfileManager()
        {
            try
            {
                // If Init throws, Dispose runs before rethrowing so a handler already created is
                // released.
                this.Init();
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        // IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of the object.
                try
                {
                    DeInit();
                }
                finally
                {
                    base.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Init()
        {
            m_pCallbackHandler = ProfileManagerCallbackHandler.Create(this);
        }

        // IProfileManager
        public override IProfileManager.Profile GetProfileByName(string profileName)
        {
            // Returns null for an unknown name instead of throwing.
            if (!_profiles.ContainsKey(profileName))
                return null;

            return _profiles[profileName];
        }

        public override List<IProfileManager.Profile> GetProfiles()
        {
            List<IProfileManager.Profile> result = null;
            IProfileManager.Profile profile = null;

            // A fresh list is built on each call: adding or removing entries does not change
            // _profiles, though the profile objects themselves are shared.
            result = new List<IProfileManager.Profile>();

            foreach (IProfileManager.Profile prof in _profiles.Values)
            {
                profile = prof;
                result.Add(profile);
            }

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsTargetPlatformSupported(TargetDevice_e platform)
        {
            // Answered by the native profile manager.
            return Module1.allatorProfileManager_IsTargetPlatformSupported(platform);
        }

        // Managed functions
        public void ProfilesUnloaded()
        {
            // State is cleared before the event is raised, so handlers already see no active
            // profile and an empty collection.
            _activeProfileName = null;
            _profiles.Clear();

            // call the base class function
            OnProfilesUnloaded(new System.EventArgs());
        }

        private void EditorManager_SceneChanged(Object sender, SceneChangedArgs e)
        {
        }

    }

}
