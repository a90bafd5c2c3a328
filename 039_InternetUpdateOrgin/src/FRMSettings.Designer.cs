namespace Internet_UpdateOrgin
{
    partial class FRMSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ChBxDontShowAppUpdates = new System.Windows.Forms.CheckBox();
            this.ChBoxDontUpdatesFiles = new System.Windows.Forms.CheckBox();
            this.ChBxDontUpdateDateTime = new System.Windows.Forms.CheckBox();
            this.BtnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ChBxDontShowAppUpdates
            // 
            this.ChBxDontShowAppUpdates.AutoSize = true;
            this.ChBxDontShowAppUpdates.Location = new System.Drawing.Point(167, 13);
            this.ChBxDontShowAppUpdates.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ChBxDontShowAppUpdates.Name = "ChBxDontShowAppUpdates";
            this.ChBxDontShowAppUpdates.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChBxDontShowAppUpdates.Size = new System.Drawing.Size(194, 20);
            this.ChBxDontShowAppUpdates.TabIndex = 0;
            this.ChBxDontShowAppUpdates.Text = "نسخه های جدید را نمایش نده";
            this.ChBxDontShowAppUpdates.UseVisualStyleBackColor = true;
            this.ChBxDontShowAppUpdates.CheckedChanged += new System.EventHandler(this.ChBxDontShowAppUpdates_CheckedChanged);
            // 
            // ChBoxDontUpdatesFiles
            // 
            this.ChBoxDontUpdatesFiles.AutoSize = true;
            this.ChBoxDontUpdatesFiles.Location = new System.Drawing.Point(159, 69);
            this.ChBoxDontUpdatesFiles.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ChBoxDontUpdatesFiles.Name = "ChBoxDontUpdatesFiles";
            this.ChBoxDontUpdatesFiles.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChBoxDontUpdatesFiles.Size = new System.Drawing.Size(202, 20);
            this.ChBoxDontUpdatesFiles.TabIndex = 1;
            this.ChBoxDontUpdatesFiles.Text = "بروزرسانی فایل ها را نمایش نده";
            this.ChBoxDontUpdatesFiles.UseVisualStyleBackColor = true;
            this.ChBoxDontUpdatesFiles.CheckedChanged += new System.EventHandler(this.ChBoxDontUpdatesFiles_CheckedChanged);
            // 
            // ChBxDontUpdateDateTime
            // 
            this.ChBxDontUpdateDateTime.AutoSize = true;
            this.ChBxDontUpdateDateTime.Location = new System.Drawing.Point(148, 41);
            this.ChBxDontUpdateDateTime.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ChBxDontUpdateDateTime.Name = "ChBxDontUpdateDateTime";
            this.ChBxDontUpdateDateTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChBxDontUpdateDateTime.Size = new System.Drawing.Size(213, 20);
            this.ChBxDontUpdateDateTime.TabIndex = 2;
            this.ChBxDontUpdateDateTime.Text = "تاریخ و ساعت سیستم را بروز نکن";
            this.ChBxDontUpdateDateTime.UseVisualStyleBackColor = true;
            this.ChBxDontUpdateDateTime.CheckedChanged += new System.EventHandler(this.ChBxDontUpdateDateTime_CheckedChanged_1);
            // 
            // BtnExit
            // 
            this.BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnExit.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnExit.Location = new System.Drawing.Point(12, 198);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.Size = new System.Drawing.Size(99, 30);
            this.BtnExit.TabIndex = 4;
            this.BtnExit.Text = "خروج";
            this.BtnExit.UseVisualStyleBackColor = true;
            this.BtnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // FRMSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 240);
            this.Controls.Add(this.BtnExit);
            this.Controls.Add(this.ChBxDontUpdateDateTime);
            this.Controls.Add(this.ChBoxDontUpdatesFiles);
            this.Controls.Add(this.ChBxDontShowAppUpdates);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FRMSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "تنظیمات";
            this.Load += new System.EventHandler(this.FRMSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox ChBxDontShowAppUpdates;
        private System.Windows.Forms.CheckBox ChBoxDontUpdatesFiles;
        private System.Windows.Forms.CheckBox ChBxDontUpdateDateTime;
        private System.Windows.Forms.Button BtnExit;
    }
}
