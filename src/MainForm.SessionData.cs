/*
 * Loads the session picked in dataGridSession into the data grid and chart, clears on-screen
 * values, deletes all loaded data, and sends short command frames to the device. setSessionData
 * takes the sessionArray entry at the selected row's index, reads its CSV file line by line, and
 * fills the grid, the three chart series and subDataArray together. It then marks the max, min and
 * first points and rebuilds the combo list from the fields that subDataArray holds. clearDispValue
 * calls clearDispGraphText, which deleteData and the loader also use to blank the labels. The date
 * frame and the one-byte REQ, ACK and NACK frames all reach the device through sendHidData, which
 * serialises sends on syncObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;

namespace I0R700Link
{
	public partial class MainForm : Form
	{
        //$.3 V2.0.5 session書込み・読込U字データ対応Start
		//$V2.7.1 session書込み変更
		// session読込
		// 成功：true⇒失敗：false
        // sessionファイル形式で
        private bool setSessionData()
        {
            // Stays true for the whole rebuild. It is set back to false on each of the three
            // return paths: no selected row, exception, and success.
            creatingDataGridView = true;

            // The chart is hidden and both axes are unzoomed before refilling, so the new session
            // opens at full scale. The chart is shown again on every return path.
            chart1.Visible = false;
            chart1.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            chart1.ChartAreas[0].AxisY.ScaleView.ZoomReset();

            // The grid and all three series are emptied first, so points from the previously shown
            // session never mix with the new one, even if loading fails part way.
            dataGridDataList.Rows.Clear();
            chart1.Series[0].Points.Clear();
            chart1.Series[1].Points.Clear();
            chart1.Series[2].Points.Clear();
            chart1.ChartAreas[0].AxisY2.LabelStyle.ForeColor = Color.DarkGreen;

            // If no session row is selected, the method returns with the grid and chart already
            // cleared, the chart shown again and creatingDataGridView cleared.
            if (dataGridSession.CurrentRow == null)
            {
                creatingDataGridView = false;
                chart1.Visible = true;
                return false;
            }
            // selece row index
            int index = dataGridSession.CurrentRow.Index;

            // The row index of dataGridSession is used directly as the index into sessionArray, so
            // the two must list sessions in the same order.
            string filename = sessionArray[index].filePath;

            // The array is sized from the stored lineCount, and each accepted data line fills slot
            // count-1. A file with more accepted lines than lineCount throws, and the catch below
            // handles it.
            subDataArray = new SUB_DATA[sessionArray[index].lineCount];
            // Kept null until the file is open, so the catch block can tell whether a progress
            // form needs closing.
            ProgressForm pForm = null;

            // Clears the remembered data-row selection so nothing from the previous list carries
            // over. deleteData resets it the same way.
            preDataRowIndex = -1;

            // Labelを編集する
            switch (sessionArray[index].measMode)
            {
                // Sets the captions of the three extra-value labels from the measurement mode.
                // Plain MOT, TR and 1P modes and any unknown mode get blank captions, I0R and VFD
                // modes get VrS/VsT/VtR, and both UVW modes get Rmu/Rmv/Rmw.
                case "1P-I0R":															//$V2.6.1 追加
                case "3Y-MOT":
                case "3D-MOT":															// V2.6.1 条件変更 $.3
                case "3Y-I0R-TR":
                case "3D-I0R-TR":
                    labelRmu.Text = "";
                    labelRmv.Text = "";
                    labelRmw.Text = "";
                    break;
                case "3Y-I0R":
                case "3D-I0R":															// V2.6.1 条件変更 $.3
                case "3Y-I0R-VFD":
                case "3D-I0R-VFD":
                    labelRmu.Text = "VrS:";
                    labelRmv.Text = "VsT:";
                    labelRmw.Text = "VtR:";
                    break;
                case "3D-MOT-UVW": //$$
                    labelRmu.Text = "Rmu:";
                    labelRmv.Text = "Rmv:";
                    labelRmw.Text = "Rmw:";
                    break;
                case "3Y-MOT-UVW": //$$
                    labelRmu.Text = "Rmu:";
                    labelRmv.Text = "Rmv:";
                    labelRmw.Text = "Rmw:";
                    break;
                default:
                    labelRmu.Text = "";
                    labelRmv.Text = "";
                    labelRmw.Text = "";
                    break;
            }

            // Any exception during reading or filling, including a short row or an index past
            // lineCount, is caught below. That path closes the file and the progress form, shows
            // the message and restores drawing.
            Stream rFile = null;
            try
            {
                int rowIndex = 0;
                // Drawing is suspended on both controls while rows are added, and resumed in both
                // the catch block and the success path.
                SuspendRedraw(chart1);
                SuspendRedraw(dataGridDataList);

                // An entry not marked isMemo is read as a measurement file with a header. A memo
                // entry goes to the second branch, which skips no header, fills only the grid and
                // leaves the chart empty.
                if (sessionArray[index].isMemo == false)
                {

                    // open file
                    rFile = new FileStream(filename, FileMode.Open, FileAccess.Read);

                    // The file is decoded as Shift_JIS text.
                    StreamReader reader = new StreamReader(rFile, Encoding.GetEncoding("Shift_JIS"));
                    // The progress form is shown before any rows are read and closed once reading
                    // ends, on both success and failure.
                    pForm = new ProgressForm(ResourceMng.Instance.resMgr.GetString("LoadingDataFromCSV"), this);
                    pForm.Show();

                    // read header ignore
                    for (int i = 0; i < FILE_HEADER.ROW_LENGTH; i++)
                    {
                        // Skips the fixed number of header lines. If the file is shorter, ReadLine
                        // returns null and the data loop below ends at once.
                        reader.ReadLine();
                    }

                    // The grid is given all lineCount rows up front, and cells are written by
                    // rowIndex. A rowIndex past the last row throws into the catch.
                    dataGridDataList.RowCount = sessionArray[index].lineCount;	    // total line count
                    // Column 0 holds the 1-based row number, column 1 the time text from field 0,
                    // and columns 2 to 4 the values from fields 1, 2 and 4.
                    dataGridDataList.ColumnCount = 5;   // 列数、5
                    int count = 0;
                    while (true)
                    {
                        string str = reader.ReadLine();
                        // Reading stops at end of file or at the first empty line, so lines after
                        // a blank line are never loaded.
                        if (str == null || str == "\r\n" || str == "")
                        {
                            break;
                        }
                        string[] values = str.Split(',');
                        // A row counts as isOL when field 1 contains a capital E. For such rows,
                        // only fields 0 and 1 are used below.
                        bool isOL = values[1].IndexOf('E') >= 0;
                        string strN = values[1];

                        // A non-isOL line with fewer than 12 fields is skipped entirely. It takes
                        // no grid row because continue jumps past rowIndex++.
                        if (values.Length < 12)
                        {
                            if (!isOL)                              //$V2.6.1 σ値無しデータでも読込む修正
                            {
                                continue;
                            }
                        }
                        // These stay null for isOL rows, and TryParse of null fails, so those rows
                        // pass the test below only through the isOL flag, with value1 left at 0.
                        string str1 = null;
                        string str2 = null;
                        string str3 = null;
                        double value1 = 0;
                        double value2 = 0;
                        double value3 = 0;
                        int percentage = 0;
                        string subStr = values[0];
                        bool bIsOl1 = false;
                        bool bIsOl2 = false;
                        bool bIsOl3 = false;                                                  //$V2.8.0 Start 3D-I0R対応 ⇒ 

                        if (!isOL)
                        {
                            // Field mapping: field 1 goes to series 0, field 2 to series 1, and
                            // field 4 to series 2 and R. Field 3 is Va, fields 5 to 7 are
                            // Rmu/Rmv/Rmw, fields 8 to 10 are Vr/Vs/Vt, and field 11 is theta.
                            str1 = values[1];
                            str2 = values[2];
                            str3 = values[4];

                            // A value is treated as OL when its text contains "OL" anywhere, so
                            // both "OL" and "-OL" match.
                            bIsOl1 = str1.IndexOf("OL") >= 0;
                            bIsOl2 = str2.IndexOf("OL") >= 0;
                            bIsOl3 = str3.IndexOf("OL") >= 0;                                 //$V2.8.0 End
                        }
                        // A line is accepted when field 1 parses, the row is isOL, or field 1
                        // contains OL. For example, "10:00,OL,..." sets bIsOl1 and is accepted
                        // with value1 0. A line whose field 1 is other text goes to the else
                        // branch.
                        if (double.TryParse(str1, out value1) || isOL || bIsOl1)              //$V2.6.1 数値以外のOLを読込む修正
                        {
                            // add list
                            count++;
                            {
                                // count numbers only accepted lines, while rowIndex numbers every
                                // line that reaches the bottom of the loop. After a rejected line,
                                // subDataArray and the grid rows no longer share an index.
                                subDataArray[count - 1] = new SUB_DATA();
                                // With a validDataCount of 0, no chart points are added and the
                                // SUB_DATA is left as constructed. Only the grid is filled for
                                // such rows.
                                if (sessionArray[index].validDataCount != 0)
                                {
                                    DataPoint wkPoint = new DataPoint();
                                    // The time text is passed as the X value, and the marker code
                                    // below reads it back through AxisLabel.
                                    wkPoint.SetValueXY(subStr, value1);

                                    // An empty point keeps its place on the X axis but is not
                                    // drawn, so OL readings leave a gap instead of a spike.
                                    if (isOL || bIsOl1)
                                    {
                                        wkPoint.IsEmpty = true;                                             //$V2.6.1 OLは非表示
                                    }
                                    chart1.Series[0].Points.Add(wkPoint);

                                    // In series 1 and 2, an OL value gets an empty point of its
                                    // own, so the main-series point for this row stays shown.
                                    if (!isOL)
                                    {
                                        // Series 1 gets an empty point for OL, a normal point for
                                        // a number, and nothing at all for other text. In the last
                                        // case series 1 ends up with fewer points than series 0.
                                        if (bIsOl2)
                                        {
                                            DataPoint wkPoint1 = new DataPoint();
                                            wkPoint1.SetValueXY(subStr, value2);
                                            wkPoint1.IsEmpty = true;
                                            chart1.Series[1].Points.Add(wkPoint1);
                                        }
                                        else if (double.TryParse(str2, out value2))
                                        {
                                            DataPoint wkPoint1 = new DataPoint();
                                            wkPoint1.SetValueXY(subStr, value2);
                                            chart1.Series[1].Points.Add(wkPoint1);
                                        }

                                        // Series 2 follows the same three cases, and R records the
                                        // same outcome: OL_DATA, the parsed number, or NONE_DATA.
                                        if (bIsOl3)                                                       //$V2.8.0 Start 3D-I0R対応 ⇒ 
                                        {
                                            DataPoint wkPoint2 = new DataPoint();
                                            wkPoint2.SetValueXY(subStr, value3);
                                            wkPoint2.IsEmpty = true;
                                            chart1.Series[2].Points.Add(wkPoint2);
                                            subDataArray[count - 1].R = VAL_3RD.OL_DATA;
                                        }
                                        else if (double.TryParse(str3, out value3))
                                        {
                                            DataPoint wkPoint2 = new DataPoint();
                                            wkPoint2.SetValueXY(subStr, value3);
                                            chart1.Series[2].Points.Add(wkPoint2);
                                            subDataArray[count - 1].R = value3;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].R = VAL_3RD.NONE_DATA;
                                        }


                                        // Fields 5 to 11 and field 3 are decoded with one rule: a
                                        // number is stored as is, text containing OL becomes
                                        // OL_DATA, and anything else becomes NONE_DATA. For
                                        // example, "0.52" gives 0.52, "OL" gives OL_DATA, and ""
                                        // gives NONE_DATA.
                                        double value = 0;
                                        if (Double.TryParse(values[5], out value))                               //$V2.8.0
                                        {
                                            subDataArray[count - 1].Rmu = value;
                                        }
                                        else if (values[5].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Rmu = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Rmu = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[6], out value))
                                        {
                                            subDataArray[count - 1].Rmv = value;
                                        }
                                        else if (values[6].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Rmv = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Rmv = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[7], out value))
                                        {
                                            subDataArray[count - 1].Rmw = value;
                                        }
                                        else if (values[7].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Rmw = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Rmw = VAL_3RD.NONE_DATA;
                                        }

                                        //$.3 V2.2.1 3D-I0R対応
                                        if (Double.TryParse(values[8], out value))
                                        {
                                            subDataArray[count - 1].Vr = value;
                                        }
                                        else if (values[8].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Vr = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Vr = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[9], out value))
                                        {
                                            subDataArray[count - 1].Vs = value;
                                        }
                                        else if (values[9].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Vs = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Vs = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[10], out value))
                                        {
                                            subDataArray[count - 1].Vt = value;
                                        }
                                        else if (values[10].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Vt = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Vt = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[11], out value))
                                        {
                                            subDataArray[count - 1].theta = value;
                                        }
                                        else if (values[11].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].theta = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].theta = VAL_3RD.NONE_DATA;
                                        }

                                        if (Double.TryParse(values[3], out value))
                                        {
                                            subDataArray[count - 1].Va = value;
                                        }
                                        else if (values[3].IndexOf("OL") >= 0)
                                        {
                                            subDataArray[count - 1].Va = VAL_3RD.OL_DATA;
                                        }
                                        else
                                        {
                                            subDataArray[count - 1].Va = VAL_3RD.NONE_DATA;
                                        }

                                    }
                                    else  // NrMode
                                    {
                                        // For an isOL row, every SUB_DATA field is NONE_DATA, so
                                        // that row never causes a combo entry to be added below.
                                        subDataArray[count - 1].R = VAL_3RD.NONE_DATA;
                                        subDataArray[count - 1].Rmu = VAL_3RD.NONE_DATA;
                                        subDataArray[count - 1].Rmv = VAL_3RD.NONE_DATA;
                                        subDataArray[count - 1].Rmw = VAL_3RD.NONE_DATA;

                                        subDataArray[count - 1].theta = VAL_3RD.NONE_DATA; //$.3 V2.2.1 3D-I0R対応
                                        subDataArray[count - 1].Va = VAL_3RD.NONE_DATA;    //$.3 V2.2.1 3D-I0R対応
                                        subDataArray[count - 1].Vr = VAL_3RD.NONE_DATA;    //$.3 V2.2.1 3D-I0R対応
                                        subDataArray[count - 1].Vs = VAL_3RD.NONE_DATA;    //$.3 V2.2.1 3D-I0R対応
                                        subDataArray[count - 1].Vt = VAL_3RD.NONE_DATA;    //$.3 V2.2.1 3D-I0R対応

                                        // NrModeの場合はグラフに非表示データをセット
                                        chart1.Series[1].Points.Add(wkPoint);
                                        // The same empty point object is added to series 1 and 2,
                                        // so each of those series still gets one entry for this
                                        // row.
                                        chart1.Series[2].Points.Add(wkPoint);
                                    }

                                }
                                //$V2.7.1 session読込 start
                                if (pForm != null && sessionArray[index].lineCount > 2)
                                {
                                    // The percentage scales rowIndex against lineCount minus 2.
                                    // For example, with ProgressMaxValue 100 and lineCount 202,
                                    // rowIndex 50 gives 25. The lineCount > 2 guard keeps the
                                    // divisor above zero.
                                    int newPercentage = rowIndex * pForm.ProgressMaxValue / (sessionArray[index].lineCount - 2);

                                    // percentage is re-declared as 0 on each loop pass.
                                    // changeValue is called for any nonzero value that does not
                                    // exceed ProgressMaxValue.
                                    if (percentage != newPercentage && newPercentage <= pForm.ProgressMaxValue)
                                    {
                                        percentage = newPercentage;
                                        pForm.changeValue(newPercentage);
                                    }
                                }
                                //$V2.7.1 session読込 end

                                dataGridDataList.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();
                                // The time text is written to the grid even when the session has
                                // no valid data and no chart point was made.
                                dataGridDataList.Rows[rowIndex].Cells[1].Value = subStr;

                                // grpCnt comes from avgCntTbl indexed by the session's avgLevel.
                                // Every grpCnt-th row, counted from 1, is marked red. With grpCnt
                                // 10, rowIndex 9, 19, 29 and so on are marked. A value of 0 or
                                // less turns marking off.
                                int grpCnt = avgCntTbl[sessionArray[index].avgLevel];
                                if (grpCnt > 0)
                                {
                                    if ((rowIndex + 1) % grpCnt == 0)
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[0].Style.ForeColor = Color.Red;
                                        dataGridDataList.Rows[rowIndex].Cells[1].Style.ForeColor = Color.Red;
                                        // This indexes series 0 by rowIndex, so it assumes that
                                        // every earlier grid row also added a chart point; where
                                        // the chart has no such point, only the grid is marked.
                                        if (rowIndex < chart1.Series[0].Points.Count)
                                        {
                                            chart1.Series[0].Points[rowIndex].MarkerStyle = MarkerStyle.Triangle;
                                            chart1.Series[0].Points[rowIndex].MarkerSize = 5;
                                            chart1.Series[0].Points[rowIndex].MarkerColor = Color.Red;
                                        }
                                    }
                                }

                                // For a normal row, each value cell shows "OL" or the parsed
                                // number. For an isOL row, column 2 shows field 1's raw text and
                                // columns 3 and 4 are emptied.
                                if (!isOL)
                                {
                                    if (bIsOl1)
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[2].Value = "OL";
                                    }
                                    else
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[2].Value = value1;
                                    }

                                    if (bIsOl2)
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[3].Value = "OL";
                                    }
                                    else
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[3].Value = value2;
                                    }

                                    if (bIsOl3)                                                   //$V2.8.0
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[4].Value = "OL";
                                    }
                                    else
                                    {
                                        dataGridDataList.Rows[rowIndex].Cells[4].Value = value3;
                                    }

                                }
                                else
                                {
                                    dataGridDataList.Rows[rowIndex].Cells[2].Value = strN;
                                    dataGridDataList.Rows[rowIndex].Cells[3].Value = null;
                                    dataGridDataList.Rows[rowIndex].Cells[4].Value = null;        //$V2.8.0
                                }

                            }
                        }
                        else
                        {
                            // A rejected line still takes a grid row, showing only its number and
                            // time text.
                            dataGridDataList.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();
                            dataGridDataList.Rows[rowIndex].Cells[1].Value = subStr;
                        }
                        rowIndex++;

                        // 未処理があった場合の対応
                        Application.DoEvents();
                    }

                    // On the success path the file is closed here. On failure only the stream is
                    // closed, in the catch block.
                    reader.Close();
                    rFile.Close();

                    // minRow, maxRow, minVal, maxVal and the OL flags come from the stored session
                    // entry and are not recomputed from the lines just read. minRow and maxRow
                    // index series 0 directly.
                    if (sessionArray[index].validDataCount != 0)
                    {
                        // The min marker is set here and again at the isThereMinusOL check.
                        // Because the min styling comes after the max styling, it wins when minRow
                        // equals maxRow.
                        chart1.Series[0].Points[sessionArray[index].minRow].MarkerStyle = MarkerStyle.Circle;
                        chart1.Series[0].Points[sessionArray[index].minRow].MarkerSize = 10;
                        chart1.Series[0].Points[sessionArray[index].minRow].MarkerColor = Color.Purple;
                        if (sessionArray[index].isThereOL == false)
                        {
                            chart1.Series[0].Points[sessionArray[index].maxRow].MarkerStyle = MarkerStyle.Circle;
                            chart1.Series[0].Points[sessionArray[index].maxRow].MarkerSize = 10;
                            chart1.Series[0].Points[sessionArray[index].maxRow].MarkerColor = Color.Orange;
                            // The label is the time text and the value rounded to one decimal. For
                            // example, maxVal 12.345 gives a chart label ending "12.3" and a max
                            // text of "12.345 :" followed by the time.
                            chart1.Series[0].Points[sessionArray[index].maxRow].Label = chart1.Series[0].Points[sessionArray[index].maxRow].AxisLabel + "\n" + Math.Round(sessionArray[index].maxVal, 1);
                            labelMaxValue.Text = sessionArray[index].maxVal.ToString("0.000") + " :" + chart1.Series[0].Points[sessionArray[index].maxRow].AxisLabel;
                        }
                        else
                        {
                            // When the session holds an OL reading, the max point loses its marker
                            // and the max text shows "OL :" with the stored OL time instead of a
                            // number.
                            chart1.Series[0].Points[sessionArray[index].maxRow].MarkerStyle = MarkerStyle.None;
                            labelMaxValue.Text = "OL :" + sessionArray[index].P_OLDate;
                        }

                        if (sessionArray[index].isThereMinusOL == false)
                        {
                            chart1.Series[0].Points[sessionArray[index].minRow].MarkerStyle = MarkerStyle.Circle;
                            chart1.Series[0].Points[sessionArray[index].minRow].MarkerSize = 10;
                            chart1.Series[0].Points[sessionArray[index].minRow].MarkerColor = Color.Purple;
                            chart1.Series[0].Points[sessionArray[index].minRow].Label = chart1.Series[0].Points[sessionArray[index].minRow].AxisLabel + "\n" + Math.Round(sessionArray[index].minVal, 1);
                            labelMinValue.Text = sessionArray[index].minVal.ToString("0.000") + " :" + chart1.Series[0].Points[sessionArray[index].minRow].AxisLabel;
                        }
                        else
                        {
                            // A minus-OL session removes the min marker, which clears the circle
                            // set at the start of this block, and shows "-OL :" with the stored
                            // time.
                            chart1.Series[0].Points[sessionArray[index].minRow].MarkerStyle = MarkerStyle.None;
                            labelMinValue.Text = "-OL :" + sessionArray[index].M_OLDate;
                        }
                        //最初のデータ
                        chart1.Series[0].Points[0].MarkerStyle = MarkerStyle.Square;
                        chart1.Series[0].Points[0].MarkerSize = 10;
                        chart1.Series[0].Points[0].MarkerColor = Color.Aqua;
                        // The first point is styled last, so if minRow or maxRow is 0 its circle
                        // is replaced by the aqua square and this label.
                        chart1.Series[0].Points[0].Label = chart1.Series[0].Points[0].AxisLabel + "\n" + Math.Round(chart1.Series[0].Points[0].YValues[0], 1);
                    }
                    else
                    {
                        // With no valid data, only the max/min texts and icons are cleared. The
                        // session and folder labels are kept.
                        clearDispGraphText(true);
                    }
                    // The progress form is closed before the cursor moves and the combo box is
                    // rebuilt.
                    if (pForm != null)
                    {
                        pForm.Close();
                        pForm.Dispose();
                        pForm = null;
                    }

                    // グラフ・一覧カーソルを先頭に戻す
                    setCurrentCursor(0);

                    //読み込んだデータをcomboBoxSelData.Items.Add()に入れる
                    comboBoxSelData.Items.Clear();
                    // The combo box is rebuilt from scratch. The measurement unit adds three phase
                    // items for VOLT or OHM and none otherwise. Each loop below then adds one item
                    // if any row holds that field.
                    switch (sessionArray[index].measUnit) //$V2.6.1 type 1と2分けて設定
                    {
                        case MEAS_MODE_UNIT.VOLT:
                            comboBoxSelData.Items.Add("VrS /V");
                            comboBoxSelData.Items.Add("VsT /V");
                            comboBoxSelData.Items.Add("VtR /V");
                            break;
                        case MEAS_MODE_UNIT.OHM:
                            comboBoxSelData.Items.Add("Ru/MOhm");
                            comboBoxSelData.Items.Add("Rv/MOhm");
                            comboBoxSelData.Items.Add("Rw/MOhm");
                            break;
                        default:
                            break;
                    }
                    // Each loop stops at the first row whose field is not NONE_DATA, so an item is
                    // added at most once. Items are added in this order: R, Vr, Vs, Vt, Theta, Va.
                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].R != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("R/MOhm");
                            break;
                        }
                    }
                    //$.3 V2.2.1 3D-I0R対応 start
                    // Comboに強制追加
                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].Vr != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("Vr/V");
                            break;
                        }
                    }
                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].Vs != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("Vs/V");
                            break;
                        }
                    }
                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].Vt != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("Vt/V");
                            break;
                        }
                    }

                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].theta != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("Theta");
                            break;
                        }
                    }
                    for (int check_R = 0; check_R < subDataArray.Length; check_R++)
                    {
                        if (subDataArray[check_R].Va != VAL_3RD.NONE_DATA)
                        {
                            comboBoxSelData.Items.Add("Va");
                            break;
                        }
                    }
                    // The saved selection is matched by exact item text, and the first item is
                    // chosen when it is not found. An empty list leaves nothing selected.
                    if (comboBoxSelData.Items.Count > 0)
                    {
                        //指定しているデータがリストに存在する場合はそれを選択し、存在しない場合は先頭を選択する

                        bool isFind = false;
                        for (int i = 0; i < comboBoxSelData.Items.Count; i++)
                        {
                            if (comboBoxSelData.Items[i].ToString() == SettingData.Instance.Sel3rdAxisStr)
                            {
                                comboBoxSelData.SelectedIndex = i;
                                isFind = true;
                                break;
                            }
                        }
                        if (isFind == false)
                        {
                            comboBoxSelData.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    // Memo files are read from the first line, because this branch skips no
                    // header.
                    rFile = new FileStream(filename, FileMode.Open, FileAccess.Read);

                    StreamReader reader = new StreamReader(rFile, Encoding.GetEncoding("Shift_JIS"));
                    pForm = new ProgressForm(ResourceMng.Instance.resMgr.GetString("LoadingDataFromCSV"), this);
                    pForm.Show();

                    dataGridDataList.RowCount = sessionArray[index].lineCount; // total line count
                    dataGridDataList.ColumnCount = 5;
                    int count = 0;

                    while (true)
                    {
                        string str = reader.ReadLine();
                        if (str == null || str == "\r\n" || str == "")
                        {
                            break;
                        }

                        string[] values = str.Split(',');

                        // Lines with more commas than MEMO_INF.COMMA_CNT are ignored and take no
                        // grid row. Lines within the limit always advance rowIndex.
                        if (values.Length - 1 <= MEMO_INF.COMMA_CNT)
                        {
                            string subStr = values[0];
                            double value = 0;
                            int percentage = 0;

                            // Only a line whose first field parses as a number is shown. Its row
                            // gets the row number, "-" as the time and the number in column 2, and
                            // nothing is added to the chart.
                            if (Double.TryParse(subStr, out value))
                            {
                                count++;

                                if (pForm != null)
                                {

                                    // The percentage here scales rowIndex against the full
                                    // lineCount. For example, with ProgressMaxValue 100 and
                                    // lineCount 200, rowIndex 50 gives 25.
                                    int newPercentage = rowIndex * pForm.ProgressMaxValue / sessionArray[index].lineCount;

                                    if (percentage != newPercentage && newPercentage <= pForm.ProgressMaxValue)
                                    {
                                        percentage = newPercentage;
                                        pForm.changeValue(newPercentage);
                                    }
                                }

                                dataGridDataList.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();
                                dataGridDataList.Rows[rowIndex].Cells[1].Value = "-";
                                dataGridDataList.Rows[rowIndex].Cells[2].Value = value;
                            }
                            rowIndex++;

                            Application.DoEvents();
                        }
                    }

                    reader.Close();
                    rFile.Close();

                    // The progress form is closed before the cursor moves and the setting labels
                    // are cleared.
                    if (pForm != null)
                    {
                        pForm.Close();
                        pForm.Dispose();
                        pForm = null;
                    }

                    // グラフ・一覧カーソルを先頭に戻す
                    setCurrentCursor(0);

                    //ラベル消去
                    clearDispValue(true);
                }
            }
            catch (Exception ex)
            {
                // On any failure, the grid and chart keep whatever rows were already added. The
                // method still re-enables drawing and the chart, and reports false after showing
                // the exception message.
                if (rFile != null) rFile.Close();
                if (pForm != null)
                {
                    pForm.Close();
                    pForm.Dispose();
                    pForm = null;
                }
                MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                creatingDataGridView = false;
                chart1.Visible = true;
                ResumeRedraw(chart1);
                ResumeRedraw(dataGridDataList);
                return false;
            }
            // Drawing is resumed before the chart is shown and refreshed, so the filled data is
            // painted in one pass.
            ResumeRedraw(chart1);
            ResumeRedraw(dataGridDataList);
            chart1.Visible = true;
            creatingDataGridView = false;
            chart1.Refresh();    //$V1.0.0 add 
            dataGridDataList.Refresh();    //$V1.0.0 add 
            return true;
       } //$V2.7.1

        // セッションナンバー設定
        private void setSessionNum(int index)
        {
			// セッションが最後の場合
			if (dataGridSession.Rows.Count != 0)
            {
                if (dataGridSession.Rows.Count - 1 == index)
                {
                }
            }
        }

        // Session削除
        private bool deleteData()
        {
            // When there is no session row and no chart point, the method returns true without
            // asking. Otherwise it returns true only after the user confirms and everything is
            // cleared.
            if (dataGridSession.Rows.Count > 0 || chart1.Series[0].Points.Count > 0)
            {
                var form = new Form();                  //$.T. プログレスフォームのため、TopMostにしていてメッセージが重なって表示されてしまい、okを押しても、返答がなかったのを修正
                form.TopMost = true;

                // The hidden TopMost form is passed as owner and disposed right after the dialog
                // closes.
                DialogResult answer = MessageBox.Show(form, ResourceMng.Instance.resMgr.GetString("CurrentDataIsClear"), ResourceMng.Instance.resMgr.GetString("Confirm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                form.Dispose();
                if (answer == DialogResult.OK)
                {

                    dataGridSession.Rows.Clear();
                    dataGridDataList.Rows.Clear();
                    chart1.Series[0].Points.Clear();
                    chart1.Series[1].Points.Clear();
                    chart1.Series[2].Points.Clear();
                    // Besides emptying the data, the chart is hidden and disabled, and its cursor
                    // lines are set to zero width, so no cursor stays drawn over the empty area.
                    chart1.Visible = false;
                    chart1.Enabled = false;
                    chart1.ChartAreas[0].CursorX.LineWidth = 0;
                    chart1.ChartAreas[0].CursorY.LineWidth = 0;

                    // Passing false also clears the session and folder labels and pathName, unlike
                    // the loader's calls, which pass true.
                    clearDispValue(false);

                    // Both remembered selection indexes are reset to -1, so the next selection is
                    // not compared against deleted rows.
                    preRowIndex = -1;
                    preDataRowIndex = -1;

                    bIsDirectSD = null;

                    return true;
                }
                // On Cancel nothing is cleared. The form is only repainted before false is
                // returned.
                this.Update(); //$.T. フォーカスが変わるだけのため、add
                return false;
            }
            return true;
        }

        /// <summary>
        /// When exceptSessionLabel is true, the session and folder labels and pathName are kept, and
        /// only the max/min text and icons are hidden.
        /// </summary>
        private void clearDispGraphText(bool exceptSessionLabel)
        {
            // 最大最小位置マーク・データ
            labelMaxValue.Text = null;
            labelMinValue.Text = null;

            // セッションフォルダ
            if (!exceptSessionLabel)
            {
                labelSection.Text = null;
                FolderName.Text = null;
                pathName = null;
            }
            // The max/min icons and their captions are hidden whatever the flag is.
            pictureBoxMax.Visible = false;
            pictureBoxMin.Visible = false;
            labelMax.Visible = false;
            labelMin.Visible = false;
        }

        // 設定情報を表示
        private void clearDispValue(bool exceptSessionLabel)
        {
            // Clears the setting labels and the selected-data display, then hands the same flag to
            // clearDispGraphText.
            labelSelNum.Text = null;
            labelInterval.Text = null;
            labelMemoryMode.Text = null;

            labelRecMode.Text = null;
            labelAvgLevel.Text = null;
            labelRange.Text = null;
            labelMeasMode.Text = null;
            labelCTInf.Text = null;

            clearSelectDataDisp();

            clearDispGraphText(exceptSessionLabel);
        }

        // for tab stop in chart
        private void chart1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Tab matches. Shift+Tab carries the Shift modifier in KeyData and is not
            // handled here.
            if (e.KeyData == Keys.Tab)
            {
                dataGridSession.Focus();
            }
        }

        // 作業指定日付
        private void SetDateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A hidden TopMost form owns the confirmation, as in deleteData. The date is sent only
            // on OK.
            var form = new Form();
            form.TopMost = true;

            DialogResult answer = MessageBox.Show(form, ResourceMng.Instance.resMgr.GetString("DoYouSetDataToDevice"), ResourceMng.Instance.resMgr.GetString("Confirm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information); //$.T. V2.9.4 日時を設定しますか？に修正
            form.Dispose();
            if (answer == DialogResult.OK)
            {
                sendDateInfo();
            }
        }
        //$.T. V2.9.0 PC⇒機器に送信する日時データの処理追加 Start
        // データを送信
        public void sendDateInfo()
        {
            // The frame is seven bytes: command code, year minus 2000, month, day, hour, minute
            // and second, each cast to a byte.
            byte[] send = new byte[7];
            send[0] = Data.PC_TO_DEV_DATE_INF;
            DateTime now = DateTime.Now;
            int year = (now.Year - 2000);
            send[1] = (byte)year;
            send[2] = (byte)now.Month;
            send[3] = (byte)now.Day;
            send[4] = (byte)now.Hour;
            send[5] = (byte)now.Minute;
            send[6] = (byte)now.Second;
            // When the time is 13:10 and the second byte equals one of the two listed values, the
            // method returns before sending. In that case rcvWaitCounter and the state are left
            // unchanged.
            if (send[4] == 13 && send[5] == 10)
            {
                if (send[6] == 0x12 || send[6] == 0x35)
                {
                    return;
                }
            }

            sendHidData(send, DeviceInfoMng.Instance.UiDevInfo.handle); //$.3 V2.4.1 runJobID 対応
            // These run after sendHidData returns, including when it returned early on an invalid
            // handle.
            rcvWaitCounter = 0;
            MeasureState.Instance.State = 6;
        }

        private void LangToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click toggles connectImage and shows or hides the connection picture and its
            // label together.
            connectImage = !connectImage;
            pictureBoxConnect.Visible = connectImage;
            labelConnect.Visible = connectImage;
        }
        // データを送受信
        // REQ
        public void sendTransRequest()
        {
            // REQ, ACK and NACK are single-byte frames holding only their command code, sent
            // through the same HID path as the date frame.
            byte[] send = new byte[1];
            send[0] = Data.PC_TO_DEV_REQ_SEND;
            sendHidData(send, DeviceInfoMng.Instance.UiDevInfo.handle);
        }
        // ACK
        public void sendReceiveSucceed()
        {
            byte[] send = new byte[1];
            send[0] = Data.PC_TO_DEV_REV_END;
            sendHidData(send, DeviceInfoMng.Instance.UiDevInfo.handle);
        }

        // NACK		              	  
        public void sendReceiveFail()
        {
            byte[] send = new byte[1];
            send[0] = Data.PC_TO_DEV_REV_FAIL;
            sendHidData(send, DeviceInfoMng.Instance.UiDevInfo.handle);
        }
        // HIDデータ送信処理
        public void sendHidData(byte[] data, IntPtr handle) //$.3 V2.4.1 runJobID 対応
        {
            IntPtr pData;
            // The lock means only one caller at a time checks the handle and sends, so frames from
            // different threads go out one after another.
            lock (syncObject)
            {
                // Data sent to an invalid handle is dropped silently, with no error returned.
                if (handle == (IntPtr)InvalidCode.INVALID_HANDLE_VALUE) //$.T. V1.0.2 メッセージボックスerror
                {
                    return;
                }
                // The bytes are copied into an unmanaged block for sendData, and the block is
                // freed once sendData returns.
                pData = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, pData, data.Length);
                sendData(handle, data.Length, pData);  //$.3 V2.4.1 runJobID 対応
                Marshal.FreeHGlobal(pData);
            }
        }

        // end program
        private void EndToolStripMenuItem_Click(object sender, EventArgs e)
        {
			exitApplication();
        }

        // exit application
        private void exitApplication()
        {
            // Settings are saved to XML only when the user confirms. On Cancel the application
            // keeps running.
            var result = MessageBox.Show(ResourceMng.Instance.resMgr.GetString("DOYouExit"), "I0R700 Link", MessageBoxButtons.OKCancel,
            MessageBoxIcon.Warning);
            if (result == DialogResult.OK)
            {
                SettingData.SaveToXmlFile();
                // Application.Exit closes the open forms, which raises MainForm_FormClosing and
                // sets bIsClosing.
                Application.Exit(); //$.T. ExitThread() ⇒ Exit()に修正
            }
        }

        /// <summary>
        /// Read-only view of bIsClosing. Nothing in this file sets it back to false.
        /// </summary>
        public bool BIsClosing
        {
            get
            {
                return bIsClosing;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set as soon as the close begins, before the form is gone.
            bIsClosing = true;
        }
    }
}
