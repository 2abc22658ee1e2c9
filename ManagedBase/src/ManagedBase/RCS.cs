using System;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: RCS
	//
	// Revision Control System is a static helper class for easy usage of RCS functions.
	//
	// Revision Control Systems are similar to plugins, you can register one instance of
	// IRCSProvider at a time.
	// Only the currently active instance will be used. So if, for instance, you want to
	// use another revision control system, register an instance of its provider class,
	// and activate it. Typically you want to do it right after your app started, before
	// it shows up.
	//
	// If you want to switch to another version control system at runtime, please first
	// Deactivate the IRCSProvider instance, and then activate another one.
	//
    public unsafe class RCS : IDisposable
    {
        /// <summary>
        /// Holds at most one provider despite the plural name; registering again replaces the
        /// previous one.
        /// </summary>
        public static IRCSProvider m_registeredProviders = null;
        /// <summary>
        /// Registration and activation are separate: only this field is used, and it is set through
        /// SetProvider or lazily in GetProvider.
        /// </summary>
        public static IRCSProvider m_pProvider = null;

		////////////////////////////////////////////////////////////////////////////////////////
		// Constructor: RCS
		//
		// non-instantiatable.
		//
        private RCS() : base() { }

        /// Dispose() calls Dispose(true)
        public void Dispose()
        {
			Dispose(true);
			GC.SuppressFinalize(this);
        }

        #region functions
        public static void RegisterRCSProvider(IRCSProvider provider)
        {
            m_registeredProviders = provider;
        }

        public static void DeregisterRCSProvider(IRCSProvider provider)
        {
            // The argument is ignored; any registered provider is cleared.
            m_registeredProviders = null;
        }

        public static IRCSProvider GetRegisteredRCSProvider(int i)
        {
            // The index is ignored; the single registered provider, or null, is returned.
            IRCSProvider provider = m_registeredProviders;
            return provider;
        }

        public static int GetRegisteredRCSProviderCount()
        {
            // Either 0 or 1, matching the single registration slot.
            int i = (m_registeredProviders != null) ? 1 : 0;
            return i;
        }

        public static IRCSProvider GetProvider()
        {
            // Never returns null; falls back to a new NullRCProvider, which is initialized and
            // then activated.
            if (m_pProvider == null)
            {
                m_pProvider = new NullRCProvider();
                m_pProvider.Init();
                m_pProvider.OnActivate(true);
            }
            IRCSProvider provider = m_pProvider;
            return provider;
        }

        public static void SetProvider(IRCSProvider provider)
        {
            // Setting the current provider again is a no-op, so it is not deactivated and
            // reactivated.
            if (provider == m_pProvider) { return; }
            // The old provider is deactivated before the switch so the global native pointer is
            // cleared first. Init is not called here, unlike the fallback path in GetProvider.
            if (m_pProvider != null) { m_pProvider.OnActivate(false); }
            m_pProvider = provider;
            if (m_pProvider != null) { m_pProvider.OnActivate(true); }
        }
        #endregion // functions
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                ReleaseProvider();
            }
        }

        // cleanup in reverse order of initialization
        private void ReleaseProvider()
        {
            // Clears the active provider, deactivating it; the next GetProvider call will create a
            // new null provider.
            SetProvider(null);
        }
    }

}
