/*
 * Opens CSV files through the main window and checks the session grid, the readings grid, the
 * panel labels and the chart that result. Before each test the constructor writes two session
 * files into CsvDir: A holds six readings from T1, among them an overload and an error, and B
 * holds two readings from T2, ten seconds apart. SdSession builds an SD-card file whose readings
 * carry no dates; opening one must write one dated file per session into a subfolder of ImportDir
 * and show those sessions. Other tests cover wrong formats, selecting sessions and readings,
 * sorting, the third value, chart zoom and marker toggles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace I0R700Link.Tests
{
    /// <summary>Jobs 5 to 9: opening CSV files and looking at the sessions.</summary>
    public class ViewTests : AppTest
    {
        /// <summary>
        /// Start times of the two files; expected times in the asserts are these plus ten seconds
        /// per reading.
        /// </summary>
        static readonly DateTime T1 = new DateTime(2024, 5, 1, 9, 0, 0), T2 = new DateTime(2024, 6, 2, 10, 30, 0);
        readonly string A, B;

        /// <summary>
        /// xUnit builds a new instance for each test, so both files are written afresh before every
        /// test.
        /// </summary>
        public ViewTests()
        {
            // Readings 1.2, OL, E01-02, 0.8, 2.5 and 1.0 at 0 to 50 seconds after T1.
            A = Csv.Write(CsvDir, "A0000001", 1, T1, 10, "1.200", "OL", "E01-02", "0.800", "2.500", "1.000");
            B = Csv.Write(CsvDir, "A0000002", 2, T2, 10, "0.500", "0.600");
        }

        /// <summary>
        /// Cell values of one readings-grid column in row order, for comparing whole columns at
        /// once.
        /// </summary>
        object[] Column(int col) => Data.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value).ToArray();

        [Fact]
        public void Open_SessionFiles_ShowsSessions_Readings_MinAndMax()
        {
            Start();
            Open(A, B);
            Assert.Empty(Dlg.Texts);
            Assert.Equal(new[] { "001", "002" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            // DataCount is 6 for A, counting the OL and error rows too, and 2 for B.
            Assert.Equal(new[] { 6, 2 }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[8].Value));
            // Numbers arrive as doubles, the overload stays "OL" and the error code gains a
            // leading space.
            Assert.Equal(new object[] { 1.2, "OL", " E01-02", 0.8, 2.5, 1.0 }, Column(2));
            var s = SessionArray[0];
            // Maximum is row 4 (2.5) and minimum row 3 (0.8); the valid count is 4 because OL and
            // the error are left out.
            Assert.Equal(new double[] { 4, 3, 2.5, 0.8, 4 }, new double[] { s.maxRow, s.minRow, s.maxVal, s.minVal, s.validDataCount });
            // Value with three decimals, then the reading's time: row 4 is 40 seconds after T1.
            Assert.Equal("2.500 :2024/05/01 09:00:40", Text("labelMaxValue"));
            Assert.Equal("0.800 :2024/05/01 09:00:30", Text("labelMinValue"));
            var points = Chart.Series[0].Points;
            Assert.Equal(6, points.Count);
            // Points 1 and 2 (OL and the error) are empty, leaving a gap in the line; the
            // maximum's point is marked with a circle.
            Assert.True(points[1].IsEmpty && points[2].IsEmpty);
            Assert.Equal(MarkerStyle.Circle, points[4].MarkerStyle);
            Assert.Equal("Session: 1-2", Text("labelSection"));
        }

        /// <summary>
        /// Header line that opens each SD session; the converted file puts "Date," in front of it.
        /// </summary>
        const string SdHead = "Ior (mA),Io (mA),Va (V),R (Mohm),Vr-S (V),Vs-T (V),Vt-R (V),Vr (V),Vs (V),Vt (V),theta,Freq (Hz)";
        /// <summary>
        /// Line that closes each SD session; it does not appear in the converted output.
        /// </summary>
        const string SdFoot = "Io (mA),Ior (mA),Va (V),R (Mohm)";

        /// <summary>One session of an SD-card file: header, memo, start and readings without dates.</summary>
        static string[] SdSession(int num, DateTime start, int interval, params string[] readings) => new[]
        {
            SdHead, "MEMO:" + start.ToString("yyyy-MM-dd HH:mm:ss") + ",Session:" + num.ToString("000"), "1.501,0.251,101.0,20.00,,,,,,,0.0,50",
            "START:" + start.ToString("yyyy-MM-dd HH:mm:ss") + ",Interval:" + interval + ",Event:0,Endless:0,Range:1,Avg:1,CT:0,1P-I0R",
        }.Concat(readings).Concat(new[] { SdFoot }).ToArray();

        [Fact]
        public void Open_SdCardFile_IsConvertedIntoImportFolder_AndShown()
        {
            string sd = Path.Combine(CsvDir, "SDDATA01.csv");
            // An "Error 01-02" line sits between two readings; with interval 2 the expected output
            // still steps ten seconds per line.
            File.WriteAllLines(sd, SdSession(1, T1, 2, "1.200,0.100,101.0,20.00,,,,,,,10.0", "Error 01-02", "0.800,0.300,101.0,22.00,,,,,,,12.0"));
            Start();
            Open(sd);
            Assert.Empty(Dlg.Texts);
            // Both Single calls require exactly one import subfolder holding exactly one file.
            string file = Directory.GetFiles(Directory.GetDirectories(ImportDir).Single()).Single();
            // MEMO and START lines stay unchanged, the first data line and each reading gain a
            // date and ", " in front, the error becomes E01-02, and the footer is dropped.
            Assert.Equal(new[]
            {
                "Date," + SdHead, "MEMO:2024-05-01 09:00:00,Session:001", "2024/05/01 09:00:00, 1.501,0.251,101.0,20.00,,,,,,,0.0,50",
                "START:2024-05-01 09:00:00,Interval:2,Event:0,Endless:0,Range:1,Avg:1,CT:0,1P-I0R",
                "2024/05/01 09:00:00, 1.200,0.100,101.0,20.00,,,,,,,10.0", "2024/05/01 09:00:10, E01-02",
                "2024/05/01 09:00:20, 0.800,0.300,101.0,22.00,,,,,,,12.0",
            }, File.ReadAllLines(file));
            // Session name is the SD file name, "_" and the three-digit session number.
            Assert.Equal("SDDATA01_001", Sessions.Rows[0].Cells[1].Value);
            Assert.Equal(3, Data.Rows.Count);
        }

        [Fact]
        public void Open_SdCardFileWithTwoSessions_IsSplitPerSession_AfterAFailedFile()
        {
            string sd = Path.Combine(CsvDir, "SDDATA02.csv");
            File.WriteAllLines(sd, SdSession(1, T1, 2, "1.200,0.100,101.0,20.00,,,,,,,10.0")
                .Concat(SdSession(2, T2, 3, "0.500,0.100,101.0,20.00,,,,,,,10.0", "0.600,0.200,101.0,21.00,,,,,,,11.0")));
            // An empty file opened first must fail with one message without stopping the SD file
            // after it.
            string empty = Path.Combine(CsvDir, "ZEMPTY.csv");
            File.WriteAllText(empty, "");
            Start();
            Open(empty, sd);
            Assert.Single(Dlg.Texts);               // the empty file's error
            // Two sessions in one SD file give two files in the same import subfolder.
            Assert.Equal(2, Directory.GetFiles(Directory.GetDirectories(ImportDir).Single()).Length);
            Assert.Equal(new[] { 1, 2 }, SessionArray.Select(s => s.sessionNum));
            Assert.Equal(new[] { "SDDATA02_001", "SDDATA02_002" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
            Assert.Equal(new[] { 1, 2 }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[8].Value));
        }

        [Theory]
        [InlineData("header")]
        [InlineData("reading")]
        public void Open_WrongFormat_SaysSo_AndShowsNoRow(string wrong)
        {
            string path = Path.Combine(CsvDir, "WRONG001.csv");
            // "header" writes rows that do not fit the expected layout; "reading" writes a proper
            // file whose second reading is the non-numeric "abc".
            if (wrong == "header") File.WriteAllText(path, "Date,Ior\nhello,world\n1,2\n");
            else path = Csv.Write(CsvDir, "WRONG001", 1, T1, 10, "1.000", "abc", "2.000");
            Start();
            Open(path);
            // Message text is the path, a space and the translated wrong-format text.
            Assert.Equal(new[] { path + " " + R.Str("FileFormatIsWrong") }, Dlg.Texts);
            // One bad reading rejects the whole file; no session or reading row is kept.
            Assert.Equal(0, Sessions.Rows.Count);
            Assert.Equal(0, Data.Rows.Count);
        }

        [Fact]
        public void Open_WrongFileBeforeGoodOne_ShowsTheGoodSession()
        {
            string bad = Csv.Write(CsvDir, "0WRONG01", 3, T1, 10, "1.000", "abc");
            Start();
            Open(bad, A);
            Assert.Equal(new[] { bad + " " + R.Str("FileFormatIsWrong") }, Dlg.Texts);
            Assert.Equal(new[] { "001" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            // A still loads fully after the rejected file: one session, six readings.
            Assert.Equal(6, Data.Rows.Count);
        }

        [Fact]
        public void Browse_SecondSession_FillsSettingsPanel_ReadingsAndChart()
        {
            Start();
            Open(A, B);
            // The indexer takes column then row, so this selects the second row, B.
            Sessions.CurrentCell = Sessions[0, 1];
            Pump(100);
            Assert.Equal(new[] { "002", "10 " + R.Str("Second"), R.Str("OneTime"), "OFF", R.Str("AVG_Level1"), "0.1mA", "Other", "1P-I0R" },
                new[] { "labelSelNum", "labelInterval", "labelMemoryMode", "labelRecMode", "labelAvgLevel", "labelRange", "labelCTInf", "labelMeasMode" }.Select(Text));
            Assert.Equal(new object[] { "2024/06/02 10:30:00", "2024/06/02 10:30:10" }, Column(1));
            Assert.Equal(new[] { 0.5, 0.6 }, Chart.Series[0].Points.Select(p => p.YValues[0]));
            // B's maximum is its second reading, 0.6 at ten seconds; the minimum is the first.
            Assert.Equal("0.600 :2024/06/02 10:30:10", Text("labelMaxValue"));
            Assert.Equal("0.500 :2024/06/02 10:30:00", Text("labelMinValue"));
        }

        [Fact]
        public void OpenAgain_AfterClearing_FillsFirstSessionsSettingsPanel_AndShowsMaxMin()
        {
            Start();
            Open(A, B);
            // deleteData must return true, show the clear message and hide the max label.
            Assert.True((bool)R.Call(Main, "deleteData"));
            Assert.Equal(new[] { R.Str("CurrentDataIsClear") }, Dlg.Texts);
            Assert.False(C<Control>("labelMax").Visible);
            // Reopening after a clear must refill the panel from the first session opened and show
            // max and min again.
            Open(B);
            Assert.Equal(new[] { "002", "10 " + R.Str("Second"), "1P-I0R" }, new[] { "labelSelNum", "labelInterval", "labelMeasMode" }.Select(Text));
            Assert.True(C<Control>("labelMax").Visible && C<Control>("labelMin").Visible);
            Assert.Equal("0.600 :2024/06/02 10:30:10", Text("labelMaxValue"));
        }

        [Fact]
        public void SortSessionsDescending_EachRowKeepsItsSession()
        {
            Start();
            Open(A, B);
            // Sorting by session number descending must reorder SessionArray too, so each grid row
            // still maps to its own session.
            Sessions.Sort(Sessions.Columns[0], ListSortDirection.Descending);
            Pump(100);
            Assert.Equal(new[] { "A0000002", "A0000001" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
            Assert.Equal(new[] { 2, 1 }, SessionArray.Select(s => s.sessionNum));
            // The selected row is now B, so the panel and readings show B.
            Assert.Equal("002", Text("labelSelNum"));
            Assert.Equal(2, Data.Rows.Count);
            Sessions.CurrentCell = Sessions[0, 1];
            Pump(100);
            Assert.Equal("001", Text("labelSelNum"));
            Assert.Equal(6, Data.Rows.Count);
        }

        /// <summary>
        /// Maps a point to pixels by reading each axis's value at pixels 0 and 1000 and
        /// interpolating linearly; the X value is taken as index plus one. With pixel 0 at value 0
        /// and pixel 1000 at value 10, X value 6 gives pixel 600.
        /// </summary>
        Point PixelOf(int index)
        {
            var area = Chart.ChartAreas[0];
            Func<Axis, double, int> pixel = (axis, v) =>
            {
                double v0 = axis.PixelPositionToValue(0), v1 = axis.PixelPositionToValue(1000);
                return (int)Math.Round((v - v0) * 1000 / (v1 - v0));
            };
            return new Point(pixel(area.AxisX, index + 1), pixel(area.AxisY, Chart.Series[0].Points[index].YValues[0]));
        }

        [Fact]
        public void OneReading_SelectedRowOrClickedPoint_ShowsItsValues()
        {
            Start();
            Open(A);
            // Row 3 of A is the 0.8 minimum; values are shown with their units and labelVr stays
            // empty.
            Data.CurrentCell = Data[0, 3];
            Pump(50);
            Assert.Equal(new[] { "2024/05/01 09:00:30", "0.800mA", "0.400mA", "23.00MOhm", "13.0°", "101.0V", "" },
                new[] { "labelDateText", "labelIor", "labelIo", "labelR", "labelTheta", "labelVa", "labelVr" }.Select(Text));
            // A selected point's marker becomes a square.
            Assert.Equal(MarkerStyle.Square, Chart.Series[0].Points[3].MarkerStyle);

            Data.CurrentCell = Data[0, 2];     // an error reading shows its date only
            Pump(50);
            Assert.Equal(new[] { "2024/05/01 09:00:20", "", "" }, new[] { "labelDateText", "labelIor", "labelR" }.Select(Text));
            Assert.Equal(MarkerStyle.Circle, Chart.Series[0].Points[3].MarkerStyle);     // the minimum's mark is back
            Assert.Equal("2024/05/01 09:00:30\n0.8", Chart.Series[0].Points[3].Label);

            // The chart's own hit test must map the computed pixel to point 5 before that spot is
            // clicked.
            Point p = PixelOf(5);
            var hit = Chart.HitTest(p.X, p.Y);
            Assert.Equal(ChartElementType.DataPoint, hit.ChartElementType);
            Assert.Equal(5, hit.PointIndex);
            R.Call(Chart, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            Pump(50);
            // Clicking a point must select the matching grid row and show its values.
            Assert.Equal(5, Data.CurrentRow.Index);
            Assert.Equal(new[] { "2024/05/01 09:00:50", "1.000mA" }, new[] { "labelDateText", "labelIor" }.Select(Text));
        }

        [Fact]
        public void Chart_OverloadedIoKeepsIorPoint_ErrorOnlySessionLoads()
        {
            string olIo = Csv.Write(CsvDir, "IOOL0001", 1, T1, 10, "1.200", "0.900");
            // Puts OL in place of the first reading's Io; if "1.200,0.100" is not in the file,
            // Replace changes nothing and Io stays numeric.
            File.WriteAllText(olIo, File.ReadAllText(olIo).Replace("1.200,0.100", "1.200,OL"));
            // A session made only of ten error readings must still load without any dialog.
            string errors = Csv.Write(CsvDir, "ZERR0001", 2, T2, 10, Enumerable.Repeat("E01-02", 10).ToArray());
            Start();
            Open(olIo, errors);
            Assert.False(Chart.Series[0].Points[0].IsEmpty);
            // Series 0 keeps the first point while series 1 leaves it empty.
            Assert.True(Chart.Series[1].Points[0].IsEmpty);
            Sessions.CurrentCell = Sessions[0, 1];
            Pump(100);
            Assert.Empty(Dlg.Texts);
            Assert.Equal(10, Data.Rows.Count);
            // Error rows are shown in red in the first column.
            Assert.Equal(Color.Red, Data.Rows[9].Cells[0].Style.ForeColor);
        }

        [Fact]
        public void ThirdValue_Theta_FillsLastColumnAndSecondAxis_AndIsKeptForNextSession()
        {
            Start();
            Open(A, B);
            var combo = C<ComboBox>("comboBoxSelData");
            // The three choices for the last column; R/MOhm is the default.
            Assert.Equal(new[] { "R/MOhm", "Theta", "Va" }, combo.Items.Cast<string>());
            Assert.Equal("R/MOhm", Data.Columns[4].HeaderText);
            combo.SelectedItem = "Theta";
            Pump(50);
            Assert.Equal("Theta", Data.Columns[4].HeaderText);
            // Theta for each of A's readings; the error row gives an empty string, and its chart
            // point below is empty.
            Assert.Equal(new object[] { 10.0, 11.0, "", 13.0, 14.0, 15.0 }, Column(4));
            Assert.Equal(new[] { 10.0, 11.0 }, Chart.Series[2].Points.Take(2).Select(pt => pt.YValues[0]));
            Assert.True(Chart.Series[2].Points[2].IsEmpty);
            Assert.Equal("Theta", Chart.ChartAreas[0].AxisY2.Title);
            // The choice is saved in settings and still applies after switching to B.
            Assert.Equal("Theta", SettingData.Instance.Sel3rdAxisStr);

            Sessions.CurrentCell = Sessions[0, 1];
            Pump(100);
            Assert.Equal("Theta", combo.SelectedItem);
            Assert.Equal("Theta", Data.Columns[4].HeaderText);
            Assert.Equal(new object[] { 10.0, 11.0 }, Column(4));
        }

        [Fact]
        public void ChartView_WheelZoomsInAndBack_ThirdGraphOffOn_AverageMarksOffOn()
        {
            // Twelve readings rising from 1.00 by 0.01, except 3.000 at index 4 (maximum) and
            // 0.200 at index 6 (minimum).
            string path = Csv.Write(CsvDir, "Z0000001", 1, T1, 10,
                Enumerable.Range(0, 12).Select(i => i == 4 ? "3.000" : i == 6 ? "0.200" : (1 + 0.01 * i).ToString("0.000")).ToArray());
            Start();
            Open(path);
            var view = Chart.ChartAreas[0].AxisX.ScaleView;
            double full = view.ViewMaximum - view.ViewMinimum;
            // Wheel delta +120 must narrow the X view; -120 must restore exactly the full width.
            R.Call(Chart, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 200, 100, 120));
            Assert.True(view.ViewMaximum - view.ViewMinimum < full);
            R.Call(Chart, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 200, 100, -120));
            Assert.Equal(full, view.ViewMaximum - view.ViewMinimum);

            Item("DispNot3rdToolStripMenuItem").PerformClick();
            // Hiding and showing the third graph switches Series[2] off and on.
            Assert.False(Chart.Series[2].Enabled);
            Item("Disp3rdGraphToolStripMenuItem").PerformClick();
            Assert.True(Chart.Series[2].Enabled);

            var points = Chart.Series[0].Points;
            Assert.Equal(MarkerStyle.Triangle, points[9].MarkerStyle);          // every 10th reading at average level 1
            Item("AvgMarkOFFONToolStripMenuItem").PerformClick();
            Assert.Equal(MarkerStyle.None, points[9].MarkerStyle);
            // With average marks off, the maximum and minimum keep their circles.
            Assert.Equal(new[] { MarkerStyle.Circle, MarkerStyle.Circle }, new[] { points[4].MarkerStyle, points[6].MarkerStyle });
            Item("AvgMarkONToolStripMenuItem").PerformClick();
            Assert.Equal(MarkerStyle.Triangle, points[9].MarkerStyle);
        }
    }
}
