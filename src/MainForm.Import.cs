/*
 * Imports the measurement log stored on the device and turns it into per-session CSV files. The
 * import menu handler clears the display, recreates a temporary binary file, sets state 5 and
 * requests the transfer. getDataOnInterval then writes each received chunk at the running offset
 * rsvLen. Once ImportTotalSize bytes have arrived, it closes the file and calls convertBinToCsv,
 * which walks the fixed-size pages, builds headers with setHeaderStr and record lines with
 * setMeasStr, and writes one CSV per session into a folder stamped with the current time.
 * dispUIfromCsv passes those CSVs to dispWholeUI. The same receive path also answers date-setting
 * ACK/NACK in state 6, and notifyMeasureError reports repeated grave errors during states 2 and 3.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Handles one received packet. The state machine is driven only when the declared length
        /// fits inside rawData. The packet is always forwarded to the USB debug view, and the
        /// return value is always 0.
        /// </summary>
        private int getDataOnInterval(ValueInfo valueArray, int devNo)
        {
            byte[] debugData = valueArray.rawData;

            // A packet whose declared length exceeds its buffer skips all state handling, but it
            // still reaches usbFrm below.
            if (valueArray.length <= valueArray.rawData.Length)
            {
                if (MeasureState.Instance.State == 5)
                {
                    // The write position comes from the running count, not from the size of
                    // rawData. After three chunks, the fourth lands at 3 × Data.RcvDataLength, so
                    // each chunk is expected to be exactly that long.
                    impBinaryFile.Seek(rsvLen, SeekOrigin.Begin);
                    impBinaryFile.Write(valueArray.rawData);
                    rsvLen += Data.RcvDataLength;
                    // Cleared on every chunk that arrives during an import.
                    rcvWaitCounter = 0;

                    if (impPrgFrm != null)
                    {
                        // Below 1 KiB the count is shown in bytes, otherwise in whole kilobytes by
                        // integer division: 1536 shows as "1K".
                        if (rsvLen < 1024)
                        {
                            impPrgFrm.setText(rsvLen.ToString() + ResourceMng.Instance.resMgr.GetString("ReadingImportData"));
                        }
                        else
                        {
                            impPrgFrm.setText((rsvLen / 1024).ToString() + "K" + ResourceMng.Instance.resMgr.GetString("ReadingImportData"));
                        }

                        // Multiplying before dividing keeps integer precision. For example, rsvLen
                        // 512 with a maximum of 100 and a total of 2048 gives 25.
                        int val = rsvLen * impPrgFrm.ProgressMaxValue / Data.ImportTotalSize;
                        impPrgFrm.changeValue(val);
                    }

                    // Closing the writer first flushes the data and releases the file, which
                    // File.OpenWrite opened without sharing, so that convertBinToCsv can read it
                    // with ReadAllBytes.
                    if (rsvLen >= Data.ImportTotalSize)
                    {
                        impPrgFrm.Close();
                        impBinaryFile.Close();
                        MeasureState.Instance.State = 4;
                        sendReceiveSucceed();

                        if (convertBinToCsv() == true)
                        {
                            // The display is rebuilt only when conversion reports success.
                            dispUIfromCsv();
                        }
                    }
                }
                else if (MeasureState.Instance.State == 6)
                {
                    // This is the reply to a date-setting request. ACK and NACK both return the
                    // state to 1, and any other packet kind leaves state 6 unchanged.
                    switch (valueArray.kindData)
                    {
                        case Data.PAR_TO_PC_ACK:
                            MeasureState.Instance.State = 1;
                            MessageBox.Show(ResourceMng.Instance.resMgr.GetString("SetDateToDeviceOK"), "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;

                        case Data.PAR_TO_PC_NACK:
                            MeasureState.Instance.State = 1;
                            MessageBox.Show(ResourceMng.Instance.resMgr.GetString("SetDateToDeviceNG"), "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;

                        default:
                            break;
                    }
                }
            }

            if (usbFrm != null) usbFrm.addRcvData(ref debugData);

            return 0;
        }

        /// <summary>
        /// Ignores errors that are not grave and errors outside states 2 and 3. Counting starts
        /// with the first grave error, whose number is kept, and the second one triggers the
        /// action. So the message shows the first error's number, not the second's.
        /// </summary>
        private void notifyMeasureError(ErrorInfo error)
        {
            Error errors = new Error();

            if (errors.isGraveError(error.errorNumber) == false)
            {
                return;
            }

            if (MeasureState.Instance.State == 2 || MeasureState.Instance.State == 3)
            {
                // Only the first error of each pair is stored; the counter is reset to 0 after
                // every second error.
                if (errCount == 0)
                {
                    errorNumber = error.errorNumber;
                }

                errCount++;

                if (errCount >= 2)
                {
                    // After closing, the handle is set to INVALID_HANDLE_VALUE and the path is
                    // cleared, so this check will not close the same handle again.
                    if (error.deviceMngNum >= 0 && DeviceInfoMng.Instance.UiDevInfo.handle != (IntPtr)InvalidCode.INVALID_HANDLE_VALUE)
                    {
                        DeviceInfoMng.closeHandle(DeviceInfoMng.Instance.UiDevInfo);
                        DeviceInfoMng.Instance.UiDevInfo.devicePathname = null;
                        DeviceInfoMng.Instance.UiDevInfo.handle = (IntPtr)InvalidCode.INVALID_HANDLE_VALUE;
                    }

                    errCount = 0;

                    // errDisp latches after the first display, so later error pairs open no
                    // further form while it stays true.
                    if (errDisp == false)
                    {
                        errDisp = true;

                        // At most one error form is referenced at a time; clearErrorMessage
                        // releases the reference.
                        if (errorForms == null)
                        {
                            string[] pMessages = { System.DateTime.Now.ToString(),
                                                   "CH" + (error.chNumber + 1).ToString() + ":" + errors.getErrorString(errorNumber) };
                            MessageForm frm = new MessageForm(pMessages, SystemIcons.Information);
                            frm.Show();
                            // Each channel's window is offset 20 pixels per channel index, so
                            // channel index 2 opens at 40, 40 and the windows cascade.
                            frm.moveLocation(error.chNumber * 20, error.chNumber * 20);
                            frm.titleAddition(" CH:" + (error.chNumber + 1).ToString());
                            errorForms = frm;

                            frm.BIsError = true;
                            frm.ChNumber = error.chNumber;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the stored form reference regardless of ch, so a later error pair can create a new
        /// form, provided errDisp allows it.
        /// </summary>
        public void clearErrorMessage(int ch)
        {
            errorForms = null;
        }

        /// <summary>
        /// Starts the help file through the shell, with a path relative to the current working
        /// directory. Any failure, such as a missing file, is shown as a warning.
        /// </summary>
        private void 目次CToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SettingData.Instance.Language == LANGUAGE.ENGLISH)
                    System.Diagnostics.Process.Start(@".\Help\I0R700 Link Help.chm");
                else
                    System.Diagnostics.Process.Start(@".\Help\I0R700 Link Help.chm");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Starts an import. If grid rows or chart points exist, the user must confirm with OK,
        /// because everything is cleared before the transfer request is sent.
        /// </summary>
        private void ImportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool ret = true;

            if (dataGridSession.Rows.Count > 0 || chart1.Series[0].Points.Count > 0)
            {
                // This hidden TopMost form is used only as the owner, so the confirmation box
                // appears above other windows.
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form();
                frm.TopMost = true;
                if (MessageBox.Show(frm,
                    ResourceMng.Instance.resMgr.GetString("IfYouStartToImportClearData"),
                    ResourceMng.Instance.resMgr.GetString("Confirm"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.OK)
                {
                    ret = false;
                }
            }

            if (ret == true)
            {
                // All three chart series are cleared, not only the series checked above.
                dataGridSession.Rows.Clear();
                dataGridDataList.Rows.Clear();
                chart1.Series[0].Points.Clear();
                chart1.Series[1].Points.Clear();
                chart1.Series[2].Points.Clear();
                chart1.Visible = false;
                clearDispValue(false);
                // Both row indices are reset to -1, which lies outside any row range, so no
                // earlier selection is carried into the new data.
                preRowIndex = -1;
                preDataRowIndex = -1;

                impPrgFrm = new ProgressForm("", this);
                impPrgFrm.Show();
                impPrgFrm.create2ndText(ResourceMng.Instance.resMgr.GetString("ImportingData"));
                impPrgFrm.setText("0" + ResourceMng.Instance.resMgr.GetString("ReadingImportData"));

                try
                {
                    // File.Exists returns false for a directory, so CreateDirectory runs on every
                    // import; it does nothing when the folder already exists.
                    if (System.IO.File.Exists(importPath) == false)
                    {
                        System.IO.Directory.CreateDirectory(importPath);
                    }
                    // importPath is concatenated directly, so it must already end with a
                    // separator.
                    string filename = importPath + LogFileName;
                    // Delete does not fail when the file is absent. It matters here because
                    // File.OpenWrite does not truncate, and without it a shorter new import would
                    // leave old bytes at the end.
                    System.IO.File.Delete(filename);
                    impBinaryFile = new BinaryWriter(System.IO.File.OpenWrite(filename));

                    rsvLen = 0;
                    // The counters and state 5 must be set before the request is sent, so that the
                    // first chunk that arrives is treated as import data at offset 0.
                    MeasureState.Instance.State = 5;
                    rcvWaitCounter = 0;
                    sendTransRequest();
                    // importPathDate stays null until conversion creates its output folder.
                    importPathDate = null;
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    impBinaryFile = null;
                }
            }
        }

        /// <summary>
        /// Converts packed BCD to an integer: the high nibble gives the tens and the low nibble the
        /// units, so 0x25 becomes 25. Nibbles above 9 are not rejected; 0x1A becomes 20.
        /// </summary>
        public int cnvBCDtoInt(byte bcd)
        {
            return (((bcd & 0xf0) >> 4) * 10 + (bcd & 0x0f));
        }

        /// <summary>
        /// Returns true only if every byte from startOfs to endOfs, both inclusive, equals
        /// OL_VALUE, and it stops at the first mismatch. Offsets 4 to 6 check three bytes.
        /// </summary>
        public bool checkOL(int startOfs, int endOfs, ref byte[] data)
        {
            bool ret = true;

            for (int ofs = startOfs; ofs <= endOfs; ofs++)
            {
                if (data[ofs] != MeasValue.OL_VALUE)
                {
                    ret = false;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns false when the log is empty, when the first session's header fails, or when any
        /// exception occurs. A header failure in a later session skips only that session. The
        /// binary file is deleted only when every loop finishes.
        /// </summary>
        public bool convertBinToCsv()
        {
            bool ret = true;

            try
            {
                string filename = importPath + LogFileName;
                byte[] logData = System.IO.File.ReadAllBytes(filename);

                importPathDate = null;

                // Of these first eight bytes, only bytes 0 and 1 are read. Byte 1 is the session
                // number looked up below, and both bytes equal to NOT_DATA means the log holds
                // nothing.
                byte[] sessionNo = new byte[8];
                for (int i = 0; i < sessionNo.Length; i++)
                {
                    sessionNo[i] = logData[i];
                }

                int preSessionNo = sessionNo[1];
                if (preSessionNo == MeasValue.NOT_DATA && sessionNo[0] == MeasValue.NOT_DATA)
                {
                    MessageBox.Show(ResourceMng.Instance.resMgr.GetString("ImportDataIsNothing"), "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                int cntProgress = 0;
                impPrgFrm = new ProgressForm("", this);
                impPrgFrm.Show();
                impPrgFrm.create2ndText(ResourceMng.Instance.resMgr.GetString("ImportDataConverting"));
                impPrgFrm.setText("0" + ResourceMng.Instance.resMgr.GetString("ImportProgress"));

                int searchNo = 0;
                int spNum;
                // Finds the first page that carries this session number and has START_BIT set in
                // its first byte. If no page matches, searchNo stays 0.
                for (spNum = 0; spNum < Session.LAST_PAGE; spNum++)
                {
                    if (preSessionNo == logData[spNum * ImportDef.PageSize + Session.NUM_OFS] && (logData[spNum * ImportDef.PageSize] & Session.START_BIT) != 0)
                    {
                        searchNo = spNum;
                        break;
                    }
                }

                // ヘッダ用変数
                string startInfoStr = null;
                byte measCmd = 0;
                string memoInfStr = null;
                string memoValStr = null;
                string fileName = null;
                string titleStr = null;
                DateTime updateDate = new DateTime(2000, 01, 01, 01, 00, 00, 0);
                int interval = 0;
                int err = setHeaderStr(ref startInfoStr, ref logData, ref measCmd, ref memoInfStr,
                                        ref memoValStr, ref fileName, ref titleStr, ref updateDate, ref interval,
                                        searchNo, preSessionNo);
                // Any code above OK stops the whole conversion, because the first session's folder
                // and file are not created yet.
                if (err > IMPORT_ERR.OK)
                {
                    string[] pErrMsg = { ResourceMng.Instance.resMgr.GetString("ImportIntervalErr"),
                                          ResourceMng.Instance.resMgr.GetString("ImportMeasCmdErr"),
                                          ResourceMng.Instance.resMgr.GetString("ImportDateErr")};
                    string errMsg = ResourceMng.Instance.resMgr.GetString("ImportOtherErr");

                    // Indexing with err - 1 picks the interval, measurement-command and date
                    // messages in that order. This holds when IMPORT_ERR.INTERVAL is 1 and the
                    // codes run consecutively up to DATE. Any other code gets the generic message.
                    if (err >= IMPORT_ERR.INTERVAL && err <= IMPORT_ERR.DATE)
                    {
                        errMsg = pErrMsg[err - 1];
                    }

                    MessageBox.Show(errMsg, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (impPrgFrm != null)
                    {
                        impPrgFrm.Close();
                    }

                    return false;
                }

                // The folder name is the local time to the second, in the form
                // yyyy-MM-dd_HH-mm-ss, placed under importPath.
                string strDirname = importPath + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                importPathDate = strDirname;
                System.IO.Directory.CreateDirectory(strDirname);
                // The name taken from the device header is checked here; a name that resolves
                // outside the folder throws, which the catch below turns into a false result.
                fileName = getSessionCsvPath(strDirname, fileName);
                // Creates an empty file, which the StreamWriter below then opens in append mode.
                System.IO.File.Create(fileName).Close();

                // With the us-ascii encoding, characters outside ASCII are written as '?'.
                StreamWriter csvWriter = new StreamWriter(fileName, true, Encoding.GetEncoding("us-ascii"));
                // Each CSV starts with four header lines: column titles, memo info, memo values,
                // and start info.
                csvWriter.WriteLine(titleStr);
                csvWriter.WriteLine(memoInfStr);
                csvWriter.WriteLine(memoValStr);
                csvWriter.WriteLine(startInfoStr);

                int endSearchNo = 0;
                // This first pass runs from the start page to the last page while the session
                // number stays the same. Each page holds up to DATA_CNT records, and a record
                // whose first byte is NOT_DATA ends that page.
                for (spNum = searchNo; spNum < Session.LAST_PAGE; spNum++)
                {
                    if (preSessionNo != logData[spNum * ImportDef.PageSize + Session.NUM_OFS])
                    {
                        break;
                    }

                    for (int rcdNo = 0; rcdNo < Session.DATA_CNT; rcdNo++)
                    {
                        string lineInfo = null;
                        byte[] measData = new byte[MeasValue.SIZE];

                        System.Array.Copy(logData, spNum * ImportDef.PageSize + Session.DATA_OFS + rcdNo * MeasValue.SIZE, measData, 0, MeasValue.SIZE);
                        if (measData[0] == MeasValue.NOT_DATA)
                        {
                            break;
                        }

                        setMeasStr(ref lineInfo, ref measData, measCmd);
                        lineInfo = updateDate.ToString("yyyy/MM/dd HH:mm:ss") + ", " + lineInfo;
                        csvWriter.WriteLine(lineInfo);
                        // Each record is timestamped one interval after the previous one. The
                        // interval code is 1-based, so code 1 uses intervalArray[0].
                        updateDate = updateDate.AddSeconds(intervalArray[interval - 1]);
                    }

                    endSearchNo = spNum;
                    // Progress is counted in whole pages.
                    cntProgress += ImportDef.PageSize;
                    progressUpdate(cntProgress);
                }

                // When the session did not start at page 0, this second pass continues it from
                // page 0 up to its start page, treating the page area as circular.
                if (searchNo != 0)
                {
                    for (spNum = 0; spNum < searchNo; spNum++)
                    {
                        if (preSessionNo != logData[spNum * ImportDef.PageSize + Session.NUM_OFS])
                        {
                            break;
                        }

                        for (int rcdNo = 0; rcdNo < Session.DATA_CNT; rcdNo++)
                        {
                            string lineInfo = null;
                            byte[] measData = new byte[MeasValue.SIZE];
                            System.Array.Copy(logData, spNum * ImportDef.PageSize + Session.DATA_OFS + rcdNo * MeasValue.SIZE, measData, 0, MeasValue.SIZE);
                            if (measData[0] == MeasValue.NOT_DATA)
                            {
                                break;
                            }
                            setMeasStr(ref lineInfo, ref measData, measCmd);
                            lineInfo = updateDate.ToString("yyyy/MM/dd HH:mm:ss") + ", " + lineInfo;
                            csvWriter.WriteLine(lineInfo);
                            updateDate = updateDate.AddSeconds(intervalArray[interval - 1]);
                        }

                        endSearchNo = spNum;
                        cntProgress += ImportDef.PageSize;
                        progressUpdate(cntProgress);
                    }
                }
                csvWriter.Close();

                // Later sessions are read from the page after the last one written, up to the
                // start page when the log wrapped, or else to LAST_PAGE. If the first session
                // fills pages 0–3 with searchNo 0, the scan covers page 4 to LAST_PAGE.
                int stSr = endSearchNo + 1; // 次回のスタート
                int endSr = (searchNo != 0) ? (searchNo) : (Session.LAST_PAGE);
                preSessionNo = -1;
                spNum = stSr;
                while (spNum < endSr)
                {
                    preSessionNo = logData[spNum * ImportDef.PageSize + Session.NUM_OFS];

                    // A page whose session number is NOT_DATA ends the scan for all remaining
                    // sessions.
                    if (preSessionNo == MeasValue.NOT_DATA)
                    {
                        break;
                    }

                    // Cleared so that the previous session's name is not reused if this header
                    // stops early.
                    fileName = null;
                    err = setHeaderStr(ref startInfoStr, ref logData, ref measCmd, ref memoInfStr,
                        ref memoValStr, ref fileName, ref titleStr, ref updateDate, ref interval,
                        spNum, preSessionNo);

                    if (err > IMPORT_ERR.OK)
                    {
                        string[] pErrMsg = { ResourceMng.Instance.resMgr.GetString("ImportIntervalErr"),
                                              ResourceMng.Instance.resMgr.GetString("ImportMeasCmdErr"),
                                              ResourceMng.Instance.resMgr.GetString("ImportDateErr")};
                        string errMsg = ResourceMng.Instance.resMgr.GetString("ImportOtherErr");

                        if (err >= IMPORT_ERR.INTERVAL && err <= IMPORT_ERR.DATE)
                        {
                            errMsg = pErrMsg[err - 1];
                        }

                        MessageBox.Show(errMsg, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (impPrgFrm != null)
                        {
                            impPrgFrm.Close();
                        }

                        // Skips every page of the rejected session, so the next iteration starts
                        // on the following session.
                        while (spNum < endSr && preSessionNo == logData[spNum * ImportDef.PageSize + Session.NUM_OFS])
                        {
                            ++spNum;
                        }

                        continue;
                    }

                    fileName = getSessionCsvPath(strDirname, fileName);
                    System.IO.File.Create(fileName).Close();

                    csvWriter = new StreamWriter(fileName, true, Encoding.GetEncoding("us-ascii"));
                    csvWriter.WriteLine(titleStr);
                    csvWriter.WriteLine(memoInfStr);
                    csvWriter.WriteLine(memoValStr);
                    csvWriter.WriteLine(startInfoStr);

                    // Copies every consecutive page with this session number; spNum ends on the
                    // first page of the next session or at endSr.
                    while (spNum < endSr)
                    {
                        if (preSessionNo != logData[spNum * ImportDef.PageSize + Session.NUM_OFS])
                        {
                            break;
                        }

                        for (int rcdNo = 0; rcdNo < Session.DATA_CNT; rcdNo++)
                        {
                            string lineInfo = null;
                            byte[] measData = new byte[MeasValue.SIZE];
                            System.Array.Copy(logData, spNum * ImportDef.PageSize + Session.DATA_OFS + rcdNo * MeasValue.SIZE, measData, 0, MeasValue.SIZE);
                            if (measData[0] == MeasValue.NOT_DATA)
                            {
                                break;
                            }
                            setMeasStr(ref lineInfo, ref measData, measCmd);
                            lineInfo = updateDate.ToString("yyyy/MM/dd HH:mm:ss") + ", " + lineInfo;
                            csvWriter.WriteLine(lineInfo);
                            updateDate = updateDate.AddSeconds(intervalArray[interval - 1]);
                        }

                        ++spNum;
                    }

                    // The loop above exits only on one of these two conditions, so the writer is
                    // closed for every session.
                    if (spNum >= endSr)
                    {
                        csvWriter.Close();
                    }
                    else if (preSessionNo != logData[spNum * ImportDef.PageSize + Session.NUM_OFS])
                    {
                        csvWriter.Close();
                    }

                    // In this loop, progress advances by one page size per session.
                    cntProgress += ImportDef.PageSize;
                    progressUpdate(cntProgress);
                }

                if (impPrgFrm != null)
                {
                    impPrgFrm.Close();
                }

                // Deletion is reached only when no exception occurred; otherwise the binary file
                // stays on disk.
                System.IO.File.Delete(filename);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ret = false;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the conversion progress form
                // is not left open.
                if (impPrgFrm != null)
                {
                    impPrgFrm.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Rejects a session name whose combined full path is not inside dirName, for example one
        /// containing "..\\". The comparison is case-insensitive, and the returned path is the
        /// unnormalized dirName + "\\" + name + ".csv".
        /// </summary>
        private static string getSessionCsvPath(string dirName, string name)
        {
            // The appended separator stops a sibling folder sharing the prefix, such as "data2"
            // beside "data", from passing the StartsWith check.
            string baseDir = Path.GetFullPath(dirName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(dirName, name + ".csv"));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Invalid session file name: " + name);
            }
            return dirName + "\\" + name + ".csv";
        }

        /// <summary>
        /// Reads the header of page spNum into the ref outputs: start time, interval, flags,
        /// measurement command, memo time, memo values, column titles and file name. It returns
        /// IMPORT_ERR.DATE for an invalid date, IMPORT_ERR.INTERVAL for a zero interval, and OK
        /// otherwise. On an early return, later outputs keep their previous values.
        /// </summary>
        private int setHeaderStr(ref string startInfoStr,
                                   ref byte[] logData,
                                   ref byte measCmd,
                                   ref string memoInfStr,
                                   ref string memoValStr,
                                   ref string fileName,
                                   ref string titleStr,
                                   ref DateTime updateDate,
                                   ref int interval,
                                   int spNum,
                                   int sessionNo)
        {
            // Indexed by measCmd - MEAS_CMD.MIN_VALUE; a command outside that range adds no name
            // to the start line.
            string[] aryMeasCmd = { "1P-I0R",
                                    "3D-I0R",
                                    "3D-I0R-VFD" ,
                                    "3Y-I0R",
                                    "3Y-I0R-VFD",
                                    "3D-MOT",
                                    "3D-MOT-UVW",
                                    "3Y-MOT",
                                    "3Y-MOT-UVW",
                                    "3D-I0R-TR",
                                    "3Y-I0R-TR",
                                };
            string dateFormat = "yyyy/MM/dd HH:mm:ss";
            DateTime dt;

            // Each field is a BCD byte padded to two digits, so month byte 0x05 becomes "05". The
            // year gets a fixed "20" prefix.
            startInfoStr = "20" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_OFS]).ToString("D2");
            startInfoStr = startInfoStr + "/" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_MONTH_OFS]).ToString("D2");
            startInfoStr = startInfoStr + "/" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_DAY_OFS]).ToString("D2") + " ";
            startInfoStr = startInfoStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_HOUR_OFS]).ToString("D2") + ":";
            startInfoStr = startInfoStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_MINUTE_OFS]).ToString("D2") + ":";
            startInfoStr = startInfoStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.DATE_SECOND_OFS]).ToString("D2");

            // TryParse uses the current culture to reject impossible values such as month 13.
            // ParseExact then reads the same string with the fixed format and the invariant
            // culture.
            if (!System.DateTime.TryParse(startInfoStr, out dt))
            {
                return IMPORT_ERR.DATE;
            }

            updateDate = DateTime.ParseExact(startInfoStr, dateFormat, System.Globalization.CultureInfo.InvariantCulture);

            // In the CSV the start line uses dashes, giving "START:yyyy-MM-dd HH:mm:ss".
            startInfoStr = startInfoStr.Replace('/', '-');
            startInfoStr = "START:" + startInfoStr;

            // The interval code sits in the INTERVAL_BIT mask of the page's first byte. Zero is
            // rejected because convertBinToCsv indexes intervalArray with interval - 1.
            interval = (logData[spNum * ImportDef.PageSize] & Session.INTERVAL_BIT);
            if (interval == 0)
            {
                return IMPORT_ERR.INTERVAL;
            }
            startInfoStr = startInfoStr + ",Interval:" + interval.ToString("0");
            // Bit 3 of the first byte is Event and bit 4 is Endless; a first byte of 0x08 gives
            // Event 1 and Endless 0.
            startInfoStr = startInfoStr + ",Event:" + ((logData[spNum * ImportDef.PageSize] >> 3) & 0B0000_0001).ToString("0") + ",";
            startInfoStr = startInfoStr + "Endless:" + ((logData[spNum * ImportDef.PageSize] >> 4) & 0B0000_0001).ToString("0") + ",";
            // The info byte packs Range in the high nibble, Avg in bits 2–3 and CT in bits 0–1.
            // For 0x36 (0011 0110) this gives Range 3, Avg 1, CT 2.
            startInfoStr = startInfoStr + "Range:" + ((logData[spNum * ImportDef.PageSize + Session.DATA_INF_OFS] >> 4) & 0B0000_1111).ToString("0") + ",";
            startInfoStr = startInfoStr + "Avg:" + ((logData[spNum * ImportDef.PageSize + Session.DATA_INF_OFS] >> 2) & 0B0000_0011).ToString("0") + ",";
            startInfoStr = startInfoStr + "CT:" + (logData[spNum * ImportDef.PageSize + Session.DATA_INF_OFS] & 0B0000_0011).ToString("0") + ",";

            // The same measCmd is returned to convertBinToCsv, which passes it to setMeasStr so
            // that the record columns match the titles chosen below.
            measCmd = logData[spNum * ImportDef.PageSize + Session.MEAS_CMD_OFS];
            if (measCmd >= MEAS_CMD.MIN_VALUE && measCmd <= MEAS_CMD.MAX_VALUE)
            {
                startInfoStr = startInfoStr + aryMeasCmd[measCmd - MEAS_CMD.MIN_VALUE];
            }

            memoInfStr = "MEMO:";

            // The memo time is built with dashes for the MEMO line and converted to slashes for
            // the first field of the values line.
            string dtStr = "20" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_YEAR_OFS]).ToString("D2");
            dtStr = dtStr + "-" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_MONTH_OFS]).ToString("D2");
            dtStr = dtStr + "-" + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_DAY_OFS]).ToString("D2") + " ";
            dtStr = dtStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_HOUR_OFS]).ToString("D2") + ":";
            dtStr = dtStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_MINUTE_OFS]).ToString("D2") + ":";
            dtStr = dtStr + cnvBCDtoInt(logData[spNum * ImportDef.PageSize + Session.MEMO_SECOND_OFS]).ToString("D2");

            if (!System.DateTime.TryParse(dtStr, out dt))
            {
                return IMPORT_ERR.DATE;
            }

            // The session number is padded to three digits, so 5 becomes "005".
            memoInfStr = memoInfStr + dtStr + ",Session:" + sessionNo.ToString("000");
            dtStr = dtStr.Replace('-', '/');
            memoValStr = dtStr + ",";

            byte[] work = new byte[3];
            double val = 0.0;
            // Ior is a three-byte big-endian value in thousandths. Bytes 00 04 D2 give 1234, shown
            // as "1.234". When all three bytes are OL_VALUE the field reads "OL".
            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_Ior_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_Ior_OFS + 2), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                work[0] = logData[spNum * ImportDef.PageSize + Session.MEMO_Ior_OFS];
                work[1] = logData[spNum * ImportDef.PageSize + Session.MEMO_Ior_OFS + 1];
                work[2] = logData[spNum * ImportDef.PageSize + Session.MEMO_Ior_OFS + 2];
                // Adding to 0.0 makes the combined integer a double before the division.
                val = 0.0 + ((work[0] << 16) | (work[1] << 8) | work[2]);
                val = val / 1000.0;
                memoValStr = memoValStr + val.ToString("##0.000") + ",";
            }

            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_Io_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_Io_OFS + 2), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                work[0] = logData[spNum * ImportDef.PageSize + Session.MEMO_Io_OFS];
                work[1] = logData[spNum * ImportDef.PageSize + Session.MEMO_Io_OFS + 1];
                work[2] = logData[spNum * ImportDef.PageSize + Session.MEMO_Io_OFS + 2];
                val = 0.0 + ((work[0] << 16) | (work[1] << 8) | work[2]);
                val = val / 1000.0;
                memoValStr = memoValStr + val.ToString("##0.000") + ",";
            }

            // Va is two bytes in tenths: 01 2C gives 300, shown as "30.0".
            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_Va_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_Va_OFS + 1), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                work[0] = logData[spNum * ImportDef.PageSize + Session.MEMO_Va_OFS];
                work[1] = logData[spNum * ImportDef.PageSize + Session.MEMO_Va_OFS + 1];
                val = (work[0] << 8) | work[1];
                val = val / 10.0;
                memoValStr = memoValStr + val.ToString("##0.0") + ",";
            }

            // R is two bytes in hundredths: 04 D2 gives 1234, shown as "12.34".
            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_R_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_R_OFS + 1), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                work[0] = logData[spNum * ImportDef.PageSize + Session.MEMO_R_OFS];
                work[1] = logData[spNum * ImportDef.PageSize + Session.MEMO_R_OFS + 1];
                val = (work[0] << 8) | work[1];
                val = val / 100.0;
                memoValStr = memoValStr + val.ToString("#0.00") + ",";
            }

            // The R field already ends with a comma, so these six commas leave six empty fields
            // for the six middle title columns, which keeps theta and Freq aligned.
            memoValStr = memoValStr + ",,,,,,";

            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_THETA_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_THETA_OFS + 1), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                work[0] = logData[spNum * ImportDef.PageSize + Session.MEMO_THETA_OFS];
                work[1] = logData[spNum * ImportDef.PageSize + Session.MEMO_THETA_OFS + 1];
                val = (work[0] << 8) | work[1];
                val = val / 10.0;
                memoValStr = memoValStr + val.ToString("#0.0") + ",";
            }

            // The OL test covers two bytes, but only the first byte is used, as an index into
            // freqText. That requires Freq50Hz and Freq180Hz to fall between 1 and 4. Any other
            // value leaves the field empty, and it is the last field, with no trailing comma.
            if (checkOL((spNum * ImportDef.PageSize + Session.MEMO_FREQ_OFS),
                         (spNum * ImportDef.PageSize + Session.MEMO_FREQ_OFS + 1), ref logData) == true)
            {
                memoValStr = memoValStr + "OL,";
            }
            else
            {
                string[] freqText = { "0", "50", "60", "150", "180" };
                byte val1 = logData[spNum * ImportDef.PageSize + Session.MEMO_FREQ_OFS];
                if (val1 >= MeasValue.Freq50Hz && val1 <= MeasValue.Freq180Hz)
                {
                    memoValStr = memoValStr + freqText[val1];
                }
                else
                {
                    memoValStr = memoValStr + "";
                }
            }

            titleStr = "Date,";
            titleStr = titleStr + "Ior (mA),";
            titleStr = titleStr + "Io (mA),";
            titleStr = titleStr + "Va (V),";
            titleStr = titleStr + "R (Mohm),";

            // Commands 70 and 72 get three resistance columns; all others get three line-voltage
            // columns. This matches the branch in setMeasStr.
            if (measCmd == 70 || measCmd == 72)
            {
                titleStr = titleStr + "Rmu (Mohm),";
                titleStr = titleStr + "Rmv (Mohm),";
                titleStr = titleStr + "Rmw (Mohm),";
                titleStr = titleStr + "Vr (V),";
                titleStr = titleStr + "Vs (V),";
                titleStr = titleStr + "Vt (V),";
                titleStr = titleStr + "theta,";
                titleStr = titleStr + "Freq (Hz)";
            }
            else
            {
                titleStr = titleStr + "Vr-S (V),";
                titleStr = titleStr + "Vs-T (V),";
                titleStr = titleStr + "Vt-R (V),";
                titleStr = titleStr + "Vr (V),";
                titleStr = titleStr + "Vs (V),";
                titleStr = titleStr + "Vt (V),";
                titleStr = titleStr + "theta,";
                titleStr = titleStr + "Freq (Hz)";
            }

            // The name is MEMO_NAME_SIZE ASCII bytes with NUL padding trimmed from both ends, and
            // it later becomes the CSV file name.
            byte[] byteArray = new byte[Session.MEMO_NAME_SIZE];
            for (int i = 0; i < byteArray.Length; i++)
            {
                byteArray[i] = logData[spNum * ImportDef.PageSize + Session.MEMO_NAME_OFS + i];
            }
            fileName = System.Text.Encoding.ASCII.GetString(byteArray);
            fileName = fileName.Trim(new char[] { (char)0x0000 });

            return IMPORT_ERR.OK;
        }

        /// <summary>
        /// Appends one record's fields to line. An error record writes only "E" plus the code and
        /// detail, so code 3 with detail 12 gives "E03-12". Any other record follows the column
        /// order of the title line and ends with theta, with no trailing comma.
        /// </summary>
        private void setMeasStr(ref string line, ref byte[] val, int measCmd)
        {
            double dVal = 0.0;

            if (val[0] == MeasValue.ERR_VALUE)
            {
                line = line + "E" + val[MeasValue.ERR_CODE_OFS].ToString("00") + "-" + val[MeasValue.ERR_DETAIL_OFS].ToString("00");
                return;
            }

            // Ior and Io use three bytes in thousandths, and Va and R use two bytes, in tenths and
            // hundredths, exactly as in the memo values line.
            if (checkOL(MeasValue.Ior_OFS, MeasValue.Ior_OFS + 2, ref val) == true)
            {
                line = line + "OL,";
            }
            else
            {
                dVal = 0.0 + ((val[MeasValue.Ior_OFS] << 16) | (val[MeasValue.Ior_OFS + 1] << 8) | val[MeasValue.Ior_OFS + 2]);
                dVal = dVal / 1000.0;
                line = line + dVal.ToString("##0.000") + ",";
            }

            if (checkOL(MeasValue.Io_OFS, MeasValue.Io_OFS + 2, ref val) == true)
            {
                line = line + "OL,";
            }
            else
            {
                dVal = 0.0 + ((val[MeasValue.Io_OFS] << 16) | (val[MeasValue.Io_OFS + 1] << 8) | val[MeasValue.Io_OFS + 2]);
                dVal = dVal / 1000.0;
                line = line + dVal.ToString("##0.000") + ",";
            }

            // 電圧
            if (checkOL(MeasValue.Va_OFS, MeasValue.Va_OFS + 1, ref val) == true)
            {
                line = line + "OL,";
            }
            else
            {
                dVal = (val[MeasValue.Va_OFS] << 8) | val[MeasValue.Va_OFS + 1];
                dVal = dVal / 10.0;
                line = line + dVal.ToString("##0.0") + ",";
            }

            if (checkOL(MeasValue.R_OFS, MeasValue.R_OFS + 1, ref val) == true)
            {
                line = line + "OL,";
            }
            else
            {
                dVal = (val[MeasValue.R_OFS] << 8) | val[MeasValue.R_OFS + 1];
                dVal = dVal / 100.0;
                line = line + dVal.ToString("#0.00") + ",";
            }

            // Commands 64, 73 and 74 leave the six middle columns empty.
            if (measCmd == 64 || measCmd == 73 || measCmd == 74)
            {
                line = line + ",,,,,,";
            }
            else
            {
                if (measCmd == 70 || measCmd == 72)
                {
                    // 絶縁抵抗値
                    if (checkOL(MeasValue.Rmu_OFS, MeasValue.Rmu_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.Rmu_OFS] << 8) | val[MeasValue.Rmu_OFS + 1];
                        dVal = dVal / 100.0;
                        line = line + dVal.ToString("#0.00") + ",";
                    }
                    if (checkOL(MeasValue.Rmv_OFS, MeasValue.Rmv_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.Rmv_OFS] << 8) | val[MeasValue.Rmv_OFS + 1];
                        dVal = dVal / 100.0;
                        line = line + dVal.ToString("#0.00") + ",";
                    }
                    if (checkOL(MeasValue.Rmw_OFS, MeasValue.Rmw_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.Rmw_OFS] << 8) | val[MeasValue.Rmw_OFS + 1];
                        dVal = dVal / 100.0;
                        line = line + dVal.ToString("#0.00") + ",";
                    }
                }
                else if (measCmd >= 65 && measCmd <= 68)
                {
                    if (checkOL(MeasValue.VrS_OFS, MeasValue.VrS_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.VrS_OFS] << 8) | val[MeasValue.VrS_OFS + 1];
                        dVal = dVal / 10.0;
                        line = line + dVal.ToString("##0.0") + ",";
                    }
                    if (checkOL(MeasValue.VrT_OFS, MeasValue.VrT_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.VrT_OFS] << 8) | val[MeasValue.VrT_OFS + 1];
                        dVal = dVal / 10.0;
                        line = line + dVal.ToString("##0.0") + ",";
                    }
                    if (checkOL(MeasValue.VrR_OFS, MeasValue.VrR_OFS + 1, ref val) == true)
                    {
                        line = line + "OL,";
                    }
                    else
                    {
                        dVal = (val[MeasValue.VrR_OFS] << 8) | val[MeasValue.VrR_OFS + 1];
                        dVal = dVal / 10.0;
                        line = line + dVal.ToString("##0.0") + ",";
                    }
                }
                else
                {
                    // Commands outside 65–68, 70 and 72 write fixed zeros for the three line
                    // voltages but still fill the phase voltages below.
                    line = line + "0.0,0.0,0.0,";
                }

                // 3相時の電圧値表示
                if (checkOL(MeasValue.Vr_OFS, MeasValue.Vr_OFS + 1, ref val) == true)
                {
                    line = line + "OL,";
                }
                else
                {
                    dVal = (val[MeasValue.Vr_OFS] << 8) | val[MeasValue.Vr_OFS + 1];
                    dVal = dVal / 10.0;
                    line = line + dVal.ToString("##0.0") + ",";
                }

                if (checkOL(MeasValue.Vs_OFS, MeasValue.Vs_OFS + 1, ref val) == true)
                {
                    line = line + "OL,";
                }
                else
                {
                    dVal = (val[MeasValue.Vs_OFS] << 8) | val[MeasValue.Vs_OFS + 1];
                    dVal = dVal / 10.0;
                    line = line + dVal.ToString("##0.0") + ",";
                }

                if (checkOL(MeasValue.Vt_OFS, MeasValue.Vt_OFS + 1, ref val) == true)
                {
                    line = line + "OL,";
                }
                else
                {
                    dVal = (val[MeasValue.Vt_OFS] << 8) | val[MeasValue.Vt_OFS + 1];
                    dVal = dVal / 10.0;
                    line = line + dVal.ToString("##0.0") + ",";
                }
            }

            // Theta is the last field written, in tenths, so no comma follows it.
            if (checkOL(MeasValue.Theta_OFS, MeasValue.Theta_OFS + 1, ref val) == true)
            {
                line = line + "OL";
            }
            else
            {
                dVal = (val[MeasValue.Theta_OFS] << 8) | val[MeasValue.Theta_OFS + 1];
                dVal = dVal / 10.0;
                line = line + dVal.ToString("##0.0");
            }
        }

        /// <summary>
        /// Uses the same display rules as the receive progress: bytes below 1024, otherwise whole
        /// kilobytes, so 3072 shows as "3K". The bar is scaled against ImportTotalSize.
        /// </summary>
        public void progressUpdate(int size)
        {
            if (impPrgFrm != null)
            {
                if (size < 1024)
                {
                    impPrgFrm.setText(size.ToString() + ResourceMng.Instance.resMgr.GetString("ImportProgress"));
                }
                else
                {
                    impPrgFrm.setText((size / 1024).ToString() + "K" + ResourceMng.Instance.resMgr.GetString("ImportProgress"));
                }

                int val = size * impPrgFrm.ProgressMaxValue / Data.ImportTotalSize;
                impPrgFrm.changeValue(val);
            }
        }

        /// <summary>
        /// Decodes a three-byte value. Byte 0 carries the sign, overload, decimal-place count and
        /// low-battery flags, and bytes 1–2 hold a big-endian magnitude divided by 10 to the power
        /// of the place count. With one place and bytes 04 D2 the result is "123.4"; with the sign
        /// flag it is "-123.4", and the battery flag appends ", LB".
        /// </summary>
        public string chgValueToStr(ref byte[] value)
        {
            string ret = null;

            if ((value[0] & MeasValue.SIGN_BIT) == MeasValue.SIGN_BIT)
            {
                // The sign is written even before "OL", so a signed overload reads "-OL".
                ret = "-";
            }
            if ((value[0] & MeasValue.OL_BIT) == MeasValue.OL_BIT)
            {
                ret = ret + "OL";
            }
            else
            {
                int point = value[0] & MeasValue.DECP_BIT;
                double tmpValue = (value[1] << 8) | value[2];

                tmpValue = tmpValue / Math.Pow(10, point);
                // Only 0, 1 or 2 decimal places have a format; a larger count shows an error box
                // and returns null.
                if (point <= 2)
                {
                    string[] formats = { "####0", "###0.0", "##0.00" };
                    ret = ret + tmpValue.ToString(formats[point]);
                }
                else
                {
                    MessageBox.Show(ResourceMng.Instance.resMgr.GetString("ImportDataDecPoint1") + point.ToString() + ResourceMng.Instance.resMgr.GetString("ImportDataDecPoint2"),
                        "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return null;
                }
            }

            if ((value[0] & MeasValue.BAT_BIT) == MeasValue.BAT_BIT)
            {
                ret = ret + ", LB";
            }

            return ret;
        }

        /// <summary>
        /// Collects every CSV under the folder from the last conversion, including subfolders, in
        /// the order GetFiles returns them. importPathDate must be set, which happens only once
        /// convertBinToCsv has created its folder.
        /// </summary>
        public void dispUIfromCsv()
        {
            string[] files = System.IO.Directory.GetFiles(importPathDate, "*.csv", System.IO.SearchOption.AllDirectories);
            List<string> csv = new List<string>();

            for (int i = 0; i < files.Length; i++)
            {
                csv.Add(files[i]);
            }

            dispWholeUI(csv);
        }
    }
}
