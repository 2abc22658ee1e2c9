// Stand-in for Excel reached through COM: the open workbooks, read from and created as .xls files through NPOI.
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel {
	public class Workbooks {
		/// Reads the whole workbook file; the file is not kept open.
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad) {
			using (var stream = System.IO.File.OpenRead(Filename)) {
				return new Workbook(WorkbookFactory.Create(stream));
			}
		}
		/// A new workbook holds three empty sheets, Sheet1 to Sheet3.
		public Workbook Add(object Template) {
			var book = new HSSFWorkbook();
			for ( int index = 1; index <= 3; index++ ) {
				book.CreateSheet("Sheet" + index);
			}
			return new Workbook(book);
		}
	}
}
