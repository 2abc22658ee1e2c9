/*
 * Keeps the managed profile table in step with the asset library's profile manager.
 * ProfileManagerCallbackHandler is an unmanaged handler registered with the library's
 * profiles-loaded and profiles-unloaded callbacks. Its OnHandleCallback gets the ProfileManager
 * back from the handler's root and calls ProfilesLoaded or ProfilesUnloaded. ProfilesLoaded
 * rebuilds the table from the library's profile array, and DeInit destroys the handler.
 */
namespace AssetManagementManaged
{
    using System;
    using System.Runtime.InteropServices;
    using CSharpFramework;
    using CSharpFramework.AssetManagement;
    using ManagedFramework;

    public unsafe partial class ProfileManager
    {
        public void DeInit()
        {
            // The null check and the reset make a repeated DeInit do nothing.
            if (m_pCallbackHandler != null)
            {
                ProfileManagerCallbackHandler.Destroy(m_pCallbackHandler);
                m_pCallbackHandler = null;
            }
        }

        /// <summary>
        /// Takes the profiles the asset library loaded into the profile table; the library's
        /// active profile becomes the active one.
        /// </summary>
        public void ProfilesLoaded()
        {
            allatorProfileManager* pProfileManager = Module1.GetProfileManagerInstance();
            // Clearing first keeps profiles that the library no longer has from surviving a
            // reload.
            _profiles.Clear();
            _activeProfileName = null;
            // Example: with three profiles and m_iActiveProfile 1, the second profile's name
            // becomes active. An index outside 0..2 leaves _activeProfileName null.
            for (int i = 0; i < pProfileManager->m_iProfileCount; i++)
            {
                string name = ConversionUtils.VStringToString(pProfileManager->m_pProfiles[i].m_szName);
                // Two profiles with the same name leave one entry, holding the later profile's
                // platform.
                _profiles[name] = new IProfileManager.Profile(name, (TargetDevice_e)pProfileManager->m_pProfiles[i].m_ePlatform);
                if (i == pProfileManager->m_iActiveProfile)
                    _activeProfileName = name;
            }

            // call the base class function
            OnProfilesLoaded(new System.EventArgs());
        }
    }

    /// <summary>The native handler of the asset library's profiles loaded and unloaded callbacks.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct ProfileManagerCallbackHandler
    {
        /// <summary>
        /// m_base must stay first, since OnHandleCallback casts the pointer to it back to the whole
        /// struct.
        /// </summary>
        public hkvCallbackHandler m_base;
        public ProfileManagerRoot m_root;

        private static readonly IntPtr s_pfnOnHandleCallback = hkvCallbackHandler.FunctionOf(OnHandleCallback);

        public static ProfileManagerCallbackHandler* Create(ProfileManager manager)
        {
            ProfileManagerCallbackHandler* pHandler = (ProfileManagerCallbackHandler*)Module1.NewCallbackHandler(sizeof(ProfileManagerCallbackHandler), s_pfnOnHandleCallback, null);
            // The root is stored before the registrations, so a profiles callback always finds the
            // manager.
            Module1.StoreProfileManagerHandle(&pHandler->m_root, manager);
            allatorProfileManager* pProfileManager = Module1.GetProfileManagerInstance();
            hkvCallback.RegisterCallback(&pProfileManager->m_OnProfilesLoaded, &pHandler->m_base);
            hkvCallback.RegisterCallback(&pProfileManager->m_OnProfilesUnloaded, &pHandler->m_base);
            return pHandler;
        }

        public static void Destroy(ProfileManagerCallbackHandler* pHandler)
        {
            allatorProfileManager* pProfileManager = Module1.GetProfileManagerInstance();
            // The handler is deregistered before the root and the memory are released, so no
            // callback can reach freed memory.
            hkvCallback.DeregisterCallback(&pProfileManager->m_OnProfilesLoaded, &pHandler->m_base);
            hkvCallback.DeregisterCallback(&pProfileManager->m_OnProfilesUnloaded, &pHandler->m_base);
            Module1.ReleaseProfileManagerHandle(&pHandler->m_root);
            Module1.DeleteCallbackHandler(pHandler, null);
        }

        private static void OnHandleCallback(hkvCallbackHandler* pBase, hkvCallbackData* pData)
        {
            ProfileManagerCallbackHandler* pHandler = (ProfileManagerCallbackHandler*)pBase;
            allatorProfileManager* pProfileManager = Module1.GetProfileManagerInstance();
            hkvCallback* pSender = Module1.GetCallbackFromData(pData);
            // A callback other than these two is ignored.
            if (pSender == &pProfileManager->m_OnProfilesLoaded)
                Module1.GetProfileManager(&pHandler->m_root).ProfilesLoaded();
            else if (pSender == &pProfileManager->m_OnProfilesUnloaded)
                Module1.GetProfileManager(&pHandler->m_root).ProfilesUnloaded();
        }
    }
}
