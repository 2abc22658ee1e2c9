/*
 * Tests that RCSFileStatus copies mode and owner from a native VRCSFileStatus and that each mode
 * helper reads its own flag.
 */
using System.Text;
using NUnit.Framework;

namespace ManagedBase.Tests
{
    [TestFixture]
    public unsafe class RCSFileStatusTests
    {
        [Test]
        public void FromNativeCopiesModeOwnerAndKeepsAMissingWorkspaceNull()
        {
            // The owner text is null-terminated and pinned so the native struct can point at it;
            // the workspace pointer stays null, and GetLockWorkspace then returns null rather than
            // an empty string.
            fixed (byte* szOwner = Encoding.Default.GetBytes("anna\0"))
            {
                VRCSFileStatus stat = new VRCSFileStatus();
                // Bit 64 is outside the two named flags used here, yet GetMode returns it along
                // with them, so all bits are copied.
                stat.m_iMode = (int)(RCSFileStatus.eMode.RCS_MODE_LOCKED_OTHER | RCSFileStatus.eMode.RCS_MODE_IS_HEAD_REV) | 64;
                stat.m_szOwner = (sbyte*)szOwner;
                RCSFileStatus status = RCSFileStatus.FromNative(&stat);
                Assert.That(status.GetLockOwner(), Is.EqualTo("anna"));
                Assert.That(status.GetLockWorkspace(), Is.Null);
                Assert.That(status.GetMode(), Is.EqualTo(2u | 16u | 64u));
            }
        }

        [Test]
        public void EachHelperReadsItsOwnBit()
        {
            RCSFileStatus lockedOther = new RCSFileStatus();
            lockedOther.m_iMode = (uint)(RCSFileStatus.eMode.RCS_MODE_LOCKED_OTHER | RCSFileStatus.eMode.RCS_MODE_IS_HEAD_REV);
            RCSFileStatus mine = new RCSFileStatus();
            mine.m_iMode = (uint)(RCSFileStatus.eMode.RCS_MODE_EDITABLE | RCSFileStatus.eMode.RCS_MODE_LOCKED);

            // A file locked by another user counts as read-only and not editable, while the user's
            // own editable, locked file is neither read-only nor locked by another.
            Assert.That(new[] { lockedOther.IsLockedOther(), lockedOther.IsReadOnly(), lockedOther.IsEditable(), lockedOther.IsLocked(), lockedOther.IsHeadRevision() },
                        Is.EqualTo(new[] { true, true, false, false, true }));
            Assert.That(new[] { mine.IsLockedOther(), mine.IsReadOnly(), mine.IsEditable(), mine.IsLocked(), mine.IsHeadRevision() },
                        Is.EqualTo(new[] { false, false, true, true, false }));
        }
    }
}
