namespace AccountingUi.Setting.Assistance
{
    partial class FRMNotify
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.NotifyIcon NotifyIcon1;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator7;
        internal System.Windows.Forms.ToolStripMenuItem CMAbout;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator10;
        internal System.Windows.Forms.ToolStripMenuItem قطعارتباطToolStripMenuItem;
        internal System.Windows.Forms.Timer Timer1;
        private System.Windows.Forms.ToolStripMenuItem تجدیدارتباطToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem نمایشفرموضعیتToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem نمایشفرمتیکتToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMNotify));
            this.NotifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.تجدیدارتباطToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.CMAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.نمایشفرموضعیتToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.قطعارتباطToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Timer1 = new System.Windows.Forms.Timer(this.components);
            this.نمایشفرمتیکتToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NotifyIcon1
            // 
            this.NotifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.NotifyIcon1.ContextMenuStrip = this.ContextMenuStrip1;
            this.NotifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon1.Icon")));
            this.NotifyIcon1.Text = "تبادل اطلاعات با هاست";
            this.NotifyIcon1.Visible = true;
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.تجدیدارتباطToolStripMenuItem,
            this.ToolStripSeparator7,
            this.CMAbout,
            this.ToolStripSeparator10,
            this.نمایشفرموضعیتToolStripMenuItem,
            this.toolStripSeparator1,
            this.نمایشفرمتیکتToolStripMenuItem,
            this.toolStripSeparator2,
            this.قطعارتباطToolStripMenuItem});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(181, 160);
            // 
            // تجدیدارتباطToolStripMenuItem
            // 
            this.تجدیدارتباطToolStripMenuItem.Name = "تجدیدارتباطToolStripMenuItem";
            this.تجدیدارتباطToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.تجدیدارتباطToolStripMenuItem.Text = "تجدید ارتباط";
            this.تجدیدارتباطToolStripMenuItem.Click += new System.EventHandler(this.تجدیدارتباطToolStripMenuItem_Click);
            // 
            // ToolStripSeparator7
            // 
            this.ToolStripSeparator7.Name = "ToolStripSeparator7";
            this.ToolStripSeparator7.Size = new System.Drawing.Size(177, 6);
            // 
            // CMAbout
            // 
            this.CMAbout.Name = "CMAbout";
            this.CMAbout.Size = new System.Drawing.Size(180, 22);
            this.CMAbout.Text = "درباره ما...";
            // 
            // ToolStripSeparator10
            // 
            this.ToolStripSeparator10.Name = "ToolStripSeparator10";
            this.ToolStripSeparator10.Size = new System.Drawing.Size(177, 6);
            // 
            // نمایشفرموضعیتToolStripMenuItem
            // 
            this.نمایشفرموضعیتToolStripMenuItem.Name = "نمایشفرموضعیتToolStripMenuItem";
            this.نمایشفرموضعیتToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.نمایشفرموضعیتToolStripMenuItem.Text = "نمایش فرم وضعیت";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // قطعارتباطToolStripMenuItem
            // 
            this.قطعارتباطToolStripMenuItem.Name = "قطعارتباطToolStripMenuItem";
            this.قطعارتباطToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.قطعارتباطToolStripMenuItem.Text = "خروج";
            this.قطعارتباطToolStripMenuItem.Click += (sender, e) => System.Windows.Forms.Application.Exit();
            // 
            // Timer1
            // 
            this.Timer1.Enabled = true;
            this.Timer1.Interval = 60000;
            // 
            // نمایشفرمتیکتToolStripMenuItem
            // 
            this.نمایشفرمتیکتToolStripMenuItem.Name = "نمایشفرمتیکتToolStripMenuItem";
            this.نمایشفرمتیکتToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.نمایشفرمتیکتToolStripMenuItem.Text = "نمایش فرم تیکت";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // FRMNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(80, 67);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FRMNotify";
            this.Opacity = 0D;
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FRMNotify_Load);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
