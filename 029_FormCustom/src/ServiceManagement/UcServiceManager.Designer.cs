namespace FormCustom.ServiceManagement
{
    partial class UcServiceManager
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
            this.grpAddressHub = new System.Windows.Forms.GroupBox();
            this.lblUrl = new System.Windows.Forms.LinkLabel();
            this.btnSetConnectionString = new System.Windows.Forms.Button();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label400 = new System.Windows.Forms.Label();
            this.lbPortServer = new System.Windows.Forms.Label();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.pnlService = new System.Windows.Forms.Panel();
            this.picRestart = new System.Windows.Forms.PictureBox();
            this.picStop = new System.Windows.Forms.PictureBox();
            this.lblInstall = new System.Windows.Forms.Label();
            this.lblUninstall = new System.Windows.Forms.Label();
            this.picUninstall = new System.Windows.Forms.PictureBox();
            this.lblRestart = new System.Windows.Forms.Label();
            this.picStart = new System.Windows.Forms.PictureBox();
            this.lblStop = new System.Windows.Forms.Label();
            this.picInstall = new System.Windows.Forms.PictureBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.grpAddressHub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.pnlService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRestart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUninstall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAddressHub
            // 
            this.grpAddressHub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAddressHub.Controls.Add(this.lblUrl);
            this.grpAddressHub.Controls.Add(this.btnSetConnectionString);
            this.grpAddressHub.Controls.Add(this.nudPort);
            this.grpAddressHub.Controls.Add(this.label1);
            this.grpAddressHub.Controls.Add(this.label400);
            this.grpAddressHub.Controls.Add(this.lbPortServer);
            this.grpAddressHub.Controls.Add(this.txtConnectionString);
            this.grpAddressHub.Controls.Add(this.txtIP);
            this.grpAddressHub.Location = new System.Drawing.Point(2, 1);
            this.grpAddressHub.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAddressHub.Name = "grpAddressHub";
            this.grpAddressHub.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAddressHub.Size = new System.Drawing.Size(522, 127);
            this.grpAddressHub.TabIndex = 9;
            this.grpAddressHub.TabStop = false;
            // 
            // lblUrl
            // 
            this.lblUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUrl.Location = new System.Drawing.Point(67, 99);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(355, 20);
            this.lblUrl.TabIndex = 1039;
            this.lblUrl.TabStop = true;
            this.lblUrl.Text = "---";
            this.lblUrl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblUrl_LinkClicked);
            // 
            // btnSetConnectionString
            // 
            this.btnSetConnectionString.Location = new System.Drawing.Point(27, 66);
            this.btnSetConnectionString.Name = "btnSetConnectionString";
            this.btnSetConnectionString.Size = new System.Drawing.Size(33, 27);
            this.btnSetConnectionString.TabIndex = 1038;
            this.btnSetConnectionString.Text = "...";
            this.btnSetConnectionString.UseVisualStyleBackColor = true;
            this.btnSetConnectionString.Click += new System.EventHandler(this.btnSetConnectionString_Click);
            // 
            // nudPort
            // 
            this.nudPort.Cursor = System.Windows.Forms.Cursors.Default;
            this.nudPort.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.nudPort.Location = new System.Drawing.Point(27, 28);
            this.nudPort.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(83, 27);
            this.nudPort.TabIndex = 1;
            this.nudPort.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudPort.ValueChanged += new System.EventHandler(this.nudPort_ValueChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label1.Location = new System.Drawing.Point(427, 69);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 21);
            this.label1.TabIndex = 1034;
            this.label1.Text = "[رشته اتصال:]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label400
            // 
            this.label400.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label400.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label400.Location = new System.Drawing.Point(427, 30);
            this.label400.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label400.Name = "label400";
            this.label400.Size = new System.Drawing.Size(78, 21);
            this.label400.TabIndex = 1034;
            this.label400.Text = "[IP هاب:]";
            this.label400.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbPortServer
            // 
            this.lbPortServer.BackColor = System.Drawing.Color.Transparent;
            this.lbPortServer.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lbPortServer.Location = new System.Drawing.Point(118, 30);
            this.lbPortServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbPortServer.Name = "lbPortServer";
            this.lbPortServer.Size = new System.Drawing.Size(82, 20);
            this.lbPortServer.TabIndex = 1037;
            this.lbPortServer.Text = "[Port سرور:] ";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConnectionString.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtConnectionString.Location = new System.Drawing.Point(67, 66);
            this.txtConnectionString.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.ReadOnly = true;
            this.txtConnectionString.Size = new System.Drawing.Size(355, 27);
            this.txtConnectionString.TabIndex = 0;
            this.txtConnectionString.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtIP
            // 
            this.txtIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIP.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtIP.Location = new System.Drawing.Point(208, 28);
            this.txtIP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(214, 27);
            this.txtIP.TabIndex = 0;
            this.txtIP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtIP.TextChanged += new System.EventHandler(this.txtIP_TextChanged);
            // 
            // pnlService
            // 
            this.pnlService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlService.Controls.Add(this.picRestart);
            this.pnlService.Controls.Add(this.picStop);
            this.pnlService.Controls.Add(this.lblInstall);
            this.pnlService.Controls.Add(this.lblUninstall);
            this.pnlService.Controls.Add(this.picUninstall);
            this.pnlService.Controls.Add(this.lblRestart);
            this.pnlService.Controls.Add(this.picStart);
            this.pnlService.Controls.Add(this.lblStop);
            this.pnlService.Controls.Add(this.picInstall);
            this.pnlService.Controls.Add(this.lblStart);
            this.pnlService.Location = new System.Drawing.Point(3, 152);
            this.pnlService.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlService.Name = "pnlService";
            this.pnlService.Size = new System.Drawing.Size(521, 111);
            this.pnlService.TabIndex = 10;
            // 
            // picRestart
            // 
            this.picRestart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRestart.Image = global::FormCustom.Properties.Resources.WinService_restart;
            this.picRestart.Location = new System.Drawing.Point(24, 11);
            this.picRestart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picRestart.Name = "picRestart";
            this.picRestart.Size = new System.Drawing.Size(86, 65);
            this.picRestart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picRestart.TabIndex = 16;
            this.picRestart.TabStop = false;
            this.picRestart.Click += new System.EventHandler(this.picRestart_Click);
            // 
            // picStop
            // 
            this.picStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picStop.Image = global::FormCustom.Properties.Resources.WinService_stop;
            this.picStop.Location = new System.Drawing.Point(122, 11);
            this.picStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picStop.Name = "picStop";
            this.picStop.Size = new System.Drawing.Size(86, 65);
            this.picStop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picStop.TabIndex = 16;
            this.picStop.TabStop = false;
            this.picStop.Click += new System.EventHandler(this.picStop_Click);
            // 
            // lblInstall
            // 
            this.lblInstall.AutoSize = true;
            this.lblInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblInstall.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblInstall.Location = new System.Drawing.Point(421, 81);
            this.lblInstall.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInstall.Name = "lblInstall";
            this.lblInstall.Size = new System.Drawing.Size(87, 20);
            this.lblInstall.TabIndex = 0;
            this.lblInstall.Text = "[نصب سرویس]";
            this.lblInstall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblInstall.Click += new System.EventHandler(this.picInstall_Click);
            // 
            // lblUninstall
            // 
            this.lblUninstall.AutoSize = true;
            this.lblUninstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUninstall.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblUninstall.Location = new System.Drawing.Point(320, 81);
            this.lblUninstall.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUninstall.Name = "lblUninstall";
            this.lblUninstall.Size = new System.Drawing.Size(89, 20);
            this.lblUninstall.TabIndex = 1;
            this.lblUninstall.Text = " [حذف سرویس]";
            this.lblUninstall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblUninstall.Click += new System.EventHandler(this.picUninstall_Click);
            // 
            // picUninstall
            // 
            this.picUninstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picUninstall.Image = global::FormCustom.Properties.Resources.WinService_Uninstall;
            this.picUninstall.Location = new System.Drawing.Point(322, 11);
            this.picUninstall.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picUninstall.Name = "picUninstall";
            this.picUninstall.Size = new System.Drawing.Size(86, 65);
            this.picUninstall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picUninstall.TabIndex = 16;
            this.picUninstall.TabStop = false;
            this.picUninstall.Click += new System.EventHandler(this.picUninstall_Click);
            // 
            // lblRestart
            // 
            this.lblRestart.AutoSize = true;
            this.lblRestart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRestart.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblRestart.Location = new System.Drawing.Point(6, 82);
            this.lblRestart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRestart.Name = "lblRestart";
            this.lblRestart.Size = new System.Drawing.Size(119, 20);
            this.lblRestart.TabIndex = 4;
            this.lblRestart.Text = "[اجرای مجدد سرویس]";
            this.lblRestart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRestart.Click += new System.EventHandler(this.picRestart_Click);
            // 
            // picStart
            // 
            this.picStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picStart.Image = global::FormCustom.Properties.Resources.WinService_start;
            this.picStart.Location = new System.Drawing.Point(222, 11);
            this.picStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picStart.Name = "picStart";
            this.picStart.Size = new System.Drawing.Size(86, 65);
            this.picStart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picStart.TabIndex = 16;
            this.picStart.TabStop = false;
            this.picStart.Click += new System.EventHandler(this.picStart_Click);
            // 
            // lblStop
            // 
            this.lblStop.AutoSize = true;
            this.lblStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblStop.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblStop.Location = new System.Drawing.Point(120, 82);
            this.lblStop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(91, 20);
            this.lblStop.TabIndex = 3;
            this.lblStop.Text = " [توقف سرویس]";
            this.lblStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStop.Click += new System.EventHandler(this.picStop_Click);
            // 
            // picInstall
            // 
            this.picInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picInstall.Image = global::FormCustom.Properties.Resources.WinService_install;
            this.picInstall.Location = new System.Drawing.Point(420, 11);
            this.picInstall.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picInstall.Name = "picInstall";
            this.picInstall.Size = new System.Drawing.Size(86, 65);
            this.picInstall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picInstall.TabIndex = 16;
            this.picInstall.TabStop = false;
            this.picInstall.Click += new System.EventHandler(this.picInstall_Click);
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblStart.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblStart.Location = new System.Drawing.Point(221, 82);
            this.lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(91, 20);
            this.lblStart.TabIndex = 2;
            this.lblStart.Text = "[اجرای سرویس]";
            this.lblStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStart.Click += new System.EventHandler(this.picStart_Click);
            // 
            // UcServiceManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAddressHub);
            this.Controls.Add(this.pnlService);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcServiceManager";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(527, 269);
            this.grpAddressHub.ResumeLayout(false);
            this.grpAddressHub.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.pnlService.ResumeLayout(false);
            this.pnlService.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRestart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUninstall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInstall)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox grpAddressHub;
        private System.Windows.Forms.Button btnSetConnectionString;
        private System.Windows.Forms.NumericUpDown nudPort;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label label400;
        private System.Windows.Forms.Label lbPortServer;
        internal System.Windows.Forms.TextBox txtConnectionString;
        internal System.Windows.Forms.TextBox txtIP;
        internal System.Windows.Forms.Panel pnlService;
        private System.Windows.Forms.PictureBox picRestart;
        private System.Windows.Forms.PictureBox picStop;
        internal System.Windows.Forms.Label lblInstall;
        internal System.Windows.Forms.Label lblUninstall;
        private System.Windows.Forms.PictureBox picUninstall;
        internal System.Windows.Forms.Label lblRestart;
        private System.Windows.Forms.PictureBox picStart;
        internal System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.PictureBox picInstall;
        internal System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.LinkLabel lblUrl;
    }
}
