// A plain stand-in for the Excel interop assembly (Microsoft.Office.Interop.Excel), written from
// the program's own calls in MainForm.Charts.cs (drawChart) and MainForm.Report.cs (buttonReport_Click,
// setRangeValue, drawLegendLine, addSeries). It holds only the types, members and enum values the
// program names, and keeps what the program sets and gives it back: workbooks, sheets, cell values
// and formulas, formats, charts, series, axes and shapes live in memory. Nothing is painted and no
// Excel runs. Workbook.SaveAs writes nothing (no file is made). Members whose result the program
// both casts and uses directly return dynamic, as the interop's object results do. Enum values are
// Excel's documented constants. These are plain managed objects, not COM objects, so
// Marshal.ReleaseComObject rejects them under Mono (the host's limit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps an in-memory model of the Excel objects the program drives. A workbook holds sheets,
    /// and a sheet holds cell values, formulas, per-rectangle formats, charts and shapes, which are
    /// read back as they were set. Nothing is calculated, drawn or saved.
    /// </summary>
    public enum XlFileFormat { xlExcel9795 = 43, xlOpenXMLWorkbook = 51, xlExcel8 = 56 }
    public enum XlChartType { xlLine = 4 }
    public enum XlAxisType { xlCategory = 1 }
    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }
    public enum XlCategoryType { xlCategoryScale = 2 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlPageOrientation { xlLandscape = 2 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        /// <summary>
        /// A fixed version string, unlike Excel, which reports the version installed.
        /// </summary>
        public string Version => "16.0";
        public Workbooks Workbooks { get; }
    }

    public class Workbooks
    {
        private readonly Application app;
        private readonly List<Workbook> items = new List<Workbook>();
        internal Workbooks(Application app) { this.app = app; }

        /// <summary>A new workbook with one default sheet.</summary>
        public Workbook Add(object template)
        {
            var book = new Workbook(app);
            book.Sheets.Add(null, null, null, null);
            items.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        internal readonly Application App;
        internal int SheetsMade;
        internal Worksheet Active;
        internal string SavedAs;
        internal XlFileFormat SavedFormat;

        internal Workbook(Application app) { App = app; Sheets = new Sheets(this); }
        public Sheets Sheets { get; }
        public Sheets Worksheets => Sheets;

        /// <summary>Keeps the name and format asked for; writes no file.</summary>
        public void SaveAs(object filename, object fileFormat, object arg3, object arg4, object arg5, object arg6,
            XlSaveAsAccessMode accessMode, object arg8, object arg9, object arg10, object arg11, object arg12)
        {
            SavedAs = (string)filename;
            SavedFormat = (XlFileFormat)fileFormat;
        }
    }

    public class Sheets
    {
        private readonly Workbook book;
        internal readonly List<Worksheet> Items = new List<Worksheet>();
        internal Sheets(Workbook book) { this.book = book; }

        /// <summary>Inserts a new worksheet at the front (or before / after the sheet given) and returns it.</summary>
        public dynamic Add(object before, object after, object count, object type)
        {
            // Count and type are ignored and exactly one worksheet is added; with neither before
            // nor after given, the sheet goes first here, unlike Excel, which inserts it before
            // the active sheet.
            var sheet = new Worksheet(book, "Sheet" + (++book.SheetsMade));
            Place(sheet, before as Worksheet, after as Worksheet);
            book.Active = sheet;
            return sheet;
        }

        /// <summary>1-based.</summary>
        public dynamic this[object index] => Items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1];

        internal void Place(Worksheet sheet, Worksheet before, Worksheet after)
        {
            Items.Remove(sheet);
            int at = before != null ? Items.IndexOf(before) : after != null ? Items.IndexOf(after) + 1 : 0;
            Items.Insert(Math.Max(at, 0), sheet);
        }
    }

    public class Worksheet
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        internal readonly Workbook Book;
        internal readonly Dictionary<(int, int), Cell> Store = new Dictionary<(int, int), Cell>();
        internal readonly Dictionary<(int, int, int, int), Style> Styles = new Dictionary<(int, int, int, int), Style>();
        private readonly ChartObjects chartObjects = new ChartObjects();

        internal Worksheet(Workbook book, string name)
        {
            Book = book;
            Name = name;
            Range = Cells = new Range(this, 1, 1, MaxRows, MaxColumns);
        }

        public string Name { get; set; }
        public Application Application => Book.App;
        /// <summary>The whole sheet; index it with addresses: Range["A1"], Range["A1", "C5"], Range["B1:N1"].</summary>
        public Range Range { get; }
        /// <summary>The whole sheet; index it with Cells[row, column] (1-based).</summary>
        public Range Cells { get; }
        public PageSetup PageSetup { get; } = new PageSetup();
        public HPageBreaks HPageBreaks { get; } = new HPageBreaks();
        public Shapes Shapes { get; } = new Shapes();

        /// <summary>
        /// The index is ignored and the whole collection comes back, unlike Excel, where an index
        /// gives a single ChartObject.
        /// </summary>
        public object ChartObjects(object index) => chartObjects;
        /// <summary>
        /// The sheet is removed even when it is the only one, unlike Excel, which will not leave a
        /// workbook without a visible sheet.
        /// </summary>
        public void Delete() { Book.Sheets.Items.Remove(this); if (Book.Active == this) Book.Active = null; }
        public void Move(object before, object after) => Book.Sheets.Place(this, before as Worksheet, after as Worksheet);
        public void Select(object replace) => Book.Active = this;
    }

    internal sealed class Cell
    {
        public object Value;
        public string Formula;
    }

    internal sealed class Style
    {
        public readonly Font Font = new Font();
        public readonly Borders Borders = new Borders();
        public double ColumnWidth = 8.43;
        public string NumberFormatLocal = "General";
        public bool AutoFitted;
    }

    /// <summary>A rectangle of cells r1..r2 x c1..c2 on one sheet; every cell is 48 x 15 points.</summary>
    public class Range
    {
        /// <summary>
        /// Every cell has this fixed size, so Left, Top, Width and Height ignore ColumnWidth and
        /// row heights, unlike Excel, where they follow the real column and row sizes.
        /// </summary>
        internal const double CellWidth = 48, CellHeight = 15;
        private readonly Worksheet sheet;
        private readonly int r1, c1, r2, c2;

        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2)
        {
            if (r1 < 1 || c1 < 1 || r2 > Worksheet.MaxRows || c2 > Worksheet.MaxColumns)
                throw new ArgumentException("The range is outside the sheet.");
            this.sheet = sheet;
            this.r1 = Math.Min(r1, r2); this.r2 = Math.Max(r1, r2);
            this.c1 = Math.Min(c1, c2); this.c2 = Math.Max(c1, c2);
        }

        /// <summary>
        /// Numbers: the cell [row, column] counted from this range's top left (Cells[2, 5]).
        /// Otherwise addresses ("A1", "B1:N1") or ranges, relative to this range's top left;
        /// with two, the rectangle spanning both.
        /// </summary>
        public Range this[object cell1, object cell2 = null]
        {
            get
            {
                if (IsNumber(cell1))
                {
                    // A single number is taken as a row in column 1, unlike Excel, where a lone
                    // index counts cells across each row of the range in turn, so Cells[3] on a
                    // sheet is C1 there but A3 here.
                    int row = r1 + Convert.ToInt32(cell1, CultureInfo.InvariantCulture) - 1;
                    int col = c1 + (IsGiven(cell2) ? Convert.ToInt32(cell2, CultureInfo.InvariantCulture) : 1) - 1;
                    return new Range(sheet, row, col, row, col);
                }
                Range a = Resolve(cell1), b = IsGiven(cell2) ? Resolve(cell2) : a;
                return new Range(sheet, Math.Min(a.r1, b.r1), Math.Min(a.c1, b.c1), Math.Max(a.r2, b.r2), Math.Max(a.c2, b.c2));
            }
        }

        /// <summary>
        /// A cell given a formula reads back null here, since formulas are kept as text and never
        /// calculated, unlike Excel, which gives the computed result.
        /// </summary>
        public dynamic Value { get => Read(c => c?.Value); set => Write((object)value, SetValue); }
        public dynamic Value2 { get => Read(c => c?.Value); set => Write((object)value, SetValue); }
        public dynamic Formula
        {
            get => Read(c => c == null ? "" : c.Formula ?? Convert.ToString(c.Value, CultureInfo.InvariantCulture));
            set => Write((object)value, SetFormula);
        }

        public Font Font => Style.Font;
        public Borders Borders => Style.Borders;
        public double ColumnWidth { get => Style.ColumnWidth; set => Style.ColumnWidth = value; }
        public string NumberFormatLocal { get => Style.NumberFormatLocal; set => Style.NumberFormatLocal = value; }
        public Range Columns => this;
        /// <summary>
        /// Only marks the range as fitted; no column width changes, unlike Excel.
        /// </summary>
        public void AutoFit() => Style.AutoFitted = true;

        public double Left => (c1 - 1) * CellWidth;
        public double Top => (r1 - 1) * CellHeight;
        public double Width => (c2 - c1 + 1) * CellWidth;
        public double Height => (r2 - r1 + 1) * CellHeight;

        internal int Row1 => r1;
        internal int Column1 => c1;
        internal int Row2 => r2;
        internal int Column2 => c2;
        internal Worksheet Sheet => sheet;

        private Style Style
        {
            get
            {
                var key = (r1, c1, r2, c2);
                // Formats are kept per exact rectangle, so a format set on "A1:C1" is not seen
                // through "A1" or "A1:B1", unlike Excel, where formats belong to each cell.
                if (!sheet.Styles.TryGetValue(key, out Style style)) sheet.Styles[key] = style = new Style();
                return style;
            }
        }

        private static bool IsGiven(object o) => o != null && !(o is Missing);
        private static bool IsNumber(object o) => o is int || o is long || o is short || o is double || o is float || o is decimal;

        private Range Resolve(object cell)
        {
            if (cell is Range range) return range;
            string text = cell as string;
            if (text == null) throw new ArgumentException("A range needs an address such as \"A1\".");
            string[] parts = text.Split(':');
            if (parts.Length > 2) throw new ArgumentException("Bad address: " + text);
            ParseCell(parts[0], out int ra, out int ca);
            int rb = ra, cb = ca;
            if (parts.Length == 2) ParseCell(parts[1], out rb, out cb);
            return new Range(sheet, r1 + Math.Min(ra, rb) - 1, c1 + Math.Min(ca, cb) - 1, r1 + Math.Max(ra, rb) - 1, c1 + Math.Max(ca, cb) - 1);
        }

        private static void ParseCell(string text, out int row, out int col)
        {
            string s = text.Trim().Replace("$", "").ToUpperInvariant();
            int i = 0;
            col = 0;
            while (i < s.Length && s[i] >= 'A' && s[i] <= 'Z') col = col * 26 + (s[i++] - 'A' + 1);
            if (col == 0 || i == s.Length || !int.TryParse(s.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1)
                throw new ArgumentException("Bad address: " + text);
        }

        private Cell Get(int r, int c) => sheet.Store.TryGetValue((r, c), out Cell cell) ? cell : null;

        // One cell gives its value; several give a 1-based object[rows, columns] as Excel does.
        private object Read(Func<Cell, object> pick)
        {
            if (r1 == r2 && c1 == c2) return pick(Get(r1, c1));
            var result = (object[,])Array.CreateInstance(typeof(object), new[] { r2 - r1 + 1, c2 - c1 + 1 }, new[] { 1, 1 });
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    result[r - r1 + 1, c - c1 + 1] = pick(Get(r, c));
            return result;
        }

        // A scalar fills every cell; a 2-D array fills cell by cell; a 1-D array fills each row
        // across; a range given as a value gives its Value2. Cells outside the array are left alone.
        private void Write(object value, Action<int, int, object> set)
        {
            if (value is Range source) value = (object)source.Value2;
            // Cells of the range beyond the array's size keep their old contents here, unlike
            // Excel, which fills them with #N/A.
            if (value is Array array && array.Rank == 2)
            {
                int lr = array.GetLowerBound(0), lc = array.GetLowerBound(1);
                for (int r = r1; r <= r2 && r - r1 < array.GetLength(0); r++)
                    for (int c = c1; c <= c2 && c - c1 < array.GetLength(1); c++)
                        set(r, c, array.GetValue(lr + r - r1, lc + c - c1));
            }
            else if (value is Array line && line.Rank == 1)
            {
                int l = line.GetLowerBound(0);
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2 && c - c1 < line.Length; c++)
                        set(r, c, line.GetValue(l + c - c1));
            }
            else
            {
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        set(r, c, value);
            }
        }

        private void SetValue(int r, int c, object value)
        {
            if (value == null || value is Missing) { sheet.Store.Remove((r, c)); return; }
            sheet.Store[(r, c)] = new Cell { Value = value };
        }

        private void SetFormula(int r, int c, object value)
        {
            if (value is string s && s.StartsWith("=", StringComparison.Ordinal))
                sheet.Store[(r, c)] = new Cell { Formula = s };
            else
                SetValue(r, c, value is string empty && empty.Length == 0 ? null : value);
        }
    }

    public class Font
    {
        internal Font() { }
        public bool Bold { get; set; }
        public double Size { get; set; } = 11;
    }

    public class Borders
    {
        internal Borders() { }
        public XlLineStyle LineStyle { get; set; }
    }

    public class PageSetup
    {
        internal PageSetup() { }
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public bool CenterHorizontally { get; set; }
        public bool CenterVertically { get; set; }
        public object FitToPagesWide { get; set; }
        public object FitToPagesTall { get; set; }
        public object Zoom { get; set; }
        public XlPageOrientation Orientation { get; set; }
    }

    public class HPageBreaks
    {
        internal HPageBreaks() { }
        internal readonly List<Range> Items = new List<Range>();
        public void Add(Range before) => Items.Add(before);
    }

    public class Shapes
    {
        internal Shapes() { }
        internal readonly List<Shape> Items = new List<Shape>();

        public Shape AddLine(float beginX, float beginY, float endX, float endY)
        {
            var shape = new Shape(beginX, beginY, endX, endY);
            Items.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        internal readonly float BeginX, BeginY, EndX, EndY;
        internal Shape(float beginX, float beginY, float endX, float endY) { BeginX = beginX; BeginY = beginY; EndX = endX; EndY = endY; }
        public LineFormat Line { get; } = new LineFormat();
    }

    public class LineFormat
    {
        internal LineFormat() { }
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public float Weight { get; set; } = 0.75f;
    }

    public class ColorFormat
    {
        internal ColorFormat() { }
        public int RGB { get; set; }
    }

    public class ChartObjects
    {
        internal ChartObjects() { }
        internal readonly List<ChartObject> Items = new List<ChartObject>();

        public ChartObject Add(double left, double top, double width, double height)
        {
            var item = new ChartObject(left, top, width, height);
            Items.Add(item);
            return item;
        }
    }

    public class ChartObject
    {
        internal readonly double Left, Top, Width, Height;
        internal ChartObject(double left, double top, double width, double height) { Left = left; Top = top; Width = width; Height = height; }
        public Chart Chart { get; } = new Chart();
    }

    public class Chart
    {
        internal Chart() { }
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly Dictionary<(XlAxisType, XlAxisGroup), Axis> axes = new Dictionary<(XlAxisType, XlAxisGroup), Axis>();

        public XlChartType ChartType { get; set; }
        public bool HasLegend { get; set; } = true;
        public bool HasTitle { get; set; }
        public ChartTitle ChartTitle { get; } = new ChartTitle();

        /// <summary>The axis of that type and group, kept per chart.</summary>
        public dynamic Axes(XlAxisType type, XlAxisGroup axisGroup)
        {
            if (!axes.TryGetValue((type, axisGroup), out Axis axis)) axes[(type, axisGroup)] = axis = new Axis();
            return axis;
        }

        /// <summary>Without an index the collection; with one the series at that 1-based index.</summary>
        public dynamic SeriesCollection(object index = null)
        {
            if (index == null || index is Missing) return series;
            return series.Items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1];
        }

        /// <summary>Replaces the series: the first column gives the categories, each further column one series.</summary>
        public void SetSourceData(Range source, object plotBy = null)
        {
            // plotBy is ignored and the first column is always used as the categories, with series
            // named Series1, Series2 and so on, unlike Excel, which picks rows or columns from the
            // shape of the data and takes series names from header cells.
            series.Items.Clear();
            Range categories = source.Sheet.Range[source.Sheet.Cells[source.Row1, source.Column1], source.Sheet.Cells[source.Row2, source.Column1]];
            for (int c = source.Column1 + 1; c <= source.Column2; c++)
            {
                Series s = series.NewSeries();
                s.Values = source.Sheet.Range[source.Sheet.Cells[source.Row1, c], source.Sheet.Cells[source.Row2, c]];
                s.XValues = categories;
            }
        }
    }

    public class ChartTitle
    {
        internal ChartTitle() { }
        public string Text { get; set; }
        public Font Font { get; } = new Font();
    }

    public class Axis
    {
        internal Axis() { }
        public XlCategoryType CategoryType { get; set; }
    }

    public class SeriesCollection
    {
        internal SeriesCollection() { }
        internal readonly List<Series> Items = new List<Series>();

        public Series NewSeries()
        {
            var s = new Series { Name = "Series" + (Items.Count + 1) };
            Items.Add(s);
            return s;
        }
    }

    public class Series
    {
        internal Series() { }
        public string Name { get; set; }
        public object Values { get; set; }
        public object XValues { get; set; }
        public XlAxisGroup AxisGroup { get; set; } = XlAxisGroup.xlPrimary;
        public ChartFormat Format { get; } = new ChartFormat();
    }

    public class ChartFormat
    {
        internal ChartFormat() { }
        public LineFormat Line { get; } = new LineFormat();
    }
}
