/*
 * Shows a small fixed-size message window titled "I0R700 Link" with its Close command removed from
 * the system menu. On load it centers itself over the given MainForm and widens to fit the
 * message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace I0R700Link
{
    public class SimpleForm : System.Windows.Forms.Form
    {
        private string text;
        private MainForm mainForm;
        private System.Windows.Forms.Label label;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Reading Handle creates the window so its system menu can be edited. SC_CLOSE is removed
        /// by command, and the message is shown only once Load runs.
        /// </summary>
        public SimpleForm(string msg, MainForm frm)
        {
            mainForm = frm;
            text = msg;
            InitializeComponent();

            IntPtr mh = DllApi.GetSystemMenu(this.Handle, 0);
            DllApi.RemoveMenu(mh, WINDOWS_DEF.SC_CLOSE, WINDOWS_DEF.MF_BYCOMMAND);
        }

        private void SimpleForm_Load(object sender, System.EventArgs e)
        {
            // This overrides the designer's CenterScreen. For example, a main form at X=100 and
            // width 800 with this form 300 wide gives X = 100 + (800 - 300) / 2 = 350.
            this.Location = new System.Drawing.Point(mainForm.Location.X + (mainForm.Width - this.Width) / 2,
                                                     mainForm.Location.Y + (mainForm.Height - this.Height) / 2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "I0R700 Link";
            this.setText(text);
        }

        public void setText(string text)
        {
            // The label is AutoSize, so its width follows the text. The form widens to label width
            // + 40 but never shrinks.
            int oldWidth = this.label.Width;
            this.label.Text = text;
            if (this.label.Width + 40 > this.Width)
            {
                this.Width = this.label.Width + 40;
            }
            if (oldWidth != this.label.Width)
            {
                // The label is re-centered only when its width changed. A 200-pixel label in a
                // 240-pixel form lands at X=20.
                this.label.Location = new System.Drawing.Point((this.Width - this.label.Width) / 2, this.label.Location.Y);
            }
            // Repaints at once so the new text shows without waiting for the next paint message.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The icon is loaded from this form's own embedded resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleForm));
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(12, 23);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(29, 12);
            this.label.TabIndex = 0;
            this.label.Text = "label";
            // 
            // SimpleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(150, 59);
            this.Controls.Add(this.label);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SimpleForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SimpleForm";
            this.Load += new System.EventHandler(this.SimpleForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
