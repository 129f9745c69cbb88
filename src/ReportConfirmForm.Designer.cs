using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace I0R700Link
{
    partial class ReportConfirmForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportConfirmForm));
            this.OKbutton = new System.Windows.Forms.Button();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.Firstlabel = new System.Windows.Forms.Label();
            this.dailyCheckBox = new System.Windows.Forms.CheckBox();
            this.weeklyCheckBox = new System.Windows.Forms.CheckBox();
            this.dailyGCntLabel = new System.Windows.Forms.Label();
            this.pictureBoxDaily = new System.Windows.Forms.PictureBox();
            this.pictureBoxWeekly = new System.Windows.Forms.PictureBox();
            this.weeklyGCntLabel = new System.Windows.Forms.Label();
            this.labelTooMuch1 = new System.Windows.Forms.Label();
            this.labelTooMuch2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDaily)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWeekly)).BeginInit();
            this.SuspendLayout();
            // 
            // OKbutton
            // 
            this.OKbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKbutton.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.OKbutton.Location = new System.Drawing.Point(200, 204);
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.Size = new System.Drawing.Size(75, 23);
            this.OKbutton.TabIndex = 8;
            this.OKbutton.Text = "OK";
            this.OKbutton.UseVisualStyleBackColor = true;
            this.OKbutton.Click += new System.EventHandler(this.OKbutton_Click);
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancelbutton.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Cancelbutton.Location = new System.Drawing.Point(281, 204);
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Size = new System.Drawing.Size(75, 23);
            this.Cancelbutton.TabIndex = 9;
            this.Cancelbutton.Text = "キャンセル";
            this.Cancelbutton.UseVisualStyleBackColor = true;
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // Firstlabel
            // 
            this.Firstlabel.AutoSize = true;
            this.Firstlabel.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Firstlabel.Location = new System.Drawing.Point(12, 17);
            this.Firstlabel.Name = "Firstlabel";
            this.Firstlabel.Size = new System.Drawing.Size(305, 15);
            this.Firstlabel.TabIndex = 10;
            this.Firstlabel.Text = "現在グラフに表示しているデータを報告書にしてよろしいですか？";
            // 
            // dailyCheckBox
            // 
            this.dailyCheckBox.AutoSize = true;
            this.dailyCheckBox.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dailyCheckBox.Location = new System.Drawing.Point(12, 47);
            this.dailyCheckBox.Name = "dailyCheckBox";
            this.dailyCheckBox.Size = new System.Drawing.Size(150, 19);
            this.dailyCheckBox.TabIndex = 11;
            this.dailyCheckBox.Text = "日ごとにグラフを作成します";
            this.dailyCheckBox.UseVisualStyleBackColor = true;
            // 
            // weeklyCheckBox
            // 
            this.weeklyCheckBox.AutoSize = true;
            this.weeklyCheckBox.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.weeklyCheckBox.Location = new System.Drawing.Point(12, 128);
            this.weeklyCheckBox.Name = "weeklyCheckBox";
            this.weeklyCheckBox.Size = new System.Drawing.Size(150, 19);
            this.weeklyCheckBox.TabIndex = 12;
            this.weeklyCheckBox.Text = "週ごとにグラフを作成します";
            this.weeklyCheckBox.UseVisualStyleBackColor = true;
            // 
            // dailyGCntLabel
            // 
            this.dailyGCntLabel.AutoSize = true;
            this.dailyGCntLabel.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dailyGCntLabel.Location = new System.Drawing.Point(31, 69);
            this.dailyGCntLabel.Name = "dailyGCntLabel";
            this.dailyGCntLabel.Size = new System.Drawing.Size(99, 15);
            this.dailyGCntLabel.TabIndex = 13;
            this.dailyGCntLabel.Text = "描画するグラフ数：";
            // 
            // pictureBoxDaily
            // 
            this.pictureBoxDaily.Location = new System.Drawing.Point(34, 88);
            this.pictureBoxDaily.Name = "pictureBoxDaily";
            this.pictureBoxDaily.Size = new System.Drawing.Size(29, 28);
            this.pictureBoxDaily.TabIndex = 14;
            this.pictureBoxDaily.TabStop = false;
            // 
            // pictureBoxWeekly
            // 
            this.pictureBoxWeekly.Location = new System.Drawing.Point(34, 171);
            this.pictureBoxWeekly.Name = "pictureBoxWeekly";
            this.pictureBoxWeekly.Size = new System.Drawing.Size(29, 28);
            this.pictureBoxWeekly.TabIndex = 16;
            this.pictureBoxWeekly.TabStop = false;
            // 
            // weeklyGCntLabel
            // 
            this.weeklyGCntLabel.AutoSize = true;
            this.weeklyGCntLabel.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.weeklyGCntLabel.Location = new System.Drawing.Point(31, 150);
            this.weeklyGCntLabel.Name = "weeklyGCntLabel";
            this.weeklyGCntLabel.Size = new System.Drawing.Size(99, 15);
            this.weeklyGCntLabel.TabIndex = 15;
            this.weeklyGCntLabel.Text = "描画するグラフ数：";
            // 
            // labelTooMuch1
            // 
            this.labelTooMuch1.AutoSize = true;
            this.labelTooMuch1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTooMuch1.Location = new System.Drawing.Point(67, 97);
            this.labelTooMuch1.Name = "labelTooMuch1";
            this.labelTooMuch1.Size = new System.Drawing.Size(154, 15);
            this.labelTooMuch1.TabIndex = 17;
            this.labelTooMuch1.Text = "グラフ作成に時間がかかります。";
            // 
            // labelTooMuch2
            // 
            this.labelTooMuch2.AutoSize = true;
            this.labelTooMuch2.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTooMuch2.Location = new System.Drawing.Point(67, 179);
            this.labelTooMuch2.Name = "labelTooMuch2";
            this.labelTooMuch2.Size = new System.Drawing.Size(154, 15);
            this.labelTooMuch2.TabIndex = 18;
            this.labelTooMuch2.Text = "グラフ作成に時間がかかります。";
            // 
            // ReportConfirmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 239);
            this.Controls.Add(this.labelTooMuch2);
            this.Controls.Add(this.labelTooMuch1);
            this.Controls.Add(this.pictureBoxWeekly);
            this.Controls.Add(this.weeklyGCntLabel);
            this.Controls.Add(this.pictureBoxDaily);
            this.Controls.Add(this.dailyGCntLabel);
            this.Controls.Add(this.weeklyCheckBox);
            this.Controls.Add(this.dailyCheckBox);
            this.Controls.Add(this.Firstlabel);
            this.Controls.Add(this.Cancelbutton);
            this.Controls.Add(this.OKbutton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReportConfirmForm";
            this.Text = "ReportConfirmForm";
            this.Load += new System.EventHandler(this.ReportConfirmForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDaily)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWeekly)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OKbutton;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.Label Firstlabel;
        private System.Windows.Forms.CheckBox dailyCheckBox;
        private System.Windows.Forms.CheckBox weeklyCheckBox;
        private System.Windows.Forms.Label dailyGCntLabel;
        private System.Windows.Forms.PictureBox pictureBoxDaily;
        private System.Windows.Forms.PictureBox pictureBoxWeekly;
        private System.Windows.Forms.Label weeklyGCntLabel;
        private System.Windows.Forms.Label labelTooMuch1;
        private System.Windows.Forms.Label labelTooMuch2;
    }
}
