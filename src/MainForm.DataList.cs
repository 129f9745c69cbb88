/*
 * Keeps the measurement list grid, the detail labels and the chart in step as the user moves
 * through readings by keyboard, selection or chart clicks. Grid selection changes and chart point
 * clicks both end in setCurrentCursor, which highlights the chosen row, fills the detail labels
 * from the grid cells and subDataArray, marks the matching chart point, and then restores the
 * previously chosen row and point to their normal look. The field preDataRowIndex holds the last
 * chosen data row. The key handlers and the chart click rely on it, and the chart point index is
 * used as the grid row index throughout. SuspendRedraw and ResumeRedraw are a pair that stops and
 * restarts painting of a control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace I0R700Link
{
    /// <summary>
    /// デジタル絶縁抵抗計からの取り込み処理
    /// </summary>
    public partial class MainForm : Form
    {
        #region 追加定義 2016/03/15

        /// <summary>
        /// Handles arrow and Tab keys in the session grid. Up and Down move the current cell back
        /// onto the row held in preRowIndex, so that movement counts from that row.
        /// </summary>
        private void dataGridSession_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Down)
            {
                // Down applies only when a row is recorded and it is not the last row, so there is
                // a row below it.
                if (preRowIndex != -1 && preRowIndex < dataGridSession.RowCount - 1)
                {
                    dataGridSession.CurrentCell = dataGridSession[0, preRowIndex];
                }
            }
            else if (e.KeyData == Keys.Up)
            {
                // Up applies only when the recorded row has a row above it.
                if (preRowIndex != -1 && preRowIndex > 0)
                {
                    dataGridSession.CurrentCell = dataGridSession[0, preRowIndex];
                }
            }
            else if (e.KeyData == Keys.Tab)
            {
                // Tab hands focus to the data list and puts the session grid's current cell back
                // on the first column of its current row.
                dataGridDataList.Focus();
                dataGridSession.CurrentCell = dataGridSession.CurrentRow.Cells[0];
            }
        }

        /// <summary>
        /// Sends each new data list row to setCurrentCursor, so keyboard and mouse selection in the
        /// grid follow the same path as a chart click.
        /// </summary>
        private void dataGridDataList_SelectionChanged(object sender, EventArgs e)
        {
            // Setting CurrentCell to null, as chart1_MouseClick does, leaves no current row and
            // ends the handler here.
            if (dataGridDataList.CurrentRow == null) return;
            // While the grid is being filled, selection events are ignored so the labels and chart
            // are not updated halfway through.
            if (creatingDataGridView) return;

            int newRowIndex = dataGridDataList.CurrentRow.Index;

            bool res = setCurrentCursor(newRowIndex);
            // 画面のカーソル位置も設定する
            if (dataGridSession.CurrentRow != null)
            {
                // The session grid's current cell is reset only when the data list had rows and
                // setCurrentCursor did its work.
                if (res)
                {
                    dataGridSession.CurrentCell = dataGridSession.CurrentRow.Cells[0];
                }
            }
       }

        /// <summary>
        /// Blanks every detail label so that values with no data (NONE_DATA) show empty and do not
        /// keep text from the last row.
        /// </summary>
        private void clearSelectDataDisp()
        {
            labelDateText.Text = null;
            labelIor.Text = null;
            labelIo.Text = null;
            labelR.Text = null;
            labelRu.Text = null;
            labelRv.Text = null;
            labelRw.Text = null;
            labelVr.Text = null;
            labelVs.Text = null;
            labelVt.Text = null;
            labelTheta.Text = null;
            labelVa.Text = null;
        }

        /// <summary>
        /// Makes rowIndex the current reading. It paints the row cyan, shows its values in the
        /// labels, marks its chart point, then turns the previous row white and restores that
        /// point's marker. It returns false only when the list is empty and true in every other
        /// case. rowIndex must be a valid row and chart point index.
        /// </summary>
        private bool setCurrentCursor(int rowIndex)
        {
            if (dataGridDataList.Rows.Count == 0) return false;

            for (int col = 0; col < dataGridDataList.Columns.Count; col++)
            {
                dataGridDataList.Rows[rowIndex].Cells[col].Style.BackColor = Color.Cyan;
            }

            // id picks the sessionArray entry whose unit, averaging level and min/max rows are
            // used below. It falls back to entry 0 when the session grid has no current row.
            int id = 0;
            if (dataGridSession.CurrentRow != null)
                id = dataGridSession.CurrentRow.Index;        //　アイコンから直接取得する場合はID：0

            // A null code value in column 2 skips all the label, chart and restore work. The new
            // row is still painted cyan, and preDataRowIndex still moves to it at the end.
            if (dataGridDataList.Rows[rowIndex].Cells[2].Value != null)
            { 
                clearSelectDataDisp();      // 選択時エリアをクリア
                labelDateText.Text = (string)dataGridDataList.Rows[rowIndex].Cells[1].Value;

                bool isString = false;
                // A string code value that contains 'E' counts as a non-numeric reading. For such
                // a row the numeric labels are left blank and no square marker is drawn.
                if (dataGridDataList.Rows[rowIndex].Cells[2].Value.GetType() == typeof(string))
                {
                    string tmp = (string)dataGridDataList.Rows[rowIndex].Cells[2].Value;
                    if (tmp.IndexOf('E') >= 0) isString = true;
                }
                bool isIoString = false;

                if (isString == false)
                {
                    // Any other string is shown as it is, and isIoString records that it can't be
                    // plotted. A double is shown with three decimals, e.g. 0.12345 becomes
                    // "0.123mA".
                    if (dataGridDataList.Rows[rowIndex].Cells[2].Value.GetType() == typeof(string))
                    {
                        labelIor.Text = (string)dataGridDataList.Rows[rowIndex].Cells[2].Value;
                        isIoString = true;
                    }
                    else
                    {
                        labelIor.Text = ((double)dataGridDataList.Rows[rowIndex].Cells[2].Value).ToString("0.000") + "mA";
                    }
                    // Column 3 is formatted the same way, but a string here does not stop the
                    // chart marker.
                    if (dataGridDataList.Rows[rowIndex].Cells[3].Value.GetType() == typeof(string))
                    {
                        labelIo.Text = (string)dataGridDataList.Rows[rowIndex].Cells[3].Value;
                    }
                    else
                    {
                        labelIo.Text = ((double)dataGridDataList.Rows[rowIndex].Cells[3].Value).ToString("0.000") + "mA";
                    }

                    // Each value in subDataArray follows the same rule. NONE_DATA leaves the label
                    // blank, OL_DATA shows "OL", and anything else is formatted with its unit.
                    if (subDataArray[rowIndex].R != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].R == VAL_3RD.OL_DATA)
                        {
                            labelR.Text = "OL";
                        }
                        else
                        {
                            labelR.Text = subDataArray[rowIndex].R.ToString("0.00") + "MOhm";
                        }
                    }
                    // The session's measurement unit decides how the three values Rmu, Rmv and Rmw
                    // are read. VOLT shows them with one decimal and "V", OHM with two decimals
                    // and "MOhm", and NONE leaves them blank.
                    switch (sessionArray[id].measUnit)
                    {
                        case MEAS_MODE_UNIT.VOLT:
                            if (subDataArray[rowIndex].Rmu != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmu == VAL_3RD.OL_DATA)
                                {
                                    labelRu.Text = "OL";
                                }
                                else
                                {
                                    labelRu.Text = subDataArray[rowIndex].Rmu.ToString("0.0") + "V";
                                }
                            }
                            if (subDataArray[rowIndex].Rmv != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmv == VAL_3RD.OL_DATA)
                                {
                                    labelRv.Text = "OL";
                                }
                                else
                                {
                                    labelRv.Text = subDataArray[rowIndex].Rmv.ToString("0.0") + "V";
                                }
                            }
                            if (subDataArray[rowIndex].Rmw != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmw == VAL_3RD.OL_DATA)
                                {
                                    labelRw.Text = "OL";
                                }
                                else
                                {
                                    labelRw.Text = subDataArray[rowIndex].Rmw.ToString("0.0") + "V";
                                }
                            }
                            break;

                        case MEAS_MODE_UNIT.OHM:
                            if (subDataArray[rowIndex].Rmu != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmu == VAL_3RD.OL_DATA)
                                {
                                    labelRu.Text = "OL";
                                }
                                else
                                {
                                    labelRu.Text = subDataArray[rowIndex].Rmu.ToString("0.00") + "MOhm";
                                }
                            }
                            if (subDataArray[rowIndex].Rmv != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmv == VAL_3RD.OL_DATA)
                                {
                                    labelRv.Text = "OL";
                                }
                                else
                                {
                                    labelRv.Text = subDataArray[rowIndex].Rmv.ToString("0.00") + "MOhm";
                                }
                            }
                            if (subDataArray[rowIndex].Rmw != VAL_3RD.NONE_DATA)
                            {
                                if (subDataArray[rowIndex].Rmw == VAL_3RD.OL_DATA)
                                {
                                    labelRw.Text = "OL";
                                }
                                else
                                {
                                    labelRw.Text = subDataArray[rowIndex].Rmw.ToString("0.00") + "MOhm";
                                }
                            }
                            break;

                        case MEAS_MODE_UNIT.NONE:
                        default:
                            break;
                    }

                    // Vr, Vs, Vt and Va are always shown as volts with one decimal, and theta as
                    // degrees.
                    if (subDataArray[rowIndex].Vr != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].Vr == VAL_3RD.OL_DATA)
                        {
                            labelVr.Text = "OL";
                        }
                        else
                        {
                            labelVr.Text = subDataArray[rowIndex].Vr.ToString("0.0") + "V";
                        }
                    }
                    if (subDataArray[rowIndex].Vs != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].Vs == VAL_3RD.OL_DATA)
                        {
                            labelVs.Text = "OL";
                        }
                        else
                        {
                            labelVs.Text = subDataArray[rowIndex].Vs.ToString("0.0") + "V";
                        }
                    }
                    if (subDataArray[rowIndex].Vt != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].Vt == VAL_3RD.OL_DATA)
                        {
                            labelVt.Text = "OL";
                        }
                        else
                        {
                            labelVt.Text = subDataArray[rowIndex].Vt.ToString("0.0") + "V";
                        }
                    }
                    if (subDataArray[rowIndex].theta != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].theta == VAL_3RD.OL_DATA)
                        {
                            labelTheta.Text = "OL";
                        }
                        else
                        {
                            labelTheta.Text = subDataArray[rowIndex].theta.ToString("0.0") + "°";
                        }
                    }
                    if (subDataArray[rowIndex].Va != VAL_3RD.NONE_DATA)
                    {
                        if (subDataArray[rowIndex].Va == VAL_3RD.OL_DATA)
                        {
                            labelVa.Text = "OL";
                        }
                        else
                        {
                            labelVa.Text = subDataArray[rowIndex].Va.ToString("0.0") + "V";
                        }
                    }
                }

                double codeIor;

                // Chart point rowIndex is assumed to match grid row rowIndex. The chart step is
                // skipped while the series has no points.
                if (chart1.Series[0].Points.Count > 0)
                {
                    // Only a numeric reading gets the aqua square and a label made of the date and
                    // the code value rounded to three places, e.g. 1.23456 becomes 1.235.
                    if (!isString && !isIoString)
                    {

                        // 指定データに正方形マークを付ける
                        chart1.Series[0].Points[rowIndex].MarkerStyle = MarkerStyle.Square;
                        chart1.Series[0].Points[rowIndex].MarkerSize = 10;
                        chart1.Series[0].Points[rowIndex].MarkerColor = Color.Aqua;

                        codeIor = (double)dataGridDataList.Rows[rowIndex].Cells[2].Value;
                        // 指定データにラベルを付ける
                        chart1.Series[0].Points[rowIndex].Label =
                            dataGridDataList.Rows[rowIndex].Cells[1].Value + "\n" +
                            Math.Round(codeIor, 3);
                    }
                    else
                    {
                        // A non-numeric reading gets no marker at all.
                        chart1.Series[0].Points[rowIndex].MarkerStyle = MarkerStyle.None;
                    }
                }


                // Restoring is skipped when the same row is chosen again, so reselecting a row
                // keeps its highlight.
                if (preDataRowIndex != -1 && preDataRowIndex != rowIndex)
                {
                    for (int col = 0; col < dataGridDataList.Columns.Count; col++)
                    {
                        dataGridDataList.Rows[preDataRowIndex].Cells[col].Style.BackColor = Color.White;
                    }
                
                    // 前の表示に戻す
                    if (chart1.Series[0].Points.Count > 0)
                    {
                        // The old point is first stripped to plain. The special markers below are
                        // then put back onto it, matching how the chart shows these points when
                        // they are not selected.
                        chart1.Series[0].Points[preDataRowIndex].MarkerStyle = MarkerStyle.None;
                        chart1.Series[0].Points[preDataRowIndex].MarkerSize = 0;
                        chart1.Series[0].Points[preDataRowIndex].Label = null;

                        //平均化処理していたらその処理を抽出
                        //コード値はnullでない場合に処理
                        if (dataGridDataList.Rows[preDataRowIndex].Cells[2].Value is double)
                        {
                            codeIor = (double)dataGridDataList.Rows[preDataRowIndex].Cells[2].Value;
                            // avgCntTbl maps the session's averaging level to a group size. Every
                            // point that ends a group gets a red triangle, e.g. a size of 4 marks
                            // rows 3, 7, 11 and so on. A size of 0 marks nothing.
                            int divNo = avgCntTbl[sessionArray[id].avgLevel];
                            if (divNo > 0 && (preDataRowIndex + 1) % divNo == 0)
                            {
                                //指定データに三角マークを付ける（平均化表示）
                                chart1.Series[0].Points[preDataRowIndex].MarkerStyle = MarkerStyle.Triangle;
                                chart1.Series[0].Points[preDataRowIndex].MarkerSize = 5;
                                chart1.Series[0].Points[preDataRowIndex].MarkerColor = Color.Red;
                            }

                            // The minimum marker is restored only when the session has no negative
                            // OL value. If minRow and maxRow are the same row, the maximum block
                            // runs second and its orange marker wins.
                            if (preDataRowIndex == sessionArray[id].minRow && !sessionArray[id].isThereMinusOL)
                            {
                                //指定データに最小マークを付ける
                                chart1.Series[0].Points[preDataRowIndex].MarkerStyle = MarkerStyle.Circle;
                                chart1.Series[0].Points[preDataRowIndex].MarkerSize = 10;
                                chart1.Series[0].Points[preDataRowIndex].MarkerColor = Color.Purple;
                                chart1.Series[0].Points[preDataRowIndex].Label =
                                     dataGridDataList.Rows[preDataRowIndex].Cells[1].Value + "\n" +
                                     Math.Round(sessionArray[id].minVal, 2);
                            }
                            if (preDataRowIndex == sessionArray[id].maxRow && !sessionArray[id].isThereOL)
                            {
                                //指定データに最大マークを付ける
                                chart1.Series[0].Points[preDataRowIndex].MarkerStyle = MarkerStyle.Circle;
                                chart1.Series[0].Points[preDataRowIndex].MarkerSize = 10;
                                chart1.Series[0].Points[preDataRowIndex].MarkerColor = Color.Orange;
                                chart1.Series[0].Points[preDataRowIndex].Label =
                                     dataGridDataList.Rows[preDataRowIndex].Cells[1].Value + "\n" +
                                     Math.Round(sessionArray[id].maxVal, 2);
                            }
                        }
                    }
                }
            }

            // The row is recorded even when its code cell was null, so the next call restores this
            // row.
            preDataRowIndex = rowIndex;

            return true;
        }

        /// <summary>
        /// Moves the data list's current cell back onto preDataRowIndex for arrow and page keys, so
        /// each key moves from the last chosen reading. The rules match the session grid's handler.
        /// </summary>
        private void dataGridDataList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Down:
                // Keys.Next and Keys.Prior are Page Down and Page Up.
                case Keys.Next:
                    if (preDataRowIndex != -1 && preDataRowIndex < dataGridDataList.RowCount-1)
                    {
                        dataGridDataList.CurrentCell = dataGridDataList[0, preDataRowIndex];
                    }
                    break;
                case Keys.Up:
                case Keys.Prior:
                    if (preDataRowIndex != -1 && preDataRowIndex > 0)
                    {
                        dataGridDataList.CurrentCell = dataGridDataList[0, preDataRowIndex];
                    }
                    break;
                // Tab hands focus back to the session grid and resets the data list's current cell
                // to the first column of its row.
                case Keys.Tab:
                    dataGridSession.Focus();
                    dataGridDataList.CurrentCell = dataGridDataList.CurrentRow.Cells[0];
                    break;
                // Right is listed but does nothing here.
                case Keys.Right:
                    break;
            }
        }

        private void dataGridDataList_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            //現在カーソルを強調できない為、現在のセルに色を付ける事でカーソルを見る場所が分かるようにしてみる
            if (dataGridDataList.CurrentCell != null)
            {
                // These colours apply to the current cell only when it is selected. Because they
                // are set again before each row paints, they follow the cell as it moves.
                dataGridDataList.CurrentCell.Style.SelectionForeColor = Color.Black;
                dataGridDataList.CurrentCell.Style.SelectionBackColor = Color.Cyan;
            }
        }

        private void chart1_Click(object sender, EventArgs e)
        {
            // Gives the chart focus so that it, not a grid, receives the following keys.
            if (chart1 != null) chart1.Focus();
        }

        /// <summary>
        /// Turns a click on the chart into a selection. A click on a data point moves the chart
        /// cursors to that point and makes it the current reading, just as picking that row in the
        /// grid does.
        /// </summary>
        private void chart1_MouseClick(object sender, MouseEventArgs e)
        {
            if (chart1 == null) return;

            // Clearing the grid's current cell first means the SelectionChanged raised here
            // returns early and does not select a row.
            dataGridDataList.CurrentCell = null;
            HitTestResult hit = chart1.HitTest(e.X, e.Y);
            // Clicks on other chart parts, such as axes, titles or the legend, are ignored.
            if (hit.ChartElementType == ChartElementType.DataPoint ||
                hit.ChartElementType == ChartElementType.PlottingArea ||
                hit.ChartElementType == ChartElementType.Gridlines ||
                hit.ChartElementType == ChartElementType.DataPointLabel ||
                hit.ChartElementType == ChartElementType.ScrollBarThumbTracker)
            {
                //サイズ調整でグラフの場所がずれていないか確認の為に
                //マウスクリック位置でグラフのカーソルを表示

                savePosX = chart1.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X);
                savePosY = chart1.ChartAreas[0].AxisY.PixelPositionToValue(e.Location.Y);

                if (hit.ChartElementType == ChartElementType.DataPoint)
                {
                    // For a data point the cursor snaps to the point itself. X is taken as
                    // PointIndex + 1, not the pixel conversion, e.g. the third point (index 2)
                    // puts the cursor at X 3. Y is the point's first Y value.
                    savePosX = hit.PointIndex + 1;
                    savePosY = chart1.Series[0].Points[hit.PointIndex].YValues[0];

                    chart1.ChartAreas[0].CursorX.SetCursorPosition(savePosX);
                    chart1.ChartAreas[0].CursorY.SetCursorPosition(savePosY);

                    // ヒットしたデータを現在のカーソル位置へ
                    int rowIndex = hit.PointIndex;
                    // The return value is not needed, because the chart had a point to hit.
                    setCurrentCursor(rowIndex);
                    // カレントセルをリセットしておく
                    dataGridDataList.CurrentCell = dataGridDataList[0, preDataRowIndex];
                }
             }
        }

        private void chart1_PrePaint(object sender, ChartPaintEventArgs e)
        {

        }

        private void chart1_Paint(object sender, PaintEventArgs e)
        {
        }


        /// <summary>
        /// Empty: it takes no action when called.
        /// </summary>
        private void ReSetInterval()
        {

        }

        /// <summary>
        /// コントロールの描画を一時停止します
        /// </summary>
        public static void SuspendRedraw(Control control)
        {
            // With no window handle there is nothing to send the message to, so the call does
            // nothing.
            if (control.IsHandleCreated)
            {
                // WM_SETREDRAW with a wParam of zero tells the window to stop redrawing. It is
                // passed straight to the default window procedure rather than through the
                // control's own message handling.
                Message msgSuspendUpdate = Message.Create(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

                NativeWindow window = NativeWindow.FromHandle(control.Handle);
                window.DefWndProc(ref msgSuspendUpdate);
            }
        }

        /// <summary>
        /// コントロールの描画を再開します
        /// </summary>
        public static void ResumeRedraw(Control control)
        {
            // Must follow SuspendRedraw on the same control, or the control stays frozen.
            if (control.IsHandleCreated)
            {
                // A wParam of 1 turns redrawing back on.
                Message msgResumeUpdate = Message.Create(control.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);

                NativeWindow window = NativeWindow.FromHandle(control.Handle);
                window.DefWndProc(ref msgResumeUpdate);

                // Turning redrawing back on does not repaint what changed while it was off, so the
                // control is invalidated to force a full repaint.
                control.Invalidate();
            }
        }
        #endregion


    }
}
