namespace Internet_UpdateOrgin
{
    partial class FrmUpdateDateTime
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
            this.label1 = new System.Windows.Forms.Label();
            this.BtnAlways = new System.Windows.Forms.Button();
            this.BtnJustThisTime = new System.Windows.Forms.Button();
            this.BtnNever = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.Location = new System.Drawing.Point(32, 9);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(325, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "کاربر گرامی تاریخ و ساعت سیستم شما بدرستی تنظیم نشده است.\r\nآیا میخواهید به صورت خودکار تنظیم شود؟\r\n";
            // 
            // BtnAlways
            // 
            this.BtnAlways.Location = new System.Drawing.Point(282, 70);
            this.BtnAlways.Name = "BtnAlways";
            this.BtnAlways.Size = new System.Drawing.Size(75, 23);
            this.BtnAlways.TabIndex = 1;
            this.BtnAlways.Text = "همیشه";
            this.BtnAlways.UseVisualStyleBackColor = true;
            this.BtnAlways.Click += new System.EventHandler(this.BtnAlways_Click);
            // 
            // BtnJustThisTime
            // 
            this.BtnJustThisTime.Location = new System.Drawing.Point(201, 70);
            this.BtnJustThisTime.Name = "BtnJustThisTime";
            this.BtnJustThisTime.Size = new System.Drawing.Size(75, 23);
            this.BtnJustThisTime.TabIndex = 2;
            this.BtnJustThisTime.Text = "فقط این بار";
            this.BtnJustThisTime.UseVisualStyleBackColor = true;
            this.BtnJustThisTime.Click += new System.EventHandler(this.BtnJustThisTime_Click);
            // 
            // BtnNever
            // 
            this.BtnNever.Location = new System.Drawing.Point(120, 70);
            this.BtnNever.Name = "BtnNever";
            this.BtnNever.Size = new System.Drawing.Size(75, 23);
            this.BtnNever.TabIndex = 3;
            this.BtnNever.Text = "هرگز";
            this.BtnNever.UseVisualStyleBackColor = true;
            this.BtnNever.Click += new System.EventHandler(this.BtnNever_Click);
            // 
            // FrmUpdateDateTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 105);
            this.Controls.Add(this.BtnNever);
            this.Controls.Add(this.BtnJustThisTime);
            this.Controls.Add(this.BtnAlways);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUpdateDateTime";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "بروزرسانی تاریخ و ساعت";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BtnAlways;
        private System.Windows.Forms.Button BtnJustThisTime;
        private System.Windows.Forms.Button BtnNever;
    }
}
