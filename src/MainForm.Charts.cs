/*
 * Drives the form's charts: it steps a window of worksheet rows and dates through an Excel export,
 * builds an Excel line chart over each window, and manages marker and series display on the
 * on-screen chart1. Each updateChartData call moves the window to the rows right after the
 * previous one. drawChart then charts those rows, using the column and header number that
 * get3rdValuePos picked from the data grid for an optional third curve. chart1.Series[2].Enabled
 * is shared state: the menu handlers set it, and it decides both the on-screen third curve and
 * whether the export adds one. sessionArray is indexed by session-grid row, so the sort handler
 * reorders it to match the grid.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.IO.Ports;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Moves a chart window of worksheet rows and dates forward to the block right after the
        /// previous one; every window value is passed by ref and overwritten, so the caller's
        /// variables carry the state from one call to the next.
        /// </summary>
        private void updateChartData(ref int chartStartRow, ref int chartEndRow, ref DateTime chartStartDate, ref DateTime chartEndDate, ref int chartDataCnt, int sNum, int maxRow, int dayCount, int intervalCnt)
        {
            // The new window starts one row past the old end row, and its start date moves by
            // dayCount days from the old start date, not from the old end date.
            chartStartRow = chartEndRow + 1;
            chartStartDate = chartStartDate.AddDays(dayCount);
            // More than intervalCnt remaining rows means a full window fits. Example: chartEndRow
            // 101 gives start 102; with maxRow 500 and intervalCnt 100, 398 > 100, so chartDataCnt
            // is 100 and chartEndRow becomes 202.
            if (maxRow - chartStartRow > intervalCnt)
            {
                chartEndDate = chartStartDate.AddDays(dayCount);
                // The end time stops one recording interval short of the next window's start; with
                // dayCount 1 and an interval entry of 60 seconds, a start at 00:00 gives an end at
                // 23:59 the same day.
                chartEndDate = chartEndDate.AddSeconds(-intervalToSecArray[sessionArray[sNum].recInterval]);
                chartDataCnt = intervalCnt;
            }
            else
            {
                // The last, partial window ends at the session's own end date and takes all
                // remaining rows; for example, maxRow 250 with start 202 gives 48.
                chartEndDate = sessionArray[sNum].endDate;
                chartDataCnt = maxRow - chartStartRow;
            }
            // drawChart uses this end row inclusively in its ranges, so the window spans
            // chartDataCnt + 1 rows from start to end.
            chartEndRow = chartStartRow + chartDataCnt;
        }
        /// <summary>
        /// Sets up an existing Excel chart as a legend-less line chart over worksheet rows
        /// chartStartRow to chartEndRow, with column A as the category axis and header row 1 giving
        /// series names.
        /// </summary>
        private void drawChart(Worksheet worksheet, Microsoft.Office.Interop.Excel.Chart chart, DateTime chartStartDate, DateTime chartEndDate, int chartStartRow, int chartEndRow, string thirdColumn, int thirdIndex, XlFileFormat fileFormat)
        {
            chart.HasLegend = false;
            // Together with the category-scale axis set next, the column A timestamps are laid out
            // as evenly spaced labels, not placed on a time scale.
            chart.ChartType = Microsoft.Office.Interop.Excel.XlChartType.xlLine;
            ((Excel.Axis)chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary)).CategoryType = XlCategoryType.xlCategoryScale;

            // The Excel 97-2003 path binds the whole A to C block with SetSourceData and expects
            // two series from it, naming them from B1 and C1; it adds no title and no third
            // series.
            if (fileFormat == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel9795)
            {
                Excel.Range region = worksheet.Range["A" + chartStartRow, "C" + chartEndRow];
                chart.SetSourceData(region);
                Microsoft.Office.Interop.Excel.Series s1Ior = (Excel.Series)chart.SeriesCollection(1);
                s1Ior.Name = worksheet.Range["B1"].Value2;
                Microsoft.Office.Interop.Excel.Series s2Io = (Excel.Series)chart.SeriesCollection(2);
                s2Io.Name = worksheet.Range["C1"].Value2;
                // The range's COM wrapper is released explicitly, so Excel's reference drops at
                // once instead of waiting for garbage collection.
                Marshal.ReleaseComObject(region);
                region = null;
            }
            else
            {
                // Other formats get a bold 14-point title showing the window's span, with each end
                // as two-digit year/month/day and hour:minute.
                chart.HasTitle = true;
                chart.ChartTitle.Font.Size = 14;
                chart.ChartTitle.Font.Bold = true;
                string timeString = chartStartDate.ToString("yy/MM/dd HH:mm") + " - " + chartEndDate.ToString("yy/MM/dd HH:mm");
                chart.ChartTitle.Text = timeString;
                SeriesCollection seriesCollection = chart.SeriesCollection();
                // Series are added one by one: column B in dark blue and column C in red, both
                // sharing column A as X values and named from header cells B1 and C1.
                Microsoft.Office.Interop.Excel.Series sIor = seriesCollection.NewSeries();
                sIor.Values = worksheet.Range["B" + chartStartRow, "B" + chartEndRow];
                sIor.XValues = worksheet.Range["A" + chartStartRow, "A" + chartEndRow];
                sIor.Name = worksheet.Cells[1, 2].Value;
                sIor.Format.Line.ForeColor.RGB = ColorTranslator.ToOle(Color.FromArgb(25, 25, 112));

                Microsoft.Office.Interop.Excel.Series sIo = seriesCollection.NewSeries();
                sIo.Values = worksheet.Range["C" + chartStartRow, "C" + chartEndRow];
                sIo.XValues = sIor.XValues;
                sIo.Name = worksheet.Cells[1, 3].Value;
                sIo.Format.Line.ForeColor.RGB = ColorTranslator.ToOle(Color.FromArgb(255, 0, 0));
                Microsoft.Office.Interop.Excel.Series s3rdValue;
                // The third series follows the on-screen chart: it is exported only while chart1's
                // third series is enabled. It uses the column and header chosen by get3rdValuePos
                // and is plotted on the secondary axis in dark green, so it gets its own value
                // scale.
                if (chart1.Series[2].Enabled)
                {
                    s3rdValue = seriesCollection.NewSeries();
                    s3rdValue.Values = worksheet.Range[thirdColumn + chartStartRow, thirdColumn + chartEndRow];
                    s3rdValue.XValues = sIor.XValues;
                    s3rdValue.Name = worksheet.Cells[1, thirdIndex].Value;
                    s3rdValue.AxisGroup = XlAxisGroup.xlSecondary;
                    s3rdValue.Format.Line.ForeColor.RGB = ColorTranslator.ToOle(Color.FromArgb(0, 100, 0));
                }
            }
        }
        /// <summary>
        /// Maps the header of grid column 4 to that quantity's worksheet column letter and its
        /// 1-based column number. An unknown header leaves thirdColumn null and thirdIndex 0.
        /// </summary>
        private void get3rdValuePos(out string thirdColumn, out int thirdIndex)
        {
            thirdColumn = null;
            thirdIndex = 0;
            // Column 4 is the grid's fifth column, whose header names the quantity shown there.
            // Each letter must stay paired with its number (D is 4 through M is 13), because
            // drawChart reads values by letter and the header cell by number.
            switch (dataGridDataList.Columns[4].HeaderText)
            {
                case "Va":
                    thirdColumn = "D";
                    thirdIndex = 4;
                    break;
                case "R/MOhm":
                    thirdColumn = "E";
                    thirdIndex = 5;
                    break;
                case "Ru/MOhm":
                    thirdColumn = "F";
                    thirdIndex = 6;
                    break;
                case "Rv/MOhm":
                    thirdColumn = "G";
                    thirdIndex = 7;
                    break;
                case "Rw/MOhm":
                    thirdColumn = "H";
                    thirdIndex = 8;
                    break;
                case "Vr/V":
                    thirdColumn = "I";
                    thirdIndex = 9;
                    break;
                case "Vs/V":
                    thirdColumn = "J";
                    thirdIndex = 10;
                    break;
                case "Vt/V":
                    thirdColumn = "K";
                    thirdIndex = 11;
                    break;
                case "Theta":
                    thirdColumn = "L";
                    thirdIndex = 12;
                    break;
                case "Freq/Hz":
                    thirdColumn = "M";
                    thirdIndex = 13;
                    break;
            }
        }
        /// <summary>
        /// Enabling series 2 shows the third curve on screen and also makes drawChart add it to
        /// exported charts.
        /// </summary>
        private void Disp3rdGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart1.Series[2].Enabled = true;
        }

        /// <summary>
        /// Clearing the same flag hides the curve and leaves it out of later exports.
        /// </summary>
        private void DispNot3rdToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart1.Series[2].Enabled = false;
        }

        /// <summary>
        /// Keeps sessionArray in the session grid's display order after a sort, since other
        /// handlers index sessionArray by grid row.
        /// </summary>
        private void dataGridSession_Sorted(object sender, EventArgs e)
        {
            if (dataGridSession.Rows.Count == 0)
            {
                return;
            }
            else
            {
                // Reads each row's session number from SESS_COL in display order; the cell must
                // hold a string that parses as an integer, or the cast or Int32.Parse throws.
                int[] arrIndex = new int[dataGridSession.Rows.Count];
                for (int i = 0; i < dataGridSession.Rows.Count; i++)
                {
                    arrIndex[i] = Int32.Parse((string)dataGridSession.Rows[i].Cells[Session.SESS_COL].Value);
                }
                int[] origNum = new int[sessionArray.Count()];
                for (int i = 0; i < sessionArray.Count(); i++)
                {
                    origNum[i] = sessionArray[i].sessionNum;
                }
                List<MainForm.SESSION_FILE> orderList = new List<MainForm.SESSION_FILE>(sessionArray);
                List<MainForm.SESSION_FILE> newList = new List<MainForm.SESSION_FILE>();

                // Builds the new order by matching each grid number against every session's
                // number. A session whose number is in no row is dropped, and a number shared by
                // two sessions adds both. Example: grid 3,1,2 over sessions numbered 1,2,3 yields
                // sessions 3,1,2.
                for (int i = 0; i < arrIndex.Count(); i++)
                {
                    for (int j = 0; j < origNum.Count(); j++)
                    {
                        if (arrIndex[i] == origNum[j])
                        {
                            newList.Add(orderList[j]);
                        }
                    }

                }

                sessionArray = newList.ToArray();
                // After reordering, the selection moves to the first row and that session's data
                // is reloaded, with the previous row index passed by ref.
                preRowIndex = dataGridSession.CurrentRow.Index;
                dataGridSession.CurrentCell = dataGridSession[0, 0];
                selectSessionData(0, ref preRowIndex);
            }
        }

        /// <summary>
        /// Turns on average markers for the selected session, only when they are off; repeated
        /// clicks do nothing while bIsAVGMarkDisp is set.
        /// </summary>
        private void AvgMarkONToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bIsAVGMarkDisp == false)
            {
                bIsAVGMarkDisp = true;

                int sessionIndex = 0;
                if (dataGridSession.CurrentRow != null)
                {
                    sessionIndex = dataGridSession.CurrentRow.Index;
                }
                else
                {
                    return;
                }

                // Every interval-th point, counted from 1, gets a small red triangle; with
                // interval 4 that is indexes 3, 7 and 11. A zero interval marks nothing and avoids
                // a modulo by zero.
                int interval = avgCntTbl[sessionArray[sessionIndex].avgLevel];

                for (int i = 0; i < this.chart1.Series[0].Points.Count; i++)
                {
                    if (interval > 0 && (i + 1) % interval == 0)
                    {
                        this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.Triangle;
                        this.chart1.Series[0].Points[i].MarkerSize = 5;
                        this.chart1.Series[0].Points[i].MarkerColor = Color.Red;
                    }

                    // The selected data row's point goes to setCurrentCursor. Other points at the
                    // session's minRow or maxRow get a purple or orange circle, unless
                    // isThereMinusOL or isThereOL is set. These steps run after the triangle, so
                    // they override it on the same point, and they run only while a data row is
                    // selected.
                    if (dataGridDataList.CurrentRow != null)
                    {
                        int itemIndex = dataGridDataList.CurrentRow.Index;
                        if (i == itemIndex)
                        {
                            setCurrentCursor(itemIndex);
                        }
                        else
                        {
                            if (i == sessionArray[sessionIndex].minRow && sessionArray[sessionIndex].isThereMinusOL == false)
                            {
                                this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.Circle;
                                this.chart1.Series[0].Points[i].MarkerSize = 10;
                                this.chart1.Series[0].Points[i].MarkerColor = Color.Purple;
                            }
                            if (i == sessionArray[sessionIndex].maxRow && sessionArray[sessionIndex].isThereOL == false)
                            {
                                this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.Circle;
                                this.chart1.Series[0].Points[i].MarkerSize = 10;
                                this.chart1.Series[0].Points[i].MarkerColor = Color.Orange;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears average markers; unlike the ON handler, it runs even when markers were already
        /// off.
        /// </summary>
        private void AvgMarkOFFONToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bIsAVGMarkDisp == true)
            {
                bIsAVGMarkDisp = false;
            }

            int sessionIndex = 0;
            if (dataGridSession.CurrentRow != null)
            {
                sessionIndex = dataGridSession.CurrentRow.Index;
            }
            else
            {
                return;
            }

            int interval = avgCntTbl[sessionArray[sessionIndex].avgLevel];

            for (int i = 0; i < this.chart1.Series[0].Points.Count; i++)
            {
                // Setting MarkerStyle.None also erases a min or max circle on that point, so the
                // rest of the loop repaints the cursor and circles in the same order as the ON
                // handler.
                if (interval > 0 && (i + 1) % interval == 0)
                {
                    this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.None;
                }
                if (dataGridDataList.CurrentRow != null)
                {
                    int itemIndex = dataGridDataList.CurrentRow.Index;
                    if (i == itemIndex)
                    {
                        setCurrentCursor(itemIndex);
                    }
                    else
                    {
                        if (i == sessionArray[sessionIndex].minRow && sessionArray[sessionIndex].isThereMinusOL == false)
                        {
                            this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.Circle;
                            this.chart1.Series[0].Points[i].MarkerSize = 10;
                            this.chart1.Series[0].Points[i].MarkerColor = Color.Purple;
                        }
                        if (i == sessionArray[sessionIndex].maxRow && sessionArray[sessionIndex].isThereOL == false)
                        {
                            this.chart1.Series[0].Points[i].MarkerStyle = MarkerStyle.Circle;
                            this.chart1.Series[0].Points[i].MarkerSize = 10;
                            this.chart1.Series[0].Points[i].MarkerColor = Color.Orange;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When disposing is true, releases the components container if one exists, then lets Form
        /// dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
