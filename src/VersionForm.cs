/*
 * Shows the application name and version above an OK button in a small fixed dialog.
 */
using System;
using System.Windows.Forms;

namespace I0R700Link
{
    /// <summary>
    /// バージョン情報フォーム
    /// </summary>
    public class VersionForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Button buttonOK;

        public VersionForm()
        {
            InitializeComponent();
            // The resource manager must be set up before this form is built, because the title
            // comes from its "VersionInfo" string.
            this.Text = ResourceMng.Instance.resMgr.GetString("VersionInfo");
            label.Text = APP.NAME + Environment.NewLine + "Version " + APP.VERSION;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(24, 20);
            this.label.Name = "label";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(153, 72);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // VersionForm
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(240, 107);
            this.Controls.Add(this.label);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
