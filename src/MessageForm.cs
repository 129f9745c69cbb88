/*
 * Shows a fixed-size dialog with an icon, the given lines joined into one label, and an OK button.
 * The caller sets ChNumber and may move or retitle the form. However the form closes, it tells the
 * main form through FormsInfo to clear the error message of that channel. The form itself never
 * reads BIsError; it is kept for callers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace I0R700Link
{
    /// <summary>
    /// 通信エラーなどのメッセージを表示するフォーム
    /// </summary>
    public class MessageForm : System.Windows.Forms.Form
    {
        private bool bIsError;
        private int chNumber;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Button buttonOK;

        public MessageForm(string[] lines, Icon icon)
        {
            InitializeComponent();
            // The icon is turned into a bitmap for the 32 by 32 picture box.
            pictureBox.Image = icon.ToBitmap();
            label.Text = string.Join(Environment.NewLine, lines);
        }

        public bool BIsError
        {
            get { return bIsError; }
            set { bIsError = value; }
        }

        public int ChNumber
        {
            get { return chNumber; }
            set { chNumber = value; }
        }

        public void moveLocation(int dx, int dy)
        {
            this.Location = new System.Drawing.Point(this.Location.X + dx, this.Location.Y + dy);
        }

        public void titleAddition(string text)
        {
            this.Text += text;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MessageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ChNumber is 0 unless the caller set it, so it must be set before the form can close.
            FormsInfo.Instance.MainForm.clearErrorMessage(chNumber);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.label = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(12, 12);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(56, 12);
            this.label.Name = "label";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(213, 76);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // MessageForm
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(300, 111);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.label);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = APP.NAME;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
