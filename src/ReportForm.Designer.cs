using System;
using System.Windows.Forms;


namespace I0R700Link
{
    partial class ReportForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.labelReportTitle = new System.Windows.Forms.Label();
            this.labelNumber = new System.Windows.Forms.Label();
            this.NumberTextBox = new System.Windows.Forms.TextBox();
            this.DepartmentTextBox = new System.Windows.Forms.TextBox();
            this.labelDepartment = new System.Windows.Forms.Label();
            this.ChargeTextBox = new System.Windows.Forms.TextBox();
            this.labelCharge = new System.Windows.Forms.Label();
            this.OKbutton = new Button();
            this.SuspendLayout();
            // 
            // labelReportTitle
            // 
            this.labelReportTitle.AutoSize = true;
            this.labelReportTitle.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelReportTitle.Location = new System.Drawing.Point(88, 9);
            this.labelReportTitle.Name = "labelReportTitle";
            this.labelReportTitle.Size = new System.Drawing.Size(104, 20);
            this.labelReportTitle.TabIndex = 0;
            this.labelReportTitle.Text = "報告書の設定";
            // 
            // labelNumber
            // 
            this.labelNumber.AutoSize = true;
            this.labelNumber.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelNumber.Location = new System.Drawing.Point(12, 47);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(55, 15);
            this.labelNumber.TabIndex = 1;
            this.labelNumber.Text = "管理番号";
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.Location = new System.Drawing.Point(79, 46);
            this.NumberTextBox.Name = "NumberTextBox";
            this.NumberTextBox.Size = new System.Drawing.Size(170, 19);
            this.NumberTextBox.TabIndex = 2;
            // 
            // DepartmentTextBox
            // 
            this.DepartmentTextBox.Location = new System.Drawing.Point(79, 80);
            this.DepartmentTextBox.Name = "DepartmentTextBox";
            this.DepartmentTextBox.Size = new System.Drawing.Size(170, 19);
            this.DepartmentTextBox.TabIndex = 4;
            // 
            // labelDepartment
            // 
            this.labelDepartment.AutoSize = true;
            this.labelDepartment.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelDepartment.Location = new System.Drawing.Point(12, 81);
            this.labelDepartment.Name = "labelDepartment";
            this.labelDepartment.Size = new System.Drawing.Size(39, 15);
            this.labelDepartment.TabIndex = 3;
            this.labelDepartment.Text = "部  署";
            // 
            // ChargeTextBox
            // 
            this.ChargeTextBox.Location = new System.Drawing.Point(79, 117);
            this.ChargeTextBox.Name = "ChargeTextBox";
            this.ChargeTextBox.Size = new System.Drawing.Size(170, 19);
            this.ChargeTextBox.TabIndex = 6;
            // 
            // labelCharge
            // 
            this.labelCharge.AutoSize = true;
            this.labelCharge.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCharge.Location = new System.Drawing.Point(12, 118);
            this.labelCharge.Name = "labelCharge";
            this.labelCharge.Size = new System.Drawing.Size(43, 15);
            this.labelCharge.TabIndex = 5;
            this.labelCharge.Text = "担当者";
            // 
            // OKbutton
            // 
            this.OKbutton.Location = new System.Drawing.Point(103, 146);
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.Size = new System.Drawing.Size(75, 23);
            this.OKbutton.TabIndex = 7;
            this.OKbutton.Text = "OK";
            this.OKbutton.UseVisualStyleBackColor = true;
            this.OKbutton.Click += new System.EventHandler(this.OKbutton_Click);
            // 
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 181);
            this.Controls.Add(this.OKbutton);
            this.Controls.Add(this.ChargeTextBox);
            this.Controls.Add(this.labelCharge);
            this.Controls.Add(this.DepartmentTextBox);
            this.Controls.Add(this.labelDepartment);
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.labelReportTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReportForm";
            this.Text = "ReportForm";
            this.Load += new System.EventHandler(this.ReportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelReportTitle;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.TextBox NumberTextBox;
        private System.Windows.Forms.TextBox DepartmentTextBox;
        private System.Windows.Forms.Label labelDepartment;
        private System.Windows.Forms.TextBox ChargeTextBox;
        private System.Windows.Forms.Label labelCharge;
        private Button OKbutton;
    }
}
