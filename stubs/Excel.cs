// A stand-in for Excel and its interop assembly, which talk to an installed Excel through COM;
// there is neither here. It holds only what CSVtoXLSXPeon calls and writes the .xlsx through ClosedXML.
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
            Workbooks.Close();
        }
    }

    public class Workbooks
    {
        private List<Workbook> open = new List<Workbook>();

        public Workbook Add(object Template)
        {
            Workbook wb = new Workbook();
            open.Add(wb);
            return wb;
        }

        public void Close()
        {
            open.ForEach(wb => wb.Close(null, null, null));
            open.Clear();
        }
    }

    public class Workbook
    {
        private XLWorkbook book = new XLWorkbook();

        // A new workbook has a single worksheet, "Sheet1", which is active.
        internal Workbook()
        {
            book.AddWorksheet("Sheet1").SetTabActive();
            Worksheets = new Sheets(book);
        }

        public Sheets Worksheets { get; }
        public Worksheet ActiveSheet => new Worksheet(Worksheets.Active);

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            book.SaveAs((string)Filename);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            book.Dispose();
        }
    }

    public class Sheets
    {
        private XLWorkbook book;

        internal Sheets(XLWorkbook book)
        {
            this.book = book;
        }

        internal IXLWorksheet Active => book.Worksheets.First(s => s.TabActive);

        // Before, After, Count and Type are not read: the new sheet goes before the active one and
        // becomes active, as Excel does when none is given.
        public void Add(object Before, object After, object Count, object Type)
        {
            book.Worksheets.Add("Sheet" + (book.Worksheets.Count + 1), Active.Position).SetTabActive();
        }
    }

    public class Worksheet
    {
        private IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name { get => sheet.Name; set => sheet.Name = value; }
        public Range Cells => new Range(sheet.AsRange());
    }

    public class Range
    {
        private IXLRange range;

        internal Range(IXLRange range)
        {
            this.range = range;
        }

        // 1-based, relative to this range.
        public Range this[int RowIndex, int ColumnIndex] => new Range(range.Cell(RowIndex, ColumnIndex).AsRange());
        public object Value { set => range.Value = XLCellValue.FromObject(value); }
    }
}
