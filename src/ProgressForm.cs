/*
 * Shows an always-on-top progress dialog with no close box. The dialog is centred on the main form
 * and has a bar from 0 to 100, a main line of text, an optional second line and an optional
 * suspend button. The caller pushes text and values in, and each setter repaints the changed
 * control at once rather than waiting for the message loop. Pressing the suspend button only
 * raises a flag, which the caller polls through BIsSuspended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace I0R700Link
{
    /// <summary>
    /// 処理の進捗を表示するフォーム
    /// </summary>
    public class ProgressForm : System.Windows.Forms.Form
    {
        private MainForm mainForm;
        private bool bIsSuspended;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Label label2nd;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buttonSuspend;

        public ProgressForm(string text, MainForm frm)
        {
            mainForm = frm;
            InitializeComponent();
            label.Text = text;
        }

        public int ProgressMaxValue
        {
            get { return progressBar.Maximum; }
        }

        public bool BIsSuspended
        {
            get { return bIsSuspended; }
        }

        /// <summary>
        /// Example: for a main form at X 100 that is 1000 pixels wide and a dialog 326 wide, X is
        /// 100 + (1000 - 326) / 2 = 437.
        /// </summary>
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            // Centred on the main form, as SimpleForm is.
            this.Location = new System.Drawing.Point(mainForm.Location.X + (mainForm.Width - this.Width) / 2,
                                                     mainForm.Location.Y + (mainForm.Height - this.Height) / 2);
        }

        /// <summary>
        /// 2行目のテキストを表示する
        /// </summary>
        public void create2ndText(string text)
        {
            label2nd.Text = text;
            label2nd.Visible = true;
            this.Refresh();
        }

        public void setText(string text)
        {
            if (label.Text != text)
            {
                label.Text = text;
                // The callers loop on the form's thread, so the text is painted now.
                label.Refresh();
            }
        }

        /// <summary>
        /// The value must lie between 0 and 100, the bar's range; otherwise ProgressBar throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void changeValue(int value)
        {
            if (progressBar.Value != value)
            {
                progressBar.Value = value;
                progressBar.Refresh();
            }
        }

        /// <summary>
        /// 中断ボタンを表示する
        /// </summary>
        public void setSuspendButton(string caption)
        {
            buttonSuspend.Text = caption;
            buttonSuspend.Visible = true;
        }

        private void buttonSuspend_Click(object sender, EventArgs e)
        {
            // The flag is never cleared, so a single press stays set for the life of the form.
            bIsSuspended = true;
        }

        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.label2nd = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonSuspend = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(12, 12);
            this.label.Name = "label";
            // 
            // label2nd
            // 
            this.label2nd.AutoSize = true;
            this.label2nd.Location = new System.Drawing.Point(12, 34);
            this.label2nd.Name = "label2nd";
            this.label2nd.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 58);
            this.progressBar.Maximum = 100;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(296, 20);
            // 
            // buttonSuspend
            // 
            this.buttonSuspend.Location = new System.Drawing.Point(233, 86);
            this.buttonSuspend.Name = "buttonSuspend";
            this.buttonSuspend.Size = new System.Drawing.Size(75, 23);
            this.buttonSuspend.Visible = false;
            this.buttonSuspend.Click += new System.EventHandler(this.buttonSuspend_Click);
            // 
            // ProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 118);
            this.ControlBox = false;
            this.Controls.Add(this.label);
            this.Controls.Add(this.label2nd);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonSuspend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = APP.NAME;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
