/*
 * Appends each received packet as one line of hex bytes to a read-only, scrolling text box that
 * fills the window.
 */
using System;
using System.Windows.Forms;

namespace I0R700Link
{
    /// <summary>
    /// USB受信データの確認用フォーム（受信パケットを16進数で1行ずつ表示する）
    /// </summary>
    public class USBTestForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBox;

        public USBTestForm()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Multiline = true;
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ClientSize = new System.Drawing.Size(640, 320);
            this.Controls.Add(this.textBox);
            this.Text = "USB Test";
        }

        public void addRcvData(ref byte[] data)
        {
            // BitConverter turns {0x0A, 0xFF} into "0A-FF", which is printed as "0A FF"; an empty
            // array adds a blank line.
            textBox.AppendText(BitConverter.ToString(data).Replace("-", " ") + Environment.NewLine);
        }
    }
}
