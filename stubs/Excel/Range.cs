// Stand-in for Excel reached through COM: a cell or a column of a sheet, over NPOI rows and cells.
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel {
	public class Range {
		private readonly ISheet _sheet;
		// Counted from 0; -1 stands for every row (a column) or every column.
		private readonly int _row, _column;

		internal Range(ISheet sheet, int row, int column) {
			_sheet = sheet;
			_row = row;
			_column = column;
		}
		/// On the columns of a sheet: the column counted from 1.
		public object this[object RowIndex, object ColumnIndex] {
			get { return new Range(_sheet, -1, System.Convert.ToInt32(RowIndex) - 1); }
		}
		/// The column width in characters.
		public object ColumnWidth {
			set { _sheet.SetColumnWidth(_column, (int)(System.Convert.ToDouble(value) * 256)); }
		}
		/// The column's default alignment, taken as the workbook file's own alignment code.
		public object HorizontalAlignment {
			set {
				var style = _sheet.Workbook.CreateCellStyle();
				style.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)System.Convert.ToInt32(value);
				_sheet.SetDefaultColumnStyle(_column, style);
			}
		}
		/// The cell's value: a string, a number (double) or a boolean; null for an empty cell.
		public object Value2 {
			get {
				var cell = _sheet.GetRow(_row)?.GetCell(_column);
				if ( cell == null ) {
					return null;
				}
				switch ( cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType ) {
					case CellType.String:
						return cell.StringCellValue;
					case CellType.Numeric:
						return cell.NumericCellValue;
					case CellType.Boolean:
						return cell.BooleanCellValue;
					default:
						return null;
				}
			}
			set {
				var row = _sheet.GetRow(_row) ?? _sheet.CreateRow(_row);
				var cell = row.GetCell(_column);
				if ( value == null ) {
					if ( cell != null ) {
						row.RemoveCell(cell);
					}
					return;
				}
				cell = cell ?? row.CreateCell(_column);
				if ( value is string ) {
					cell.SetCellValue((string)value);
				} else {
					cell.SetCellValue(System.Convert.ToDouble(value));
				}
			}
		}
	}
}
