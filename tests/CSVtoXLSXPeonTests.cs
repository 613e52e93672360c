/*
 * Runs CSVtoXLSXPeon on files in a fresh temp directory and reads the saved workbook back with
 * ClosedXML, checking which files count as CSV, how sheets are named, ordered and filled, and how
 * the output path is formed.
 */
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace CombineCSV
{
    public class CSVtoXLSXPeonTests
    {
        [Fact]
        public void DoTheThingsWritesOneTextSheetPerCsvInReverseOrder()
        {
            // A random folder name keeps runs apart; cleanup at the end runs only if every
            // assertion passes.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(dir, "first.csv"), "a,\"b,c\",007\n1,2\n");
            File.WriteAllText(Path.Combine(dir, "Data.CSV"), "x\n");
            File.WriteAllText(Path.Combine(dir, "note.txt"), "z\n");

            CSVtoXLSXPeon peon = new CSVtoXLSXPeon(dir, "report");
            peon.DoTheThings();

            Assert.Equal(new[] { "Data.CSV", "first.csv" }, peon.filesCSV.Select(Path.GetFileName).OrderBy(n => n));
            using (XLWorkbook book = new XLWorkbook(Path.Combine(dir, "report.xlsx")))
            {
                // Expects filesCSV reversed, then Sheet1, since each new sheet goes before the
                // active one; only lowercase ".csv" is stripped, so Data.CSV keeps its suffix.
                Assert.Equal(peon.filesCSV.Select(f => Path.GetFileName(f).Replace(".csv", "")).Reverse()
                    .Concat(new[] { "Sheet1" }), book.Worksheets.Select(s => s.Name));
                IXLWorksheet first = book.Worksheet("first");
                // Quoted "b,c" stays in one cell, 007 keeps its leading zeros, and the shorter
                // second row leaves C2 empty.
                Assert.Equal(new[] { "a", "b,c", "007", "1", "2", "" },
                    new[] { "A1", "B1", "C1", "A2", "B2", "C2" }.Select(a => first.Cell(a).Value.ToString()));
                Assert.Equal(XLDataType.Text, first.Cell("C1").DataType);
                Assert.Equal("x", book.Worksheet("Data.CSV").Cell("A1").GetText());
            }
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData("report", "report.xlsx")]
        [InlineData("Book.XLSX", "Book.XLSX")]
        public void OutputNameGetsXlsxUnlessItEndsWithItInAnyCase(string name, string file)
        {
            Assert.Equal("dir\\" + file, new CSVtoXLSXPeon("dir", name).pathXLSX);
        }
    }
}
