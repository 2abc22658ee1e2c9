using System;
using System.Linq;
using ManagedBase.LogManaged;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: RCSFileStatus
	////////////////////////////////////////////////////////////////////////////////////////
    public unsafe class RCSFileStatus
    {
        #region enums
        /// <summary>
        /// Bits may combine, for example EDITABLE plus IS_HEAD_REV gives 4 | 16 = 20.
        /// </summary>
        [Flags]
        public enum eMode
        {
            RCS_MODE_ERROR = 1,					        // could not be determined, e.g. file not under RCS
            RCS_MODE_LOCKED_OTHER = 2,			        // other one has write permission
            RCS_MODE_EDITABLE = 4,				        // I have write permission
            RCS_MODE_LOCKED = 8,                        // the file is locked (no one has write permission)
            RCS_MODE_IS_HEAD_REV = 16,			        // latest revision on branch
        }
        #endregion // enums
        /// <summary>
        /// Null when the native status gives no owner; the field is only meaningful when
        /// LOCKED_OTHER is set.
        /// </summary>
        public string m_sOwner;							// owner if RCS_MODE_LOCKED_OTHER specified
        public string m_sWorkspace;					    // workspace containing the lock if RCS_MODE_LOCKED_OTHER specified
        /// <summary>
        /// Kept as a uint rather than eMode, so bits unknown to this enum are preserved as they
        /// are.
        /// </summary>
        public uint m_iMode;                            // bit mask from eMode

        public RCSFileStatus(): base()
        {
            // New objects start as ERROR, so a status that was never filled in reads as
            // undetermined rather than editable.
            m_iMode = (uint)eMode.RCS_MODE_ERROR;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: FromNative
        //
        // Convert to an object that can be handled by managed code.
        //
        // Parameters:
        //   (in) stat - object containing revision control system specific data.
        //
        // Returns:
        //	  new RCSFileStatus object with the RCS information.
        public static RCSFileStatus FromNative(VRCSFileStatus* stat)
        {
            RCSFileStatus fstats = null;
            fstats = new RCSFileStatus();
            // The native mode is copied unchanged, so unknown bits survive the conversion.
            fstats.m_iMode = (uint)VRCSFileStatus.Mode_get(stat);
            // A null native string stays null here rather than becoming empty, so callers can tell
            // "absent" from "empty".
            if (VRCSFileStatus.Owner_get(stat) == null)
            {
                fstats.m_sOwner = null;
            }
            else
            {
                fstats.m_sOwner = CSConversionHelpers.ReadStringFromAdd(VRCSFileStatus.Owner_get(stat));
            }
            if (VRCSFileStatus.Workspace_get(stat) == null)
            {
                fstats.m_sWorkspace = null;
            }
            else
            {
                fstats.m_sWorkspace = CSConversionHelpers.ReadStringFromAdd(VRCSFileStatus.Workspace_get(stat));
            }
            return fstats;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: IsLockedOther
        //
        // Helper function.
        //
        // Returns:
        //   bool - true if the status indicates the file is locked by someone else.
        //
        public bool IsLockedOther()
        {
            // Any nonzero masked result counts; for example a mode of 2 | 16 = 18 gives 18 & 2 =
            // 2, which is true.
            bool bResult = ((m_iMode & (uint)eMode.RCS_MODE_LOCKED_OTHER) > 0);
            return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: IsReadOnly
        //
        // Helper function.
        //
        // Returns:
        //   bool - true if the file is read only.
        //
        public bool IsReadOnly()
        {
            // Exact complement of IsEditable. An ERROR status (mode 1) reports read only.
            bool bResult = ((m_iMode & (uint)eMode.RCS_MODE_EDITABLE) == 0);
            return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: IsEditable
        //
        // Helper function.
        //
        // Returns:
        //   bool - true if the file is writeable.
        public bool IsEditable()
        {
            bool bResult = ((m_iMode & (uint)eMode.RCS_MODE_EDITABLE) > 0);
            return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: IsLocked
        //
        // Helper function.
        //
        // Returns:
        //   bool - true if the locked bit is set.
        //
        public bool IsLocked()
        {
            // Checks only the LOCKED bit; a lock held by another user is reported by IsLockedOther
            // instead.
            bool bResult = ((m_iMode & (uint)eMode.RCS_MODE_LOCKED) > 0);
            return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: IsHeadRevision
        //
        // Helper function.
        //
        // Returns:
        //   bool - true if the RCS_MODE_IS_HEAD_REV bit is set.
        //
        public bool IsHeadRevision()
        {
            bool bResult = ((m_iMode & (uint)eMode.RCS_MODE_IS_HEAD_REV) > 0);
            return bResult;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: GetMode
        //
        // Few functions don't have convenience helpers, so you can use this lax version.
        //
        // Returns:
        //   uint - the internal hkvRCSFileStatus mode.
        //
        public uint GetMode()
        {
            // Raw mask for bits that have no helper method.
            uint iMode = m_iMode;
            return iMode;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: GetLockOwner
        //
        //  Returns the name of the lock owner.
        //
        public string GetLockOwner()
        {
            string sLockOwner = m_sOwner;
            return sLockOwner;
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        // Function: GetLockWorkspace
        //
        //  Returns the name of the workspace in which the file is locked.
        //
        public string GetLockWorkspace()
        {
            string sLockWorkspace = m_sWorkspace;
            return sLockWorkspace;
        }

    }

}
