/*
 * Loads measurement CSV files chosen in an open-file dialog into the main form. The two menu
 * handlers build the dialog, openClick_common shows it and passes the chosen paths to
 * checkSdDataAndConvert, and the paths that come back go to dispWholeUI. checkSdDataAndConvert
 * reads the first two lines of every file and stores one DirectSD flag per file in the form field
 * bIsDirectSD. When any file starts with an "Ior (mA)" header, it also splits the files into one
 * timestamped CSV per session inside a new folder under importPath. dispWholeUI parses each file's
 * MEMO and START header lines into sessionArray, drops files that fail, scans the data rows for
 * minimum, maximum and average values, and fills the session grid and labels, reading bIsDirectSD
 * by each path's position in its sorted list. ToRoundDown is a separate helper that truncates a
 * value toward zero at a given number of decimals.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;


namespace I0R700Link
{
    /// <summary>
    /// メインフォーム
    /// </summary>
    public partial class MainForm : Form
    {
        #region public メソッド
        /// <summary>
        /// 全体UI表示
        /// </summary>
        /// <param name="FileNames"></param>
        private void dispWholeUI(List<string> FileNames)
        {
            // Builds sessionArray in two passes. The first pass reads only each file's header
            // lines (MEMO values, session number, START settings, measurement mode). The second
            // reads every data row of the files that passed and appends one row per file to
            // dataGridSession. An empty list returns at once, before sessionArray, pathName or any
            // label is touched.
            if (FileNames.Count == 0)
            {
                return;
            }
            // pathName comes from the first path before the list is sorted, so it is the folder of
            // whichever file the caller listed first; it is shown in FolderName at the end.
            pathName = Path.GetDirectoryName(FileNames[0]);
            // sessionArray, Av and bErr are parallel by index. Av[i] collects the sum of the
            // parsed column 1 values of file i for its average, and bErr[i] marks a file whose
            // header pass threw.
            sessionArray = new SESSION_FILE[FileNames.Count];
            double[] Av = new double[FileNames.Count];
            int[] cnt = new int[FileNames.Count];
            bool[] bErr = new bool[FileNames.Count];

            StringComparer cmp = StringComparer.OrdinalIgnoreCase;
            // Sorting uses ordinal comparison that ignores case, so "b.csv" and "A.csv" load as A
            // then b; bIsDirectSD is read at these sorted positions below.
            FileNames.Sort(cmp);

            for (int i = 0; i < FileNames.Count; i++)
            {
                // An entry is created before the file is opened, so even a file that fails to open
                // keeps index i aligned with FileNames and bErr until the removal pass below.
                sessionArray[i] = new SESSION_FILE();
                string str = FileNames[i];
                sessionArray[i].filePath = FileNames[i];
                cnt[i] = 0;
                bErr[i] = false;
                Stream sr = null;
                try
                {

                    sr = new FileStream(str, FileMode.Open, FileAccess.Read);
                    if (sr != null)
                    {
                        // Each file is read as Shift_JIS. The first line is the column header and
                        // is skipped, the second must start with "MEMO:", and the third holds the
                        // MEMO values.
                        var sr2 = new StreamReader(sr, Encoding.GetEncoding("Shift_JIS"));
                        sr2.ReadLine();

                        string line = sr2.ReadLine();

                        string memoValueLine = sr2.ReadLine();

                        // For a file with only one line, line is null, so IndexOf throws and the
                        // catch below marks the file in bErr.
                        bool bIsMemo = (line.IndexOf("MEMO:") == 0) ? true : false;
                        if (bIsMemo)
                        {
                            string[] memo = line.Split(',');
                            string[] memo2 = memoValueLine.Split(',');

                            // The value line must have more fields than MEMO_INF.COMMA_CNT before
                            // any column index is used; a shorter line marks the file invalid.
                            if (memo2.Length > MEMO_INF.COMMA_CNT)
                            {
                                string sessionWork = null;

                                // Column 0 of the value line is kept as text. In files written by
                                // checkSdDataAndConvert this is the MEMO time it prefixes to the
                                // values, and it is later shown in the grid's DATE_COL.
                                sessionArray[i].maxTime = memo2[0];


                                // Each TryParse writes only on success. A non-numeric Io, Ior, Va,
                                // R or Rmin field leaves that property as constructed and does not
                                // invalidate the file.
                                double work = 0;
                                if (Double.TryParse(memo2[MEMO_INF.Io_COLUMN], out work))
                                {
                                    sessionArray[i].Io = work;
                                }
                                if (Double.TryParse(memo2[MEMO_INF.Ior_COLUMN], out work))
                                {
                                    sessionArray[i].Ior = work;
                                }
                                if (Double.TryParse(memo2[MEMO_INF.Va_COLUMN], out work))
                                {
                                    sessionArray[i].Va = work;
                                }
                                if (Double.TryParse(memo2[MEMO_INF.R_COLUMN], out work))
                                {
                                    sessionArray[i].R = work;
                                }
                                if (Double.TryParse(memo2[MEMO_INF.Rmin_COLUMN], out work))
                                {
                                    sessionArray[i].Rm = work;
                                }

                                // Choosing the session text. With no DirectSD flags, or fewer
                                // flags than files, it comes from the second MEMO header field
                                // with "Session:" removed. A file flagged false whose MEMO header
                                // has one field is re-flagged true here and then handled as
                                // DirectSD. A file flagged true leaves sessionWork null.
                                if (bIsDirectSD != null)
                                {
                                    if (bIsDirectSD.Length > i)
                                    {
                                        if (bIsDirectSD[i] == false)
                                        {
                                            if (memo.Count() >= 2)
                                            {
                                                sessionWork = memo[1].Replace("Session:", "");
                                            }
                                            else
                                            {
                                                bIsDirectSD[i] = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // If the MEMO header has a single field, memo[1] throws
                                        // IndexOutOfRangeException here and in the branch below,
                                        // and the catch marks the file in bErr.
                                        sessionWork = memo[1].Replace("Session:", "");
                                    }
                                }
                                else
                                {
                                    sessionWork = memo[1].Replace("Session:", "");
                                }
                                // workInt is reused for every integer parse. freq keeps its
                                // constructed value when the field is not an integer.
                                int workInt = 0;
                                if (Int32.TryParse(memo2[MEMO_INF.Freq_COLUMN], out workInt))
                                {
                                    sessionArray[i].freq = workInt;
                                }
                                // bIsDirect is read after the re-flagging above, so a file that
                                // was just flagged true takes the DirectSD route in the next test.
                                bool bIsDirect = false;
                                if (bIsDirectSD != null)
                                {
                                    if (bIsDirectSD.Length > i)
                                    {
                                        bIsDirect = bIsDirectSD[i];
                                    }
                                }

                                // TryParse sets workInt to 0 when it fails, a null sessionWork
                                // included. A DirectSD file therefore passes this test with
                                // workInt 0 and leaves sessionNum unchanged, while "Session:012"
                                // gives 12.
                                if (Int32.TryParse(sessionWork, out workInt) || (bIsDirect == true))
                                {
                                    if (workInt != 0)
                                    {
                                        sessionArray[i].sessionNum = workInt;
                                    }
                                    line = sr2.ReadLine();
                                    // The fourth line carries the recording settings. For a
                                    // three-line file it is null, so Split throws and the catch
                                    // handles the file.
                                    string[] memo3 = line.Split(',');
                                    if ((memo3.Length > Session.CT_COLUMN) && (memo3[0].IndexOf("START:") == 0))
                                    {
                                        // Settings are parsed in a fixed chain: Endless, Event,
                                        // Interval, Range, Avg, CT. Each has its label removed
                                        // first. inValid is set false only at the end of the
                                        // chain, so a non-integer or out-of-range value part way
                                        // stops parsing and leaves inValid as the entry was
                                        // constructed.
                                        sessionWork = memo3[Session.ENDLESS_COLUMN].Replace("Endless:", "");
                                        if (Int32.TryParse(sessionWork, out workInt))
                                        {
                                            sessionArray[i].recMode = workInt;
                                            sessionWork = memo3[Session.EVENT_COLUMN].Replace("Event:", "");                //更に「Event:」の文字情報を省く
                                            if (Int32.TryParse(sessionWork, out workInt))                    //変換が成功したら
                                            {
                                                // isEvent is set only for exactly 0 or 1. Any other
                                                // integer skips that assignment but does not stop
                                                // the chain, and Interval is still parsed.
                                                if (workInt == 0 || workInt == 1)                            //数値限定、他はエラー
                                                {
                                                    sessionArray[i].isEvent = (workInt == 1) ? true : false;
                                                }


                                                sessionWork = memo3[Session.INTERVAL_COLUMN].Replace("Interval:", "");
                                                if (Int32.TryParse(sessionWork, out workInt))
                                                {
                                                    sessionArray[i].recInterval = workInt;
                                                    sessionWork = memo3[Session.RANGE_COLUMN].Replace("Range:", "");
                                                    if (Int32.TryParse(sessionWork, out workInt))
                                                    {
                                                        // Range, Avg and CT are each accepted only within
                                                        // their inclusive MIN_VALUE..MAX_VALUE limits; a
                                                        // value outside them ends the chain.
                                                        if (workInt >= RANGE.MIN_VALUE && workInt <= RANGE.MAX_VALUE)
                                                        {
                                                            sessionArray[i].range = workInt;
                                                            sessionWork = memo3[Session.AVG_COLUMN].Replace("Avg:", "");
                                                            if (Int32.TryParse(sessionWork, out workInt))
                                                            {
                                                                if (workInt >= AVG.MIN_VALUE && workInt <= AVG.MAX_VALUE)
                                                                {
                                                                    sessionArray[i].avgLevel = workInt;
                                                                    sessionWork = memo3[Session.CT_COLUMN].Replace("CT:", "");
                                                                    if (Int32.TryParse(sessionWork, out workInt))
                                                                    {
                                                                        if (workInt >= CT_INF.MIN_VALUE && workInt <= CT_INF.MAX_VALUE)
                                                                        {
                                                                            sessionArray[i].CTInf = workInt;
                                                                            sessionArray[i].inValid = false;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }//Byte(Interval)
                                            }//Byte(Event)
                                        }//Byte(Endless)
                                    }
                                    else
                                    {
                                        // A fourth line that is too short or does not start with
                                        // "START:" marks the file invalid directly.
                                        sessionArray[i].inValid = true;
                                    }

                                    // The measurement mode is read only for a valid header whose
                                    // START line reaches MEAS_MODE_COLUMN; otherwise measMode and
                                    // the three labels keep their previous values.
                                    if (!(sessionArray[i].inValid))
                                    {
                                        if (memo3.Length > Session.MEAS_MODE_COLUMN)
                                        {
                                            // After trimming, each double space becomes "-", so
                                            // "3D  MOT  UVW" turns into "3D-MOT-UVW" and matches
                                            // the case labels below.
                                            memo3[Session.MEAS_MODE_COLUMN] = memo3[Session.MEAS_MODE_COLUMN].Trim();

                                            // 三相直接測定4種の対応
                                            memo3[Session.MEAS_MODE_COLUMN] = memo3[Session.MEAS_MODE_COLUMN].Replace("  ", "-");
                                            sessionArray[i].measMode = memo3[Session.MEAS_MODE_COLUMN];
                                            // The three labels belong to the form, so each valid
                                            // file overwrites them and the last valid file in
                                            // sorted order decides what they show. Unknown modes
                                            // clear them, the same as the non-UVW group.
                                            switch (memo3[Session.MEAS_MODE_COLUMN])
                                            {
                                                // 非UVWモード
                                                case "1P-I0R":
                                                case "3D-MOT":
                                                case "3Y-MOT":
                                                case "3D-I0R-TR":
                                                case "3Y-I0R-TR":
                                                    labelRmu.Text = "";
                                                    labelRmv.Text = "";
                                                    labelRmw.Text = "";
                                                    sessionArray[i].measUnit = MEAS_MODE_UNIT.NONE;
                                                    break;

                                                // I0R単位モード
                                                case "3D-I0R":
                                                case "3Y-I0R":
                                                case "3D-I0R-VFD":
                                                case "3Y-I0R-VFD":
                                                    labelRmu.Text = "VrS:";
                                                    labelRmv.Text = "VsT:";
                                                    labelRmw.Text = "VtR:";
                                                    sessionArray[i].measUnit = MEAS_MODE_UNIT.VOLT;
                                                    break;

                                                // モータ抵抗単位モード
                                                case "3D-MOT-UVW":
                                                case "3Y-MOT-UVW":
                                                    labelRmu.Text = "Rmu:";
                                                    labelRmv.Text = "Rmv:";
                                                    labelRmw.Text = "Rmw:";
                                                    sessionArray[i].measUnit = MEAS_MODE_UNIT.OHM;
                                                    break;

                                                default:
                                                    labelRmu.Text = "";
                                                    labelRmv.Text = "";
                                                    labelRmw.Text = "";
                                                    sessionArray[i].measUnit = MEAS_MODE_UNIT.NONE;
                                                    break;
                                            }
                                        }
                                    }
                                }//Byte(Session)
                                else
                                {
                                    sessionArray[i].inValid = true;
                                }
                            }
                            else
                            {
                                sessionArray[i].inValid = true;
                            }
                        }
                        else
                        {
                            sessionArray[i].inValid = true;
                        }
                        // Each rejected file gets one warning that names its path, followed by the
                        // localized "FileFormatIsWrong" text.
                        if (sessionArray[i].inValid)
                        {
                            string strWork2 = ResourceMng.Instance.resMgr.GetString("FileFormatIsWrong");
                            MessageBox.Show(str + " " + strWork2, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        sr2.Close();
                        sr.Close();
                    }
                }

                catch (Exception ex)
                {
                    // An exception while reading the header (file cannot be opened, short or null
                    // line) closes the stream, marks bErr[i] and moves to the next file.
                    // sessionArray[i] keeps its path and its constructed fields.
                    if (sr != null) sr.Close();
                    bErr[i] = true;
                    MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    creatingDataGridView = false;
                    continue;
                }
            }

            // Invalid entries are removed from sessionArray and bErr together so the two stay
            // aligned. i-- makes the loop look again at the index that now holds the next entry:
            // [A invalid, B] becomes [B], and i returns to 0 to check B.
            for (int i = 0; i < sessionArray.Length; i++)
            {
                if (sessionArray[i].inValid)
                {
                    List<SESSION_FILE> listWork = new List<SESSION_FILE>(sessionArray);
                    listWork.RemoveAt(i);
                    sessionArray = listWork.ToArray();
                    List<bool> errWork = new List<bool>(bErr);
                    errWork.RemoveAt(i);
                    bErr = errWork.ToArray();
                    i--;
                }
            }


            // 移し変えたDIRECT SDの"MEMO:"項目データを配列末尾に移す
            int endCnt = sessionArray.Length - 1;
            // Each entry with isMemo set is moved to the end by shifting the entries after it one
            // place left. endCnt shrinks so moved entries are not revisited, and i-- rechecks the
            // slot that received the shifted entry. Example: [M, A, B] becomes [A, B, M] with
            // endCnt 1, and A and B keep their order.
            for (int i = 0; i < endCnt; i++)
            {
                if (sessionArray[i].isMemo)
                {
                    var tmp = sessionArray[i];
                    for (int index = i + 1; index <= endCnt; index++)
                    {
                        sessionArray[index - 1] = sessionArray[index];
                    }
                    sessionArray[endCnt] = tmp;
                    endCnt--;
                    i--;
                }
            }

            for (int i = 0; i < sessionArray.Length; i++)
            {
                string path = sessionArray[i].filePath;

                ProgressForm pForm = null;

                // Files whose header pass threw, and memo entries, get no data scan and no grid
                // row.
                if ((bErr[i] == false) && (sessionArray[i].isMemo == false))
                {
                    try
                    {
                        // The progress form is shown first. The reader is then closed and the file
                        // opened again, so the row loop starts from a fresh reader at the
                        // beginning of the file.
                        Stream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                        if (fs != null)
                        {
                            var fileStream = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS"));
                            pForm = new ProgressForm(ResourceMng.Instance.resMgr.GetString("LoadingDataFromCSV"), this);
                            pForm.Show();

                            fileStream.Close();
                            fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                            fileStream = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS"));

                            int row = 0;
                            bool bFirst = true;
                            bool bFirstRmw = true;
                            string text;
                            // データ項目行
                            creatingDataGridView = true;
                            // FILE_HEADER.ROW_LENGTH lines are skipped before the data rows start.
                            for (int j = 0; j < FILE_HEADER.ROW_LENGTH; j++)
                            {
                                text = fileStream.ReadLine();
                            }
                            string lastTime = null;

                            int ValidDataRow = 0;

                            // Redraw of the chart and the data grid is suspended for the scan and
                            // resumed right after the loop.
                            SuspendRedraw(chart1);
                            SuspendRedraw(dataGridDataList);
                            // lineCount counts every non-empty data line, error rows included, and
                            // is shown in NUM_COL.
                            sessionArray[i].lineCount = 0;

                            while (true)
                            {

                                text = fileStream.ReadLine();
                                // A null line (end of file) or an empty line ends the data and
                                // records the last accepted timestamp as endTime.
                                if ((text == null) || (text == "\r\n") || (text == ""))
                                {
                                    sessionArray[i].endTime = lastTime;
                                    break;
                                }
                                sessionArray[i].lineCount++;
                                string[] txts = text.Split(',');
                                // A row with a single field, or whose first field is not a date,
                                // marks the file invalid and stops the scan.
                                if (txts.Length <= 1)
                                {
                                    sessionArray[i].inValid = true;
                                    break;
                                }
                                DateTime timeValue;
                                if (DateTime.TryParse(txts[0], out timeValue) == false)
                                {
                                    sessionArray[i].inValid = true;
                                    break;
                                }


                                // エラーフラグが立ったデータは無視する
                                bool isMeasure = false;
                                // Column 1 is trimmed. A value starting with 'E' is an error row,
                                // because the converter rewrites "Error" to "E". isMeasure true
                                // means the row is left out of the statistics but still counts as
                                // a row and still updates the times.
                                txts[1] = txts[1].Trim();
                                if (txts[1].IndexOf('E') == 0)
                                {
                                    isMeasure = true;
                                }

                                // Non-error rows need at least 12 fields. A shorter row ends the
                                // data without error only in a DirectSD file whose column 1 starts
                                // with "MEMO:"; any other short row invalidates the file.
                                if ((txts.Length < 12) && isMeasure == false)
                                {
                                    if (bIsDirectSD != null)
                                    {
                                        if (txts[1].IndexOf("MEMO:") == 0 && bIsDirectSD.Length > i && bIsDirectSD[i])
                                        {
                                            sessionArray[i].endTime = lastTime;
                                            break;
                                        }
                                        else
                                        {
                                            sessionArray[i].inValid = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        sessionArray[i].inValid = true;
                                        break;
                                    }
                                }

                                // startTime is the first accepted row's time. lastTime follows
                                // each accepted row, so it becomes endTime when the data ends.
                                lastTime = txts[0];
                                if (sessionArray[i].lineCount == 1)
                                {
                                    sessionArray[i].startTime = lastTime;
                                }

                                // Columns 1, 2 and 4 each keep a running maximum and minimum. "OL"
                                // is accepted in each of them and skipped; any other non-number
                                // invalidates the file. Column 3 is not examined.
                                if (isMeasure == false)
                                {
                                    string strWork = txts[1];
                                    double dWork = 0;
                                    // Only parsed column 1 values count toward ValidDataRow and
                                    // Av, so "OL" rows do not pull the average down.
                                    if (Double.TryParse(strWork, out dWork))
                                    {
                                        ValidDataRow++;
                                        Av[i] = Av[i] + dWork;
                                        // maxRow and minRow store row, the zero-based index among
                                        // all data rows read, error rows included. Strict
                                        // comparisons keep the earliest row on ties: values 3, 5,
                                        // 5 at rows 0..2 give maxRow 1.
                                        if (bFirst == true)
                                        {
                                            sessionArray[i].maxVal = dWork;
                                            sessionArray[i].minVal = dWork;
                                            sessionArray[i].maxRow = row;
                                            sessionArray[i].minRow = row;
                                        }
                                        else
                                        {
                                            // MAX Ior値チェック
                                            if (sessionArray[i].maxVal < dWork)
                                            {
                                                sessionArray[i].maxVal = dWork;
                                                sessionArray[i].maxRow = row;
                                            }
                                            // MIN Ior値チェック
                                            if (sessionArray[i].minVal > dWork)
                                            {
                                                sessionArray[i].minVal = dWork;
                                                sessionArray[i].minRow = row;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (strWork != "OL")
                                        {
                                            sessionArray[i].inValid = true;
                                            break;
                                        }
                                    }

                                    strWork = txts[2];
                                    double sWork = 0;
                                    if (Double.TryParse(strWork, out sWork))
                                    {
                                        if (bFirst == true)
                                        {
                                            sessionArray[i].max2Val = sWork;
                                            sessionArray[i].min2Val = sWork;
                                        }
                                        else
                                        {
                                            // MAX Io値チェック
                                            if (sessionArray[i].max2Val < sWork)
                                            {
                                                sessionArray[i].max2Val = sWork;
                                            }
                                            // MIN Io値チェック
                                            if (sessionArray[i].min2Val > sWork)
                                            {
                                                sessionArray[i].min2Val = sWork;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (strWork != "OL")
                                        {
                                            sessionArray[i].inValid = true;
                                            break;
                                        }
                                    }

                                    // bFirst is cleared after the first non-error row whatever
                                    // columns 1 and 2 held, so only that row seeds their maximum
                                    // and minimum.
                                    if (bFirst == true)
                                    {
                                        bFirst = false;
                                    }

                                    strWork = txts[4];
                                    double rmwWork = 0;
                                    if (Double.TryParse(strWork, out rmwWork))
                                    {
                                        // Column 4 has its own first flag, so its maximum and
                                        // minimum are seeded by the first row where it parses,
                                        // even if earlier rows held "OL".
                                        if (bFirstRmw == true)
                                        {
                                            sessionArray[i].max3Val = rmwWork;
                                            sessionArray[i].min3Val = rmwWork;
                                            bFirstRmw = false;
                                        }
                                        else
                                        {
                                            // MAX Rmw値チェック
                                            if (sessionArray[i].max3Val < rmwWork)
                                            {
                                                sessionArray[i].max3Val = rmwWork;
                                            }
                                            // MIN Rmw値チェック
                                            if (sessionArray[i].min3Val > rmwWork)
                                            {
                                                sessionArray[i].min3Val = rmwWork;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (strWork != "OL")
                                        {
                                            sessionArray[i].inValid = true;
                                            break;
                                        }
                                    }
                                }
                                // DoEvents once per row keeps the progress form and the main
                                // window responsive while long files load.
                                Application.DoEvents();
                                row++;
                            }
                            ResumeRedraw(chart1);
                            ResumeRedraw(dataGridDataList);

                            // The readers are closed and the progress form removed before the
                            // result is checked, so an invalid file leaves no open handle.
                            fileStream.Close();
                            fs.Close();
                            pForm.Close();
                            pForm.Dispose();

                            // A file rejected during the row scan gets a warning and no grid row;
                            // the removal pass further down drops it from sessionArray.
                            if (sessionArray[i].inValid)
                            {
                                string strWork = ResourceMng.Instance.resMgr.GetString("FileFormatIsWrong");
                                MessageBox.Show(path + " " + strWork, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                continue;
                            }

                            DateTime timeDate;
                            // startDate and endDate are set only when the stored time strings
                            // parse as dates.
                            if (DateTime.TryParse(sessionArray[i].startTime, out timeDate))
                            {
                                sessionArray[i].startDate = timeDate;
                            }
                            if (DateTime.TryParse(sessionArray[i].endTime, out timeDate))
                            {
                                sessionArray[i].endDate = timeDate;
                            }
                            sessionArray[i].validDataCount = ValidDataRow;

                            // One row is appended per loaded file; the new row is the last one, so
                            // its index is Count - 1.
                            dataGridSession.Rows.AddRange(new DataGridViewRow());
                            int sessionRow = dataGridSession.Rows.Count - 1;
                            dataGridSession.Rows[sessionRow].Cells[Session.DATE_COL].Value = sessionArray[i].maxTime;
                            dataGridSession.Rows[sessionRow].Cells[Session.Ior_COL].Value = sessionArray[i].Ior;
                            dataGridSession.Rows[sessionRow].Cells[Session.Io_COL].Value = sessionArray[i].Io;
                            dataGridSession.Rows[sessionRow].Cells[Session.Va_COL].Value = sessionArray[i].Va;
                            dataGridSession.Rows[sessionRow].Cells[Session.R_COL].Value = sessionArray[i].R;
                            dataGridSession.Rows[sessionRow].Cells[Session.FREQ_COL].Value = sessionArray[i].freq;
                            dataGridSession.Rows[sessionRow].Cells[Session.NUM_COL].Value = sessionArray[i].lineCount;
                            // unitName is the file name without folder or extension, so
                            // "folder\line1_003.csv" gives "line1_003".
                            string unitWork = Path.GetFileName(path);
                            unitWork = Path.GetFileNameWithoutExtension(unitWork);  //拡張子「.csv」を削除

                            sessionArray[i].unitName = unitWork;
                            dataGridSession.Rows[sessionRow].Cells[Session.NAME_COL].Value = unitWork;
                            // Session 0 (DirectSD files, or no number parsed) leaves the cell
                            // empty; other numbers are shown with three digits, 7 as "007".
                            if (sessionArray[i].sessionNum == 0)
                            {
                                dataGridSession.Rows[sessionRow].Cells[Session.SESS_COL].Value = null;
                            }
                            else
                            {
                                dataGridSession.Rows[sessionRow].Cells[Session.SESS_COL].Value = sessionArray[i].sessionNum.ToString("000");
                            }

                            // The average is Av[i] / ValidDataRow, so 1.0, 2.0 and 3.0 give 2.0.
                            // With no numeric values, avgVal is left as constructed instead of
                            // dividing by zero.
                            if (ValidDataRow != 0)  //2012.11.29
                            {
                                sessionArray[i].avgVal = Av[i] / ValidDataRow;
                            }

                            creatingDataGridView = false;

                        }
                        // setSessionNum(0) runs after each file that was opened in this pass.
                        setSessionNum(0);
                    }
                    catch (Exception ex)
                    {
                        // On an exception the progress form is closed and the file is skipped; its
                        // entry stays in sessionArray unless inValid was already set.
                        if (pForm != null)
                        {
                            pForm.Close();
                            pForm.Dispose();
                            pForm = null;
                        }

                        MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        creatingDataGridView = false;
                        continue;
                    }
                }
            }

            // This second removal drops files rejected by the row scan. bErr is not read after
            // this point, so only sessionArray is rebuilt.
            for (int i = 0; i < sessionArray.Length; i++)
            {
                if (sessionArray[i].inValid)
                {
                    List<SESSION_FILE> listWork = new List<SESSION_FILE>(sessionArray);
                    listWork.RemoveAt(i);
                    sessionArray = listWork.ToArray();
                    i--;
                }
            }

            // setSessionData and setCurrentCursor(0) run whenever any entry remains, memo entries
            // included.
            if (sessionArray.Length > 0)
            {
                setSessionData();
                setCurrentCursor(0);
                int nCount = 0;
                for (int i = 0; i < sessionArray.Length; i++)
                {
                    if ( !sessionArray[i].isMemo )
                    {
                        nCount++;
                    }
                }
                // With only memo entries the method returns here, so the session label, the folder
                // text and chart1.Enabled are not updated.
                if( nCount == 0 )
                {
                    return;
                }
                // Memo entries were moved to the end, so the single non-memo entry is at index 0.
                if (nCount == 1)
                {
                    if (sessionArray[0].sessionNum == 0)
                    {
                        labelSection.Text = "Session: ";
                    }            
                    else
                    {
                        labelSection.Text = "Session: " + sessionArray[0].sessionNum.ToString();
                    }
                }
                else
                {
                    // With several files the label shows the lowest and highest positive session
                    // numbers. The first positive number seeds both; after that each number can
                    // move the start or the end. Example: 3, 1, 5 gives start 1 and end 5,
                    // "Session: 1-5". With no positive number the label is cleared.
                    int startSession = -1;
                    int endSession = -1;
                    for (int i = 0; i < sessionArray.Length; i++)
                    {
                        if (!sessionArray[i].isMemo)
                        {
                            if (sessionArray[i].sessionNum > 0)
                            {
                                if (startSession == -1)
                                {
                                    startSession = sessionArray[i].sessionNum;
                                    endSession = sessionArray[i].sessionNum;
                                }
                                else if (startSession > sessionArray[i].sessionNum)
                                {
                                    startSession = sessionArray[i].sessionNum;
                                }
                                else if (endSession < sessionArray[i].sessionNum)
                                {
                                    endSession = sessionArray[i].sessionNum;
                                }
                            }
                        }
                    }

                    if (startSession == -1)
                    {
                        labelSection.Text = null;
                    }
                    else
                    {
                        labelSection.Text = "Session: " + startSession.ToString() + "-" + endSession.ToString();
                    }
                }
                // FolderName combines the localized "Folder" text with the folder of the first
                // selected path.
                FolderName.Text = ResourceMng.Instance.resMgr.GetString("Folder") + pathName;
            }
            // Re-enables the chart that openClick_common disabled before showing the dialog.
            chart1.Enabled = true;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// Open(O)クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The open is abandoned when deleteData returns false. Otherwise a dialog is prepared
            // and passed to the shared handler.
            if (deleteData() == false)
            {
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            // 読み取り専用フォルダを開けるように		
            dlg.RestoreDirectory = true;
            // ReadOnlyChecked only sets the dialog's read-only box; every file in this code is
            // opened with FileAccess.Read.
            dlg.ReadOnlyChecked = true;

            openClick_common(dlg);

        }
        /// <summary>
        /// Open Import Folderクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenImportFolderMenu_Click(object sender, EventArgs e)
        {
            // Same flow as the Open menu, but the dialog starts in importPath, under which
            // checkSdDataAndConvert creates its timestamped output folders.
            if (deleteData() == false)
            {
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = importPath;
            openClick_common(dlg);
        }
        /// <summary>
        /// Openクリック共通部
        /// </summary>
        /// <param name="dlg"></param>
        private void openClick_common(OpenFileDialog dlg)
        {
            // Several files can be chosen at once, and the filter shows only *.csv under a
            // localized description.
            dlg.Multiselect = true;
            dlg.Filter = ResourceMng.Instance.resMgr.GetString("ImportFile") + "(*.csv)|*.csv";

            // The chart is made visible but stays disabled until dispWholeUI finishes; if the
            // dialog is cancelled or nothing is left to load, it stays disabled.
            chart1.Visible = true;
            chart1.Enabled = false;     //二度目の読み込みの時に、チャート干渉を止める
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                List<string> PathNames = new List<string>();
                string[] strFileNames = new string[dlg.FileNames.Count()];
                // The paths are copied because checkSdDataAndConvert takes the array by ref, sets
                // the entries of unreadable files to null and may sort it.
                Array.Copy(dlg.FileNames, strFileNames, dlg.FileNames.Length);
                // SD/MMCデータ（.csv)変換
                bool bResult = checkSdDataAndConvert(ref strFileNames, dlg.SafeFileNames, ref PathNames);
                // Without SD conversion, each path still non-null goes to dispWholeUI in dialog
                // order. Index i matches dlg.FileNames because the array is sorted only in the
                // conversion branch. After a conversion, PathNames already holds the converted and
                // pass-through paths.
                if (!bResult)
                {
                    for (int i = 0; i < strFileNames.Length; i++)
                    {
                        if (strFileNames[i] != null) PathNames.Add(dlg.FileNames[i]);
                    }
                }
                // dispWholeUI is called only with a non-empty list.
                if (PathNames.Count > 0)
                {
                    dispWholeUI(PathNames);
                }
            }
        }
        /// <summary>
        /// SD/MMCデータ（.csv)変換
        /// </summary>
        /// <param name="PathNames"></param>
        /// <param name="FileNames"></param>
        /// <param name="outFiles"></param>
        /// <returns></returns>
        private bool checkSdDataAndConvert(ref string[] PathNames, string[] FileNames, ref List<string> outFiles)
        {
            // Returns true when at least one readable file's first line starts with "Ior (mA)";
            // the converted files' paths are then added to outFiles. On false nothing is written
            // and outFiles is left unchanged. bIsDirectSD gets one flag per selected file.
            bool bRet = false;
            // The flag array is reallocated on every call, so flags from an earlier load do not
            // carry over.
            bIsDirectSD = new bool[FileNames.Length];

            string[] MemoHeaderWork = new string[FileNames.Length];
            string[] MemoWork = new string[FileNames.Length];
            for (int i = 0; i < PathNames.Length; i++)
            {
                Stream sr = null;
                try
                {
                    string str = PathNames[i];

                    sr = new FileStream(str, FileMode.Open, FileAccess.Read);
                    if (sr != null)
                    {
                        StreamReader sr2 = new StreamReader(sr, Encoding.GetEncoding("Shift_JIS"));
                        // Only the first two lines are read in this pass. A file beginning with
                        // "Date" already has the layout this method writes, so it does not trigger
                        // conversion.
                        string text = sr2.ReadLine();
                        if (text.IndexOf("Date") != 0)
                        {
                            if (text.IndexOf("Ior (mA)") == 0)
                            {
                                bRet = true;
                            }
                        }
                        text = sr2.ReadLine();
                        // A second line starting with "DirectSD" flags the file. In an empty or
                        // one-line file ReadLine returns null, IndexOf throws, and the catch
                        // rejects the file.
                        bIsDirectSD[i] = (text.IndexOf("DirectSD") == 0) ? true : false;

                        sr2.Close();
                    }
                    sr.Close();
                }

                catch (Exception ex)
                {
                    if (sr != null) sr.Close();
                    MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    creatingDataGridView = false;
                    // An unreadable file has its entry set to null in both arrays, which excludes
                    // it from conversion here and from loading in openClick_common.
                    PathNames[i] = null;
                    FileNames[i] = null;
                    continue;
                }
            }

            if (bRet)
            {
                // The output folder is importPath followed directly by the current local time as
                // yyyy-MM-dd_HH-mm-ss; no separator is inserted between them.
                string csvPath = importPath + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                System.IO.Directory.CreateDirectory(csvPath);

                StringComparer cmp = StringComparer.OrdinalIgnoreCase;
                // The names and the per-file flags follow their paths.
                Array.Sort((string[])PathNames.Clone(), bIsDirectSD, cmp);
                // Sorting PathNames with FileNames keeps the pairs together, so FileNames[i] is
                // still the name of PathNames[i].
                Array.Sort(PathNames, FileNames, cmp);

                for (int i = 0; i < PathNames.Length; i++)
                {
                    Stream sr = null;
                    StreamWriter sw2 = null;
                    try
                    {

                        string str = PathNames[i];
                        string outFileName = FileNames[i];
                        // Files rejected in the first pass are skipped here.
                        if (outFileName == null)
                        {
                            continue;
                        }

                        sr = new FileStream(str, FileMode.Open, FileAccess.Read);
                        if (sr != null)
                        {
                            StreamReader sr2 = new StreamReader(sr, Encoding.GetEncoding("Shift_JIS"));
                            bool bIsMemo = false;
                            // SessionNums has one entry per session number. startLine is the
                            // zero-based index of that session's "Ior (mA)" header line, endLine
                            // the index of the line before the next block, and count the number of
                            // blocks with that number.
                            List<FILE_SESSION_INF> SessionNums = new List<FILE_SESSION_INF>();
                            int lineCnt = 0;
                            int lastSessionIndex = -1;
                            // lineCnt is the number of lines consumed so far. With the header at
                            // index 0 and MEMO at 1, lineCnt is 1 after the MEMO line is read, so
                            // startLine is 0; the increment at the end of the iteration brings it
                            // to 2 before the next line is read.
                            while (!sr2.EndOfStream)
                            {
                                string text = sr2.ReadLine();
                                if (text.IndexOf("Ior (mA)") == 0)
                                {
                                    text = sr2.ReadLine();
                                    lineCnt++;
                                    if (bIsDirectSD[i] == false)
                                    {
                                        string[] txts = text.Split(',');
                                        // In a normal SD file the line after each header is the
                                        // MEMO line, whose second field holds "Session:NNN". A
                                        // field that is not an integer throws, and the catch
                                        // abandons this file.
                                        string sessionText = txts[1].Replace("Session:", "");
                                        int sessionNumber;
                                        if (Int32.TryParse(sessionText, out sessionNumber))
                                        {
                                            bool bMatch = false;
                                            if (SessionNums.Count > 0)
                                            {
                                                // A number seen before keeps only its latest block:
                                                // startLine is overwritten and count grows. When the
                                                // previous block had another number, it ends at
                                                // lineCnt - 2, the line just before this header; a
                                                // header at 10 gives lineCnt 11 and endLine 9.
                                                for (int j = 0; j < SessionNums.Count; j++)
                                                {
                                                    if (SessionNums[j].num == sessionNumber)
                                                    {
                                                        SessionNums[j].count++;
                                                        SessionNums[j].lineCount = lineCnt;
                                                        SessionNums[j].startLine = lineCnt - 1;
                                                        bMatch = true;
                                                        if ((lastSessionIndex != -1) && (j != lastSessionIndex))
                                                        {
                                                            SessionNums[lastSessionIndex].endLine = lineCnt - 2;
                                                        }
                                                        lastSessionIndex = j;
                                                    }
                                                }
                                            }
                                            if (bMatch == false)
                                            {
                                                FILE_SESSION_INF work = new FILE_SESSION_INF();
                                                work.num = sessionNumber;
                                                work.count = 1;
                                                work.lineCount = lineCnt;
                                                work.startLine = lineCnt - 1;
                                                if (lastSessionIndex != -1)
                                                {
                                                    SessionNums[lastSessionIndex].endLine = lineCnt - 2;
                                                }
                                                // The new entry's index is taken from Count before
                                                // the Add, so lastSessionIndex points at it
                                                // afterwards.
                                                lastSessionIndex = SessionNums.Count;
                                                SessionNums.Add(work);
                                            }
                                        }
                                        else
                                        {
                                            throw new ArgumentOutOfRangeException(ResourceMng.Instance.resMgr.GetString("InvalidSessionNum"));
                                        }
                                    }
                                    else
                                    {
                                        // A DirectSD file collects all its header blocks into one
                                        // entry numbered 999, whose startLine follows the latest
                                        // header; its output name ends in "_999".
                                        if (bIsMemo == true)
                                        {
                                            SessionNums[SessionNums.Count - 1].count++;
                                            SessionNums[SessionNums.Count - 1].lineCount = lineCnt;
                                            SessionNums[SessionNums.Count - 1].startLine = lineCnt - 1;
                                        }


                                        if (bIsMemo == false)
                                        {
                                            FILE_SESSION_INF work = new FILE_SESSION_INF();
                                            work.num = 999;
                                            work.count = 1;
                                            work.lineCount = lineCnt;
                                            work.startLine = lineCnt - 1;
                                            bIsMemo = true;

                                            SessionNums.Add(work);
                                        }
                                    }
                                }

                                // In a DirectSD file, a line starting "MEMO:" and the line after
                                // it are kept as the MEMO header and values, and the last such
                                // pair is used for every output of this file. The extra line read
                                // is counted in lineCnt.
                                if ((bIsDirectSD[i] == true) && (text.IndexOf("MEMO:") == 0))
                                {
                                    MemoHeaderWork[i] = text;
                                    text = sr2.ReadLine();
                                    MemoWork[i] = text;
                                    lineCnt++;
                                }

                                lineCnt++;
                            }
                            // The last block of a normal file ends at the last line index, lineCnt
                            // - 1. For a DirectSD file the end is three back from the count, so a
                            // 20-line file gives endLine 17.
                            if (lastSessionIndex != -1)
                            {
                                SessionNums[lastSessionIndex].endLine = lineCnt - 1;
                            }
                            else if (bIsDirectSD[i] == true)
                            {
                                SessionNums[SessionNums.Count - 1].endLine = lineCnt - 3;
                            }
                            sr2.Close();
                            sr.Close();
                            // A file with no SD-card session is loaded as it stands.
                            if (SessionNums.Count == 0)
                            {
                                outFiles.Add(str);
                            }

                            // Each session gets its own output file. The source is reopened and
                            // read up to startLine, so the next two lines are that block's header
                            // and MEMO line.
                            for (int j = 0; j < SessionNums.Count; j++)
                            {
                                // The previous session's reader is closed before the file is opened again.
                                sr2.Close();
                                sr = new FileStream(str, FileMode.Open, FileAccess.Read);
                                sr2 = new StreamReader(sr, Encoding.GetEncoding("Shift_JIS"));

                                for (int k = 0; k < SessionNums[j].startLine; k++)
                                {
                                    sr2.ReadLine();
                                }
                                string text1 = sr2.ReadLine();
                                // If the line at startLine is not a header, or the MEMO line is
                                // missing, the remaining sessions of this file are not written.
                                if (text1.IndexOf("Ior (mA)") != 0)
                                {
                                    break;
                                }
                                string text2 = sr2.ReadLine();
                                if ((text2 == null) || (text2 == "\r\n")) { break; }

                                // Output name is the folder, the source name without extension,
                                // "_" and the session number in three digits; "line1.csv" session
                                // 5 gives "line1_005.csv".
                                string outFilePathName = csvPath + "\\" + Path.GetFileNameWithoutExtension(outFileName) + "_" + SessionNums[j].num.ToString("000") + ".csv";

                                // The path is added before anything is written, so it stays in
                                // outFiles even if writing fails later.
                                outFiles.Add(outFilePathName);
                                // File.Create makes an empty file, truncating any existing one, so
                                // the appending writer starts from nothing.
                                File.Create(outFilePathName).Close();

                                sw2 = new StreamWriter(outFilePathName, true, Encoding.GetEncoding("Shift_JIS"));


                                // The header gains a leading "Date" column to match the timestamp
                                // that each data row gets below.
                                sw2.WriteLine("Date," + text1);
                                // A DirectSD file replaces the block's second line with the stored
                                // MEMO header.
                                if (bIsDirectSD[i] == true)
                                {
                                    text2 = MemoHeaderWork[i];
                                }
                                sw2.WriteLine(text2);
                                string[] txts = text2.Split(',');
                                // The MEMO time is the first field without "MEMO:", with dashes
                                // turned to slashes. It becomes column 0 of the value line, which
                                // dispWholeUI reads as maxTime.
                                string origTime = txts[0].Replace("MEMO:", "");
                                origTime = origTime.Replace('-', '/');

                                text2 = sr2.ReadLine();
                                if (bIsDirectSD[i] == true)
                                {
                                    text2 = MemoWork[i];
                                }
                                text2 = origTime + ", " + text2;
                                sw2.WriteLine(text2);
                                // The START line is copied unchanged. Its first field gives the
                                // time of the first data row and its second the interval code;
                                // int.Parse throws for a non-integer code, and the catch drops the
                                // rest of this file.
                                text2 = sr2.ReadLine();
                                txts = text2.Split(',');
                                origTime = txts[0].Replace("START:", "");
                                origTime = origTime.Replace('-', '/');
                                sw2.WriteLine(text2);
                                string intervalText = txts[1].Replace("Interval:", "");
                                int interval = int.Parse(intervalText);
                                // An interval code of 0 throws with a localized message, so this
                                // file's remaining rows are not written.
                                if (interval == 0)
                                {
                                    throw new ArgumentOutOfRangeException(ResourceMng.Instance.resMgr.GetString("IntervalIsZero"));
                                }
                                // After the dash replacement the START time must match yyyy/MM/dd
                                // HH:mm:ss exactly, or ParseExact throws.
                                DateTime sTime = DateTime.ParseExact(origTime, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                                while (true)
                                {
                                    text2 = sr2.ReadLine();
                                    // A data block ends at end of file, at an "Io (mA)" footer
                                    // line, or at a "MEMO:" line.
                                    if ((text2 == null) || (text2 == "\r\n") || (text2.IndexOf("Io (mA)") == 0))
                                    {
                                        //      #注意
                                        //１本の中に複数セッションが在り、SDカードの場合、連続した行にデータが在る
                                        //さらにSDカードは、フッター項目に下のような項目が追加されている可能性があることに注意。
                                        //(例 “Io (mA),Ior(mA),Va(V),R(MΩ)”)
                                        break;
                                    }
                                    if (text2.IndexOf("MEMO:") == 0)
                                    {
                                        sw2.Close();
                                        break;
                                    }


                                    // Each row is prefixed with its computed timestamp, and the
                                    // first row gets the START time itself.
                                    string newLine = sTime.ToString("yyyy/MM/dd HH:mm:ss") + ", ";

                                    // Lines containing "Error" lose all spaces and have "Error"
                                    // shortened to "E", so "Error, 1.2" becomes "E,1.2".
                                    // dispWholeUI then sees an 'E' at the start of column 1 and
                                    // leaves the row out of its statistics.
                                    if (text2.IndexOf("Error") >= 0)
                                    {
                                        text2 = text2.Replace(" ", "");
                                        text2 = text2.Replace("Error", "E");
                                    }

                                    newLine = newLine + text2;
                                    sw2.WriteLine(newLine);
                                    // The interval code is a 1-based index into intervalArray
                                    // giving seconds per row, so code 1 adds intervalArray[0]
                                    // seconds. A code beyond the array length throws and ends this
                                    // file.
                                    sTime = sTime.AddSeconds(intervalArray[interval - 1]);  //2018.07.04 SD Eラインの修正
                                }
                                sw2.Close();

                            }
                            sr2.Close();
                        }
                        sr.Close();
                    }

                    catch (Exception ex)
                    {
                        // On any failure the writer and reader are closed, a message is shown and
                        // the next file is processed. Output files already written for this file
                        // remain on disk.
                        if (sw2 != null) sw2.Close();
                        if (sr != null) sr.Close();
                        MessageBox.Show(ex.Message, "I0R700 Link", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        creatingDataGridView = false;
                        continue;
                    }
                }
            }

            // True means the conversion branch ran and outFiles holds every path to load,
            // converted or passed through.
            return bRet;
        }
        #endregion
        /// <summary>
        /// Truncates toward zero at iDigits decimal places by scaling with 10^iDigits. 1.239 with 2
        /// digits becomes floor(123.9)/100 = 1.23, and -1.239 becomes ceiling(-123.9)/100 = -1.23;
        /// zero stays zero.
        /// </summary>
        public static double ToRoundDown(double dValue, int iDigits)
        {
            double dCoef = System.Math.Pow(10, iDigits);

            return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
                                System.Math.Ceiling(dValue * dCoef) / dCoef;
        }
    }
}
