/*
 * Handles the main form's periodic timer, the menu commands and the data-source combo box. While
 * the shared MeasureState is 5 or 6, the timer counts ticks in rcvWaitCounter. Once the count
 * passes SYS_DEF.RCV_TIME_OUT, it sets the state back to 1 and shows an error. The language items
 * store, save and apply the chosen language, then refresh the texts and the grid cursor. The combo
 * handler rebuilds the third-value grid column and chart series 2 for the selected session from
 * subDataArray, and recomputes that session's min3Val and max3Val.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace I0R700Link
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Each tick in state 5 or 6 adds one to the same counter, so the timeout is counted in
        /// timer ticks rather than seconds.
        /// </summary>
        private void MainFormTimer_Tick(object sender, EventArgs e)
        {
            if (MeasureState.Instance.State == 5)
            {
                rcvWaitCounter++;
                // The test is strictly greater, so a limit of 10 fires on the 11th tick spent in
                // this state.
                if (SYS_DEF.RCV_TIME_OUT < rcvWaitCounter)
                {
                    MeasureState.Instance.State = 1;
                    rcvWaitCounter = 0;
                    // The error text is the byte count rsvLen placed between two resource strings.
                    MessageBox.Show(ResourceMng.Instance.resMgr.GetString("ImportFailure1") +
                                    rsvLen.ToString() +
                                    ResourceMng.Instance.resMgr.GetString("ImportFailure2"),
                                    "I0R700 Link",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    // The progress form and the import file are closed only if they exist, so a
                    // timeout before either was created does not throw.
                    if (impPrgFrm != null)
                        impPrgFrm.Close();
                    if (impBinaryFile != null)
                        impBinaryFile.Close();
                }
            }
            else if (MeasureState.Instance.State == 6)
            {
                // Same counter and limit as state 5, but this state only shows an error and has no
                // form or file to close.
                rcvWaitCounter++;
                if (SYS_DEF.RCV_TIME_OUT < rcvWaitCounter)
                {
                    MeasureState.Instance.State = 1;
                    rcvWaitCounter = 0;
                    MessageBox.Show(ResourceMng.Instance.resMgr.GetString("NotResponseForDateInfo"),
                                    "I0R700 Link",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        private void initUiSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Restores the stored default size and location, then takes the window out of the
            // minimized or maximized state.
            this.Height = defaultHeight;
            this.Width = defaultWidth;
            Location = defaultLocation;
            WindowState = FormWindowState.Normal;
        }

        private void JpnToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            JpnToolStripMenuItem.Checked = true;
            USToolStripMenuItem.Checked = false;
            // The setting is saved before the resource manager is reloaded, so setResourceManager
            // and setTexts see the new language.
            SettingData.Instance.Language = LANGUAGE.JAPANESE;
            SettingData.SaveToXmlFile();
            ResourceMng.Instance.setResourceManager();
            setTexts();
            // CurrentRow is null when the list grid has no rows, so the cursor is restored only
            // when a row is selected.
            if (dataGridDataList.CurrentRow != null)
            {
                int currentIdx = dataGridDataList.CurrentRow.Index;
                setCurrentCursor(currentIdx);
            }
        }

        private void USToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            JpnToolStripMenuItem.Checked = false;
            USToolStripMenuItem.Checked = true;
            // Mirror of the Japanese handler with the check marks swapped and the language set to
            // English.
            SettingData.Instance.Language = LANGUAGE.ENGLISH;
            SettingData.SaveToXmlFile();
            ResourceMng.Instance.setResourceManager();
            setTexts();
            if (dataGridDataList.CurrentRow != null)
            {
                int currentIdx = dataGridDataList.CurrentRow.Index;
                setCurrentCursor(currentIdx);
            }
        }

        private void VersionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            VersionForm fLogoForm = new VersionForm();
            fLogoForm.Show();
        }

        private void WebToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/");
        }

        private void dataGridDataList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void ReportToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ReportForm fRepoForm = new ReportForm();
            fRepoForm.Show();

        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Shows the chosen quantity as the third value for the session selected in
        /// dataGridSession, in grid column 4 and on the right Y axis.
        /// </summary>
        private void comboBoxSelData_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //データソース選択
            if (dataGridSession.CurrentRow == null)
                return;
            // The session grid's row index is used directly as the index into sessionArray.
            int currentIdx = dataGridSession.CurrentRow.Index;
            string selData = (string)(((ComboBox)sender).SelectedItem);
            //データグリッドとグラフのY軸にデータソースを表示させる
            dataGridDataList.Columns[4].HeaderText = selData;
            SettingData.Instance.Sel3rdAxisStr = selData;
            chart1.ChartAreas[0].AxisY2.Title = selData;
            //Y軸（右側）のデータはクリアして、全データをセットする。
            chart1.Series[2].Points.Clear();

            // Both limits are cleared before the loop so that stale values from the previous
            // choice are not kept.
            sessionArray[currentIdx].min3Val = VAL_3RD.NONE_DATA;
            sessionArray[currentIdx].max3Val = VAL_3RD.NONE_DATA;

            // Redraw is held for both controls during the per-row updates and resumed after the
            // loop.
            SuspendRedraw(chart1);
            SuspendRedraw(dataGridDataList);
            chart1.ChartAreas[0].AxisY2.LabelStyle.ForeColor = Color.DarkGreen;
            // Grid row i, subDataArray[i] and the i-th point of series 2 are handled in step, one
            // for each of lineCount lines.
            for (int i = 0; i < sessionArray[currentIdx].lineCount; i++)
            {
                double selValue = VAL_3RD.NONE_DATA;
                bool cellIsNotNumeric = false;
                //各データ列に'E'が含まれているかチェックする。
                if (dataGridDataList.Rows[i].Cells[2].Value.GetType() == typeof(System.String))
                {
                    string str = (string)dataGridDataList.Rows[i].Cells[2].Value;
                    if (str.IndexOf('E') >= 0)
                    {
                        cellIsNotNumeric = true;
                    }
                }
                //得られた選択肢に従ったデータ列ごとのデータをY軸（右側）にセットする。
                if (cellIsNotNumeric == false)
                {
                    // Two labels can map to the same field, for example "VrS /V" and "Ru/MOhm"
                    // both read Rmu, and an unknown label leaves NONE_DATA.
                    switch (selData)
                    {
                        case "R/MOhm":
                            selValue = subDataArray[i].R;
                            break;
                        case "VrS /V":
                        case "Ru/MOhm":
                            selValue = subDataArray[i].Rmu;
                            break;
                        case "VsT /V":
                        case "Rv/MOhm":
                            selValue = subDataArray[i].Rmv;
                            break;
                        case "VtR /V":
                        case "Rw/MOhm":
                            selValue = subDataArray[i].Rmw;
                            break;
                        case "Vr/V":
                            selValue = subDataArray[i].Vr;
                            break;
                        case "Vs/V":
                            selValue = subDataArray[i].Vs;
                            break;
                        case "Vt/V":
                            selValue = subDataArray[i].Vt;
                            break;
                        case "Va":
                            selValue = subDataArray[i].Va;
                            break;
                        case "Theta":
                            selValue = subDataArray[i].theta;
                            break;
                        default:
                            break;
                    }
                }
                if (selValue != VAL_3RD.NONE_DATA && selValue != VAL_3RD.OL_DATA)
                {
                    // Only real values go into the cell and onto the chart, with cell 0 of the
                    // same row as the X value.
                    dataGridDataList.Rows[i].Cells[4].Value = selValue;
                    DataPoint dp = new DataPoint();
                    dp.SetValueXY(dataGridDataList.Rows[i].Cells[0].Value, selValue);
                    chart1.Series[2].Points.Add(dp);                    
                }
                else
                {
                    // An empty point is still added so that the series keeps one point per row.
                    // The cell shows "OL" for OL_DATA and is blank otherwise.
                    DataPoint dp = new DataPoint();
                    dp.IsEmpty = true;
                    chart1.Series[2].Points.Add(dp);
                    if (selValue == VAL_3RD.OL_DATA)
                    {
                        dataGridDataList.Rows[i].Cells[4].Value = "OL";
                    }
                    else
                    {
                        dataGridDataList.Rows[i].Cells[4].Value = "";
                    }
                }


                // Row 0 seeds both limits even when its value is NONE_DATA or OL_DATA, and later
                // rows replace such seeds.
                if (i == 0)
                {
                    sessionArray[currentIdx].max3Val = selValue;
                    sessionArray[currentIdx].min3Val = selValue;
                }
                else
                {
                    // A NONE_DATA maximum is replaced by the first value that is not NONE_DATA,
                    // and after that only by larger values.
                    if (sessionArray[currentIdx].max3Val == VAL_3RD.NONE_DATA && selValue != VAL_3RD.NONE_DATA)
                    {
                        sessionArray[currentIdx].max3Val = selValue;
                    }
                    else if (sessionArray[currentIdx].max3Val < selValue)
                    {
                        sessionArray[currentIdx].max3Val = selValue;
                    }

                    // The minimum skips NONE_DATA and OL_DATA. For rows giving NONE, 3 and 5, row
                    // 0 sets both limits to NONE, row 1 sets both to 3, and row 2 raises the
                    // maximum to 5 while the minimum stays 3.
                    if ((sessionArray[currentIdx].min3Val == VAL_3RD.NONE_DATA || sessionArray[currentIdx].min3Val == VAL_3RD.OL_DATA) && selValue != VAL_3RD.NONE_DATA && selValue != VAL_3RD.OL_DATA)
                    {
                        sessionArray[currentIdx].min3Val = selValue;
                    }
                    else if (sessionArray[currentIdx].min3Val > selValue && selValue != VAL_3RD.NONE_DATA && selValue != VAL_3RD.OL_DATA)
                    {
                        sessionArray[currentIdx].min3Val = selValue;
                    }
                }
            }

            ResumeRedraw(chart1);
            ResumeRedraw(dataGridDataList);
        }
    }
}
