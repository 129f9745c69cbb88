/*
 * Builds an Excel report, through Office interop, for the measurement session selected in
 * dataGridSession, limited to the range currently zoomed on chart1. buttonReport_Click checks that
 * there is data and may ask for the report header items. It then works out day and week counts
 * from the visible time span, has the user confirm them, and reads the session's comma-separated
 * file into a 14-column array. That array becomes the data sheet, and the report, daily and weekly
 * sheets read its rows for their charts, formulas and values. setRangeValue and addSeries release
 * the range or series they finish with, and the sheet, workbook and application references are
 * released together in one finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Nothing is generated when chart1 has no points or when the confirmation dialog is not
        /// accepted. Failures during generation show up in a message box and are not thrown. The
        /// outer finally closes the status forms and releases COM references whether generation
        /// finished, was suspended or failed.
        /// </summary>
        private void buttonReport_Click(object sender, EventArgs e)
        {
            // Series 0 of chart1 decides whether there is data; the maximum search further down
            // also reads its points.
            if (chart1.Series[0].Points.Count == 0)
            {
                MessageBox.Show(ResourceMng.Instance.resMgr.GetString("DisplayNoData"), "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Forcing the three header settings to empty strings keeps the Length checks below and
            // the writes into B2:B4 of the report sheet from ever seeing null.
            if (SettingData.Instance.ManagementNum == null) SettingData.Instance.ManagementNum = "";
            if (SettingData.Instance.Department == null) SettingData.Instance.Department = "";
            if (SettingData.Instance.ChargeName == null) SettingData.Instance.ChargeName = "";

            // The prompt appears only when all three items are empty, because && stops at the
            // first non-empty one. The items dialog opens only on OK; on Cancel, generation
            // continues with the empty values.
            if (SettingData.Instance.ManagementNum.Length == 0 && SettingData.Instance.Department.Length == 0 && SettingData.Instance.ChargeName.Length == 0 &&
                MessageBox.Show(ResourceMng.Instance.resMgr.GetString("DoYouSetReportItems"), "I0R700 Link", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                // The dialog result of ReportForm is not checked, so generation continues however
                // it is closed.
                ReportForm reportForm = new ReportForm();
                reportForm.ShowDialog();
            }

            // Range shown on the chart
            int startIndex = 0;
            // startIndex and endIndex are row indexes into dataGridDataList that bound the part
            // zoomed on chart1's X axis. A ViewMinimum of 0 or below keeps row 0, and a
            // ViewMaximum past the last row keeps RowCount - 1. Fractional view limits are
            // truncated by the int cast.
            if (chart1.ChartAreas[0].AxisX.ScaleView.ViewMinimum > 0)
                startIndex = (int)chart1.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
            int endIndex = dataGridDataList.RowCount - 1;
            if (chart1.ChartAreas[0].AxisX.ScaleView.ViewMaximum < endIndex)
                endIndex = (int)chart1.ChartAreas[0].AxisX.ScaleView.ViewMaximum;

            // Column 1 of the grid holds each row's timestamp text; the first and last visible
            // timestamps give the span used for the day and week counts.
            string startText = (string)dataGridDataList.Rows[startIndex].Cells[1].Value;
            string endText = (string)dataGridDataList.Rows[endIndex].Cells[1].Value;

            DateTime startDate, endDate;
            int dayCount = 0;
            int weekCount = 0;
            // If either timestamp fails to parse, both counts stay 0, and no daily or weekly sheet
            // is drawn later.
            if (DateTime.TryParse(startText, out startDate) && DateTime.TryParse(endText, out endDate))
            {
                TimeSpan span = endDate - startDate;
                // dayCount is whole days, plus one when at least one whole day is followed by at
                // least one more full hour. For example, 2 days 5 hours gives 3, 2 days 0 hours 40
                // minutes gives 2, and 0 days 20 hours gives 0. weekCount is whole weeks, plus one
                // for a remainder only when the span is over 7 days: 10 days gives 2, 7 days gives
                // 1 and 5 days gives 0.
                dayCount = span.Days;
                if (span.Days >= 1 && span.Hours > 0) dayCount++;
                weekCount = span.Days / 7;
                if (span.Days > 7 && span.Days % 7 != 0) weekCount++;
            }

            // The user sees both counts and can stop here; only OK goes on to build the workbook.
            ReportConfirmForm confirmForm = new ReportConfirmForm(dayCount, weekCount);
            if (confirmForm.ShowDialog() != DialogResult.OK) return;

            // These are declared outside both try blocks so the finally block can close or release
            // whatever existed before a failure; a null means that step was never reached.
            SimpleForm messageForm = null;
            ProgressForm progressForm = null;
            Excel.Application excelApp = null;
            Excel.Workbooks workbooks = null;
            Excel.Workbook workbook = null;
            Excel.Sheets sheets = null;
            Excel.Worksheet dataSheet = null;
            Excel.Worksheet reportSheet = null;
            Excel.Worksheet dailySheet = null;
            Excel.Worksheet weeklySheet = null;
            string fileName = null;

            // The inner catch turns any failure into a message box, and this outer try makes sure
            // the cleanup in finally runs after both success and failure.
            try
            {
                try
                {
                    // File.Exists is false for a directory, so CreateDirectory is reached even
                    // when the folder already exists; CreateDirectory leaves an existing folder
                    // unchanged.
                    if (!File.Exists(reportPath))
                        Directory.CreateDirectory(reportPath);

                    // messageForm is a non-modal status window whose text changes as each stage
                    // starts; it is closed and replaced by a progress form once daily or weekly
                    // graphs begin.
                    messageForm = new SimpleForm(ResourceMng.Instance.resMgr.GetString("MakeExcelFile"), this);
                    messageForm.Show();

                    int sessionIndex = dataGridSession.CurrentRow.Index;
                    // The name is built by plain concatenation, so reportPath must already end
                    // with a directory separator. The timestamp gives each run started in a
                    // different second its own file, and the extension is added once the Excel
                    // version is known.
                    fileName = reportPath + sessionArray[sessionIndex].unitName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

                    // Read the measurement file
                    string filePath = sessionArray[sessionIndex].filePath;
                    bool hasError = false;
                    // dataRowCount starts at 1 and becomes the file's line count once the data
                    // sheet is filled; the overall chart series and the maximum search run only
                    // when it is above 1.
                    int dataRowCount = 1;
                    // The whole file is read at once and copied into a lineCount by 14 object
                    // array, so the data sheet can be filled with a single range write instead of
                    // one COM call per cell. Lines with more than 14 fields are cut to the first
                    // 14, and shorter lines leave the remaining slots null.
                    string[] lines = File.ReadAllLines(filePath);
                    int lineCount = lines.Length;
                    object[,] cells = new object[lineCount, 14];
                    for (int row = 0; row < lineCount; row++)
                    {
                        string[] columns = lines[row].Split(',');
                        // A data line with exactly two fields, whose second field starts with E
                        // after any leading spaces, is an error record. It is rebuilt as a 14-slot
                        // row: the time stays in column A, column B is left empty and the error
                        // text moves to column N. Lines before INF_LINE_NUM.DATA are header lines
                        // and are never rewritten.
                        if (columns.Length == 2 && row >= INF_LINE_NUM.DATA)
                        {
                            string value = columns[1].TrimStart();
                            if (value.IndexOf('E') == 0)
                            {
                                hasError = true;
                                string timeText = columns[0];
                                string errorText = columns[1];
                                columns = new string[14];
                                columns[0] = timeText;
                                columns[1] = "";
                                columns[13] = errorText;
                            }
                        }
                        for (int col = 0; col < 14 && col < columns.Length; col++)
                        {
                            // In data lines, any non-empty field after the first whose trimmed
                            // text is OL is stored as the text #N/A; the first column is never
                            // changed.
                            if (columns[col] != null && row >= INF_LINE_NUM.DATA && col > 0 && columns[col].Length > 0)
                            {
                                if (columns[col].Trim() == "OL")
                                    columns[col] = "#N/A";
                            }
                            cells[row, col] = columns[col];
                        }
                    }
                    // Clearing the line array before Excel starts lets the file text be collected
                    // while the workbook is built.
                    lines = null;

                    // Workbook
                    excelApp = new Excel.Application();
                    // Excel stays hidden, with alerts off, while the workbook is built; it is made
                    // visible only just before saving.
                    excelApp.Visible = false;
                    excelApp.DisplayAlerts = false;
                    workbooks = excelApp.Workbooks;
                    workbook = workbooks.Add(Type.Missing);
                    sheets = workbook.Sheets;
                    // The data sheet is created first because the report sheet's charts, formulas
                    // and copied values all read from it.
                    dataSheet = sheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                    // Sheets.Add with no position inserts before the active sheet, so the sheet
                    // now at position 2 is the new workbook's original first sheet. No variable
                    // released in finally tracks it, so it is deleted and its wrapper released
                    // here.
                    dynamic defaultSheet = workbook.Sheets[2];
                    defaultSheet.Delete();
                    Marshal.ReleaseComObject(defaultSheet);
                    defaultSheet = null;

                    messageForm.setText(ResourceMng.Instance.resMgr.GetString("MakeDataListl"));
                    dataSheet.Name = ResourceMng.Instance.resMgr.GetString("MeasDataList");

                    Excel.XlFileFormat fileFormat;
                    double version;
                    // Excel.Version is text such as 16.0 and is parsed with the invariant culture,
                    // so the dot is read as a decimal point in any locale. A version below 12,
                    // such as 11.0, saves as .xls in the xlExcel9795 format, 12 or above saves as
                    // .xlsx, and unreadable text falls back to .xls with xlExcel8. The format
                    // chosen also decides later whether charts use one source range and whether a
                    // third series and legend are drawn.
                    if (double.TryParse(excelApp.Version, NumberStyles.Float, CultureInfo.InvariantCulture, out version))
                    {
                        if (version < 12)
                        {
                            fileName += ".xls";
                            fileFormat = Excel.XlFileFormat.xlExcel9795;
                        }
                        else
                        {
                            fileName += ".xlsx";
                            fileFormat = Excel.XlFileFormat.xlOpenXMLWorkbook;
                        }
                    }
                    else
                    {
                        fileName += ".xls";
                        fileFormat = Excel.XlFileFormat.xlExcel8;
                    }

                    // Data sheet
                    setRangeValue(dataSheet.Range["A1", "N" + lineCount.ToString()], cells);
                    cells = null;

                    // N1 gets its header only when at least one error record was moved into column
                    // N.
                    if (hasError)
                        setRangeValue(dataSheet.Range["N1"], "Error");

                    // Column A is fitted to A5 and columns B to N to their row 1 headers.
                    dataSheet.Range["A5"].Columns.AutoFit();
                    dataSheet.Range["B1:N1"].Columns.AutoFit();
                    dataRowCount = lineCount;

                    // Report sheet
                    reportSheet = sheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                    reportSheet.Name = ResourceMng.Instance.resMgr.GetString("Report");

                    Excel.ChartObjects chartObjects = (Excel.ChartObjects)reportSheet.ChartObjects(Type.Missing);
                    // The overall chart is placed at left 0, top 60, and is 730 by 400 points; the
                    // value table below it starts at row 36.
                    Excel.ChartObject chartObject = chartObjects.Add(0, 60, 730, 400);
                    Excel.Chart chart = chartObject.Chart;
                    chart.ChartType = Excel.XlChartType.xlLine;
                    // A category scale spaces the points evenly, one per row, so the timestamps in
                    // column A act as plain labels and not as a date axis.
                    chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;

                    setRangeValue(reportSheet.Range["A1"], ResourceMng.Instance.resMgr.GetString("Report"));
                    setRangeValue(reportSheet.Range["A2"], ResourceMng.Instance.resMgr.GetString("ManagementNumber"));
                    setRangeValue(reportSheet.Range["A3"], ResourceMng.Instance.resMgr.GetString("Department"));
                    setRangeValue(reportSheet.Range["A4"], ResourceMng.Instance.resMgr.GetString("PersonInCharge"));

                    Excel.Range itemRange = reportSheet.Range["A2", "B4"];
                    Excel.Borders itemBorders = itemRange.Borders;
                    itemBorders.LineStyle = Excel.XlLineStyle.xlContinuous;
                    Marshal.ReleaseComObject(itemBorders);
                    Marshal.ReleaseComObject(itemRange);

                    // These are the SettingData values made non-null above, possibly edited
                    // through ReportForm.
                    setRangeValue(reportSheet.Range["B2"], SettingData.Instance.ManagementNum);
                    setRangeValue(reportSheet.Range["B3"], SettingData.Instance.Department);
                    setRangeValue(reportSheet.Range["B4"], SettingData.Instance.ChargeName);

                    Excel.Range valueColumn = reportSheet.Range["B2", "B4"];
                    valueColumn.ColumnWidth = 18;
                    Marshal.ReleaseComObject(valueColumn);

                    Excel.Range titleRange = reportSheet.Range["A1", "A1"];
                    titleRange.Font.Bold = true;
                    titleRange.Font.Size = 14;
                    Marshal.ReleaseComObject(titleRange);

                    // Row 36 holds nine headers in B to J. Row 37 takes values from row 3 of the
                    // data sheet, and row 38 takes the values at the visible maximum.
                    string[] headers = { "Date", "Ior(mA)", "Io(mA)", "R(Mohm)", "Va(V)", "Vr(V)", "Vs(V)", "Vt(V)", "Theta" };
                    setRangeValue(reportSheet.Range["B36", "J36"], headers);
                    setRangeValue(reportSheet.Range["A37"], ResourceMng.Instance.resMgr.GetString("MemoInf"));
                    setRangeValue(reportSheet.Range["A38"], ResourceMng.Instance.resMgr.GetString("MaxVal"));

                    Excel.Range memoRange = reportSheet.Range["B37", "D37"];
                    // Copying Formula between ranges of the same size copies A3:C3 cell for cell
                    // into B37:D37. From the same row, E37 takes column E, F37 takes column D and
                    // J37 takes column L, and G37 to I37 stay empty.
                    memoRange.Formula = dataSheet.Range["A3", "C3"].Formula;
                    Marshal.ReleaseComObject(memoRange);
                    setRangeValue(reportSheet.Range["E37"], dataSheet.Range["E3"].Value2);
                    setRangeValue(reportSheet.Range["F37"], dataSheet.Range["D3"].Value2);
                    setRangeValue(reportSheet.Range["J37"], dataSheet.Range["L3"].Value2);

                    Excel.Range tableRange = reportSheet.Range["A36", "J38"];
                    Excel.Borders tableBorders = tableRange.Borders;
                    tableBorders.LineStyle = Excel.XlLineStyle.xlContinuous;
                    Marshal.ReleaseComObject(tableBorders);
                    Marshal.ReleaseComObject(tableRange);

                    // Data rows start below the file header
                    startIndex += EXCEL_POS.VALUE_ROW;
                    endIndex += EXCEL_POS.VALUE_ROW;
                    string startRow = startIndex.ToString();
                    string endRow = endIndex.ToString();
                    // thirdColumn and thirdIndex keep null and 0 unless the third chart1 series is
                    // enabled and the newer format path runs; drawChart receives them in either
                    // case.
                    string thirdColumn = null;
                    int thirdIndex = 0;

                    if (dataRowCount > 1)
                    {
                        messageForm.setText(ResourceMng.Instance.resMgr.GetString("DrawingWholeGraph"));
                        // For the old format, the chart takes columns A to C of the visible rows
                        // as one source, and its two series are renamed from the B1 and C1
                        // headers. Other formats add each series separately, so that a third
                        // chosen column can go on a secondary axis.
                        if (fileFormat == Excel.XlFileFormat.xlExcel9795)
                        {
                            Excel.Range sourceRange = dataSheet.Range["A" + startRow, "C" + endRow];
                            chart.SetSourceData(sourceRange, Type.Missing);
                            chart.SeriesCollection(1).Name = dataSheet.Range["B1"].Value2;
                            chart.SeriesCollection(2).Name = dataSheet.Range["C1"].Value2;
                            Marshal.ReleaseComObject(sourceRange);
                        }
                        else
                        {
                            Excel.SeriesCollection seriesCollection = (Excel.SeriesCollection)chart.SeriesCollection(Missing.Value);
                            // The same three color values come back in drawLegendLine on the daily
                            // and weekly sheets: 7346457 with the B1 name, 255 with the C1 name
                            // and 25600 with the third series. This keeps the legends matching the
                            // series.
                            addSeries(seriesCollection, dataSheet, "B", startRow, endRow, 7346457, false);
                            addSeries(seriesCollection, dataSheet, "C", startRow, endRow, 255, false);
                            if (chart1.Series[2].Enabled)
                            {
                                // get3rdValuePos sets the sheet column and index for the third
                                // series; both are kept for every daily and weekly chart.
                                get3rdValuePos(out thirdColumn, out thirdIndex);
                                addSeries(seriesCollection, dataSheet, thirdColumn, startRow, endRow, 25600, true);
                            }
                        }

                        // Maximum within the visible range
                        int viewStart = (int)chart1.ChartAreas[0].AxisX.ScaleView.ViewMinimum - 1;
                        int viewEnd = (int)chart1.ChartAreas[0].AxisX.ScaleView.ViewMaximum - 1;
                        if (viewStart < 0) viewStart = 0;
                        int maxIndex = 0;
                        double maxValue = 0;
                        for (int i = viewStart; i < viewEnd; i++)
                        {
                            double value = chart1.Series[0].Points[i].YValues[0];
                            if (value > maxValue)
                            {
                                maxValue = value;
                                maxIndex = i;
                            }
                        }
                        // The point index is mapped to a data sheet row with the same
                        // EXCEL_POS.VALUE_ROW offset used for the visible range.
                        string maxRow = (maxIndex + EXCEL_POS.VALUE_ROW).ToString();

                        Excel.Range maxRange = reportSheet.Range["B38", "D38"];
                        maxRange.Formula = dataSheet.Range["A" + maxRow, "C" + maxRow].Formula;
                        Marshal.ReleaseComObject(maxRange);
                        reportSheet.Range["B37"].NumberFormatLocal = "yyyy/mm/dd HH:mm:ss";
                        reportSheet.Range["B38"].NumberFormatLocal = "yyyy/mm/dd HH:mm:ss";
                        reportSheet.Range["E38"].Value2 = dataSheet.Range["E" + maxRow].Value2;
                        Excel.Range maxVoltRange = reportSheet.Range["G38", "J38"];
                        maxVoltRange.Formula = dataSheet.Range["I" + maxRow, "L" + maxRow].Formula;
                        Marshal.ReleaseComObject(maxVoltRange);
                    }

                    // Zero margins, centering and a one-by-one page fit put the report sheet on a
                    // single landscape page; Zoom has to be false for FitToPagesWide and
                    // FitToPagesTall to take effect.
                    reportSheet.PageSetup.TopMargin = 0;
                    reportSheet.PageSetup.BottomMargin = 0;
                    reportSheet.PageSetup.LeftMargin = 0;
                    reportSheet.PageSetup.RightMargin = 0;
                    reportSheet.PageSetup.CenterHorizontally = true;
                    reportSheet.PageSetup.CenterVertically = true;
                    reportSheet.PageSetup.FitToPagesWide = 1;
                    reportSheet.PageSetup.FitToPagesTall = 1;
                    reportSheet.PageSetup.Zoom = false;
                    reportSheet.PageSetup.Orientation = Excel.XlPageOrientation.xlLandscape;

                    // The overall chart is finished, so its three wrappers are released before the
                    // optional graph sheets are built.
                    Marshal.ReleaseComObject(chart);
                    Marshal.ReleaseComObject(chartObject);
                    Marshal.ReleaseComObject(chartObjects);

                    // Daily graphs
                    if (SettingData.Instance.BIsDailyGraph && dayCount > 0)
                    {
                        if (messageForm != null)
                        {
                            messageForm.Close();
                            messageForm.Dispose();
                            messageForm = null;
                        }
                        progressForm = new ProgressForm(ResourceMng.Instance.resMgr.GetString("DrawingDailyGraph"), this);
                        progressForm.setSuspendButton(ResourceMng.Instance.resMgr.GetString("Suspend"));
                        progressForm.Show();

                        // perDay is the intervalToDataArray value for the session's recInterval
                        // minus one, the offset from a block's first row to its last. With more
                        // visible rows than that, the first block ends one day after startDate
                        // minus the intervalToSecArray seconds. For instance, values of 24 and
                        // 3600 with a 00:00 start give an end of 23:00 and rows startIndex to
                        // startIndex + 23. Otherwise the single block runs to the session's
                        // endDate and the last visible row.
                        int perDay = intervalToDataArray[sessionArray[sessionIndex].recInterval] - 1;
                        DateTime blockStart = startDate;
                        DateTime blockEnd;
                        int blockLength;
                        int blockFirst = startIndex;
                        if (endIndex - startIndex > perDay)
                        {
                            blockEnd = blockStart.AddDays(1).AddSeconds(-intervalToSecArray[sessionArray[sessionIndex].recInterval]);
                            blockLength = perDay;
                        }
                        else
                        {
                            blockEnd = sessionArray[sessionIndex].endDate;
                            blockLength = endIndex - blockFirst;
                        }
                        int blockLast = blockFirst + blockLength;

                        dailySheet = sheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        dailySheet.Name = ResourceMng.Instance.resMgr.GetString("DailyGraph");
                        dailySheet.Application.Visible = false;

                        Excel.Range titleCell = dailySheet.Range["A1"];
                        titleCell.Font.Bold = true;
                        titleCell.Font.Size = 14;
                        titleCell.Value2 = ResourceMng.Instance.resMgr.GetString("DailyGraph");
                        Marshal.ReleaseComObject(titleCell);
                        // Moving the sheet after reportSheet puts the daily sheet directly after
                        // the report, wherever Add placed it.
                        dailySheet.Move(Missing.Value, reportSheet);

                        // Legend
                        Excel.Range leftCell = dailySheet.Range["A2"];
                        Excel.Range rightCell = dailySheet.Range["B2"];
                        drawLegendLine(dailySheet, leftCell, rightCell, 255);
                        Excel.Range nameCell = dataSheet.Range["C1"];
                        rightCell.Value2 = nameCell.Value2;
                        Marshal.ReleaseComObject(nameCell);
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        leftCell = dailySheet.Range["C2"];
                        rightCell = dailySheet.Range["D2"];
                        drawLegendLine(dailySheet, leftCell, rightCell, 7346457);
                        nameCell = dataSheet.Range["B1"];
                        rightCell.Value2 = nameCell.Value2;
                        Marshal.ReleaseComObject(nameCell);
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        leftCell = dailySheet.Range["E2"];
                        rightCell = dailySheet.Range["F2"];
                        // The third entry is drawn only for formats other than xlExcel9795 and is
                        // labeled with the item selected in comboBoxSelData; E2 still sets the
                        // chart height either way.
                        if (fileFormat != Excel.XlFileFormat.xlExcel9795)
                        {
                            drawLegendLine(dailySheet, leftCell, rightCell, 25600);
                            setRangeValue(dailySheet.Range["F2"], comboBoxSelData.SelectedItem.ToString());
                        }
                        // Each chart is 283 points wide, three to a row, and 13.5 times the height
                        // of row 2 tall; the first row of charts starts at the top of A3.
                        double graphWidth = 283;
                        double graphHeight = leftCell.Height * 13.5;
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        Excel.Range topCell = dailySheet.Range["A3"];
                        double graphTop = topCell.Top;
                        Marshal.ReleaseComObject(topCell);

                        Excel.ChartObjects dayObjects;
                        Excel.ChartObject dayObject;
                        Excel.Chart dayChart;
                        // Each pass places up to three charts side by side. day is advanced once
                        // per chart inside the body plus once by the for statement, so at the top
                        // of a pass it is the index of the left chart. The first chart uses the
                        // block computed above. Every later chart first calls updateChartData with
                        // a step of 1 day to move the block on, then drawChart plots it.
                        for (int day = 0; day < dayCount; day++)
                        {
                            // Progress is updated once per row in integer arithmetic, as the share
                            // of charts started scaled to BLOCK_GRAPH_CNT. With dayCount 5, the
                            // two rows report BLOCK_GRAPH_CNT * 1 / 5 and BLOCK_GRAPH_CNT * 4 / 5,
                            // each truncated.
                            progressForm.changeValue(BLOCK_GRAPH_CNT * (day + 1) / dayCount);

                            // Left chart of the row
                            dayObjects = (Excel.ChartObjects)dailySheet.ChartObjects(Type.Missing);
                            dayObject = dayObjects.Add(0, graphTop, graphWidth, graphHeight);
                            dayChart = dayObject.Chart;
                            if (day != 0)
                            {
                                // Nine charts in three rows fill one printed page of 45 sheet
                                // rows. When a left chart starts a new page, at day 9, 18 and so
                                // on, a horizontal page break is added at row 45, 90 and so on.
                                if (day % 9 == 0)
                                {
                                    int breakRow = day / 9 * 45;
                                    dailySheet.HPageBreaks.Add(dailySheet.Range["A" + breakRow.ToString()]);
                                }
                                dayChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                                updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 1, perDay);
                            }
                            drawChart(dataSheet, dayChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(dayChart);
                            Marshal.ReleaseComObject(dayObject);
                            Marshal.ReleaseComObject(dayObjects);
                            // DoEvents lets the progress form handle a Suspend click between
                            // charts; once suspended, the loop ends and the sheet keeps the charts
                            // already drawn.
                            Application.DoEvents();
                            if (progressForm.BIsSuspended) break;
                            // Leaving when the counter reaches dayCount stops a row partway, so
                            // the last row can hold one or two charts.
                            day++;
                            if (day >= dayCount) break;

                            // Middle chart
                            dayObjects = (Excel.ChartObjects)dailySheet.ChartObjects(Type.Missing);
                            dayObject = dayObjects.Add(graphWidth, graphTop, graphWidth, graphHeight);
                            dayChart = dayObject.Chart;
                            dayChart.ChartType = Excel.XlChartType.xlLine;
                            dayChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                            updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 1, perDay);
                            drawChart(dataSheet, dayChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(dayChart);
                            Marshal.ReleaseComObject(dayObject);
                            Marshal.ReleaseComObject(dayObjects);
                            day++;
                            Application.DoEvents();
                            if (progressForm.BIsSuspended || day >= dayCount) break;

                            // Right chart
                            dayObjects = (Excel.ChartObjects)dailySheet.ChartObjects(Type.Missing);
                            dayObject = dayObjects.Add(graphWidth * 2, graphTop, graphWidth, graphHeight);
                            dayChart = dayObject.Chart;
                            dayChart.ChartType = Excel.XlChartType.xlLine;
                            dayChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                            updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 1, perDay);
                            drawChart(dataSheet, dayChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(dayChart);
                            Marshal.ReleaseComObject(dayObject);
                            Marshal.ReleaseComObject(dayObjects);
                            Application.DoEvents();
                            if (progressForm.BIsSuspended) break;

                            // After the ninth chart of a page, day + 1 is a multiple of 9, so the
                            // next row starts 20 points below the top of the next page's break
                            // row; after day 8, for example, that is row 45. Otherwise the next
                            // row sits one chart height lower.
                            if ((day + 1) % 9 == 0 && day != 0)
                            {
                                int pageRow = (day + 1) / 9 * 45;
                                graphTop = dailySheet.Cells[pageRow, 1].Top + 20;
                            }
                            else
                            {
                                graphTop += graphHeight;
                            }
                        }

                        // Margins and centering are set, but there is no fit-to-page, so the
                        // manual page breaks above decide the printed pages.
                        dailySheet.PageSetup.TopMargin = 25;
                        dailySheet.PageSetup.BottomMargin = 0;
                        dailySheet.PageSetup.LeftMargin = 20;
                        dailySheet.PageSetup.RightMargin = 0;
                        dailySheet.PageSetup.CenterHorizontally = true;
                        dailySheet.PageSetup.Orientation = Excel.XlPageOrientation.xlLandscape;
                        progressForm.Close();
                        progressForm.Dispose();
                        progressForm = null;
                    }

                    // Weekly graphs
                    if (SettingData.Instance.BIsWeeklyGraph && weekCount > 0)
                    {
                        if (messageForm != null)
                        {
                            messageForm.Close();
                            messageForm.Dispose();
                            messageForm = null;
                        }
                        progressForm = new ProgressForm(ResourceMng.Instance.resMgr.GetString("DrawingWeeklyGraph"), this);
                        progressForm.setSuspendButton(ResourceMng.Instance.resMgr.GetString("Suspend"));
                        progressForm.Show();

                        int perWeek = intervalToDataArray[sessionArray[sessionIndex].recInterval] * 7 - 1;
                        DateTime blockStart = startDate;
                        DateTime blockEnd;
                        int blockLength;
                        int blockFirst = startIndex;
                        if (endIndex - startIndex > perWeek)
                        {
                            blockEnd = blockStart.AddDays(7).AddSeconds(-intervalToSecArray[sessionArray[sessionIndex].recInterval]);
                            blockLength = perWeek;
                        }
                        else
                        {
                            blockEnd = sessionArray[sessionIndex].endDate;
                            blockLength = endIndex - blockFirst;
                        }
                        int blockLast = blockFirst + blockLength;

                        weeklySheet = workbook.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        weeklySheet.Application.Visible = false;
                        weeklySheet.Name = ResourceMng.Instance.resMgr.GetString("WeeklyGraph");
                        // Placing the weekly sheet after the daily sheet when there is one, or
                        // else after the report, keeps the order report, daily, weekly.
                        if (dailySheet != null)
                            weeklySheet.Move(Missing.Value, dailySheet);
                        else
                            weeklySheet.Move(Missing.Value, reportSheet);

                        Excel.Range titleCell = weeklySheet.Range["A1"];
                        titleCell.Font.Bold = true;
                        titleCell.Font.Size = 14;
                        titleCell.Value2 = ResourceMng.Instance.resMgr.GetString("WeeklyGraph");
                        Marshal.ReleaseComObject(titleCell);

                        // Legend
                        Excel.Range leftCell = weeklySheet.Range["A2"];
                        Excel.Range rightCell = weeklySheet.Range["B2"];
                        drawLegendLine(weeklySheet, leftCell, rightCell, 255);
                        Excel.Range nameCell = dataSheet.Range["C1"];
                        rightCell.Value2 = nameCell.Value2;
                        Marshal.ReleaseComObject(nameCell);
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        leftCell = weeklySheet.Range["C2"];
                        rightCell = weeklySheet.Range["D2"];
                        drawLegendLine(weeklySheet, leftCell, rightCell, 7346457);
                        nameCell = dataSheet.Range["B1"];
                        rightCell.Value2 = nameCell.Value2;
                        Marshal.ReleaseComObject(nameCell);
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        // Cells[2, 5] and Cells[2, 6] are E2 and F2, the same legend cells the
                        // daily sheet uses.
                        leftCell = weeklySheet.Cells[2, 5];
                        rightCell = weeklySheet.Cells[2, 6];
                        if (fileFormat != Excel.XlFileFormat.xlExcel9795)
                        {
                            drawLegendLine(weeklySheet, leftCell, rightCell, 25600);
                            setRangeValue(weeklySheet.Range["F2"], comboBoxSelData.SelectedItem.ToString());
                        }
                        double graphWidth = 283;
                        double graphHeight = leftCell.Height * 13.5;
                        Marshal.ReleaseComObject(leftCell);
                        Marshal.ReleaseComObject(rightCell);

                        Excel.Range topCell = weeklySheet.Range["A3"];
                        double graphTop = topCell.Top;
                        Marshal.ReleaseComObject(topCell);

                        Excel.ChartObjects weekObjects;
                        Excel.ChartObject weekObject;
                        Excel.Chart weekChart;
                        // Same three charts per row and nine charts per page as the daily loop,
                        // driven by week and weekCount instead of day and dayCount.
                        for (int week = 0; week < weekCount; week++)
                        {
                            progressForm.changeValue(BLOCK_GRAPH_CNT * (week + 1) / weekCount);

                            // Left chart of the row
                            weekObjects = (Excel.ChartObjects)weeklySheet.ChartObjects(Type.Missing);
                            weekObject = weekObjects.Add(0, graphTop, graphWidth, graphHeight);
                            weekChart = weekObject.Chart;
                            if (week != 0)
                            {
                                if (week % 9 == 0)
                                {
                                    int breakRow = week / 9 * 45;
                                    weeklySheet.HPageBreaks.Add(weeklySheet.Range["A" + breakRow.ToString()]);
                                }
                                weekChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                                updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 7, perWeek);
                            }
                            drawChart(dataSheet, weekChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(weekChart);
                            Marshal.ReleaseComObject(weekObject);
                            Marshal.ReleaseComObject(weekObjects);
                            Application.DoEvents();
                            if (progressForm.BIsSuspended) break;
                            week++;
                            if (week >= weekCount) break;

                            // Middle chart
                            weekObjects = (Excel.ChartObjects)weeklySheet.ChartObjects(Type.Missing);
                            weekObject = weekObjects.Add(graphWidth, graphTop, graphWidth, graphHeight);
                            weekChart = weekObject.Chart;
                            weekChart.ChartType = Excel.XlChartType.xlLine;
                            weekChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                            updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 7, perWeek);
                            drawChart(dataSheet, weekChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(weekChart);
                            Marshal.ReleaseComObject(weekObject);
                            Marshal.ReleaseComObject(weekObjects);
                            week++;
                            Application.DoEvents();
                            if (progressForm.BIsSuspended || week >= weekCount) break;

                            // Right chart
                            weekObjects = (Excel.ChartObjects)weeklySheet.ChartObjects(Type.Missing);
                            weekObject = weekObjects.Add(graphWidth * 2, graphTop, graphWidth, graphHeight);
                            weekChart = weekObject.Chart;
                            weekChart.ChartType = Excel.XlChartType.xlLine;
                            weekChart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).CategoryType = Excel.XlCategoryType.xlCategoryScale;
                            updateChartData(ref blockFirst, ref blockLast, ref blockStart, ref blockEnd, ref blockLength, sessionIndex, endIndex, 7, perWeek);
                            drawChart(dataSheet, weekChart, blockStart, blockEnd, blockFirst, blockLast, thirdColumn, thirdIndex, fileFormat);
                            Marshal.ReleaseComObject(weekChart);
                            Marshal.ReleaseComObject(weekObject);
                            Marshal.ReleaseComObject(weekObjects);
                            Application.DoEvents();
                            if (progressForm.BIsSuspended) break;

                            if ((week + 1) % 9 == 0 && week != 0)
                            {
                                int pageRow = (week + 1) / 9 * 45;
                                graphTop = weeklySheet.Cells[pageRow, 1].Top + 20;
                            }
                            else
                            {
                                graphTop += graphHeight;
                            }
                        }

                        weeklySheet.PageSetup.TopMargin = 25;
                        weeklySheet.PageSetup.BottomMargin = 0;
                        weeklySheet.PageSetup.LeftMargin = 20;
                        weeklySheet.PageSetup.RightMargin = 0;
                        weeklySheet.PageSetup.CenterHorizontally = true;
                        weeklySheet.PageSetup.Orientation = Excel.XlPageOrientation.xlLandscape;
                        progressForm.Close();
                        progressForm.Dispose();
                    }

                    // Show and save
                    reportSheet.Select(Missing.Value);
                    excelApp.Visible = true;
                    excelApp.DisplayAlerts = false;
                    Thread.Sleep(1000);
                    // The method never calls Close or Quit, so after a successful run the saved
                    // workbook stays open in the now visible Excel window.
                    workbook.SaveAs(fileName, fileFormat, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                    string completeText = ResourceMng.Instance.resMgr.GetString("CompleteMakingFile");
                    // DefaultDesktopOnly shows the completion message on the default desktop, not
                    // owned by this form, with the full saved path on its second line.
                    MessageBox.Show(completeText + "\n" + fileName, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    fileName = null;
                }
                catch (Exception ex)
                {
                    // Any exception from reading the file, a COM call or saving ends generation
                    // with its message; sheets already made stay in the workbook, and cleanup
                    // still follows in finally.
                    MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            finally
            {
                // Cleanup goes from the status forms to the sheets, then the sheet collection,
                // workbook, workbook collection and application, handling each only if it was
                // created and nulling the variable.
                if (messageForm != null)
                {
                    messageForm.Close();
                    messageForm.Dispose();
                    messageForm = null;
                }
                if (progressForm != null)
                {
                    progressForm.Close();
                    progressForm.Dispose();
                    progressForm = null;
                }
                if (dataSheet != null)
                {
                    Marshal.ReleaseComObject(dataSheet);
                    dataSheet = null;
                }
                if (reportSheet != null)
                {
                    Marshal.ReleaseComObject(reportSheet);
                    reportSheet = null;
                }
                if (dailySheet != null)
                {
                    Marshal.ReleaseComObject(dailySheet);
                    dailySheet = null;
                }
                if (weeklySheet != null)
                {
                    Marshal.ReleaseComObject(weeklySheet);
                    weeklySheet = null;
                }
                if (sheets != null)
                {
                    Marshal.ReleaseComObject(sheets);
                    sheets = null;
                }
                if (workbook != null)
                {
                    Marshal.ReleaseComObject(workbook);
                    workbook = null;
                }
                if (workbooks != null)
                {
                    Marshal.ReleaseComObject(workbooks);
                    workbooks = null;
                }
                if (excelApp != null)
                {
                    Marshal.ReleaseComObject(excelApp);
                    excelApp = null;
                }
                // The forced collection lets the runtime reclaim COM wrappers that were never
                // released explicitly, such as those from chained property calls like Font or
                // PageSetup.
                GC.Collect();
                Application.DoEvents();
            }
        }

        // Writes a value to a range and releases it
        private static void setRangeValue(Excel.Range range, object value)
        {
            // The range is released right after the write, so callers pass a range fetched just
            // for this call and must not use it afterwards. value can be a single item or an array
            // shaped to the range.
            range.Value2 = value;
            Marshal.ReleaseComObject(range);
        }

        // Draws a legend line from the first cell to the second
        private static void drawLegendLine(Excel.Worksheet sheet, Excel.Range leftCell, Excel.Range rightCell, int color)
        {
            // The line starts a third of the way into leftCell at its vertical middle and ends at
            // the left edge of rightCell at the same height, since both cells share row 2. For a
            // left cell at left 0 with width 48, top 15 and height 15, it runs from (16, 22.5) to
            // the right cell's left edge at 22.5. The color is an Excel RGB value, and the line is
            // 1.5 points wide.
            double left = leftCell.Left + leftCell.Width / 3;
            double top = leftCell.Top + leftCell.Height / 2;
            double right = rightCell.Left;
            double bottom = rightCell.Top + leftCell.Height / 2;
            Excel.Shape line = sheet.Shapes.AddLine((float)left, (float)top, (float)right, (float)bottom);
            line.Line.ForeColor.RGB = color;
            line.Line.Weight = 1.5f;
        }

        // Adds one data column as a line series
        private static void addSeries(Excel.SeriesCollection seriesCollection, Excel.Worksheet dataSheet, string column, string startRow, string endRow, int color, bool secondary)
        {
            // Values come from one column over the given sheet rows, and X values from column A
            // over the same rows, so each point lines up with its timestamp. The series name is
            // that column's row 1 header. secondary puts the series on a second value axis; the
            // caller sets it only for the third series.
            Excel.Series series = seriesCollection.NewSeries();
            series.Values = dataSheet.Range[column + startRow, column + endRow];
            series.XValues = dataSheet.Range["A" + startRow, "A" + endRow];
            series.Name = dataSheet.Range[column + "1"].Value2;
            if (secondary)
                series.AxisGroup = Excel.XlAxisGroup.xlSecondary;
            series.Format.Line.ForeColor.RGB = color;
            Marshal.ReleaseComObject(series);
        }
    }
}
