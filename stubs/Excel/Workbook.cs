// Stand-in for Excel reached through COM: one workbook, its sheets, save and close, over an NPOI workbook.
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel {
	public class Workbook {
		private readonly IWorkbook _book;

		internal Workbook(IWorkbook book) {
			_book = book;
		}
		public Sheets Worksheets {
			get { return new Sheets(_book); }
		}
		/// Writes the workbook in its own format (.xls for a workbook made by Workbooks.Add).
		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local) {
			using (var stream = new System.IO.FileStream((string)Filename, System.IO.FileMode.Create)) {
				_book.Write(stream);
			}
		}
		/// Closes without saving.
		public void Close(object SaveChanges, object Filename, object RouteWorkbook) {
			_book.Close();
		}
	}

	/// The sheets of a workbook, counted from 1.
	public class Sheets {
		private readonly IWorkbook _book;

		internal Sheets(IWorkbook book) {
			_book = book;
		}
		public int Count {
			get { return _book.NumberOfSheets; }
		}
		public object this[object Index] {
			get { return new Worksheet(_book.GetSheetAt(System.Convert.ToInt32(Index) - 1)); }
		}
	}

	public enum XlSaveAsAccessMode {
		xlNoChange = 1
	}
}
