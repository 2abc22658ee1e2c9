/*
 * Converts string tables between an XML resource format and an Excel workbook, in a direction
 * picked by the running program's own file name. Main routes each matching argument through one
 * import and one export: ImportFromXml then ExportToXls, or ImportFromXls then ExportToXml, with
 * StringResource records carrying the data between them. Both Excel methods share one Excel
 * instance held in ApplicationValue and created on first use by the Application property. Main's
 * finally block quits that instance once all files are done, so the Excel methods must only be
 * called before Main finishes.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace StrXls2Xml {
	[Microsoft.VisualBasic.CompilerServices.OptionText()]
	[Microsoft.VisualBasic.CompilerServices.StandardModule()]
	internal sealed class StrXls2Xml {
		
		///
		/// FULL BLOWN XML HANDLING BEGINS HERE
		
		[STAThread()]
		public static void Main(string[] argv) {
			try {
				// Index 0 of GetCommandLineArgs is the executable path, so renaming the program
				// switches the conversion direction.
				string myself = FRCCoreFile.FileNameHandle.GetMainFileName(System.Environment.GetCommandLineArgs()[0]);
				if (myself.Contains("2Xls")) {
					foreach ( string dataInstance in argv ) {
						if (dataInstance.EndsWith("en")) {
							// The .xls output sits beside the input, built from its directory and
							// main file name; only arguments ending in "en" are converted.
							string inputFilePath = FRCCoreFile.FileNameHandle.GetPath(FRCCoreFile.FileNameHandle.GetFileDirectory(dataInstance), FRCCoreFile.FileNameHandle.GetMainFileName(dataInstance)) + ".xls";
							ExportToXls(inputFilePath, ImportFromXml(dataInstance));
						}
					}
				} else {
					// Any program name without "2Xls" falls through to the XLS-to-XML direction.
					foreach ( string dataInstance in argv ) {
						if (dataInstance.EndsWith("xls")) {
							string outputFilePath = FRCCoreFile.FileNameHandle.GetPath(FRCCoreFile.FileNameHandle.GetFileDirectory(dataInstance), FRCCoreFile.FileNameHandle.GetMainFileName(dataInstance)) + ".en";
							ExportToXml(outputFilePath, ImportFromXls(dataInstance));
						}
					}
				}
			} catch (Exception ex) {
				// The loops run inside the try, so the first failing file shows its message and
				// the remaining arguments are not processed.
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly);
			} finally {
				// ApplicationValue is non-null only if an Excel method ran; DisplayAlerts is
				// turned off first so Quit does not stop on a prompt about the open workbooks.
				if ( ApplicationValue != null ) {
					ApplicationValue.DisplayAlerts = false;
					ApplicationValue.Quit();
					ApplicationValue = null;
				}
			}
		}
		
		/// <summary>
		/// Returns one StringResource per text element, with Localized starting as a copy of
		/// Original so the sheet's translation column is pre-filled.
		/// </summary>
		public static StringResource[] ImportFromXml(string Path) {
			var ParsedXml = new System.Collections.Generic.List<StringResource>();
			// The file is copied line by line into memory so the DOCTYPE can be dropped before XML
			// parsing; the DTD file it names is then never needed.
			var minime = new System.IO.MemoryStream();
			var rdr = new System.IO.StreamReader(Path, System.Text.Encoding.UTF8);
			var wr = new System.IO.StreamWriter(minime);
			while ( ! rdr.EndOfStream ) {
				// will strip DTD from connected resource(s)
				string candidate = rdr.ReadLine();
				if (candidate.StartsWith("<!DOCTYPE")) {
					// A DOCTYPE may span several lines; lines are consumed until one contains ">",
					// and input ending first is rejected as invalid data.
					while (! candidate.Contains(">")  ) {
						if (rdr.EndOfStream) {
							throw new System.IO.InvalidDataException();
						}
						candidate = rdr.ReadLine();
					}
					// Text after the first ">" on that line is kept, so an element sharing the
					// line is not lost.
					candidate = candidate.Substring( candidate.IndexOf(">") + 1);
				}
				wr.WriteLine(candidate);
			}
			rdr.Close();
			wr.Flush();
			// The writer was flushed and the stream rewound, otherwise the XML reader would start
			// at the end of the copied data.
			minime.Position = 0;
			var reader = new System.Xml.XmlTextReader(minime);
			reader.XmlResolver = null;
			// Throws unless the root element is "resources"; the reader is then on the first node
			// inside it.
			reader.ReadStartElement("resources");
			reader.MoveToElement();
			// This skips forward until a node with attributes is reached, meaning the first entry
			// or level element. It stops early at the end of input or if the reader cannot resolve entities.
			while ( ! reader.HasAttributes ) {
				if ( reader.EOF || ! reader.CanResolveEntity ) {
					break;
				}
				reader.Skip();
			}
			// Files whose main name starts with "dialogs" are read as nested level/dialog/text
			// elements, all others as flat text elements.
			if ( FRCCoreFile.FileNameHandle.GetMainFileName(Path).StartsWith("dialogs")) {
				var temp = new StringResource();
				// Names are compared case-insensitively. Each pair of Read calls steps past a
				// start tag and the whitespace node after it, so elements are expected to be
				// separated by whitespace.
				while (string.Compare(reader.LocalName, "level", true) == 0) {
					reader.MoveToAttribute("id");
					temp.Level = reader.GetAttribute("id");
					reader.Read();
					reader.Read();
					while (string.Compare(reader.LocalName, "dialog", true) == 0) {
						reader.MoveToAttribute("id");
						temp.Dialog = reader.GetAttribute("id");
						reader.Read();
						reader.Read();
						while (string.Compare(reader.LocalName, "text", true) == 0) {
							temp.Identifier = reader.GetAttribute("id");
							temp.Actor = reader.GetAttribute("actor");
							temp.Mood = reader.GetAttribute("mood");
							temp.System = reader.GetAttribute("system");
							temp.Original = reader.ReadElementString();
							temp.Localized = temp.Original;
							ParsedXml.Add(temp);
							// temp is replaced after each text, so only the first text after a
							// level or dialog start carries Level and Dialog; ExportToXml depends
							// on exactly this to know when to open new elements.
							temp = new StringResource();
							reader.Read();
						}
					}
				}
			} else {
				// Reads consecutive elements that have attributes and stops at the first node
				// without them, such as the closing resources tag.
				while ( reader.HasAttributes ) {
					var temp = new StringResource();
					reader.MoveToAttribute("id");
					temp.Identifier = reader.GetAttribute("id");
					temp.Original = reader.ReadElementString();
					temp.Localized = temp.Original;
					ParsedXml.Add(temp);
					reader.Read();
				}
			}
			reader.Close();
			wr.Close();
			return ParsedXml.ToArray();
		}
		/// <summary>
		/// Writes the records as an indented resources document, nesting texts under level and
		/// dialog elements when those fields are set.
		/// </summary>
		public static void ExportToXml(string Path, StringResource[] Data) {
			var txtXml = new System.Xml.XmlTextWriter(Path, System.Text.Encoding.UTF8);
			txtXml.Formatting = System.Xml.Formatting.Indented;
			txtXml.Indentation = 2;
			txtXml.WriteStartDocument();
			txtXml.WriteDocType("resources", null, "resources.dtd", null);
			txtXml.WriteStartElement("resources");
			txtXml.WriteAttributeString("lang", "en");
			txtXml.WriteAttributeString("name", FRCCoreFile.FileNameHandle.GetMainFileName(Path) + ".en");
			txtXml.WriteWhitespace(System.Environment.NewLine);
			txtXml.WriteWhitespace(System.Environment.NewLine);
			// The "\n" markers are turned into real line breaks by the Replace on the next line.
			string COMMENT = "\\nFile created: " + String.Format("{0:yyyy-MM-dd HH:mm}", System.DateTime.Now) + "\\nUNIQUE_XML_EXPORT_NUMBER: NONE" + "\\nExport initiated by: Westbrook Translators" + "\\n";
			txtXml.WriteComment( COMMENT.Replace("\\n", System.Environment.NewLine) );
			txtXml.WriteWhitespace(System.Environment.NewLine);
			txtXml.WriteWhitespace(System.Environment.NewLine);
			if (Data != null && Data.Length > 0) {
				// ADepth counts open elements below resources: 0 none, 1 a level or a lone dialog,
				// 2 a level with a dialog.
				int ADepth = 0;
				foreach (StringResource instance in Data) {
					// below operate on "Level" property
					if (Operators.CompareString(instance.Level, "", true) != 0) {
						if (ADepth == 2) {
							txtXml.WriteEndElement();
							txtXml.WriteWhitespace(System.Environment.NewLine);
							txtXml.WriteWhitespace(System.Environment.NewLine);
							ADepth -= 1;
						}
						if (ADepth == 1) {
							txtXml.WriteEndElement();
							txtXml.WriteWhitespace(System.Environment.NewLine);
							txtXml.WriteWhitespace(System.Environment.NewLine);
						} else {
							ADepth += 1;
						}
						txtXml.WriteStartElement("level");
						txtXml.WriteAttributeString("id", instance.Level);
						txtXml.WriteWhitespace(System.Environment.NewLine);
						txtXml.WriteWhitespace(System.Environment.NewLine);
						if (Operators.CompareString(instance.Dialog, "", true) != 0) {
							if (ADepth == 2) {
								txtXml.WriteEndElement();
								txtXml.WriteWhitespace(System.Environment.NewLine);
								txtXml.WriteWhitespace(System.Environment.NewLine);
							} else {
								ADepth += 1;
							}
							txtXml.WriteStartElement("dialog");
							txtXml.WriteAttributeString("id", instance.Dialog);
							txtXml.WriteWhitespace(System.Environment.NewLine);
						}
					// below operate on "Dialog" property
					} else if (Operators.CompareString(instance.Dialog, "", true) != 0) {
						if (ADepth == 2) {
							txtXml.WriteEndElement();
							txtXml.WriteWhitespace(System.Environment.NewLine);
							txtXml.WriteWhitespace(System.Environment.NewLine);
						} else {
							ADepth += 1;
						}
						txtXml.WriteStartElement("dialog");
						txtXml.WriteAttributeString("id", instance.Dialog);
						txtXml.WriteWhitespace(System.Environment.NewLine);
					}
					// actual text entry processing below
					txtXml.WriteStartElement("text");
					txtXml.WriteAttributeString("id", instance.Identifier);
					// Mood and System are written only alongside a non-empty Actor, so flat
					// resource files get just an id attribute.
					if (Operators.CompareString(instance.Actor, "", true) != 0) {
						txtXml.WriteAttributeString("actor", instance.Actor);
						txtXml.WriteAttributeString("mood", instance.Mood);
						txtXml.WriteAttributeString("system", instance.System);
					}
					// The translated column, not the source text, becomes the element content.
					txtXml.WriteString(instance.Localized);
					txtXml.WriteEndElement();
					txtXml.WriteWhitespace(System.Environment.NewLine);
				}
				// Closes whatever is still open after the last record; at depth 0 the texts sat
				// directly under resources.
				if (ADepth == 1) {
					// level/text
					txtXml.WriteEndElement();
					txtXml.WriteWhitespace(System.Environment.NewLine);
				} else if (ADepth == 2) {
					// level/dialog/text
					txtXml.WriteEndElement();
					txtXml.WriteWhitespace(System.Environment.NewLine);
					txtXml.WriteWhitespace(System.Environment.NewLine);
					txtXml.WriteEndElement();
					txtXml.WriteWhitespace(System.Environment.NewLine);
				}
			}
			txtXml.WriteWhitespace(System.Environment.NewLine);;
			txtXml.WriteEndElement();
			txtXml.WriteEndDocument();
			txtXml.WriteWhitespace(System.Environment.NewLine);
			txtXml.Close();
		}
		/// FULL BLOWN XML HANDLING ENDS HERE
		
		/// EXCEL HANDLING BEGINS HERE
		
		private static Microsoft.Office.Interop.Excel.Application ApplicationValue;
		/// <summary>
		/// Creates Excel by ProgID on first access and reuses it afterwards; Main's finally is what
		/// releases it.
		/// </summary>
		public static Microsoft.Office.Interop.Excel.Application Application {
			get {
				if ( ApplicationValue == null ) {
					ApplicationValue = (Microsoft.Office.Interop.Excel.Application)Interaction.CreateObject("Excel.Application", "");
				}
				return ApplicationValue;
			}
		}
		/// <summary>
		/// Reads the first worksheet from row 1 down, mapping columns A to H onto the same fields
		/// that ExportToXls writes there.
		/// </summary>
		public static StringResource[] ImportFromXls(string Path) {
			var ParsedXls = new System.Collections.Generic.List<StringResource>();
			var TargetWorkbook = Application.Workbooks.Open(Path, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
			var TargetWorksheet = (Microsoft.Office.Interop.Excel.Worksheet)TargetWorkbook.Worksheets[1];
			int AIndex = 0;
			while ( true ) {
				var temp = new StringResource();
				// AIndex is zero-based, so index 0 addresses row "1".
				temp.Identifier = Conversions.ToString((object)TargetWorksheet.get_Range("A" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				// CompareString treats a null cell value as empty, so the first row with an empty
				// column A ends the table.
				if ( Operators.CompareString(temp.Identifier, "", true) == 0 ) {
					break;
				}
				temp.Original = Conversions.ToString((object)TargetWorksheet.get_Range("B" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.Localized = Conversions.ToString((object)TargetWorksheet.get_Range("C" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.Actor = Conversions.ToString((object)TargetWorksheet.get_Range("D" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.Mood = Conversions.ToString((object)TargetWorksheet.get_Range("E" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.System = Conversions.ToString((object)TargetWorksheet.get_Range("F" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.Dialog = Conversions.ToString((object)TargetWorksheet.get_Range("G" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				temp.Level = Conversions.ToString((object)TargetWorksheet.get_Range("H" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2);
				ParsedXls.Add(temp);
				AIndex += 1;
			}
			TargetWorkbook.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
			return ParsedXls.ToArray();
		}
		public static void ExportToXls(string Path, StringResource[] Data) {
			var ANewBook = Application.Workbooks.Add(System.Reflection.Missing.Value);
			// Sheet 3 is deleted before sheet 2 so the second index still names the intended
			// sheet.
			if ( ANewBook.Worksheets.Count >= 3 ) {
				((Microsoft.Office.Interop.Excel._Worksheet)ANewBook.Worksheets[3]).Delete();
			}
			if ( ANewBook.Worksheets.Count >= 2 ) {
				((Microsoft.Office.Interop.Excel._Worksheet)ANewBook.Worksheets[2]).Delete();
			}
			var ANewSheet = (Microsoft.Office.Interop.Excel.Worksheet)ANewBook.Worksheets[1];
			ANewSheet.Name = "Sheet";
			((Microsoft.Office.Interop.Excel.Range)ANewSheet.Columns[1, System.Reflection.Missing.Value]).ColumnWidth = 2;
			((Microsoft.Office.Interop.Excel.Range)ANewSheet.Columns[2, System.Reflection.Missing.Value]).ColumnWidth = 50;
			((Microsoft.Office.Interop.Excel.Range)ANewSheet.Columns[3, System.Reflection.Missing.Value]).ColumnWidth = 50;
			((Microsoft.Office.Interop.Excel.Range)ANewSheet.Columns[2, System.Reflection.Missing.Value]).HorizontalAlignment = 4;
			if ( Data != null && Data.Length > 0 ) {
				int AIndex = 0;
				foreach (StringResource instance in Data) {
					// Each record fills one row, A to H in the order ImportFromXls reads them
					// back.
					ANewSheet.get_Range("A" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Identifier;
					ANewSheet.get_Range("B" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Original;
					ANewSheet.get_Range("C" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Localized;
					ANewSheet.get_Range("D" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Actor;
					ANewSheet.get_Range("E" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Mood;
					ANewSheet.get_Range("F" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.System;
					ANewSheet.get_Range("G" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Dialog;
					ANewSheet.get_Range("H" + Conversions.ToString(AIndex + 1), System.Reflection.Missing.Value).Value2 = instance.Level;
					AIndex += 1;
				}
			}
			// Any existing file is deleted before saving, so SaveAs always writes a new file at
			// that path.
			if ( System.IO.File.Exists(Path) ) {
				System.IO.File.Delete(Path);
			}
			ANewBook.SaveAs(Path, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
			// The workbook is closed, but Excel itself stays running for further files until Main
			// quits it.
			ANewBook.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
		}
		/// <summary>
		/// One string entry; Level and Dialog are set only on the first text of each group, and
		/// Actor, Mood and System appear only in dialog files.
		/// </summary>
		[Microsoft.VisualBasic.CompilerServices.OptionText()]
		public class StringResource {
			public string Identifier, Original, Localized, Actor, Mood, System, Dialog, Level;
		}
	}
}
