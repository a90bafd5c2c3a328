namespace AccountingUi.Kiosk.DarkMode.Forms
{
    partial class frmKioskSelectAuthentication
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlMobileMaster = new DevComponents.DotNetBar.PanelEx();
            this.panelEx6 = new DevComponents.DotNetBar.PanelEx();
            this.lblMobile = new System.Windows.Forms.Label();
            this.picMobile = new System.Windows.Forms.PictureBox();
            this.pnlUserNameMaster = new DevComponents.DotNetBar.PanelEx();
            this.panelEx7 = new DevComponents.DotNetBar.PanelEx();
            this.lblUserName = new System.Windows.Forms.Label();
            this.picUserName = new System.Windows.Forms.PictureBox();
            this.pnlCardMaster = new DevComponents.DotNetBar.PanelEx();
            this.pnlTakeAway = new DevComponents.DotNetBar.PanelEx();
            this.lblCard = new System.Windows.Forms.Label();
            this.picCard = new System.Windows.Forms.PictureBox();
            this.pnlCodeMaster = new DevComponents.DotNetBar.PanelEx();
            this.panelEx5 = new DevComponents.DotNetBar.PanelEx();
            this.lblCode = new System.Windows.Forms.Label();
            this.picCode = new System.Windows.Forms.PictureBox();
            this.pnlGuestMaster = new DevComponents.DotNetBar.PanelEx();
            this.lblGuest = new System.Windows.Forms.Label();
            this.ucCompanyInfo = new AccountingUi.Kiosk.DarkMode.UC.UcKiosk_CompanyInfo();
            this.ucKiosk_Footer1 = new AccountingUi.Kiosk.DarkMode.UC.UcKiosk_Footer();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblExit = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlMobileMaster.SuspendLayout();
            this.panelEx6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMobile)).BeginInit();
            this.pnlUserNameMaster.SuspendLayout();
            this.panelEx7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUserName)).BeginInit();
            this.pnlCardMaster.SuspendLayout();
            this.pnlTakeAway.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCard)).BeginInit();
            this.pnlCodeMaster.SuspendLayout();
            this.panelEx5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCode)).BeginInit();
            this.pnlGuestMaster.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCompanyName.BackColor = System.Drawing.Color.Transparent;
            this.lblCompanyName.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblCompanyName.Font = new System.Drawing.Font("PeydaWeb ExtBd", 30F, System.Drawing.FontStyle.Bold);
            this.lblCompanyName.ForeColor = System.Drawing.Color.FromArgb(253, 171, 6);
            this.lblCompanyName.Location = new System.Drawing.Point(0, 126);
            this.lblCompanyName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Size = new System.Drawing.Size(581, 77);
            this.lblCompanyName.TabIndex = 189;
            this.lblCompanyName.Text = "[لطفا روش احراز هویت خود را انتخاب نمایید]";
            this.lblCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.pnlMobileMaster, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlUserNameMaster, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlCardMaster, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlCodeMaster, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(16, 352);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(553, 251);
            this.tableLayoutPanel1.TabIndex = 241;
            // 
            // pnlMobileMaster
            // 
            this.pnlMobileMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlMobileMaster.Controls.Add(this.panelEx6);
            this.pnlMobileMaster.Controls.Add(this.picMobile);
            this.pnlMobileMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlMobileMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMobileMaster.Location = new System.Drawing.Point(143, 5);
            this.pnlMobileMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlMobileMaster.Name = "pnlMobileMaster";
            this.pnlMobileMaster.Size = new System.Drawing.Size(130, 241);
            this.pnlMobileMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlMobileMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlMobileMaster.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlMobileMaster.Style.BorderWidth = 0;
            this.pnlMobileMaster.Style.CornerDiameter = 15;
            this.pnlMobileMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlMobileMaster.TabIndex = 248;
            // 
            // panelEx6
            // 
            this.panelEx6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx6.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx6.Controls.Add(this.lblMobile);
            this.panelEx6.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx6.Location = new System.Drawing.Point(4, 196);
            this.panelEx6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx6.Name = "panelEx6";
            this.panelEx6.Size = new System.Drawing.Size(122, 42);
            this.panelEx6.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx6.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx6.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.panelEx6.Style.BorderWidth = 0;
            this.panelEx6.Style.CornerDiameter = 15;
            this.panelEx6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx6.TabIndex = 239;
            // 
            // lblMobile
            // 
            this.lblMobile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMobile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMobile.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblMobile.ForeColor = System.Drawing.Color.Black;
            this.lblMobile.Location = new System.Drawing.Point(0, 0);
            this.lblMobile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.Size = new System.Drawing.Size(122, 42);
            this.lblMobile.TabIndex = 185;
            this.lblMobile.Text = "[موبایل]";
            this.lblMobile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMobile.Click += new System.EventHandler(this.picMobile_Click);
            // 
            // picMobile
            // 
            this.picMobile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picMobile.BackColor = System.Drawing.Color.Transparent;
            this.picMobile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMobile.Image = global::AccountingUi.Properties.Resources.MobileLogin;
            this.picMobile.Location = new System.Drawing.Point(3, 4);
            this.picMobile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picMobile.Name = "picMobile";
            this.picMobile.Size = new System.Drawing.Size(124, 183);
            this.picMobile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picMobile.TabIndex = 185;
            this.picMobile.TabStop = false;
            this.picMobile.Click += new System.EventHandler(this.picMobile_Click);
            // 
            // pnlUserNameMaster
            // 
            this.pnlUserNameMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlUserNameMaster.Controls.Add(this.panelEx7);
            this.pnlUserNameMaster.Controls.Add(this.picUserName);
            this.pnlUserNameMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlUserNameMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUserNameMaster.Location = new System.Drawing.Point(4, 5);
            this.pnlUserNameMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlUserNameMaster.Name = "pnlUserNameMaster";
            this.pnlUserNameMaster.Size = new System.Drawing.Size(131, 241);
            this.pnlUserNameMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlUserNameMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlUserNameMaster.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlUserNameMaster.Style.BorderWidth = 0;
            this.pnlUserNameMaster.Style.CornerDiameter = 15;
            this.pnlUserNameMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlUserNameMaster.TabIndex = 247;
            // 
            // panelEx7
            // 
            this.panelEx7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx7.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx7.Controls.Add(this.lblUserName);
            this.panelEx7.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx7.Location = new System.Drawing.Point(3, 196);
            this.panelEx7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx7.Name = "panelEx7";
            this.panelEx7.Size = new System.Drawing.Size(122, 42);
            this.panelEx7.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx7.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx7.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.panelEx7.Style.BorderWidth = 0;
            this.panelEx7.Style.CornerDiameter = 15;
            this.panelEx7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx7.TabIndex = 239;
            // 
            // lblUserName
            // 
            this.lblUserName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUserName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblUserName.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblUserName.ForeColor = System.Drawing.Color.Black;
            this.lblUserName.Location = new System.Drawing.Point(0, 0);
            this.lblUserName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(122, 42);
            this.lblUserName.TabIndex = 185;
            this.lblUserName.Text = "[نام کاربری]";
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblUserName.Click += new System.EventHandler(this.picUserName_Click);
            // 
            // picUserName
            // 
            this.picUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picUserName.BackColor = System.Drawing.Color.Transparent;
            this.picUserName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picUserName.Image = global::AccountingUi.Properties.Resources.User_Login_Page;
            this.picUserName.Location = new System.Drawing.Point(3, 4);
            this.picUserName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picUserName.Name = "picUserName";
            this.picUserName.Size = new System.Drawing.Size(124, 183);
            this.picUserName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picUserName.TabIndex = 185;
            this.picUserName.TabStop = false;
            this.picUserName.Click += new System.EventHandler(this.picUserName_Click);
            // 
            // pnlCardMaster
            // 
            this.pnlCardMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlCardMaster.Controls.Add(this.pnlTakeAway);
            this.pnlCardMaster.Controls.Add(this.picCard);
            this.pnlCardMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlCardMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCardMaster.Location = new System.Drawing.Point(419, 5);
            this.pnlCardMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlCardMaster.Name = "pnlCardMaster";
            this.pnlCardMaster.Size = new System.Drawing.Size(130, 241);
            this.pnlCardMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlCardMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlCardMaster.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlCardMaster.Style.BorderWidth = 0;
            this.pnlCardMaster.Style.CornerDiameter = 15;
            this.pnlCardMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlCardMaster.TabIndex = 246;
            // 
            // pnlTakeAway
            // 
            this.pnlTakeAway.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTakeAway.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlTakeAway.Controls.Add(this.lblCard);
            this.pnlTakeAway.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlTakeAway.Location = new System.Drawing.Point(4, 196);
            this.pnlTakeAway.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlTakeAway.Name = "pnlTakeAway";
            this.pnlTakeAway.Size = new System.Drawing.Size(122, 42);
            this.pnlTakeAway.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlTakeAway.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlTakeAway.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlTakeAway.Style.BorderWidth = 0;
            this.pnlTakeAway.Style.CornerDiameter = 15;
            this.pnlTakeAway.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlTakeAway.TabIndex = 235;
            // 
            // lblCard
            // 
            this.lblCard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCard.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblCard.ForeColor = System.Drawing.Color.Black;
            this.lblCard.Location = new System.Drawing.Point(0, 0);
            this.lblCard.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCard.Name = "lblCard";
            this.lblCard.Size = new System.Drawing.Size(122, 42);
            this.lblCard.TabIndex = 185;
            this.lblCard.Text = "[کارت]";
            this.lblCard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCard.Click += new System.EventHandler(this.picCard_Click);
            // 
            // picCard
            // 
            this.picCard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picCard.BackColor = System.Drawing.Color.Transparent;
            this.picCard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCard.Image = global::AccountingUi.Properties.Resources.Card_Login_page;
            this.picCard.Location = new System.Drawing.Point(3, 4);
            this.picCard.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picCard.Name = "picCard";
            this.picCard.Size = new System.Drawing.Size(124, 183);
            this.picCard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCard.TabIndex = 185;
            this.picCard.TabStop = false;
            this.picCard.Click += new System.EventHandler(this.picCard_Click);
            // 
            // pnlCodeMaster
            // 
            this.pnlCodeMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlCodeMaster.Controls.Add(this.panelEx5);
            this.pnlCodeMaster.Controls.Add(this.picCode);
            this.pnlCodeMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlCodeMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCodeMaster.Location = new System.Drawing.Point(281, 5);
            this.pnlCodeMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlCodeMaster.Name = "pnlCodeMaster";
            this.pnlCodeMaster.Size = new System.Drawing.Size(130, 241);
            this.pnlCodeMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlCodeMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlCodeMaster.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlCodeMaster.Style.BorderWidth = 0;
            this.pnlCodeMaster.Style.CornerDiameter = 15;
            this.pnlCodeMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlCodeMaster.TabIndex = 245;
            // 
            // panelEx5
            // 
            this.panelEx5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx5.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx5.Controls.Add(this.lblCode);
            this.panelEx5.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx5.Location = new System.Drawing.Point(3, 196);
            this.panelEx5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx5.Name = "panelEx5";
            this.panelEx5.Size = new System.Drawing.Size(122, 42);
            this.panelEx5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.panelEx5.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.panelEx5.Style.BorderWidth = 0;
            this.panelEx5.Style.CornerDiameter = 15;
            this.panelEx5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx5.TabIndex = 239;
            // 
            // lblCode
            // 
            this.lblCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCode.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblCode.ForeColor = System.Drawing.Color.Black;
            this.lblCode.Location = new System.Drawing.Point(0, 0);
            this.lblCode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(122, 42);
            this.lblCode.TabIndex = 185;
            this.lblCode.Text = "[کد اشتراک]";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCode.Click += new System.EventHandler(this.picCode_Click);
            // 
            // picCode
            // 
            this.picCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.picCode.BackColor = System.Drawing.Color.Transparent;
            this.picCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCode.Image = global::AccountingUi.Properties.Resources.NumericLogin;
            this.picCode.Location = new System.Drawing.Point(3, 4);
            this.picCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picCode.Name = "picCode";
            this.picCode.Size = new System.Drawing.Size(124, 183);
            this.picCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCode.TabIndex = 185;
            this.picCode.TabStop = false;
            this.picCode.Click += new System.EventHandler(this.picCode_Click);
            // 
            // pnlGuestMaster
            // 
            this.pnlGuestMaster.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlGuestMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlGuestMaster.Controls.Add(this.lblGuest);
            this.pnlGuestMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlGuestMaster.Location = new System.Drawing.Point(161, 656);
            this.pnlGuestMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlGuestMaster.Name = "pnlGuestMaster";
            this.pnlGuestMaster.Size = new System.Drawing.Size(262, 62);
            this.pnlGuestMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlGuestMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlGuestMaster.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.pnlGuestMaster.Style.BorderWidth = 0;
            this.pnlGuestMaster.Style.CornerDiameter = 15;
            this.pnlGuestMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlGuestMaster.TabIndex = 257;
            // 
            // lblGuest
            // 
            this.lblGuest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGuest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGuest.Font = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblGuest.ForeColor = System.Drawing.Color.Black;
            this.lblGuest.Location = new System.Drawing.Point(0, 0);
            this.lblGuest.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblGuest.Name = "lblGuest";
            this.lblGuest.Size = new System.Drawing.Size(262, 62);
            this.lblGuest.TabIndex = 185;
            this.lblGuest.Text = "[ورود به عنوان مهمان]";
            this.lblGuest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGuest.Click += new System.EventHandler(this.lblGuest_Click);
            // 
            // ucCompanyInfo
            // 
            this.ucCompanyInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ucCompanyInfo.BackColor = System.Drawing.Color.Transparent;
            this.ucCompanyInfo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCompanyInfo.Location = new System.Drawing.Point(63, 14);
            this.ucCompanyInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCompanyInfo.Name = "ucCompanyInfo";
            this.ucCompanyInfo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCompanyInfo.Size = new System.Drawing.Size(455, 47);
            this.ucCompanyInfo.TabIndex = 188;
            // 
            // ucKiosk_Footer1
            // 
            this.ucKiosk_Footer1.BackColor = System.Drawing.Color.Transparent;
            this.ucKiosk_Footer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucKiosk_Footer1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucKiosk_Footer1.Location = new System.Drawing.Point(0, 658);
            this.ucKiosk_Footer1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucKiosk_Footer1.Name = "ucKiosk_Footer1";
            this.ucKiosk_Footer1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKiosk_Footer1.Size = new System.Drawing.Size(581, 34);
            this.ucKiosk_Footer1.TabIndex = 187;
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.lblExit);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(159, 735);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(265, 62);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Transparent;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.CornerDiameter = 15;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 269;
            // 
            // lblExit
            // 
            this.lblExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblExit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExit.Font = new System.Drawing.Font("PeydaWeb Black", 30F, System.Drawing.FontStyle.Bold);
            this.lblExit.ForeColor = System.Drawing.Color.Black;
            this.lblExit.Location = new System.Drawing.Point(0, 0);
            this.lblExit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExit.Name = "lblExit";
            this.lblExit.Size = new System.Drawing.Size(265, 62);
            this.lblExit.TabIndex = 185;
            this.lblExit.Text = "[خروج]";
            this.lblExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblExit.Click += new System.EventHandler(this.lblExit_Click);
            // 
            // frmKioskSelectAuthentication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(581, 692);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.pnlGuestMaster);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblCompanyName);
            this.Controls.Add(this.ucCompanyInfo);
            this.Controls.Add(this.ucKiosk_Footer1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKioskSelectAuthentication";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKioskSelectAuthentication_FormClosed);
            this.Load += new System.EventHandler(this.frmKioskSelectAuthentication_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlMobileMaster.ResumeLayout(false);
            this.panelEx6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMobile)).EndInit();
            this.pnlUserNameMaster.ResumeLayout(false);
            this.panelEx7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picUserName)).EndInit();
            this.pnlCardMaster.ResumeLayout(false);
            this.pnlTakeAway.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCard)).EndInit();
            this.pnlCodeMaster.ResumeLayout(false);
            this.panelEx5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCode)).EndInit();
            this.pnlGuestMaster.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private AccountingUi.Kiosk.DarkMode.UC.UcKiosk_Footer ucKiosk_Footer1;
        private AccountingUi.Kiosk.DarkMode.UC.UcKiosk_CompanyInfo ucCompanyInfo;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.PanelEx pnlMobileMaster;
        private DevComponents.DotNetBar.PanelEx pnlUserNameMaster;
        private DevComponents.DotNetBar.PanelEx pnlCardMaster;
        private DevComponents.DotNetBar.PanelEx pnlCodeMaster;
        internal System.Windows.Forms.PictureBox picMobile;
        internal System.Windows.Forms.PictureBox picUserName;
        internal System.Windows.Forms.PictureBox picCard;
        internal System.Windows.Forms.PictureBox picCode;
        private DevComponents.DotNetBar.PanelEx panelEx6;
        private System.Windows.Forms.Label lblMobile;
        private DevComponents.DotNetBar.PanelEx panelEx7;
        private System.Windows.Forms.Label lblUserName;
        private DevComponents.DotNetBar.PanelEx pnlTakeAway;
        private System.Windows.Forms.Label lblCard;
        private DevComponents.DotNetBar.PanelEx panelEx5;
        private System.Windows.Forms.Label lblCode;
        private DevComponents.DotNetBar.PanelEx pnlGuestMaster;
        private System.Windows.Forms.Label lblGuest;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label lblExit;
    }
}
