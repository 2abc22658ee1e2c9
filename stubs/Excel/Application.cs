// Stand-in for Excel reached through COM: the application object that Interaction.CreateObject("Excel.Application") finds.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel {
	/// The one running Excel; its workbooks are opened and created through NPOI.
	[ProgId("Excel.Application")]
	public class Application {
		private readonly Workbooks _workbooks = new Workbooks();

		public Workbooks Workbooks {
			get { return _workbooks; }
		}
		/// Whether quitting asks about unsaved workbooks; this stand-in never asks.
		public bool DisplayAlerts { get; set; }
		/// Ends the application; here nothing runs beside the calling program.
		public void Quit() {
		}
	}
}
