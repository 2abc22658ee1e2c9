using System;
using System.Diagnostics;
using ManagedBase.LogManaged;

namespace ManagedBase
{
    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: NullRCProvider
    //
    // This class implements a Null RCS Provider
    //
    // This Revision Control System will be used if the user didn't initialize another
    // version control system interface.
    //

    internal class NullRCProvider : IRCSProvider
    {
        ////////////////////////////////////////////////////////////////////////////////////////
		// Function: GetName
		//
		// Returns the name bound to this NullRCProvider instance.
		//
		// Returns:
		//  string - the name of the instance.
		//
		public override string GetName()
        {
            // Distinguishes the fallback provider in the GUI and in status output.
            return "NullRCProvider";
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: GetStatus
		//
		// Returns the status message of the NullRCProvider class.
		//
		// Returns:
		//  string - the status message.
		//
        public override string GetStatus()
        {
            return "NullRCProvider OK";
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: AddFile
		//
		// Does nothing.
		//
		// Parameters:
		//   (in) absFile - absolute path of file to add.
		//
		// Returns:
		//   true
		//
        public override bool AddFile(string absFile, bool bIsBinaryFile)
        {
            // Reports success so callers proceed as if the file were added while no revision
            // control is in use.
            return true;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: EditFile
		//
		// Does nothing.
		//
		// Parameters:
		//   (in) absFile - absolute path of file to edit.
		//
		// Returns:
		//   true - always.
		//
        public override bool EditFile(string absFile)
        {
            return true;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: RemoveFile
		//
		// Returns:
		//   true - always.
		//
        public bool RemoveFile(string absFile)
        {
            return true;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: LockFile
		//
		// Does nothing.
		//
		// Returns:
		//   false - always.
		//
        public bool LockFile(string absFile)
        {
            // These members fire a debug assertion because locking makes no sense without a real
            // revision control system. Release builds just return false.
            Debug.Assert(false);
            return false;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: UnlockFile
		//
		// Does nothing.
		//
		// Returns:
		//   false - always.
		//
        public bool UnlockFile(string absFile)
        {
            Debug.Assert(false);
            return false;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: IsFileLocked
		//
		// Does nothing.
		//
		// Returns:
		//   false
		//
        public bool IsFileLocked(string absFile)
        {
            // Asserts in debug builds; returns false, meaning not locked, in release.
            Debug.Assert(false);
            return false;
        }

        /// <summary>
        /// Every file is treated as outside revision control, without an assertion.
        /// </summary>
        public bool IsVersionControlled(string absFile)
        {
            return false;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // <ManagedBase.NullRCProvider.GetLockOwner>
        //
        // Does nothing.
        //
        // Returns:
        //   string.Empty
        //
        public string GetLockOwner(string absFile)
        {
            // Asserts in debug builds; returns an empty string, not null.
            Debug.Assert(false);
            return string.Empty;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: SetProjectFile
		//
		// Does nothing.
		//
        public void SetProjectFile(string ProjectFile)
        {
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: UpdateStatus
		//
		// Does nothing.
		//
		// Returns:
		//   true - always.
		//
        public bool UpdateStatus()
        {
			return true;
        }

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: GetWorkspace
		//
		// Does nothing.
		//
		// Parameters:
		//   (in) ProjectFile - unused
		//   (out) Workspace - always null
		//
		// Returns:
		//   false - always.
		//
        public bool GetWorkspace(String ProjectFile, out String Workspace)
        {
            // Workspace is always set to null, and the return is always false.
            Workspace = null;
            return false;
        }

        /// <summary>
        /// Accepts and ignores every key and value.
        /// </summary>
        public void Set(String _key, String _val) { }

        public string GetLastError()
        {
            // Empty string, never null, so callers may use the result without a null check.
            return string.Empty;
        }
    }

}
