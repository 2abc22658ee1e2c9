// Stand-in for Excel reached through COM: one sheet of a workbook, over an NPOI sheet.
using NPOI.SS.Util;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel {
	public interface _Worksheet {
		void Delete();
	}

	public class Worksheet : _Worksheet {
		private readonly ISheet _sheet;

		internal Worksheet(ISheet sheet) {
			_sheet = sheet;
		}
		public string Name {
			get { return _sheet.SheetName; }
			set { _sheet.Workbook.SetSheetName(_sheet.Workbook.GetSheetIndex(_sheet), value); }
		}
		/// Every column of the sheet; Columns[n, Missing] is column n, counted from 1.
		public Range Columns {
			get { return new Range(_sheet, -1, -1); }
		}
		/// The cell named like "B12"; the second corner is not used.
		public Range get_Range(object Cell1, object Cell2) {
			var reference = new CellReference((string)Cell1);
			return new Range(_sheet, reference.Row, reference.Col);
		}
		public void Delete() {
			_sheet.Workbook.RemoveSheetAt(_sheet.Workbook.GetSheetIndex(_sheet));
		}
	}
}
