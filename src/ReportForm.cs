/*
 * Edits the report header fields: management number, department and person in charge. On Load it
 * centers itself over the area from FormsInfo, blocks resizing, sets its labels from ResourceMng
 * and fills the text boxes from SettingData. OK copies the three texts back into SettingData and
 * saves them to XML.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace I0R700Link
{
    public partial class ReportForm : Form
    {

        //constructor 
        public ReportForm()
        {
            InitializeComponent();
        }


        //load
        private void ReportForm_Load(object sender, EventArgs e)
        {
            //表示位置の設定
            FormsInfo.Instance.MainForm.setWholeDisp();

            // The form's origin is the area's origin plus half the difference between the area's
            // size and the form's size, with integer division.
            Location = new Point(FormsInfo.Instance.WholeLocation.X
                                + (FormsInfo.Instance.WholeSize.Width - Width)/2,
                                 FormsInfo.Instance.WholeLocation.Y
                                + (FormsInfo.Instance.WholeSize.Height - Height)/2);

            //サイズの変更ができないようにする
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;

            setStrings();
        }


        #region 関数
        //文字列を設定
        public void setStrings()
        {
            Text                = ResourceMng.Instance.resMgr.GetString("Report");
            labelReportTitle.Text   = ResourceMng.Instance.resMgr.GetString("SettingReport");
            labelNumber.Text        = ResourceMng.Instance.resMgr.GetString("ManagementNumber");
            labelDepartment.Text    = ResourceMng.Instance.resMgr.GetString("Department");
            labelCharge.Text        = ResourceMng.Instance.resMgr.GetString("PersonInCharge");

            // The text boxes start with the stored values, so pressing OK without edits saves them
            // unchanged.
            NumberTextBox.Text      = SettingData.Instance.ManagementNum;
            DepartmentTextBox.Text  = SettingData.Instance.Department;
            ChargeTextBox.Text      = SettingData.Instance.ChargeName;
        }
        #endregion


        //OKを押した時
        private void OKbutton_Click(object sender, EventArgs e)
        {
            // Each text is stored as typed, empty strings included, before the XML save.
            SettingData.Instance.ManagementNum = NumberTextBox.Text;
            SettingData.Instance.Department    = DepartmentTextBox.Text;
            SettingData.Instance.ChargeName    = ChargeTextBox.Text;
            SettingData.SaveToXmlFile();


            //コントロールを閉じる
            Close();
            Dispose();
        }

    }
}
