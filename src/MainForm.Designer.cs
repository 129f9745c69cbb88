namespace I0R700Link
{
    partial class MainForm
    {
        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenImportFolderMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetDateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LangToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.JpnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.USToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.initUiSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpDocToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxConnect = new System.Windows.Forms.PictureBox();
            this.labelConnect = new System.Windows.Forms.Label();
            this.labelSection = new System.Windows.Forms.Label();
            this.FolderName = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridSession = new I0R700Link.SelectionDataGridView();
            this.SessionNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ior = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Io = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Va = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Freq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSelNum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelInterval = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelMemoryMode = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelRecMode = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelAvgLevel = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.labelRange = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelMeasMode = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.labelCTInf = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextMenuStripGraph = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Disp3rdGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DispNot3rdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AvgMarkONToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AvgMarkOFFONToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel3 = new System.Windows.Forms.Panel();
            this.comboBoxSelData = new System.Windows.Forms.ComboBox();
            this.groupBoxCurData = new System.Windows.Forms.GroupBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelDateText = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.labelIor = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.labelIo = new System.Windows.Forms.Label();
            this.labelRTitle = new System.Windows.Forms.Label();
            this.labelR = new System.Windows.Forms.Label();
            this.labelRmu = new System.Windows.Forms.Label();
            this.labelRu = new System.Windows.Forms.Label();
            this.labelRmv = new System.Windows.Forms.Label();
            this.labelRv = new System.Windows.Forms.Label();
            this.labelRmw = new System.Windows.Forms.Label();
            this.labelRw = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.labelVr = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.labelVs = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.labelVt = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelTheta = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelVa = new System.Windows.Forms.Label();
            this.pictureBoxMax = new System.Windows.Forms.PictureBox();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelMaxValue = new System.Windows.Forms.Label();
            this.pictureBoxMin = new System.Windows.Forms.PictureBox();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMinValue = new System.Windows.Forms.Label();
            this.buttonReport = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dataGridDataList = new I0R700Link.SelectionDataGridView();
            this.No = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ior_mA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Io_mA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.R = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MainFormTimer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSession)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.contextMenuStripGraph.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBoxCurData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDataList)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.SetupToolStripMenuItem,
            this.HelpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.OpenImportFolderMenu,
            this.ImportToolStripMenuItem,
            this.EndToolStripMenuItem});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            this.toolStripMenuItemFile.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // OpenImportFolderMenu
            // 
            this.OpenImportFolderMenu.Name = "OpenImportFolderMenu";
            this.OpenImportFolderMenu.Text = "Import folder";
            this.OpenImportFolderMenu.Click += new System.EventHandler(this.OpenImportFolderMenu_Click);
            // 
            // ImportToolStripMenuItem
            // 
            this.ImportToolStripMenuItem.Enabled = false;
            this.ImportToolStripMenuItem.Name = "ImportToolStripMenuItem";
            this.ImportToolStripMenuItem.Text = "Import";
            this.ImportToolStripMenuItem.Click += new System.EventHandler(this.ImportToolStripMenuItem_Click);
            // 
            // EndToolStripMenuItem
            // 
            this.EndToolStripMenuItem.Name = "EndToolStripMenuItem";
            this.EndToolStripMenuItem.Text = "Exit";
            this.EndToolStripMenuItem.Click += new System.EventHandler(this.EndToolStripMenuItem_Click);
            // 
            // SetupToolStripMenuItem
            // 
            this.SetupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetDateToolStripMenuItem,
            this.LangToolStripMenuItem,
            this.initUiSizeToolStripMenuItem,
            this.ReportToolStripMenuItem});
            this.SetupToolStripMenuItem.Name = "SetupToolStripMenuItem";
            this.SetupToolStripMenuItem.Text = "Setting";
            // 
            // SetDateToolStripMenuItem
            // 
            this.SetDateToolStripMenuItem.Enabled = false;
            this.SetDateToolStripMenuItem.Name = "SetDateToolStripMenuItem";
            this.SetDateToolStripMenuItem.Text = "Date";
            this.SetDateToolStripMenuItem.Click += new System.EventHandler(this.SetDateToolStripMenuItem_Click);
            // 
            // LangToolStripMenuItem
            // 
            this.LangToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.JpnToolStripMenuItem,
            this.USToolStripMenuItem});
            this.LangToolStripMenuItem.Name = "LangToolStripMenuItem";
            this.LangToolStripMenuItem.Text = "Language";
            this.LangToolStripMenuItem.Click += new System.EventHandler(this.LangToolStripMenuItem_Click);
            // 
            // JpnToolStripMenuItem
            // 
            this.JpnToolStripMenuItem.Name = "JpnToolStripMenuItem";
            this.JpnToolStripMenuItem.Text = "Japanese";
            this.JpnToolStripMenuItem.Click += new System.EventHandler(this.JpnToolStripMenuItem_Click);
            // 
            // USToolStripMenuItem
            // 
            this.USToolStripMenuItem.Name = "USToolStripMenuItem";
            this.USToolStripMenuItem.Text = "English";
            this.USToolStripMenuItem.Click += new System.EventHandler(this.USToolStripMenuItem_Click);
            // 
            // initUiSizeToolStripMenuItem
            // 
            this.initUiSizeToolStripMenuItem.Name = "initUiSizeToolStripMenuItem";
            this.initUiSizeToolStripMenuItem.Text = "Window";
            this.initUiSizeToolStripMenuItem.Click += new System.EventHandler(this.initUiSizeToolStripMenuItem_Click);
            // 
            // ReportToolStripMenuItem
            // 
            this.ReportToolStripMenuItem.Name = "ReportToolStripMenuItem";
            this.ReportToolStripMenuItem.Text = "Report";
            this.ReportToolStripMenuItem.Click += new System.EventHandler(this.ReportToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpDocToolStripMenuItem,
            this.WebToolStripMenuItem,
            this.VersionToolStripMenuItem});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            this.HelpToolStripMenuItem.Text = "Help";
            // 
            // HelpDocToolStripMenuItem
            // 
            this.HelpDocToolStripMenuItem.Name = "HelpDocToolStripMenuItem";
            this.HelpDocToolStripMenuItem.Text = "Contents";
            this.HelpDocToolStripMenuItem.Click += new System.EventHandler(this.目次CToolStripMenuItem_Click);
            // 
            // WebToolStripMenuItem
            // 
            this.WebToolStripMenuItem.Name = "WebToolStripMenuItem";
            this.WebToolStripMenuItem.Text = "Web";
            this.WebToolStripMenuItem.Click += new System.EventHandler(this.WebToolStripMenuItem_Click);
            // 
            // VersionToolStripMenuItem
            // 
            this.VersionToolStripMenuItem.Name = "VersionToolStripMenuItem";
            this.VersionToolStripMenuItem.Text = "Version";
            this.VersionToolStripMenuItem.Click += new System.EventHandler(this.VersionToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBoxConnect);
            this.panel1.Controls.Add(this.labelConnect);
            this.panel1.Controls.Add(this.labelSection);
            this.panel1.Controls.Add(this.FolderName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1000, 28);
            this.panel1.TabIndex = 1;
            // 
            // pictureBoxConnect
            // 
            this.pictureBoxConnect.Location = new System.Drawing.Point(8, 6);
            this.pictureBoxConnect.Name = "pictureBoxConnect";
            this.pictureBoxConnect.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxConnect.TabStop = false;
            // 
            // labelConnect
            // 
            this.labelConnect.AutoSize = true;
            this.labelConnect.Location = new System.Drawing.Point(28, 8);
            this.labelConnect.Name = "labelConnect";
            // 
            // labelSection
            // 
            this.labelSection.AutoSize = true;
            this.labelSection.Location = new System.Drawing.Point(160, 8);
            this.labelSection.Name = "labelSection";
            // 
            // FolderName
            // 
            this.FolderName.AutoSize = true;
            this.FolderName.Location = new System.Drawing.Point(320, 8);
            this.FolderName.Name = "FolderName";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 52);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridSession);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 648);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 2;
            // 
            // dataGridSession
            // 
            this.dataGridSession.AllowUserToAddRows = false;
            this.dataGridSession.AllowUserToDeleteRows = false;
            this.dataGridSession.AllowUserToResizeRows = false;
            this.dataGridSession.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridSession.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SessionNum,
            this.FileName,
            this.MaxDate,
            this.Ior,
            this.Io,
            this.Va,
            this.RM,
            this.Freq,
            this.DataCount});
            this.dataGridSession.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridSession.MultiSelect = false;
            this.dataGridSession.Name = "dataGridSession";
            this.dataGridSession.ReadOnly = true;
            this.dataGridSession.RowHeadersVisible = false;
            this.dataGridSession.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridSession.TabIndex = 0;
            this.dataGridSession.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridSession_RowPrePaint);
            this.dataGridSession.SelectionChanged += new System.EventHandler(this.dataGridSession_SelectionChanged);
            this.dataGridSession.Sorted += new System.EventHandler(this.dataGridSession_Sorted);
            this.dataGridSession.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridSession_KeyDown);
            // 
            // SessionNum
            // 
            this.SessionNum.HeaderText = "Session";
            this.SessionNum.Name = "SessionNum";
            this.SessionNum.ReadOnly = true;
            this.SessionNum.Width = 60;
            // 
            // FileName
            // 
            this.FileName.HeaderText = "File name";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            // 
            // MaxDate
            // 
            this.MaxDate.HeaderText = "Memo Date";
            this.MaxDate.Name = "MaxDate";
            this.MaxDate.ReadOnly = true;
            this.MaxDate.Width = 140;
            // 
            // Ior
            // 
            this.Ior.HeaderText = "Ior";
            this.Ior.Name = "Ior";
            this.Ior.ReadOnly = true;
            this.Ior.Width = 70;
            // 
            // Io
            // 
            this.Io.HeaderText = "Io";
            this.Io.Name = "Io";
            this.Io.ReadOnly = true;
            this.Io.Width = 70;
            // 
            // Va
            // 
            this.Va.HeaderText = "Va";
            this.Va.Name = "Va";
            this.Va.ReadOnly = true;
            this.Va.Width = 70;
            // 
            // RM
            // 
            this.RM.HeaderText = "R";
            this.RM.Name = "RM";
            this.RM.ReadOnly = true;
            this.RM.Width = 70;
            // 
            // Freq
            // 
            this.Freq.HeaderText = "Freq";
            this.Freq.Name = "Freq";
            this.Freq.ReadOnly = true;
            this.Freq.Width = 50;
            // 
            // DataCount
            // 
            this.DataCount.HeaderText = "Count";
            this.DataCount.Name = "DataCount";
            this.DataCount.ReadOnly = true;
            this.DataCount.Width = 70;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.labelSelNum);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.labelInterval);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.labelMemoryMode);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.labelRecMode);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.labelAvgLevel);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.labelRange);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.labelMeasMode);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.labelCTInf);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 200);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Session";
            // 
            // label1 .. labelCTInf: caption at X 8, value at X 150, one row each 22 pixels
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 20);
            this.labelSelNum.AutoSize = true;
            this.labelSelNum.Location = new System.Drawing.Point(150, 20);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 42);
            this.labelInterval.AutoSize = true;
            this.labelInterval.Location = new System.Drawing.Point(150, 42);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.labelMemoryMode.AutoSize = true;
            this.labelMemoryMode.Location = new System.Drawing.Point(150, 64);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 86);
            this.labelRecMode.AutoSize = true;
            this.labelRecMode.Location = new System.Drawing.Point(150, 86);
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 108);
            this.labelAvgLevel.AutoSize = true;
            this.labelAvgLevel.Location = new System.Drawing.Point(150, 108);
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 130);
            this.labelRange.AutoSize = true;
            this.labelRange.Location = new System.Drawing.Point(150, 130);
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 152);
            this.labelMeasMode.AutoSize = true;
            this.labelMeasMode.Location = new System.Drawing.Point(150, 152);
            this.label20.AutoEllipsis = true;
            this.label20.Location = new System.Drawing.Point(8, 174);
            this.label20.Size = new System.Drawing.Size(140, 15);
            this.labelCTInf.AutoSize = true;
            this.labelCTInf.Location = new System.Drawing.Point(150, 174);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.chart1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.splitter1);
            this.panel2.Controls.Add(this.dataGridDataList);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.panel2.TabIndex = 0;
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.ContextMenuStrip = this.contextMenuStripGraph;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Color = System.Drawing.Color.MidnightBlue;
            series1.Name = "Ior";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Color = System.Drawing.Color.Red;
            series2.Name = "Io";
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series3.Color = System.Drawing.Color.DarkGreen;
            series3.Name = "3rd";
            series3.YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
            this.chart1.Series.Add(series1);
            this.chart1.Series.Add(series2);
            this.chart1.Series.Add(series3);
            this.chart1.TabIndex = 3;
            this.chart1.PrePaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.chart1_PrePaint);
            this.chart1.Click += new System.EventHandler(this.chart1_Click);
            this.chart1.Paint += new System.Windows.Forms.PaintEventHandler(this.chart1_Paint);
            this.chart1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chart1_KeyDown);
            this.chart1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseClick);
            // 
            // contextMenuStripGraph
            // 
            this.contextMenuStripGraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Disp3rdGraphToolStripMenuItem,
            this.DispNot3rdToolStripMenuItem,
            this.AvgMarkONToolStripMenuItem,
            this.AvgMarkOFFONToolStripMenuItem});
            this.contextMenuStripGraph.Name = "contextMenuStripGraph";
            // 
            // Disp3rdGraphToolStripMenuItem
            // 
            this.Disp3rdGraphToolStripMenuItem.Name = "Disp3rdGraphToolStripMenuItem";
            this.Disp3rdGraphToolStripMenuItem.Text = "3rd graph ON";
            this.Disp3rdGraphToolStripMenuItem.Click += new System.EventHandler(this.Disp3rdGraphToolStripMenuItem_Click);
            // 
            // DispNot3rdToolStripMenuItem
            // 
            this.DispNot3rdToolStripMenuItem.Name = "DispNot3rdToolStripMenuItem";
            this.DispNot3rdToolStripMenuItem.Text = "3rd graph OFF";
            this.DispNot3rdToolStripMenuItem.Click += new System.EventHandler(this.DispNot3rdToolStripMenuItem_Click);
            // 
            // AvgMarkONToolStripMenuItem
            // 
            this.AvgMarkONToolStripMenuItem.Name = "AvgMarkONToolStripMenuItem";
            this.AvgMarkONToolStripMenuItem.Text = "AVG mark ON";
            this.AvgMarkONToolStripMenuItem.Click += new System.EventHandler(this.AvgMarkONToolStripMenuItem_Click);
            // 
            // AvgMarkOFFONToolStripMenuItem
            // 
            this.AvgMarkOFFONToolStripMenuItem.Name = "AvgMarkOFFONToolStripMenuItem";
            this.AvgMarkOFFONToolStripMenuItem.Text = "AVG mark OFF";
            this.AvgMarkOFFONToolStripMenuItem.Click += new System.EventHandler(this.AvgMarkOFFONToolStripMenuItem_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.comboBoxSelData);
            this.panel3.Controls.Add(this.groupBoxCurData);
            this.panel3.Controls.Add(this.pictureBoxMax);
            this.panel3.Controls.Add(this.labelMax);
            this.panel3.Controls.Add(this.labelMaxValue);
            this.panel3.Controls.Add(this.pictureBoxMin);
            this.panel3.Controls.Add(this.labelMin);
            this.panel3.Controls.Add(this.labelMinValue);
            this.panel3.Controls.Add(this.buttonReport);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(230, 444);
            this.panel3.TabIndex = 2;
            this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
            // 
            // comboBoxSelData
            // 
            this.comboBoxSelData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelData.Items.AddRange(new object[] {
            "R/MOhm",
            "Ru/MOhm",
            "Rv/MOhm",
            "Rw/MOhm",
            "VrS /V",
            "VsT /V",
            "VtR /V",
            "Vr/V",
            "Vs/V",
            "Vt/V",
            "Va",
            "Theta",
            "Freq/Hz"});
            this.comboBoxSelData.Location = new System.Drawing.Point(6, 6);
            this.comboBoxSelData.Name = "comboBoxSelData";
            this.comboBoxSelData.Size = new System.Drawing.Size(218, 20);
            this.comboBoxSelData.TabIndex = 0;
            this.comboBoxSelData.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelData_SelectedIndexChanged);
            // 
            // groupBoxCurData
            // 
            this.groupBoxCurData.Controls.Add(this.labelDate);
            this.groupBoxCurData.Controls.Add(this.labelDateText);
            this.groupBoxCurData.Controls.Add(this.label18);
            this.groupBoxCurData.Controls.Add(this.labelIor);
            this.groupBoxCurData.Controls.Add(this.label17);
            this.groupBoxCurData.Controls.Add(this.labelIo);
            this.groupBoxCurData.Controls.Add(this.labelRTitle);
            this.groupBoxCurData.Controls.Add(this.labelR);
            this.groupBoxCurData.Controls.Add(this.labelRmu);
            this.groupBoxCurData.Controls.Add(this.labelRu);
            this.groupBoxCurData.Controls.Add(this.labelRmv);
            this.groupBoxCurData.Controls.Add(this.labelRv);
            this.groupBoxCurData.Controls.Add(this.labelRmw);
            this.groupBoxCurData.Controls.Add(this.labelRw);
            this.groupBoxCurData.Controls.Add(this.label15);
            this.groupBoxCurData.Controls.Add(this.labelVr);
            this.groupBoxCurData.Controls.Add(this.label14);
            this.groupBoxCurData.Controls.Add(this.labelVs);
            this.groupBoxCurData.Controls.Add(this.label13);
            this.groupBoxCurData.Controls.Add(this.labelVt);
            this.groupBoxCurData.Controls.Add(this.label12);
            this.groupBoxCurData.Controls.Add(this.labelTheta);
            this.groupBoxCurData.Controls.Add(this.label7);
            this.groupBoxCurData.Controls.Add(this.labelVa);
            this.groupBoxCurData.Location = new System.Drawing.Point(6, 32);
            this.groupBoxCurData.Name = "groupBoxCurData";
            this.groupBoxCurData.Size = new System.Drawing.Size(218, 290);
            this.groupBoxCurData.TabIndex = 1;
            this.groupBoxCurData.TabStop = false;
            this.groupBoxCurData.Text = "Select data";
            // 
            // labelDate .. labelVa: caption at X 8, value at X 60, one row each 22 pixels
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(8, 20);
            this.labelDateText.AutoSize = true;
            this.labelDateText.Location = new System.Drawing.Point(60, 20);
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 42);
            this.label18.Text = "Ior:";
            this.labelIor.AutoSize = true;
            this.labelIor.Location = new System.Drawing.Point(60, 42);
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 64);
            this.label17.Text = "Io:";
            this.labelIo.AutoSize = true;
            this.labelIo.Location = new System.Drawing.Point(60, 64);
            this.labelRTitle.AutoSize = true;
            this.labelRTitle.Location = new System.Drawing.Point(8, 86);
            this.labelRTitle.Text = "R:";
            this.labelR.AutoSize = true;
            this.labelR.Location = new System.Drawing.Point(60, 86);
            this.labelRmu.AutoSize = true;
            this.labelRmu.Location = new System.Drawing.Point(8, 108);
            this.labelRu.AutoSize = true;
            this.labelRu.Location = new System.Drawing.Point(60, 108);
            this.labelRmv.AutoSize = true;
            this.labelRmv.Location = new System.Drawing.Point(8, 130);
            this.labelRv.AutoSize = true;
            this.labelRv.Location = new System.Drawing.Point(60, 130);
            this.labelRmw.AutoSize = true;
            this.labelRmw.Location = new System.Drawing.Point(8, 152);
            this.labelRw.AutoSize = true;
            this.labelRw.Location = new System.Drawing.Point(60, 152);
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 174);
            this.label15.Text = "Vr:";
            this.labelVr.AutoSize = true;
            this.labelVr.Location = new System.Drawing.Point(60, 174);
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 196);
            this.label14.Text = "Vs:";
            this.labelVs.AutoSize = true;
            this.labelVs.Location = new System.Drawing.Point(60, 196);
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 218);
            this.label13.Text = "Vt:";
            this.labelVt.AutoSize = true;
            this.labelVt.Location = new System.Drawing.Point(60, 218);
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 240);
            this.label12.Text = "θ:";
            this.labelTheta.AutoSize = true;
            this.labelTheta.Location = new System.Drawing.Point(60, 240);
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 262);
            this.label7.Text = "Va:";
            this.labelVa.AutoSize = true;
            this.labelVa.Location = new System.Drawing.Point(60, 262);
            // 
            // pictureBoxMax
            // 
            this.pictureBoxMax.Location = new System.Drawing.Point(8, 332);
            this.pictureBoxMax.Name = "pictureBoxMax";
            this.pictureBoxMax.Size = new System.Drawing.Size(12, 12);
            this.pictureBoxMax.TabStop = false;
            // 
            // labelMax
            // 
            this.labelMax.AutoSize = true;
            this.labelMax.Location = new System.Drawing.Point(24, 332);
            this.labelMax.Name = "labelMax";
            this.labelMax.Text = "Max";
            // 
            // labelMaxValue
            // 
            this.labelMaxValue.AutoSize = true;
            this.labelMaxValue.Location = new System.Drawing.Point(24, 350);
            this.labelMaxValue.Name = "labelMaxValue";
            // 
            // pictureBoxMin
            // 
            this.pictureBoxMin.Location = new System.Drawing.Point(8, 372);
            this.pictureBoxMin.Name = "pictureBoxMin";
            this.pictureBoxMin.Size = new System.Drawing.Size(12, 12);
            this.pictureBoxMin.TabStop = false;
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Location = new System.Drawing.Point(24, 372);
            this.labelMin.Name = "labelMin";
            this.labelMin.Text = "Min";
            // 
            // labelMinValue
            // 
            this.labelMinValue.AutoSize = true;
            this.labelMinValue.Location = new System.Drawing.Point(24, 390);
            this.labelMinValue.Name = "labelMinValue";
            // 
            // buttonReport
            // 
            this.buttonReport.Location = new System.Drawing.Point(6, 414);
            this.buttonReport.Name = "buttonReport";
            this.buttonReport.Size = new System.Drawing.Size(218, 26);
            this.buttonReport.TabIndex = 2;
            this.buttonReport.Text = "Report";
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(400, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 444);
            this.splitter1.TabStop = false;
            // 
            // dataGridDataList
            // 
            this.dataGridDataList.AllowUserToAddRows = false;
            this.dataGridDataList.AllowUserToDeleteRows = false;
            this.dataGridDataList.AllowUserToResizeRows = false;
            this.dataGridDataList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridDataList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.No,
            this.Date,
            this.Ior_mA,
            this.Io_mA,
            this.R});
            this.dataGridDataList.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridDataList.MultiSelect = false;
            this.dataGridDataList.Name = "dataGridDataList";
            this.dataGridDataList.ReadOnly = true;
            this.dataGridDataList.RowHeadersVisible = false;
            this.dataGridDataList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridDataList.Size = new System.Drawing.Size(400, 444);
            this.dataGridDataList.TabIndex = 1;
            this.dataGridDataList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridDataList_CellContentClick);
            this.dataGridDataList.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridDataList_RowPrePaint);
            this.dataGridDataList.SelectionChanged += new System.EventHandler(this.dataGridDataList_SelectionChanged);
            this.dataGridDataList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridDataList_KeyDown);
            // 
            // No
            // 
            this.No.HeaderText = "No";
            this.No.Name = "No";
            this.No.ReadOnly = true;
            this.No.Width = 50;
            // 
            // Date
            // 
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.Width = 140;
            // 
            // Ior_mA
            // 
            this.Ior_mA.HeaderText = "Ior(mA)";
            this.Ior_mA.Name = "Ior_mA";
            this.Ior_mA.ReadOnly = true;
            this.Ior_mA.Width = 70;
            // 
            // Io_mA
            // 
            this.Io_mA.HeaderText = "Io(mA)";
            this.Io_mA.Name = "Io_mA";
            this.Io_mA.ReadOnly = true;
            this.Io_mA.Width = 70;
            // 
            // R
            // 
            this.R.HeaderText = "R_MOhm";
            this.R.Name = "R";
            this.R.ReadOnly = true;
            this.R.Width = 70;
            // 
            // MainFormTimer
            // 
            this.MainFormTimer.Interval = 1000;
            this.MainFormTimer.Tick += new System.EventHandler(this.MainFormTimer_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "I0R700 Link";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnect)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSession)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.contextMenuStripGraph.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.groupBoxCurData.ResumeLayout(false);
            this.groupBoxCurData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDataList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
