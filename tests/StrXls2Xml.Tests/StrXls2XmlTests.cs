/*
 * Tests the converter between .xls spreadsheets and XML string resources in two ways: by running
 * the built executables under Mono in a fresh temporary folder, and by calling the import and
 * export methods directly. The writer helper and the assertions share one column order: id,
 * original, localized, actor, mood, system, dialog, level. XML is read with DTDs ignored, because
 * a file may carry a DOCTYPE naming a resources.dtd that the temporary folder does not hold.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NUnit.Framework;
using StringResource = StrXls2Xml.StrXls2Xml.StringResource;

namespace StrXls2Xml.Tests
{
    [TestFixture]
    public class StrXls2XmlTests
    {
        /// <summary>
        /// Per-test working folder made unique by a GUID; TearDown deletes it with everything in
        /// it.
        /// </summary>
        string _Dir;

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "strxls2xml_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_Dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Dir, true);
        }

        // Starts the built executable under Mono: its own name picks the direction.
        void Start(string exeName, string argument)
        {
            // The folder of the built executables comes from assembly metadata under the key
            // StrXls2XmlOutDir; First throws if that entry is absent.
            string outDir = typeof(StrXls2XmlTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "StrXls2XmlOutDir").Value;
            // The path and the argument are each quoted so that spaces survive. The working
            // directory is the test folder, so a bare file name resolves there and the outputs
            // land beside it.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(outDir, exeName) + "\" \"" + argument + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = _Dir,
            };
            using (Process process = Process.Start(info))
            {
                // Waits at most 120000 ms, two minutes, and fails the test on a timeout or a
                // non-zero exit code.
                Assert.IsTrue(process.WaitForExit(120000), exeName + " did not finish");
                Assert.AreEqual(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Writes an .xls workbook with one sheet, one row per array and one text cell per entry; a
        /// null entry leaves its cell uncreated, which is how a row without an id is made.
        /// </summary>
        string WriteXls(string name, params string[][] rows)
        {
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] != null)
                        row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            string path = Path.Combine(_Dir, name);
            using (var stream = File.Create(path))
                book.Write(stream);
            return path;
        }

        static XDocument LoadXml(string path)
        {
            // Ignore skips the DOCTYPE instead of throwing as the default Prohibit setting would.
            using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                return XDocument.Load(reader);
        }

        static StringResource Row(string id, string text, string actor = null, string mood = null, string system = null, string dialog = null, string level = null)
        {
            // Builds an entry whose localized text equals the original; the fields not passed stay
            // null.
            return new StringResource { Identifier = id, Original = text, Localized = text, Actor = actor, Mood = mood, System = system, Dialog = dialog, Level = level };
        }

        [Test]
        public void MainTurnsSpreadsheetIntoXmlBesideIt()
        {
            WriteXls("menu.xls",
                new[] { "MENU_START", "Start game", "Spiel starten" },
                new[] { "MENU_QUIT", "Quit", "Beenden" });

            Start("StrXls2Xml.exe", "menu.xls");

            // For menu.xls the output is menu.en in the same folder, and its entries carry the
            // third column, the localized text.
            XElement resources = LoadXml(Path.Combine(_Dir, "menu.en")).Root;
            Assert.AreEqual("menu.en", (string)resources.Attribute("name"));
            Assert.AreEqual(new[] { "MENU_START=Spiel starten", "MENU_QUIT=Beenden" },
                resources.Elements("text").Select(t => (string)t.Attribute("id") + "=" + t.Value).ToArray());
        }

        [Test]
        public void MainNamed2XlsTurnsXmlIntoOneSheetWithLocalizedEqualToOriginal()
        {
            File.WriteAllText(Path.Combine(_Dir, "menu.en"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!DOCTYPE resources SYSTEM \"resources.dtd\">\n" +
                "<resources lang=\"en\" name=\"menu.en\">\n  <text id=\"MENU_START\">Start game</text>\n  <text id=\"MENU_QUIT\">Quit</text>\n</resources>\n");

            // The same converter started under the name StrXls2Xml2Xls.exe goes the other way and
            // writes menu.xls.
            Start("StrXls2Xml2Xls.exe", "menu.en");

            using (var stream = File.OpenRead(Path.Combine(_Dir, "menu.xls")))
            {
                var book = new HSSFWorkbook(stream);
                Assert.AreEqual(1, book.NumberOfSheets);
                ISheet sheet = book.GetSheetAt(0);
                // Each row reads id|original|localized, with the localized column copied from the
                // XML text.
                Assert.AreEqual(new[] { "MENU_START|Start game|Start game", "MENU_QUIT|Quit|Quit" },
                    Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => string.Join("|", Enumerable.Range(0, 3).Select(c => sheet.GetRow(r).GetCell(c).StringCellValue))).ToArray());
            }
        }

        [Test]
        public void MainNamed2XlsTurnsXmlWithoutEntriesIntoAnEmptySheet()
        {
            File.WriteAllText(Path.Combine(_Dir, "empty.en"), "<resources lang=\"en\" name=\"empty.en\">\n</resources>\n");

            // Even with no entries a sheet is written, so GetSheetAt(0) exists and has no rows.
            Start("StrXls2Xml2Xls.exe", "empty.en");

            using (var stream = File.OpenRead(Path.Combine(_Dir, "empty.xls")))
                Assert.AreEqual(0, new HSSFWorkbook(stream).GetSheetAt(0).PhysicalNumberOfRows);
        }

        [Test]
        public void FirstRowWithoutIdEndsTheSheet()
        {
            string path = WriteXls("gap.xls",
                new[] { "A1", "one", "eins", "Bob", "calm", "no", "D1", "L1" },
                new[] { "A2", "two", "zwei" },
                new[] { null, "lost", "verloren" },
                new[] { "A4", "four", "vier" });

            // The third row has no id cell, so reading stops there and A4 is never read, even
            // though it follows.
            StringResource[] rows = StrXls2Xml.ImportFromXls(path);

            Assert.AreEqual(new[] { "A1", "A2" }, rows.Select(r => r.Identifier).ToArray());
            StringResource first = rows[0];
            Assert.AreEqual(new[] { "one", "eins", "Bob", "calm", "no", "D1", "L1" },
                new[] { first.Original, first.Localized, first.Actor, first.Mood, first.System, first.Dialog, first.Level });
        }

        [Test]
        public void ActorMoodAndSystemAreWrittenOnlyForRowsWithAnActor()
        {
            string path = Path.Combine(_Dir, "strings.en");
            // T2's actor is an empty string, and its mood and system are then dropped as well.
            StrXls2Xml.ExportToXml(path, new[] { Row("T1", "Hello", "Bob", "happy", "no"), Row("T2", "Bye", "", "sad", "yes") });

            XElement[] texts = LoadXml(path).Root.Elements("text").ToArray();
            // Attributes are compared in document order, so their order is part of what is
            // checked.
            Assert.AreEqual(new[] { "id=T1 actor=Bob mood=happy system=no", "id=T2" },
                texts.Select(t => string.Join(" ", t.Attributes().Select(a => a.Name + "=" + a.Value))).ToArray());
        }

        [Test]
        public void LevelAndDialogRowsNestTheTextsAndReadBackFromADialogsFile()
        {
            string path = Path.Combine(_Dir, "dialogs.en");
            StringResource[] written =
            {
                Row("T1", "Hello", "Bob", "happy", "no", "D1", "L1"),
                Row("T2", "Bye"),
                Row("T3", "Why?", dialog: "D2"),
                Row("T4", "End", dialog: "D3", level: "L2"),
            };

            StrXls2Xml.ExportToXml(path, written);

            // Each path lists the ids of the text's ancestors below the root, outermost first,
            // then the text's own id. T2, with no level or dialog, lands in the L1/D1 of the row
            // before it, and T3, with only D2, stays in L1.
            Assert.AreEqual(new[] { "L1/D1/T1", "L1/D1/T2", "L1/D2/T3", "L2/D3/T4" },
                LoadXml(path).Descendants("text").Select(t => string.Join("/",
                    t.Ancestors().Reverse().Skip(1).Select(e => (string)e.Attribute("id")).Concat(new[] { (string)t.Attribute("id") }))).ToArray());
            StringResource[] read = StrXls2Xml.ImportFromXml(path);
            // The read-back must give each row its own written level, dialog and actor, so T2
            // comes back without the L1 and D1 it is nested in; null and empty fields join to the
            // same text, so they are not told apart.
            Assert.AreEqual(written.Select(r => r.Identifier + " " + r.Level + " " + r.Dialog + " " + r.Actor + " " + r.Original).ToArray(),
                read.Select(r => r.Identifier + " " + r.Level + " " + r.Dialog + " " + r.Actor + " " + r.Original).ToArray());
        }
    }
}
