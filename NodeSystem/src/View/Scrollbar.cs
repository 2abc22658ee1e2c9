/*
 * Win32 scroll-bar interop types: mask flags, bar selectors and a SCROLLINFO struct laid out in
 * native field order.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NodeSystem.View
{
	enum ScrollInfoMask
	{

		SIF_RANGE = 0x1,
		SIF_PAGE = 0x2,
		SIF_POS = 0x4,
		SIF_DISABLENOSCROLL = 0x8,
		SIF_TRACKPOS = 0x10,
		/// <summary>
		/// Sums to 0x17, which is every flag above except SIF_DISABLENOSCROLL.
		/// </summary>
		SIF_ALL = SIF_RANGE + SIF_PAGE + SIF_POS + SIF_TRACKPOS,

	}

	enum ScrollBarDirection
	{
		SB_HORZ = 0,

		SB_VERT = 1,

		SB_CTL = 2,

		SB_BOTH = 3

	}

    /// <summary>
    /// An interop structure for the scroll bar class
    /// </summary>
	[StructLayout(LayoutKind.Sequential)]
    struct SCROLLINFO
    {

        /// <summary>
        /// Native scroll-bar calls expect this to hold the struct's size in bytes.
        /// </summary>
        public uint cbSize;
        public uint fMask;
        public int nMin;
        public int nMax;
        public uint nPage;
        public int nPos;
        public int nTrackPos;

    }

}
