namespace FormCustom.Calender
{
    partial class frmCalendar
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCalendar));
            this.txtDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMonasebat = new System.Windows.Forms.TextBox();
            this.chbHoliday = new System.Windows.Forms.CheckBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.picAddPatternSms = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBoxDropDone = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lblPublicInfo = new System.Windows.Forms.Label();
            this.lblSmsSetting = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlPublicInfo = new System.Windows.Forms.Panel();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.pnlSmsSetting = new System.Windows.Forms.Panel();
            this.pnlSmsConfigs = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.picAddPatternSms)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.pnlPublicInfo.SuspendLayout();
            this.pnlSmsSetting.SuspendLayout();
            this.pnlSmsConfigs.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDate
            // 
            this.txtDate.AllowNull = false;
            this.txtDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDate.Border.Class = "TextBoxBorder";
            this.txtDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.txtDate.EnterToTab = true;
            this.txtDate.EscToClose = true;
            this.txtDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.DisplayToolTip;
            this.txtDate.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.txtDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtDate.FocusForeColor = System.Drawing.Color.Blue;
            this.txtDate.FocusTextSelect = true;
            this.txtDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.txtDate.Location = new System.Drawing.Point(297, 37);
            this.txtDate.MessageEmptyShowDialog = false;
            this.txtDate.MessegeEmpty = "";
            this.txtDate.MessegeEmptyInFormRight = true;
            this.txtDate.MessegeEmptyShowInForm = false;
            this.txtDate.MiladiDate = new System.DateTime(2024, 5, 5, 16, 11, 24, 394);
            this.txtDate.Name = "txtDate";
            this.txtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDate.ShowNameOfDayOnToolTip = false;
            this.txtDate.ShowToolTipText = false;
            this.txtDate.Size = new System.Drawing.Size(113, 26);
            this.txtDate.TabIndex = 1;
            this.txtDate.Text = "5/5/2024 1";
            this.txtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDate.TootTipDelay = 500;
            this.txtDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMonasebat_KeyDown);
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.labelX3.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.labelX3.Location = new System.Drawing.Point(440, 41);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(47, 20);
            this.labelX3.TabIndex = 184;
            this.labelX3.Text = "[تاریخ]:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.label1.Location = new System.Drawing.Point(428, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 20);
            this.label1.TabIndex = 184;
            this.label1.Text = "[مناسبت]:";
            // 
            // txtMonasebat
            // 
            this.txtMonasebat.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtMonasebat.Location = new System.Drawing.Point(20, 68);
            this.txtMonasebat.Name = "txtMonasebat";
            this.txtMonasebat.Size = new System.Drawing.Size(390, 27);
            this.txtMonasebat.TabIndex = 3;
            this.txtMonasebat.Enter += new System.EventHandler(this.txtMonasebat_Enter);
            this.txtMonasebat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMonasebat_KeyDown);
            this.txtMonasebat.Leave += new System.EventHandler(this.txtMonasebat_Leave);
            // 
            // chbHoliday
            // 
            this.chbHoliday.AutoSize = true;
            this.chbHoliday.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbHoliday.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbHoliday.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.chbHoliday.Location = new System.Drawing.Point(200, 40);
            this.chbHoliday.Name = "chbHoliday";
            this.chbHoliday.Size = new System.Drawing.Size(67, 24);
            this.chbHoliday.TabIndex = 2;
            this.chbHoliday.Text = "[تعطیل]";
            this.chbHoliday.UseVisualStyleBackColor = false;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Label4.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.Label4.Location = new System.Drawing.Point(416, 105);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(71, 20);
            this.Label4.TabIndex = 188;
            this.Label4.Text = "[توضیحات]:";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDescription
            // 
            this.txtDescription.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtDescription.Location = new System.Drawing.Point(20, 102);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(390, 182);
            this.txtDescription.TabIndex = 4;
            this.txtDescription.Enter += new System.EventHandler(this.txtMonasebat_Enter);
            this.txtDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMonasebat_KeyDown);
            this.txtDescription.Leave += new System.EventHandler(this.txtMonasebat_Leave);
            // 
            // picAddPatternSms
            // 
            this.picAddPatternSms.BackColor = System.Drawing.Color.Transparent;
            this.picAddPatternSms.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAddPatternSms.Image = global::FormCustom.Properties.Resources.Border2;
            this.picAddPatternSms.Location = new System.Drawing.Point(29, 3);
            this.picAddPatternSms.Name = "picAddPatternSms";
            this.picAddPatternSms.Size = new System.Drawing.Size(480, 45);
            this.picAddPatternSms.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAddPatternSms.TabIndex = 190;
            this.picAddPatternSms.TabStop = false;
            this.picAddPatternSms.Click += new System.EventHandler(this.picAddPatternSms_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::FormCustom.Properties.Resources._41;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(550, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(236, 565);
            this.panel1.TabIndex = 192;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.pictureBox8);
            this.panel3.Controls.Add(this.pictureBoxDropDone);
            this.panel3.Controls.Add(this.pictureBox4);
            this.panel3.Controls.Add(this.pictureBox3);
            this.panel3.Controls.Add(this.lblPublicInfo);
            this.panel3.Controls.Add(this.lblSmsSetting);
            this.panel3.Location = new System.Drawing.Point(4, 184);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(227, 369);
            this.panel3.TabIndex = 1;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox8.Image = global::FormCustom.Properties.Resources.Untitled_11;
            this.pictureBox8.Location = new System.Drawing.Point(7, 73);
            this.pictureBox8.Margin = new System.Windows.Forms.Padding(15);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(17, 17);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8.TabIndex = 4;
            this.pictureBox8.TabStop = false;
            this.pictureBox8.Click += new System.EventHandler(this.lblSmsSetting_Click);
            // 
            // pictureBoxDropDone
            // 
            this.pictureBoxDropDone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxDropDone.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxDropDone.Image = global::FormCustom.Properties.Resources.Untitled_11;
            this.pictureBoxDropDone.Location = new System.Drawing.Point(7, 32);
            this.pictureBoxDropDone.Margin = new System.Windows.Forms.Padding(15);
            this.pictureBoxDropDone.Name = "pictureBoxDropDone";
            this.pictureBoxDropDone.Size = new System.Drawing.Size(17, 17);
            this.pictureBoxDropDone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDropDone.TabIndex = 3;
            this.pictureBoxDropDone.TabStop = false;
            this.pictureBoxDropDone.Click += new System.EventHandler(this.lblPublicInfo_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Image = global::FormCustom.Properties.Resources.Tell;
            this.pictureBox4.Location = new System.Drawing.Point(182, 60);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(31, 40);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 1;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.lblSmsSetting_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox3.Image = global::FormCustom.Properties.Resources.PublicInfoAccess;
            this.pictureBox3.Location = new System.Drawing.Point(182, 20);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(31, 40);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 1;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.lblPublicInfo_Click);
            // 
            // lblPublicInfo
            // 
            this.lblPublicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPublicInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPublicInfo.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblPublicInfo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblPublicInfo.Location = new System.Drawing.Point(22, 29);
            this.lblPublicInfo.Name = "lblPublicInfo";
            this.lblPublicInfo.Size = new System.Drawing.Size(154, 26);
            this.lblPublicInfo.TabIndex = 0;
            this.lblPublicInfo.Text = "[مشخصـات عمومی]";
            this.lblPublicInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPublicInfo.Click += new System.EventHandler(this.lblPublicInfo_Click);
            this.lblPublicInfo.MouseEnter += new System.EventHandler(this.lblPublicInfo_Enter);
            this.lblPublicInfo.MouseLeave += new System.EventHandler(this.lblPublicInfo_Leave);
            // 
            // lblSmsSetting
            // 
            this.lblSmsSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSmsSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSmsSetting.Font = new System.Drawing.Font("B Yekan", 12.25F, System.Drawing.FontStyle.Bold);
            this.lblSmsSetting.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            this.lblSmsSetting.Location = new System.Drawing.Point(22, 70);
            this.lblSmsSetting.Name = "lblSmsSetting";
            this.lblSmsSetting.Size = new System.Drawing.Size(154, 26);
            this.lblSmsSetting.TabIndex = 0;
            this.lblSmsSetting.Text = "[تنظیمات پیامک]";
            this.lblSmsSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSmsSetting.Click += new System.EventHandler(this.lblSmsSetting_Click);
            this.lblSmsSetting.MouseEnter += new System.EventHandler(this.lblPublicInfo_Enter);
            this.lblSmsSetting.MouseLeave += new System.EventHandler(this.lblPublicInfo_Leave);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::FormCustom.Properties.Resources.Logo55;
            this.pictureBox1.Location = new System.Drawing.Point(4, 44);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(226, 88);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید](F5)";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(185, 526);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(284, 30);
            this.btnSabt.TabIndex = 2;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Bold;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.flowLayoutPanel2);
            this.panel2.Controls.Add(this.btnSabt);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Location = new System.Drawing.Point(2, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(548, 564);
            this.panel2.TabIndex = 193;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.Controls.Add(this.pnlPublicInfo);
            this.flowLayoutPanel2.Controls.Add(this.pnlSmsSetting);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 4);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(538, 511);
            this.flowLayoutPanel2.TabIndex = 0;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // pnlPublicInfo
            // 
            this.pnlPublicInfo.Controls.Add(this.txtDescription);
            this.pnlPublicInfo.Controls.Add(this.Label4);
            this.pnlPublicInfo.Controls.Add(this.txtMonasebat);
            this.pnlPublicInfo.Controls.Add(this.label1);
            this.pnlPublicInfo.Controls.Add(this.chbHoliday);
            this.pnlPublicInfo.Controls.Add(this.txtDate);
            this.pnlPublicInfo.Controls.Add(this.labelX3);
            this.pnlPublicInfo.Controls.Add(this.ucGroupBox1);
            this.pnlPublicInfo.Location = new System.Drawing.Point(6, 3);
            this.pnlPublicInfo.Name = "pnlPublicInfo";
            this.pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
            this.pnlPublicInfo.TabIndex = 0;
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(512, 498);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "[مشخصات عمومی]";
            // 
            // pnlSmsSetting
            // 
            this.pnlSmsSetting.Controls.Add(this.pnlSmsConfigs);
            this.pnlSmsSetting.Location = new System.Drawing.Point(6, 507);
            this.pnlSmsSetting.Name = "pnlSmsSetting";
            this.pnlSmsSetting.Size = new System.Drawing.Size(512, 498);
            this.pnlSmsSetting.TabIndex = 221;
            this.pnlSmsSetting.Visible = false;
            // 
            // pnlSmsConfigs
            // 
            this.pnlSmsConfigs.AutoScroll = true;
            this.pnlSmsConfigs.Controls.Add(this.picAddPatternSms);
            this.pnlSmsConfigs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSmsConfigs.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlSmsConfigs.Location = new System.Drawing.Point(0, 0);
            this.pnlSmsConfigs.Name = "pnlSmsConfigs";
            this.pnlSmsConfigs.Size = new System.Drawing.Size(512, 498);
            this.pnlSmsConfigs.TabIndex = 228;
            this.pnlSmsConfigs.WrapContents = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف](Esc)";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(26, 526);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(156, 30);
            this.btnCancel.TabIndex = 154;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(786, 565);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCalendar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[مدیریت مناسبت ها]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCalendar_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCalendar_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picAddPatternSms)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.pnlPublicInfo.ResumeLayout(false);
            this.pnlPublicInfo.PerformLayout();
            this.pnlSmsSetting.ResumeLayout(false);
            this.pnlSmsConfigs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private FormCustom.CurrencyTextBox.DateBoxFa txtDate;
        internal System.Windows.Forms.Label labelX3;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox txtMonasebat;
        private System.Windows.Forms.CheckBox chbHoliday;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.PictureBox picAddPatternSms;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBoxDropDone;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lblPublicInfo;
        private System.Windows.Forms.Label lblSmsSetting;
        private System.Windows.Forms.PictureBox pictureBox1;
        private FormCustom.UC.UcButtons btnSabt;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel pnlPublicInfo;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.Panel pnlSmsSetting;
        private System.Windows.Forms.FlowLayoutPanel pnlSmsConfigs;
        private FormCustom.UC.UcButtons btnCancel;
    }
}
