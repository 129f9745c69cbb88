/*
 * Asks the user to confirm turning the graphed data into a report and to choose daily and weekly
 * graph output. The caller passes both graph counts to the constructor. On Load the form centers
 * itself over the area from FormsInfo, sets its texts from ResourceMng, disables a choice whose
 * count is zero, warns when a count exceeds 10, and restores both check states from SettingData.
 * OK writes the check states back and saves them to XML, while Cancel closes without saving.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace I0R700Link
{
    public partial class ReportConfirmForm : Form
    {
        /// <summary>
        /// Number of daily graphs to draw, read by setStrings for the count label, the zero check
        /// and the over-10 warning.
        /// </summary>
        private int dailyGraphCnt;
        private int weeklyGraphCnt;

        //constructor 
        public ReportConfirmForm(int dCnt, int wCnt)
        {
            dailyGraphCnt = dCnt;
            weeklyGraphCnt = wCnt;
            InitializeComponent();
        }


        //load
        private void ReportConfirmForm_Load(object sender, EventArgs e)
        {
            //表示位置の設定
            FormsInfo.Instance.MainForm.setWholeDisp();

            // setWholeDisp runs first so WholeLocation and WholeSize are current; centering uses
            // integer division, e.g. X 100, width 800, form width 384 gives 100 + 208 = 308.
            Location = new Point(FormsInfo.Instance.WholeLocation.X
                                + (FormsInfo.Instance.WholeSize.Width - Width)/2,
                                 FormsInfo.Instance.WholeLocation.Y
                                + (FormsInfo.Instance.WholeSize.Height - Height)/2);

            //サイズの変更ができないようにする
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;


            setStrings();


            //チェックボックスに保存されている内容を反映させる
            dailyCheckBox.Checked  = SettingData.Instance.BIsDailyGraph;
            // Set after setStrings, so a checkbox disabled for a zero count still shows, and on OK
            // saves, the stored setting.
            weeklyCheckBox.Checked = SettingData.Instance.BIsWeeklyGraph;
        }


        #region 関数
        //文字列を設定
        public void setStrings()
        {
            Text               = ResourceMng.Instance.resMgr.GetString("ConfirmMakingReport");
            Firstlabel.Text    = ResourceMng.Instance.resMgr.GetString("AreYouSureThisData");
            dailyCheckBox.Text       = ResourceMng.Instance.resMgr.GetString("MakeGraphOnADailyBasis");
            weeklyCheckBox.Text      = ResourceMng.Instance.resMgr.GetString("MakeGraphOnAWeeklyBasis");
            Cancelbutton.Text  = ResourceMng.Instance.resMgr.GetString("Cancel");
            dailyGCntLabel.Text
                 = ResourceMng.Instance.resMgr.GetString("drawGraphCount") + dailyGraphCnt.ToString();
                                                                
            weeklyGCntLabel.Text
                = ResourceMng.Instance.resMgr.GetString("drawGraphCount") + weeklyGraphCnt.ToString();

            // A zero count greys out both the checkbox and its count label, so that choice can't
            // be toggled.
            if (dailyGraphCnt == 0)
            {
                dailyCheckBox.Enabled  = false;
                dailyGCntLabel.Enabled = false;
            }
            if (weeklyGraphCnt == 0)
            {
                weeklyCheckBox.Enabled  = false;
                weeklyGCntLabel.Enabled = false;
            }


            //オーバーしているだけ警告を表示する
            if (dailyGraphCnt > 10)
            {
                // The warning appears only above 10 graphs: 11 triggers it, 10 does not. The
                // bitmap matches the picture box size, with the system warning icon drawn at its
                // top-left.
                Bitmap bitmap   = new Bitmap(pictureBoxDaily.Width, pictureBoxDaily.Height);
                Graphics graphics   = Graphics.FromImage(bitmap);
                graphics.DrawIcon(SystemIcons.Warning, 0, 0);
                graphics.Dispose();

                pictureBoxDaily.Image    = bitmap;

                labelTooMuch1.Text       = ResourceMng.Instance.resMgr.GetString("TooMuchTime");
            }
            else
            {
                // Both image and text are cleared, so a count of 10 or less leaves the row empty.
                pictureBoxDaily.Image    = null;
                labelTooMuch1.Text       = null;
            }

            //オーバーしているだけ警告を表示する
            if (weeklyGraphCnt > 10)
            {
                Bitmap bitmap  = new Bitmap(pictureBoxWeekly.Width, pictureBoxWeekly.Height);
                Graphics graphics  = Graphics.FromImage(bitmap);
                graphics.DrawIcon(SystemIcons.Warning, 0, 0);
                graphics.Dispose();

                pictureBoxWeekly.Image   = bitmap;
                labelTooMuch2.Text       = ResourceMng.Instance.resMgr.GetString("TooMuchTime");
            }
            else
            {
                pictureBoxWeekly.Image   = null;
                labelTooMuch2.Text       = null;
            }
        }
        #endregion


        #region OKボタンを押したとき
        /// <summary>
        /// Both check states are stored, even for a disabled checkbox, and written to XML before
        /// the form closes.
        /// </summary>
        private void OKbutton_Click(object sender, EventArgs e)
        {
            //チェックボックスの情報を保存する
            SettingData.Instance.BIsDailyGraph  = dailyCheckBox.Checked;
            SettingData.Instance.BIsWeeklyGraph = weeklyCheckBox.Checked;
            SettingData.SaveToXmlFile();


            //コントロールを閉じる
            Close();
            Dispose();
        }
        #endregion


        #region Cancelボタンを押したとき
        /// <summary>
        /// Leaves SettingData untouched; the designer gives this button DialogResult Cancel and OK
        /// DialogResult OK.
        /// </summary>
        private void Cancelbutton_Click(object sender, EventArgs e)
        {
            //コントロールを閉じる
            Close();
            Dispose();
        }

        #endregion


    }
}
