using System;
using System.Drawing;
using System.Windows.Forms;

namespace I0R700Link
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// sendHidDataの排他制御用ロックオブジェクト
        /// </summary>
        private readonly object syncObject = new object();

        /// <summary>
        /// セッションファイル1つ分の情報（セッション一覧の1行）
        /// </summary>
        public class SESSION_FILE
        {
            public string filePath;
            public string unitName;
            public int sessionNum;
            public bool isMemo;
            // dispWholeUI clears this only once the whole START line has been read.
            public bool inValid = true;

            // メモ（最大値記録）
            public string maxTime;
            public double Ior;
            public double Io;
            public double Va;
            public double R;
            public double Rm;
            public int freq;

            // 記録設定
            public int recMode;
            public bool isEvent;
            public int recInterval;
            public int range;
            public int avgLevel;
            public int CTInf;
            public string measMode;
            public int measUnit;

            // 測定データ
            public int lineCount;
            public int validDataCount;
            public string startTime;
            public string endTime;
            public DateTime startDate;
            public DateTime endDate;
            public double maxVal;
            public double minVal;
            public int maxRow;
            public int minRow;
            public double max2Val;
            public double min2Val;
            public double max3Val;
            public double min3Val;
            public double avgVal;
            public bool isThereOL;
            public bool isThereMinusOL;
            public string P_OLDate;
            public string M_OLDate;
        }

        /// <summary>
        /// 測定データ1行分の第3項目の値（-1:データなし、-2:OL）
        /// </summary>
        public class SUB_DATA
        {
            public double R;
            public double Rmu;
            public double Rmv;
            public double Rmw;
            public double Vr;
            public double Vs;
            public double Vt;
            public double theta;
            public double Va;
        }
    }

    /// <summary>
    /// SelectionChanged only when the current cell moves, as in .NET Framework. Mono's grid raises it
    /// also when CurrentCell is set to the cell it already holds, and the session and data grids'
    /// handlers, which set each other's current cell, then call each other without end.
    /// </summary>
    public class SelectionDataGridView : DataGridView
    {
        private Point lastCellAddress = new Point(-1, -1);

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (CurrentCellAddress == lastCellAddress)
            {
                return;
            }
            lastCellAddress = CurrentCellAddress;
            base.OnSelectionChanged(e);
        }

        // The current cell goes away when the rows are cleared or it is set to null: forget it.
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            if (CurrentCell == null)
            {
                lastCellAddress = new Point(-1, -1);
            }
            base.OnCurrentCellChanged(e);
        }
    }

    /// <summary>
    /// SDカードファイル内のセッション位置情報
    /// </summary>
    public class FILE_SESSION_INF
    {
        public int num;
        public int count;
        public int lineCount;
        public int startLine;
        public int endLine;
    }
}
