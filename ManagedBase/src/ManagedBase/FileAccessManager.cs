namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: FileAccessManager
	////////////////////////////////////////////////////////////////////////////////////////
    public unsafe class FileAccessManager
    {
        ////////////////////////////////////////////////////////////////////////////////////////
		// Function: IsInitialized
		//
		// Checks whether at least one file access system has been initialized.
		//
		// Returns:
		//  bool - true if at least one file system is initialized,
		//		  false if not actually accessible files are present.
		//
		public static bool IsInitialized()
        {
		    // Returns false when no data directory is reachable, so callers can check before
		    // touching files.
		    bool bResult = VisBaseManaged.FAMIsInitialized();
		    return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
		// Function: Initialize
		//
		// (Re-)initializes the file access system, needed in the rare case that data directories
		// are added later than engine initialization.
		//
        public static void Initialize()
        {
      	    // Safe to call again after data directories are added late; it rebuilds the file
      	    // access setup.
      	    VisBaseManaged.FAMInitialize();
        }
    }
}
