using System;
using System.Linq;
using ManagedBase.LogManaged;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: IRCSProvider
	//
	// Base class of the revision control system providers.
	//
    public unsafe class IRCSProvider : IDisposable
    {
        /// <summary>
        /// Null until SetRCS is called; GetRCS can therefore return null.
        /// </summary>
        protected IVRevisionControlSystem* m_pRCS;
        protected bool m_bInitialized;

        public IRCSProvider() : base()
        {
            m_pRCS = (IVRevisionControlSystem*)0;
            m_bInitialized = false;
        }
        /// Dispose() calls Dispose(true)
        public void Dispose()
        {
			Dispose(true);
			GC.SuppressFinalize(this);
        }
        #region functions (virtual)
        // return true on success

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: Init
		//
		// Called immediately after registering the provider.
		//
        public virtual bool Init()
        {
            // The base Init always succeeds; overrides return false to report failure.
            m_bInitialized = true;
            return true;
        }

        public virtual void DeInit()
        {
            m_bInitialized = false;
        }

        public virtual bool IsInitialized()
        {
            bool bResult = m_bInitialized;
            return bResult;
        }
        // show the settings-dialog

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: ShowSettingsDialog
		//
		// Called from managed code. You can do anything you want there, e.g. a modal dialog.
		//
        public virtual bool ShowSettingsDialog()
        {
            // The base version does nothing and reports success.
            return true;
        }

        // return true if the provider is initialized and can connect to the RCS

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: IsConnected
		//
		// Returns:
		//  bool - true if the provider can access the file versioning system.
		//
        public virtual bool IsConnected()
        {
            // The base version always claims a connection, even when not initialized.
            return true;
        }

        // return the name of the provider, shown e.g. in the GUI

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: GetName
		//
		// Returns the name of the provider, shown for instance in the GUI
		//
        public virtual string GetName()
        {
            return "IRCSProvider";
        }

		// returns the status of the provider - e.g. to enable debug output

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: GetStatus
		//
		// Returns the status of the provider.
		//
        public virtual string GetStatus()
        {
            return "IRCSProvider OK";
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: AddFile
		//
		// Adds the file to the revision control system. The base version does nothing and
		// reports success.
		//
        public virtual bool AddFile(string absFile, bool bIsBinaryFile)
        {
            return true;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: EditFile
		//
		// Opens the file for edit. The base version does nothing and reports success.
		//
        public virtual bool EditFile(string absFile)
        {
            return true;
        }

        // derive from this point, if you want to do something additionally when the
        // state of the provider is changed
        public virtual void OnActivate(bool bActive)
        {
            // Activation installs this provider's native pointer globally; deactivation clears it
            // to null. The managed flag is updated after the native pointer in both cases.
            if (bActive)
            {
                // If SetRCS was never called, this installs a null pointer even though the
                // provider is active.
                UnmanagedProxy_IVRevisionControlSystem.SetRCSProvider(this.GetRCS());

            }
            else
            {
                UnmanagedProxy_IVRevisionControlSystem.SetRCSProvider(null);
            }
            // Gets the same flag whether activating or deactivating, so the native side tracks the
            // state.
            UnmanagedProxy_IRCSProvider.SetProvider(bActive);
            
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: SetRCS
        //
        // Set the RCS provider interface.
        //
        // Typically this is the IVRevisionControlSystem instance.
        //
        public void SetRCS(IVRevisionControlSystem* pRCS)
        {
            // The pointer is not owned; Dispose does not release it.
            m_pRCS = pRCS;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: GetRCS
        //
        // Get the RCS provider interface.
        //
        // Typically this is the IVRevisionControlSystem instance.
        //
        public IVRevisionControlSystem* GetRCS()
        {
            IVRevisionControlSystem* pRCS = m_pRCS;
            return pRCS;
        }
        #endregion // functions (virtual)
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // ReleaseResources is empty in this class.
                ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
        }
    }

}
