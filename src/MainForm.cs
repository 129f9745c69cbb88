/*
 * Main window of the meter link application. On load it sets the column layout and formats of the
 * session and data grids, registers itself in FormsInfo and starts two worker threads. One thread
 * scans for HID devices and calls notifyDeviceChanged; the other reads measurements from the
 * selected device. checkDevice turns a scan result into the current device and points the
 * measuring thread at it. Selecting a session row recolours it and refreshes the setting labels
 * from sessionArray, and the mouse wheel zooms the chart around a stored point.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
        #region メンバ変数
        #region 定数用変数
        private const int SessionColumnCount = 6;
        private const int DataColumnCount = 3;
        /// <summary>
        /// Win32 WM_SETREDRAW message number, which turns a window's redrawing off and on.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        private const int BLOCK_GRAPH_CNT = 100;
        private const int MAX_SUB_DATA_CNT = 4700;
        #endregion

        private int[] avgCntTbl = { 0, 10, 30, 120 };
        /// <summary>
        /// Interval lengths in seconds indexed from 0 (1 s to 3600 s). intervalToSecArray holds the
        /// same values shifted by one place, so a REC_INTERVAL code (1-7) indexes it directly.
        /// </summary>
        private int[] intervalArray = { 1, 10, 30, 60, 600, 1800, 3600 };
        /// <summary>
        /// Records per day for each interval code, found as 86400 seconds divided by the matching
        /// entry of intervalToSecArray. For example, code 5 (600 s) gives 144 and code 7 (3600 s)
        /// gives 24, and index 0 repeats the 1-second case.
        /// </summary>
        private int[] intervalToDataArray = { 86400, 86400, 8640, 2880, 1440, 144, 48, 24 };
        private int[] intervalToSecArray = { 1, 1, 10, 30, 60, 600, 1800, 3600 };

        /// <summary>
        /// Working directory at load; the factories load I0R700Link.exe from this folder.
        /// </summary>
        private string executeDir;
        /// <summary>
        /// Set by DeviceScanner when a scan reports a change, and cleared by notifyDeviceChanged.
        /// </summary>
        private bool bIsUpdateChangeInfo;

        private DetectHidThread detectHidThread;
        private GetMeasureDataThread getMeasThread;

        /// <summary>
        /// deviceChanged resets errCount and errDisp, and errDisp is published read-only through
        /// ErrDisp.
        /// </summary>
        private int errCount = 0;
        private bool errDisp = false;
        private MessageForm errorForms;
        private int errorNumber;
        private int rcvWaitCounter = 0;

        private int defaultHeight;
        private int defaultWidth;
        private Point defaultLocation;
        private int zoomValue;
        private double savePosX;
        private double savePosY;

        /// <summary>
        /// One entry per session grid row, indexed by row number in selectSessionData and
        /// setSessionInfo.
        /// </summary>
        private SESSION_FILE[] sessionArray;
        private SUB_DATA[] subDataArray;
        private bool[] bIsDirectSD;
        /// <summary>
        /// Last session row painted as selected; -1 means no row has been selected yet.
        /// </summary>
        private int preRowIndex = -1;
        private int preDataRowIndex = -1;

        private bool creatingDataGridView;
        private string pathName = null;
        private bool connectImage;
        private bool bIsClosing;

        public USBTestForm usbFrm;
        private ProgressForm impPrgFrm;

        /// <summary>
        /// All working folders sit under the user's Personal (Documents) folder. The Import and
        /// Report paths end with a backslash so a file name can be appended directly.
        /// </summary>
        private string MyDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\I0R700";
        private string LogFileName = "Log.bin";
        private string importPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\I0R700\\Import\\";
        private string reportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\I0R700\\Report\\";
        private int rsvLen;

        private System.IO.BinaryWriter impBinaryFile;

        private string importPathDate;
        private bool bIsAVGMarkDisp = true;
        #endregion

        #region コントロール
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolStripMenuItemFile;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem ImportToolStripMenuItem;
        private ToolStripMenuItem EndToolStripMenuItem;
        private ToolStripMenuItem SetupToolStripMenuItem;
        private ToolStripMenuItem LangToolStripMenuItem;
        private ToolStripMenuItem HelpToolStripMenuItem;
        private ToolStripMenuItem HelpDocToolStripMenuItem;
        private ToolStripMenuItem WebToolStripMenuItem;
        private ToolStripMenuItem VersionToolStripMenuItem;
        private Panel panel1;
        private GroupBox groupBox1;
        private Label labelMemoryMode;
        private Label labelInterval;
        private Label labelSelNum;
        private Label label3;
        private Label label2;
        private Label label1;
        private Label labelSection;
        private Panel panel2;
        private DataGridView dataGridDataList;
        private ToolStripMenuItem initUiSizeToolStripMenuItem;
        private DataGridView dataGridSession;
        private ToolStripMenuItem SetDateToolStripMenuItem;
        private PictureBox pictureBoxConnect;
        private Label labelConnect;
        private Label labelRecMode;
        private Label label5;
        private Timer MainFormTimer;
        private ToolStripMenuItem JpnToolStripMenuItem;
        private ToolStripMenuItem USToolStripMenuItem;
        private SplitContainer splitContainer1;
        private Label FolderName;
        private ToolStripMenuItem OpenImportFolderMenu;
        private ToolStripMenuItem ReportToolStripMenuItem;
        private Chart chart1;
        private Label labelMax;
        private Label labelMaxValue;
        private Label labelMin;
        private Label labelMinValue;
        private PictureBox pictureBoxMax;
        private PictureBox pictureBoxMin;
        private Button buttonReport;
        private Panel panel3;
        private Splitter splitter1;
        private GroupBox groupBoxCurData;
        private Label label18;
        private Label label17;
        private Label labelDateText;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label labelRmw;
        private Label labelRmv;
        private Label labelRmu;
        private Label labelRTitle;
        private Label labelDate;
        private ComboBox comboBoxSelData;
        private Label labelIo;
        private Label labelIor;
        private Label labelRv;
        private Label labelRu;
        private Label labelR;
        private Label labelRw;
        private Label labelVa;
        private Label labelVt;
        private Label labelVs;
        private Label labelVr;
        private Label labelTheta;
        private Label label7;
        private Label labelCTInf;
        private Label labelRange;
        private Label label20;
        private Label label21;
        private Label labelAvgLevel;
        private Label labelMeasMode;
        private Label label8;
        private Label label11;
        private ContextMenuStrip contextMenuStripGraph;
        private ToolStripMenuItem Disp3rdGraphToolStripMenuItem;
        private ToolStripMenuItem DispNot3rdToolStripMenuItem;
        private DataGridViewTextBoxColumn No;
        private DataGridViewTextBoxColumn Date;
        private DataGridViewTextBoxColumn Ior_mA;
        private DataGridViewTextBoxColumn Io_mA;
        private DataGridViewTextBoxColumn R;
        private DataGridViewTextBoxColumn SessionNum;
        private DataGridViewTextBoxColumn FileName;
        private DataGridViewTextBoxColumn MaxDate;
        private DataGridViewTextBoxColumn Ior;
        private DataGridViewTextBoxColumn Io;
        private DataGridViewTextBoxColumn Va;
        private DataGridViewTextBoxColumn RM;
        private DataGridViewTextBoxColumn Freq;
        private DataGridViewTextBoxColumn DataCount;
        private ToolStripMenuItem AvgMarkONToolStripMenuItem;
        private ToolStripMenuItem AvgMarkOFFONToolStripMenuItem;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainForm()
        {
            // The designer controls must exist before the menu drop-downs are adjusted.
            InitializeComponent();
            InitializetoolStripMenuItem();
        }

        /// <summary>
        /// メニューの初期設定
        /// </summary>
        private void InitializetoolStripMenuItem()
        {
            ((ToolStripDropDownMenu)toolStripMenuItemFile.DropDown).ShowImageMargin = false;
            ((ToolStripDropDownMenu)SetupToolStripMenuItem.DropDown).ShowImageMargin = false;
            ((ToolStripDropDownMenu)HelpToolStripMenuItem.DropDown).ShowImageMargin = false;
        }

        #region プロパティ
        public string ExecuteDir { get => executeDir; set => executeDir = value; }
        public bool BIsUpdateChangeInfo { get => bIsUpdateChangeInfo; set => bIsUpdateChangeInfo = value; }
        public bool ErrDisp { get => errDisp; }
        #endregion

        #region フォームイベント
        /// <summary>
        /// 読み込み時の処理
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Environment.CurrentDirectory is the process's working directory, which need not be
            // the executable's folder, and the factories' assembly loading depends on it.
            executeDir = System.Environment.CurrentDirectory;
            // The size and position at first load are kept as the window's default layout.
            defaultHeight = Height;
            defaultWidth = Width;
            defaultLocation = new Point();
            defaultLocation = Location;

            // 表示値をクリア
            clearDispValue(false);

            int i;
            // Every session column except the device-name column is centred, and every header is
            // centred.
            for (i = 0; i < dataGridSession.Columns.Count; i++)
            {
                if (i != Session.NAME_COL)
                    dataGridSession.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridSession.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            // Display formats: for example, 0.12345 shows as 0.123 in the Ior column and 7 shows
            // as 007 in the session column.
            dataGridSession.Columns[Session.Ior_COL].DefaultCellStyle.Format = "0.000";
            dataGridSession.Columns[Session.Io_COL].DefaultCellStyle.Format = "0.000";
            dataGridSession.Columns[Session.Va_COL].DefaultCellStyle.Format = "0.0";
            dataGridSession.Columns[Session.R_COL].DefaultCellStyle.Format = "0.00";
            dataGridSession.Columns[Session.SESS_COL].DefaultCellStyle.Format = "000";
            dataGridSession.Columns[Session.FREQ_COL].DefaultCellStyle.Format = "0";

            // This must run before the detection thread is set up, because the factories reach
            // ExecuteDir through FormsInfo.Instance.MainForm.
            FormsInfo.Instance.MainForm = this;
            pictureBoxConnect.Visible = false;
            labelConnect.Visible = false;

            for (i = 0; i < dataGridDataList.Columns.Count; i++)
            {
                dataGridDataList.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridDataList.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridDataList.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Columns 2 and 3 are the Ior and Io columns in mA, as the headers set in setTexts
            // show.
            dataGridDataList.Columns[2].DefaultCellStyle.Format = "0.000";
            dataGridDataList.Columns[3].DefaultCellStyle.Format = "0.000";

            chart1.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Days;
            chart1.ChartAreas[0].AxisX.IsStartedFromZero = true;
            chart1.Series[0].IsVisibleInLegend = false;  // 凡例非表示 
            chart1.MouseWheel += chart1_MouseWheel;

            // The detection thread gets notifyDeviceChanged as its callback and is told by full
            // type name which factory and scanner classes to create.
            NotifyDeviceChangedDelegate notifyDeviceChangedDelegate = notifyDeviceChanged;
            detectHidThread = new DetectHidThread(notifyDeviceChangedDelegate, this);
            detectHidThread.setDeviceScanner("I0R700Link.UsbFactory", "I0R700Link.CommonDeviceScanner");
            detectHidThread.start();

            // The measuring thread is created for device number 0 and started, and it gets a meter
            // handle only when checkDevice calls startMeasure.
            NotifyErrorDelegate notifyErrorDelegate = notifyMeasureError;
            GetDataUiDelegate getDataUiDelegate = getDataOnInterval;
            getMeasThread = new GetMeasureDataThread(getDataUiDelegate, notifyErrorDelegate, this);
            getMeasThread.DevNum = 0;
            getMeasThread.start();

            // State 1 is the same value checkDevice sets after it starts a measurement.
            MainFormTimer.Enabled = true;
            MeasureState.Instance.State = 1;

            comboBoxSelData.SelectedIndex = 0;
            setTexts();
            // Only LANGUAGE.JAPANESE checks the Japanese item; any other setting checks the
            // English item.
            JpnToolStripMenuItem.Checked = SettingData.Instance.Language == LANGUAGE.JAPANESE;
            USToolStripMenuItem.Checked = !(SettingData.Instance.Language == LANGUAGE.JAPANESE);
            
            chart1.Enabled = false;
        }
        /// <summary>
        /// テキストデータのセット
        /// </summary>
        public void setTexts()
        {

            // Every visible text comes from the resource manager, so calling setTexts again after
            // a language change relabels the form in place.
            toolStripMenuItemFile.Text = ResourceMng.Instance.resMgr.GetString("FileMenu");
            openToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("OpenMenu");
            ImportToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("ImportMenu");
            EndToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("ExitMenu");
            SetupToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("SettingMenu");
            SetDateToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("DateMenu");
            LangToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("LangageMenu");
            initUiSizeToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("IninialWindowMenu");
            ReportToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("SettingReportMenu");
            HelpToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("HelpMenu");
            HelpDocToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("ContentsMenu");
            VersionToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("VersionMenu");
            WebToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("BrivolorWebMenu");
            JpnToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("LangJapanese");
            USToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("LangEnglish");
            OpenImportFolderMenu.Text = ResourceMng.Instance.resMgr.GetString("OpenImportFolderMenu");

            labelConnect.Text = ResourceMng.Instance.resMgr.GetString("Connecting");
            groupBox1.Text = ResourceMng.Instance.resMgr.GetString("SessionInfo");
            label1.Text = ResourceMng.Instance.resMgr.GetString("SessionNum") + ":";
            label2.Text = ResourceMng.Instance.resMgr.GetString("RecInterval");
            label3.Text = ResourceMng.Instance.resMgr.GetString("MemoryMode");
            label5.Text = ResourceMng.Instance.resMgr.GetString("RecordeMode");
            label8.Text = ResourceMng.Instance.resMgr.GetString("AVGLevel");
            label21.Text = ResourceMng.Instance.resMgr.GetString("Range");
            label11.Text = ResourceMng.Instance.resMgr.GetString("MeasMode");
            label20.Text = ResourceMng.Instance.resMgr.GetString("CTInformation");
            

            this.dataGridSession.Columns[Session.DATE_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("MemoDate");
            this.dataGridSession.Columns[Session.Ior_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("Ior");
            this.dataGridSession.Columns[Session.Io_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("Io");
            this.dataGridSession.Columns[Session.Va_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("Va");
            this.dataGridSession.Columns[Session.R_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("R");
            this.dataGridSession.Columns[Session.NUM_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("DataCount");

            this.dataGridSession.Columns[Session.NAME_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("DeviceName");
            this.dataGridSession.Columns[Session.SESS_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("SessionNum");
            this.dataGridSession.Columns[Session.FREQ_COL].HeaderText = ResourceMng.Instance.resMgr.GetString("Frequency");

            this.dataGridDataList.Columns[0].HeaderText = ResourceMng.Instance.resMgr.GetString("No");
            this.dataGridDataList.Columns[1].HeaderText = ResourceMng.Instance.resMgr.GetString("RecordingDate");
            this.dataGridDataList.Columns[2].HeaderText = ResourceMng.Instance.resMgr.GetString("Ior_mA");
            this.dataGridDataList.Columns[3].HeaderText = ResourceMng.Instance.resMgr.GetString("Io_mA");
            this.dataGridDataList.Columns[4].HeaderText = ResourceMng.Instance.resMgr.GetString("R_MOhm");

            buttonReport.Text = ResourceMng.Instance.resMgr.GetString("MakeReport");

            groupBoxCurData.Text = ResourceMng.Instance.resMgr.GetString("SelectData");
            labelDate.Text = ResourceMng.Instance.resMgr.GetString("Date") + ":";

            // The values of the selected-data panel are emptied each time the texts are set.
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

            Disp3rdGraphToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("ThirdGraphDisp");
            DispNot3rdToolStripMenuItem.Text = ResourceMng.Instance.resMgr.GetString("ThirdGraphNotDisp");

            // The folder label is rewritten only after a folder has been opened and pathName is
            // set.
            if(pathName != null)
            {
                FolderName.Text = ResourceMng.Instance.resMgr.GetString("Folder") + pathName;
            }
            // Refreshes the session labels so the interval units and memory-mode words appear in
            // the current language; setSessionInfo does nothing when the session grid is empty.
            setSessionInfo();
        }
        /// <summary>
        /// WndProcのオーバーライド
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            int SC;
            switch (m.Msg)
            {
                case WINDOWS_DEF.WM_SYSCOMMAND:
                    // Windows uses the low four bits of the system-command word internally, so
                    // they are masked off before the comparison with SC_CLOSE.
                    SC = m.WParam.ToInt32() & WINDOWS_DEF.SC_MASK;
                    switch (SC)
                    {
                        case WINDOWS_DEF.SC_CLOSE:
                            // Closing from the system menu, the title-bar button or Alt+F4 goes to
                            // exitApplication instead. Returning here skips base.WndProc, so the
                            // default close does not run.
                            exitApplication();
                            return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// ウィンドウ位置、タブ位置の更新
        /// </summary>
        public void setWholeDisp()
        {
            FormsInfo.Instance.WholeSize = new Size(Width, Height);
            FormsInfo.Instance.WholeLocation = new Point(Location.X, Location.Y);
        }
        #endregion

        #region HID検索
        /// <summary>
        /// デバイスの抜き挿しの通知
        /// </summary>
        private void notifyDeviceChanged(DeviceInfo[] devInfo)
        {
            // Runs checkDevice on the scan result, then clears the flag that DeviceScanner set
            // when it reported the change.
            checkDevice(devInfo);
            BIsUpdateChangeInfo = false;
        }

        /// <summary>
        /// 測定器の測定データ取得クラス名を取得する
        /// </summary>
        private void getMeasGetterName(out string factory, out string getter)
        {
            // Only the model string "I0R700" selects the USB factory and I0R700MeasureGetter. Any
            // other value, including null when no model was found, gives null names.
            switch (DeviceInfoMng.Instance.UiDevInfo.dmmModel)
            {
                case "I0R700":
                    factory = "I0R700Link.UsbFactory";
                    getter = "I0R700Link.I0R700MeasureGetter";
                    break;
                default:
                    factory = null;
                    getter = null;
                    break;
            }
        }

        /// <summary>
        /// 画面利用可能デバイスか確認する(プロパティの変更ボタンを利用可能にするかどうかの判定に使用)
        /// </summary>
        public bool checkDevice(DeviceInfo[] deviceArray)
        {
            // Looks at the nine slots and considers only entries with a positive serial. The first
            // such entry whose serial differs from the current device makes the array's first slot
            // the current device and starts measuring it. An entry equal to the current device
            // only marks it as still in use.
            bool bIsInUse = false;
            for (int i = 0; i < SYS_DEF.DEV_MAX; i++)
            {
                if (deviceArray[i].serialNumber > 0)
                {
                    bool bIsEnableDevice = false;
                    for (int j = 0; j < SYS_DEF.DEV_MAX; j++)
                    {
                        if (deviceArray[i].serialNumber == DeviceInfoMng.Instance.UiDevInfo.serialNumber)
                        {
                            bIsEnableDevice = true;
                            break;
                        }
                    }
                    if (bIsEnableDevice == false)
                    {
                        // The first slot of the array becomes the current device, and getHandle
                        // then returns its handle because the stored serial now equals the
                        // requested one.
                        DeviceInfoMng.Instance.UiDevInfo = deviceArray[0];
                        IntPtr hHidDev = DeviceInfoMng.Instance.getHandle(DeviceInfoMng.Instance.UiDevInfo.serialNumber);

                        string factory;
                        string getter;
                        getMeasGetterName(out factory, out getter);
                        // The getter names follow the new device's dmmModel, and both are null for
                        // an unknown model.
                        getMeasThread.setMeasGetter(factory, getter, 0);

                        // Measurement starts on the new handle, after which MeasureState 1 and the
                        // connection image show the device as connected.
                        getMeasThread.startMeasure(hHidDev);

                        MeasureState.Instance.State = 1;
                        enableDevice(true);
                        return true;
                    }
                    bIsInUse = true;
                }
            }
            // The device in use is still connected and no other one is: it stays in use.
            if (bIsInUse)
            {
                return true;
            }
            // This point is reached only when no device is connected, so the current device
            // record is cleared and the connection indicator and device menus are turned off.
            DeviceInfoMng.Instance.UiDevInfo.clear();
            enableDevice(false);
            return false;
        }

        /// <summary>
        /// 接続状態の変化を通知する
        /// </summary>
        /// <param name="deviceArray">デバイス情報の配列</param>
        /// <param name="bIsAdded">追加ならtrue、削除ならfalse</param>
        public void deviceChanged(DeviceInfo[] deviceArray, bool bIsAdded)
        {
            // Resets the measurement error counter and the error-display flag, whatever change is
            // reported.
            errCount = 0;
            errDisp = false;
        }

        /// <summary>
        /// 接続イメージの表示
        /// </summary>
        public void enableDevice(bool bIsEnable)
        {
            // The connection image and label and the date-setting and import menus all follow the
            // connection state.
            pictureBoxConnect.Visible = bIsEnable;
            labelConnect.Visible = bIsEnable;
            SetDateToolStripMenuItem.Enabled = bIsEnable;
            ImportToolStripMenuItem.Enabled = bIsEnable;
        }
        #endregion

        #region グラフ拡大縮小
        /// <summary>
        /// マウスホイールによるグラフの拡大縮小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Zoom levels as fractions of the current view. Index 0 is the full view, and each
            // wheel step up moves one entry further, down to 1 % at index 10.
            double[] tblZoom = new double[] { 1.00, 0.90, 0.80, 0.70, 0.60, 0.50, 0.40, 0.20, 0.10, 0.05, 0.01 };
            double viewMinX = chart1.ChartAreas[0].AxisX.Minimum;
            double viewMaxX = chart1.ChartAreas[0].AxisX.Maximum;
            double viewMinY = chart1.ChartAreas[0].AxisY.Minimum;
            double viewMaxY = chart1.ChartAreas[0].AxisY.Maximum;

            // The zoom is centred on the point last stored in savePosX and savePosY, not on the
            // mouse position in this event.
            double posX = savePosX;
            double posY = savePosY;

            // A stored point beyond either axis maximum leaves the view unchanged.
            if (posX > viewMaxX || posY > viewMaxY)
            {
                return;
            }

            // Wheel down from level 1 resets the view and sets the level to 0. At level 0 it
            // resets any axis that is still zoomed and ends the method. From higher levels the
            // level just drops by one.
            if (e.Delta < 0)
            {
                if (zoomValue == 1)
                {
                    chart1.ChartAreas[0].AxisX.ScaleView.ZoomReset();
                    chart1.ChartAreas[0].AxisY.ScaleView.ZoomReset();
                    zoomValue = 0;
                }
                else if (zoomValue == 0)
                {
                    if (chart1.ChartAreas[0].AxisX.ScaleView.ViewMaximum != viewMaxX ||
                        chart1.ChartAreas[0].AxisX.ScaleView.ViewMinimum != viewMinX)
                    {
                        chart1.ChartAreas[0].AxisX.ScaleView.ZoomReset();
                    }
                    if (chart1.ChartAreas[0].AxisY.ScaleView.ViewMaximum != viewMaxY ||
                        chart1.ChartAreas[0].AxisY.ScaleView.ViewMinimum != viewMinY)
                    {
                        chart1.ChartAreas[0].AxisY.ScaleView.ZoomReset();
                    }
                    return; //リセットしたのでAxis更新のためreturn
                }
                else
                    zoomValue--;
            }
            // Wheel up raises the level up to index 10; past that the view is already at its
            // smallest and nothing changes.
            if (e.Delta > 0)
            {
                if (zoomValue < tblZoom.Count() - 1)
                    zoomValue++;
                else
                    return; //最小表示範囲なのでAxis更新のためreturn
            }
            // The new range keeps the point at the same relative place. For example, posX 50 on an
            // axis from 0 to 100 at level 2 (0.80) gives 50 - 50 × 0.8 = 10 and 50 + 50 × 0.8 =
            // 90. After a wheel-down from level 1 the factor is 1.00, so the full axis range is
            // applied.
            double newViewMinX = posX - (posX - viewMinX) * tblZoom[zoomValue];
            double newViewMaxX = posX + (viewMaxX - posX) * tblZoom[zoomValue];
            double newViewMinY = posY - (posY - viewMinY) * tblZoom[zoomValue];
            double newViewMaxY = posY + (viewMaxY - posY) * tblZoom[zoomValue];
            chart1.ChartAreas[0].AxisX.ScaleView.Zoom(newViewMinX, newViewMaxX);
            chart1.ChartAreas[0].AxisY.ScaleView.Zoom(newViewMinY, newViewMaxY);

            // The axis label intervals are recalculated for the new range before the chart is
            // redrawn.
            ReSetInterval();
            chart1.Invalidate();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // No grid cell is current when the window first appears, so no session is selected
            // until the user picks one.
            dataGridSession.CurrentCell = null;
            dataGridDataList.CurrentCell = null;
            chart1.Update();
            Invalidate();
            ReSetInterval();
        }
        #endregion
        #region C関数DLL宣言
        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetMenuItemCount")]
        private static extern int GetMenuItemCount(IntPtr hMenu);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "DrawMenuBar")]
        private static extern bool DrawMenuBar(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "RemoveMenu")]
        private static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        /// <summary>
        /// Native HidApi write of length bytes from data to the device handle.
        /// </summary>
        [DllImport("HidApi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int sendData(IntPtr hHIDDev, int length, IntPtr data);
        #endregion

        #region セッションリスト
        /// <summary>
        /// データグリッドビュー一行の色指定
        /// </summary>
        private void dataGridSession_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // The selected current cell is drawn black on cyan, matching the cyan row colour set
            // in selectSessionData.
            if( dataGridSession.CurrentCell != null)
            {
                dataGridSession.CurrentCell.Style.SelectionForeColor = Color.Black;
                dataGridSession.CurrentCell.Style.SelectionBackColor = Color.Cyan;
            }
        }

        /// <summary>
        /// データセッション選択時の動作
        /// </summary>
        private void dataGridSession_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows or no current cell.
            if (dataGridSession.CurrentRow == null)
            {
                return;
            }
            int curRow = dataGridSession.CurrentRow.Index;
            selectSessionData(curRow, ref preRowIndex);
        }

        /// <summary>
        /// 行の選択色の変更
        /// </summary>
        /// <param name="curRow">選択行</param>
        /// <param name="preRow">直前の行</param>
        private void selectSessionData(int curRow, ref int preRow)
        {
            // The chosen row is painted cyan on every call, even when it was already selected.
            for (int i = 0; i < dataGridSession.Columns.Count; i++)
            {
                dataGridSession.Rows[curRow].Cells[i].Style.BackColor = Color.Cyan;
            }
            if (preRow != curRow)
            {
                // The grid is disabled while Application.DoEvents runs, so clicks processed during
                // that call cannot start another selection.
                dataGridSession.Enabled = false;
                if (preRow != -1)
                {
                    for (int i = 0; i < dataGridSession.Columns.Count; i++)
                    {
                        dataGridSession.Rows[preRow].Cells[i].Style.BackColor = Color.White;
                    }
                }
                // DoEvents processes pending messages so the new row colours are drawn before the
                // session details are updated.
                Application.DoEvents();

                bool bIsInitial = false;
                // When the very first selection is row 0, setSessionData is skipped; any later
                // change, or a first selection of another row, runs it.
                if (preRow == -1 && curRow == 0)
                    bIsInitial = true;
                preRow = curRow;

                // The setting labels are refreshed only for sessions that are not memo entries.
                if (sessionArray[curRow].isMemo == false)
                    setSessionInfo();

                if (bIsInitial == false)
                    setSessionData();
                // The max and min markers and labels appear only for a non-memo session with at
                // least one valid data row.
                pictureBoxMax.Visible = sessionArray[curRow].isMemo == false &&
                    sessionArray[curRow].validDataCount != 0 ? true : false;
                pictureBoxMin.Visible = sessionArray[curRow].isMemo == false &&
                    sessionArray[curRow].validDataCount != 0 ? true : false;
                labelMax.Visible = sessionArray[curRow].isMemo == false &&
                    sessionArray[curRow].validDataCount != 0 ? true : false;
                labelMin.Visible = sessionArray[curRow].isMemo == false &&
                    sessionArray[curRow].validDataCount != 0 ? true : false;
                // The grid is re-enabled and focused so keyboard navigation continues in the
                // session grid.
                dataGridSession.Enabled = true;
                dataGridSession.Focus();
            }
            

            // Moves the data grid's current cell to the first column of its current row.
            if (dataGridDataList.CurrentRow != null)
            {
                dataGridDataList.CurrentCell = dataGridDataList.CurrentRow.Cells[0];
            }
        }

        /// <summary>
        /// セッション情報の表示
        /// </summary>
        private void setSessionInfo()
        {
            // An empty grid leaves the labels as they are; otherwise the current row's session
            // must exist in sessionArray.
            if (dataGridSession.RowCount <= 0)
            {
                return;
            }
            int nCurRow = dataGridSession.CurrentRow.Index;
            // Indexed by the REC_INTERVAL code: indexes 0 to 3 get the seconds word and 4 to 7 the
            // minutes word. For example, code 5 (MIN_10) shows "10 " plus the minutes word, and
            // indexes 0 and 1 both read 1 second.
            string[] intervalStrA = { "1 ", "1 ", "10 ", "30 ", "1 ", "10 ", "30 ", "60 " };
            string[] memoryModeStrA = new string[2];
            string[] onoffStrA = new string[2];
            string[] avgLevel = { ResourceMng.Instance.resMgr.GetString("AVG_Level0"), ResourceMng.Instance.resMgr.GetString("AVG_Level1"),
                ResourceMng.Instance.resMgr.GetString("AVG_Level2"), ResourceMng.Instance.resMgr.GetString("AVG_Level3") };
            string[] rangeStrA = { "AUTO", "0.1mA", "1mA", "10mA", "100mA", "1A" };
            string[] CTInfStrA = { "Other", "40mm", "68mm", "110mm" };

            string minuteStr = ResourceMng.Instance.resMgr.GetString("Minute");
            string secondStr = ResourceMng.Instance.resMgr.GetString("Second");

            intervalStrA[0] += secondStr;
            intervalStrA[1] += secondStr;
            intervalStrA[2] += secondStr;
            intervalStrA[3] += secondStr;
            intervalStrA[4] += minuteStr;
            intervalStrA[5] += minuteStr;
            intervalStrA[6] += minuteStr;
            intervalStrA[7] += minuteStr;

            memoryModeStrA[0] = ResourceMng.Instance.resMgr.GetString("OneTime");
            memoryModeStrA[1] = ResourceMng.Instance.resMgr.GetString("Endless");
            onoffStrA[0] = "OFF";
            onoffStrA[1] = "ON";

            /* sessionNumが0の場合は表示しない */
            if (sessionArray[nCurRow].sessionNum == 0)
                labelSelNum.Text = null;
            else
                labelSelNum.Text = sessionArray[nCurRow].sessionNum.ToString("000");
            // Each label indexes a fixed table with the stored code, so the codes must stay within
            // the tables: interval 0-7, recMode 0-1, avgLevel 0-3, range 0-5 and CTInf 0-3. A code
            // outside those ranges raises IndexOutOfRangeException.
            labelInterval.Text = intervalStrA[sessionArray[nCurRow].recInterval];
            labelMemoryMode.Text = memoryModeStrA[sessionArray[nCurRow].recMode];
            labelRecMode.Text = sessionArray[nCurRow].isEvent ? onoffStrA[1] : onoffStrA[0];
            labelAvgLevel.Text = avgLevel[sessionArray[nCurRow].avgLevel];
            labelRange.Text = rangeStrA[sessionArray[nCurRow].range];
            labelCTInf.Text = CTInfStrA[sessionArray[nCurRow].CTInf];
            labelMeasMode.Text = sessionArray[nCurRow].measMode;
        }
        #endregion
    }
}
