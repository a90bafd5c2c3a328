namespace AccountingUi.Hotel
{
    partial class frmHotelMain
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHotelMain));
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblNewDate = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblDbName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblLkSerial = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblCallerId = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblLastStatus = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlbasicinformation = new System.Windows.Forms.Panel();
            this.btnbasicinformation = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnusers = new FormCustom.UC.UcCascadingMenu();
            this.btnusergroups = new FormCustom.UC.UcCascadingMenu();
            this.btnFacilitiesManagement = new FormCustom.UC.UcCascadingMenu();
            this.btnHallManagement = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu3 = new FormCustom.UC.UcCascadingMenu();
            this.btnroommanagement = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu4 = new FormCustom.UC.UcCascadingMenu();
            this.pnlreception = new System.Windows.Forms.Panel();
            this.btnReceiption = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.ucCascadingMenu1 = new FormCustom.UC.UcCascadingMenu();
            this.btnRserve = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu6 = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu7 = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu8 = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu9 = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu10 = new FormCustom.UC.UcCascadingMenu();
            this.ucCascadingMenu11 = new FormCustom.UC.UcCascadingMenu();
            this.pnlaccounting = new System.Windows.Forms.Panel();
            this.btnaccounting = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.btntafsiligroupmanagement = new FormCustom.UC.UcCascadingMenu();
            this.btntotalmanagement = new FormCustom.UC.UcCascadingMenu();
            this.btnmanagementcertainaccounts = new FormCustom.UC.UcCascadingMenu();
            this.btnmanagementspecialaccounts = new FormCustom.UC.UcCascadingMenu();
            this.btnissuanceaccountingdocument = new FormCustom.UC.UcCascadingMenu();
            this.btnlistdocuments = new FormCustom.UC.UcCascadingMenu();
            this.btnthebills = new FormCustom.UC.UcCascadingMenu();
            this.btnbalancesheet = new FormCustom.UC.UcCascadingMenu();
            this.btnprofitlossatatement = new FormCustom.UC.UcCascadingMenu();
            this.pnlstore = new System.Windows.Forms.Panel();
            this.btnstore = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnmanagementwarehouses = new FormCustom.UC.UcCascadingMenu();
            this.btnproductmanagement = new FormCustom.UC.UcCascadingMenu();
            this.btngroupgoods = new FormCustom.UC.UcCascadingMenu();
            this.btnunitgoods = new FormCustom.UC.UcCascadingMenu();
            this.btnsalesproforma = new FormCustom.UC.UcCascadingMenu();
            this.btnsalesinvoice = new FormCustom.UC.UcCascadingMenu();
            this.btnsalesreturninvoice = new FormCustom.UC.UcCascadingMenu();
            this.btnpurchaseinvoice = new FormCustom.UC.UcCascadingMenu();
            this.btnpurchasereturninvoice = new FormCustom.UC.UcCascadingMenu();
            this.btnwastefactor = new FormCustom.UC.UcCascadingMenu();
            this.btnsecurityinvoicereceived = new FormCustom.UC.UcCascadingMenu();
            this.btnsecurityinvoiceissued = new FormCustom.UC.UcCascadingMenu();
            this.btnreportinvoices = new FormCustom.UC.UcCascadingMenu();
            this.btissuancewarehousereceipt = new FormCustom.UC.UcCascadingMenu();
            this.btntransfergoodsbetweenwarehouses = new FormCustom.UC.UcCascadingMenu();
            this.pnlrights = new System.Windows.Forms.Panel();
            this.btnsalary = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnshiftmanagement = new FormCustom.UC.UcCascadingMenu();
            this.btndevicereport = new FormCustom.UC.UcCascadingMenu();
            this.btnleave = new FormCustom.UC.UcCascadingMenu();
            this.btnfunctioncalculation = new FormCustom.UC.UcCascadingMenu();
            this.btnpayslip = new FormCustom.UC.UcCascadingMenu();
            this.pnltreasury = new System.Windows.Forms.Panel();
            this.btntreasury = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnmanagementfunds = new FormCustom.UC.UcCascadingMenu();
            this.btnmanagementbanks = new FormCustom.UC.UcCascadingMenu();
            this.btnoperationfunds = new FormCustom.UC.UcCascadingMenu();
            this.btnbankingoperations = new FormCustom.UC.UcCascadingMenu();
            this.btnoperationreceiptpaymentdocuments = new FormCustom.UC.UcCascadingMenu();
            this.pnlpossibilities = new System.Windows.Forms.Panel();
            this.btnpossibilities = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnphonebook = new FormCustom.UC.UcCascadingMenu();
            this.btnuserperformancereports = new FormCustom.UC.UcCascadingMenu();
            this.pnlservices = new System.Windows.Forms.Panel();
            this.btnservices = new FormCustom.UC.UcCascadingMenu();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnservicesmanagement = new FormCustom.UC.UcCascadingMenu();
            this.btnserviceinvoice = new FormCustom.UC.UcCascadingMenu();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuBackground = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDynamicBackground = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBackground1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackground2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackground3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackground4 = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlbasicinformation.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.pnlreception.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.pnlaccounting.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.pnlstore.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.pnlrights.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.pnltreasury.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.pnlpossibilities.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.pnlservices.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.BackColor = System.Drawing.Color.FromArgb(65, 81, 210);
            this.panel1.Controls.Add(this.flowLayoutPanel10);
            this.panel1.Location = new System.Drawing.Point(0, 900);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1608, 62);
            this.panel1.TabIndex = 1;
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel10.Controls.Add(this.lblNewDate);
            this.flowLayoutPanel10.Controls.Add(this.label2);
            this.flowLayoutPanel10.Controls.Add(this.lblUser);
            this.flowLayoutPanel10.Controls.Add(this.label5);
            this.flowLayoutPanel10.Controls.Add(this.lblDbName);
            this.flowLayoutPanel10.Controls.Add(this.label6);
            this.flowLayoutPanel10.Controls.Add(this.lblLkSerial);
            this.flowLayoutPanel10.Controls.Add(this.label7);
            this.flowLayoutPanel10.Controls.Add(this.lblVersion);
            this.flowLayoutPanel10.Controls.Add(this.label13);
            this.flowLayoutPanel10.Controls.Add(this.lblCallerId);
            this.flowLayoutPanel10.Controls.Add(this.label14);
            this.flowLayoutPanel10.Controls.Add(this.lblLastStatus);
            this.flowLayoutPanel10.Location = new System.Drawing.Point(4, 5);
            this.flowLayoutPanel10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new System.Drawing.Size(1598, 51);
            this.flowLayoutPanel10.TabIndex = 0;
            // 
            // lblNewDate
            // 
            this.lblNewDate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblNewDate.AutoSize = true;
            this.lblNewDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblNewDate.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblNewDate.ForeColor = System.Drawing.Color.White;
            this.lblNewDate.Location = new System.Drawing.Point(1558, 0);
            this.lblNewDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNewDate.Name = "lblNewDate";
            this.lblNewDate.Size = new System.Drawing.Size(36, 36);
            this.lblNewDate.TabIndex = 12;
            this.lblNewDate.Text = "...";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(1528, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 36);
            this.label2.TabIndex = 13;
            this.label2.Text = "|";
            // 
            // lblUser
            // 
            this.lblUser.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblUser.AutoSize = true;
            this.lblUser.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblUser.ForeColor = System.Drawing.Color.White;
            this.lblUser.Location = new System.Drawing.Point(1484, 0);
            this.lblUser.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(36, 36);
            this.lblUser.TabIndex = 14;
            this.lblUser.Text = "...";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(1454, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(22, 36);
            this.label5.TabIndex = 16;
            this.label5.Text = "|";
            // 
            // lblDbName
            // 
            this.lblDbName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblDbName.AutoSize = true;
            this.lblDbName.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblDbName.ForeColor = System.Drawing.Color.White;
            this.lblDbName.Location = new System.Drawing.Point(1410, 0);
            this.lblDbName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDbName.Name = "lblDbName";
            this.lblDbName.Size = new System.Drawing.Size(36, 36);
            this.lblDbName.TabIndex = 15;
            this.lblDbName.Text = "...";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(1380, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(22, 36);
            this.label6.TabIndex = 17;
            this.label6.Text = "|";
            // 
            // lblLkSerial
            // 
            this.lblLkSerial.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblLkSerial.AutoSize = true;
            this.lblLkSerial.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblLkSerial.ForeColor = System.Drawing.Color.White;
            this.lblLkSerial.Location = new System.Drawing.Point(1336, 0);
            this.lblLkSerial.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLkSerial.Name = "lblLkSerial";
            this.lblLkSerial.Size = new System.Drawing.Size(36, 36);
            this.lblLkSerial.TabIndex = 18;
            this.lblLkSerial.Text = "...";
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(1306, 0);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(22, 36);
            this.label7.TabIndex = 19;
            this.label7.Text = "|";
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(1262, 0);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(36, 36);
            this.lblVersion.TabIndex = 20;
            this.lblVersion.Text = "...";
            // 
            // label13
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label13.ForeColor = System.Drawing.Color.White;
            this.label13.Location = new System.Drawing.Point(1232, 0);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(22, 36);
            this.label13.TabIndex = 21;
            this.label13.Text = "|";
            // 
            // lblCallerId
            // 
            this.lblCallerId.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblCallerId.AutoSize = true;
            this.lblCallerId.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCallerId.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblCallerId.ForeColor = System.Drawing.Color.White;
            this.lblCallerId.Location = new System.Drawing.Point(1188, 0);
            this.lblCallerId.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCallerId.Name = "lblCallerId";
            this.lblCallerId.Size = new System.Drawing.Size(36, 36);
            this.lblCallerId.TabIndex = 22;
            this.lblCallerId.Text = "...";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label14.ForeColor = System.Drawing.Color.White;
            this.label14.Location = new System.Drawing.Point(1158, 0);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(22, 36);
            this.label14.TabIndex = 23;
            this.label14.Text = "|";
            // 
            // lblLastStatus
            // 
            this.lblLastStatus.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblLastStatus.AutoSize = true;
            this.lblLastStatus.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.lblLastStatus.ForeColor = System.Drawing.Color.White;
            this.lblLastStatus.Location = new System.Drawing.Point(1114, 0);
            this.lblLastStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLastStatus.Name = "lblLastStatus";
            this.lblLastStatus.Size = new System.Drawing.Size(36, 36);
            this.lblLastStatus.TabIndex = 24;
            this.lblLastStatus.Text = "...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(18, 1000);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 35);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.flowLayoutPanel1.Controls.Add(this.panel2);
            this.flowLayoutPanel1.Controls.Add(this.pnlbasicinformation);
            this.flowLayoutPanel1.Controls.Add(this.pnlreception);
            this.flowLayoutPanel1.Controls.Add(this.pnlaccounting);
            this.flowLayoutPanel1.Controls.Add(this.pnlstore);
            this.flowLayoutPanel1.Controls.Add(this.pnlrights);
            this.flowLayoutPanel1.Controls.Add(this.pnltreasury);
            this.flowLayoutPanel1.Controls.Add(this.pnlpossibilities);
            this.flowLayoutPanel1.Controls.Add(this.pnlservices);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(1194, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(416, 898);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Info;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(12, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(378, 203);
            this.panel2.TabIndex = 0;
            // 
            // pnlbasicinformation
            // 
            this.pnlbasicinformation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlbasicinformation.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlbasicinformation.Controls.Add(this.btnbasicinformation);
            this.pnlbasicinformation.Controls.Add(this.flowLayoutPanel2);
            this.pnlbasicinformation.Location = new System.Drawing.Point(12, 203);
            this.pnlbasicinformation.Margin = new System.Windows.Forms.Padding(0);
            this.pnlbasicinformation.Name = "pnlbasicinformation";
            this.pnlbasicinformation.Size = new System.Drawing.Size(378, 763);
            this.pnlbasicinformation.TabIndex = 1;
            // 
            // btnbasicinformation
            // 
            this.btnbasicinformation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnbasicinformation.BackColor = System.Drawing.Color.Transparent;
            this.btnbasicinformation.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnbasicinformation.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnbasicinformation.DisplayText = "[اطلاعات پایه]";
            this.btnbasicinformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnbasicinformation.FontForeColor = System.Drawing.Color.DimGray;
            this.btnbasicinformation.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnbasicinformation.ImageDropDone");
            this.btnbasicinformation.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnbasicinformation.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnbasicinformation.IsMaster = true;
            this.btnbasicinformation.Location = new System.Drawing.Point(2, 0);
            this.btnbasicinformation.Margin = new System.Windows.Forms.Padding(0);
            this.btnbasicinformation.Name = "btnbasicinformation";
            this.btnbasicinformation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnbasicinformation.Size = new System.Drawing.Size(375, 95);
            this.btnbasicinformation.TabIndex = 1;
            this.btnbasicinformation.OnClick += new System.Action<object, System.EventArgs>(this.btnbasicinformation_OnClick);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel2.Controls.Add(this.btnusers);
            this.flowLayoutPanel2.Controls.Add(this.btnusergroups);
            this.flowLayoutPanel2.Controls.Add(this.btnFacilitiesManagement);
            this.flowLayoutPanel2.Controls.Add(this.btnHallManagement);
            this.flowLayoutPanel2.Controls.Add(this.ucCascadingMenu3);
            this.flowLayoutPanel2.Controls.Add(this.btnroommanagement);
            this.flowLayoutPanel2.Controls.Add(this.ucCascadingMenu4);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(378, 671);
            this.flowLayoutPanel2.TabIndex = 0;
            // 
            // btnusers
            // 
            this.btnusers.BackColor = System.Drawing.Color.Transparent;
            this.btnusers.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnusers.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnusers.DisplayText = "[کاربران]";
            this.btnusers.FontForeColor = System.Drawing.Color.DimGray;
            this.btnusers.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnusers.ImageDropDone");
            this.btnusers.ImageIcon = null;
            this.btnusers.ImageIcon1 = null;
            this.btnusers.IsMaster = false;
            this.btnusers.Location = new System.Drawing.Point(3, 0);
            this.btnusers.Margin = new System.Windows.Forms.Padding(0);
            this.btnusers.Name = "btnusers";
            this.btnusers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnusers.Size = new System.Drawing.Size(375, 95);
            this.btnusers.TabIndex = 1;
            this.btnusers.OnClick += new System.Action<object, System.EventArgs>(this.btnusers_OnClick);
            // 
            // btnusergroups
            // 
            this.btnusergroups.BackColor = System.Drawing.Color.Transparent;
            this.btnusergroups.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnusergroups.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnusergroups.DisplayText = "[گروه های کاربری]";
            this.btnusergroups.FontForeColor = System.Drawing.Color.DimGray;
            this.btnusergroups.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnusergroups.ImageDropDone");
            this.btnusergroups.ImageIcon = null;
            this.btnusergroups.ImageIcon1 = null;
            this.btnusergroups.IsMaster = false;
            this.btnusergroups.Location = new System.Drawing.Point(3, 95);
            this.btnusergroups.Margin = new System.Windows.Forms.Padding(0);
            this.btnusergroups.Name = "btnusergroups";
            this.btnusergroups.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnusergroups.Size = new System.Drawing.Size(375, 95);
            this.btnusergroups.TabIndex = 0;
            this.btnusergroups.OnClick += new System.Action<object, System.EventArgs>(this.btnusergroups_OnClick);
            // 
            // btnFacilitiesManagement
            // 
            this.btnFacilitiesManagement.BackColor = System.Drawing.Color.Transparent;
            this.btnFacilitiesManagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnFacilitiesManagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnFacilitiesManagement.DisplayText = "[مدیریت امکانات ]";
            this.btnFacilitiesManagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnFacilitiesManagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnFacilitiesManagement.ImageDropDone");
            this.btnFacilitiesManagement.ImageIcon = null;
            this.btnFacilitiesManagement.ImageIcon1 = null;
            this.btnFacilitiesManagement.IsMaster = false;
            this.btnFacilitiesManagement.Location = new System.Drawing.Point(3, 190);
            this.btnFacilitiesManagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnFacilitiesManagement.Name = "btnFacilitiesManagement";
            this.btnFacilitiesManagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnFacilitiesManagement.Size = new System.Drawing.Size(375, 95);
            this.btnFacilitiesManagement.TabIndex = 53;
            this.btnFacilitiesManagement.OnClick += new System.Action<object, System.EventArgs>(this.ucCascadingMenu2_OnClick);
            // 
            // btnHallManagement
            // 
            this.btnHallManagement.BackColor = System.Drawing.Color.Transparent;
            this.btnHallManagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnHallManagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnHallManagement.DisplayText = "مدیریت سالن ها[]";
            this.btnHallManagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnHallManagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnHallManagement.ImageDropDone");
            this.btnHallManagement.ImageIcon = null;
            this.btnHallManagement.ImageIcon1 = null;
            this.btnHallManagement.IsMaster = false;
            this.btnHallManagement.Location = new System.Drawing.Point(3, 285);
            this.btnHallManagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnHallManagement.Name = "btnHallManagement";
            this.btnHallManagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnHallManagement.Size = new System.Drawing.Size(375, 95);
            this.btnHallManagement.TabIndex = 63;
            this.btnHallManagement.OnClick += new System.Action<object, System.EventArgs>(this.btnHallManagement_OnClick);
            // 
            // ucCascadingMenu3
            // 
            this.ucCascadingMenu3.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu3.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu3.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu3.DisplayText = "[مدیریت گروه اتاق]";
            this.ucCascadingMenu3.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu3.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu3.ImageDropDone");
            this.ucCascadingMenu3.ImageIcon = null;
            this.ucCascadingMenu3.ImageIcon1 = null;
            this.ucCascadingMenu3.IsMaster = false;
            this.ucCascadingMenu3.Location = new System.Drawing.Point(3, 380);
            this.ucCascadingMenu3.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu3.Name = "ucCascadingMenu3";
            this.ucCascadingMenu3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu3.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu3.TabIndex = 55;
            this.ucCascadingMenu3.OnClick += new System.Action<object, System.EventArgs>(this.ucCascadingMenu3_OnClick);
            // 
            // btnroommanagement
            // 
            this.btnroommanagement.BackColor = System.Drawing.Color.Transparent;
            this.btnroommanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnroommanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnroommanagement.DisplayText = "[مدیریت اتاق ها]";
            this.btnroommanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnroommanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnroommanagement.ImageDropDone");
            this.btnroommanagement.ImageIcon = null;
            this.btnroommanagement.ImageIcon1 = null;
            this.btnroommanagement.IsMaster = false;
            this.btnroommanagement.Location = new System.Drawing.Point(3, 475);
            this.btnroommanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnroommanagement.Name = "btnroommanagement";
            this.btnroommanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnroommanagement.Size = new System.Drawing.Size(375, 95);
            this.btnroommanagement.TabIndex = 54;
            this.btnroommanagement.OnClick += new System.Action<object, System.EventArgs>(this.btnroommanagement_OnClick_1);
            // 
            // ucCascadingMenu4
            // 
            this.ucCascadingMenu4.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu4.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu4.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu4.DisplayText = "مدیریت اشخاص ";
            this.ucCascadingMenu4.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu4.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu4.ImageDropDone");
            this.ucCascadingMenu4.ImageIcon = null;
            this.ucCascadingMenu4.ImageIcon1 = null;
            this.ucCascadingMenu4.IsMaster = false;
            this.ucCascadingMenu4.Location = new System.Drawing.Point(3, 570);
            this.ucCascadingMenu4.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu4.Name = "ucCascadingMenu4";
            this.ucCascadingMenu4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu4.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu4.TabIndex = 59;
            this.ucCascadingMenu4.OnClick += new System.Action<object, System.EventArgs>(this.ucCascadingMenu4_OnClick);
            // 
            // pnlreception
            // 
            this.pnlreception.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlreception.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlreception.Controls.Add(this.btnReceiption);
            this.pnlreception.Controls.Add(this.flowLayoutPanel3);
            this.pnlreception.Location = new System.Drawing.Point(12, 966);
            this.pnlreception.Margin = new System.Windows.Forms.Padding(0);
            this.pnlreception.Name = "pnlreception";
            this.pnlreception.Size = new System.Drawing.Size(378, 863);
            this.pnlreception.TabIndex = 2;
            // 
            // btnReceiption
            // 
            this.btnReceiption.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnReceiption.BackColor = System.Drawing.Color.Transparent;
            this.btnReceiption.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnReceiption.DisplayFont = new System.Drawing.Font("PeydaWeb", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnReceiption.DisplayText = "پذیرش";
            this.btnReceiption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnReceiption.FontForeColor = System.Drawing.Color.DimGray;
            this.btnReceiption.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnReceiption.ImageDropDone");
            this.btnReceiption.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnReceiption.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnReceiption.IsMaster = true;
            this.btnReceiption.Location = new System.Drawing.Point(2, 0);
            this.btnReceiption.Margin = new System.Windows.Forms.Padding(0);
            this.btnReceiption.Name = "btnReceiption";
            this.btnReceiption.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnReceiption.Size = new System.Drawing.Size(375, 95);
            this.btnReceiption.TabIndex = 1;
            this.btnReceiption.OnClick += new System.Action<object, System.EventArgs>(this.btnreception_OnClick);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu1);
            this.flowLayoutPanel3.Controls.Add(this.btnRserve);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu6);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu7);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu8);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu9);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu10);
            this.flowLayoutPanel3.Controls.Add(this.ucCascadingMenu11);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(378, 766);
            this.flowLayoutPanel3.TabIndex = 0;
            // 
            // ucCascadingMenu1
            // 
            this.ucCascadingMenu1.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu1.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu1.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu1.DisplayText = "لیست پذیرش ها";
            this.ucCascadingMenu1.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu1.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu1.ImageDropDone");
            this.ucCascadingMenu1.ImageIcon = null;
            this.ucCascadingMenu1.ImageIcon1 = null;
            this.ucCascadingMenu1.IsMaster = false;
            this.ucCascadingMenu1.Location = new System.Drawing.Point(3, 0);
            this.ucCascadingMenu1.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu1.Name = "ucCascadingMenu1";
            this.ucCascadingMenu1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu1.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu1.TabIndex = 68;
            this.ucCascadingMenu1.OnClick += new System.Action<object, System.EventArgs>(this.ucCascadingMenu1_OnClick);
            // 
            // btnRserve
            // 
            this.btnRserve.BackColor = System.Drawing.Color.Transparent;
            this.btnRserve.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnRserve.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnRserve.DisplayText = "پذیرش جدید";
            this.btnRserve.FontForeColor = System.Drawing.Color.DimGray;
            this.btnRserve.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnRserve.ImageDropDone");
            this.btnRserve.ImageIcon = null;
            this.btnRserve.ImageIcon1 = null;
            this.btnRserve.IsMaster = false;
            this.btnRserve.Location = new System.Drawing.Point(3, 95);
            this.btnRserve.Margin = new System.Windows.Forms.Padding(0);
            this.btnRserve.Name = "btnRserve";
            this.btnRserve.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnRserve.Size = new System.Drawing.Size(375, 95);
            this.btnRserve.TabIndex = 69;
            this.btnRserve.OnClick += new System.Action<object, System.EventArgs>(this.btnRserve_OnClick_1);
            // 
            // ucCascadingMenu6
            // 
            this.ucCascadingMenu6.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu6.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu6.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu6.DisplayText = "درصد اشغالی رزرو";
            this.ucCascadingMenu6.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu6.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu6.ImageDropDone");
            this.ucCascadingMenu6.ImageIcon = null;
            this.ucCascadingMenu6.ImageIcon1 = null;
            this.ucCascadingMenu6.IsMaster = false;
            this.ucCascadingMenu6.Location = new System.Drawing.Point(3, 190);
            this.ucCascadingMenu6.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu6.Name = "ucCascadingMenu6";
            this.ucCascadingMenu6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu6.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu6.TabIndex = 70;
            // 
            // ucCascadingMenu7
            // 
            this.ucCascadingMenu7.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu7.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu7.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu7.DisplayText = "رزرو های فعال";
            this.ucCascadingMenu7.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu7.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu7.ImageDropDone");
            this.ucCascadingMenu7.ImageIcon = null;
            this.ucCascadingMenu7.ImageIcon1 = null;
            this.ucCascadingMenu7.IsMaster = false;
            this.ucCascadingMenu7.Location = new System.Drawing.Point(3, 285);
            this.ucCascadingMenu7.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu7.Name = "ucCascadingMenu7";
            this.ucCascadingMenu7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu7.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu7.TabIndex = 71;
            // 
            // ucCascadingMenu8
            // 
            this.ucCascadingMenu8.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu8.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu8.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu8.DisplayText = "اتاق های خالی اماده فروش";
            this.ucCascadingMenu8.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu8.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu8.ImageDropDone");
            this.ucCascadingMenu8.ImageIcon = null;
            this.ucCascadingMenu8.ImageIcon1 = null;
            this.ucCascadingMenu8.IsMaster = false;
            this.ucCascadingMenu8.Location = new System.Drawing.Point(3, 380);
            this.ucCascadingMenu8.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu8.Name = "ucCascadingMenu8";
            this.ucCascadingMenu8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu8.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu8.TabIndex = 72;
            // 
            // ucCascadingMenu9
            // 
            this.ucCascadingMenu9.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu9.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu9.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu9.DisplayText = "اتاق های تخلیه امروز";
            this.ucCascadingMenu9.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu9.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu9.ImageDropDone");
            this.ucCascadingMenu9.ImageIcon = null;
            this.ucCascadingMenu9.ImageIcon1 = null;
            this.ucCascadingMenu9.IsMaster = false;
            this.ucCascadingMenu9.Location = new System.Drawing.Point(3, 475);
            this.ucCascadingMenu9.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu9.Name = "ucCascadingMenu9";
            this.ucCascadingMenu9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu9.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu9.TabIndex = 73;
            // 
            // ucCascadingMenu10
            // 
            this.ucCascadingMenu10.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu10.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu10.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu10.DisplayText = "اتاق های تخلیه شده";
            this.ucCascadingMenu10.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu10.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu10.ImageDropDone");
            this.ucCascadingMenu10.ImageIcon = null;
            this.ucCascadingMenu10.ImageIcon1 = null;
            this.ucCascadingMenu10.IsMaster = false;
            this.ucCascadingMenu10.Location = new System.Drawing.Point(3, 570);
            this.ucCascadingMenu10.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu10.Name = "ucCascadingMenu10";
            this.ucCascadingMenu10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu10.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu10.TabIndex = 74;
            // 
            // ucCascadingMenu11
            // 
            this.ucCascadingMenu11.BackColor = System.Drawing.Color.Transparent;
            this.ucCascadingMenu11.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.ucCascadingMenu11.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.ucCascadingMenu11.DisplayText = "نظافت اتاق";
            this.ucCascadingMenu11.FontForeColor = System.Drawing.Color.DimGray;
            this.ucCascadingMenu11.ImageDropDone = (System.Drawing.Image)resources.GetObject("ucCascadingMenu11.ImageDropDone");
            this.ucCascadingMenu11.ImageIcon = null;
            this.ucCascadingMenu11.ImageIcon1 = null;
            this.ucCascadingMenu11.IsMaster = false;
            this.ucCascadingMenu11.Location = new System.Drawing.Point(3, 665);
            this.ucCascadingMenu11.Margin = new System.Windows.Forms.Padding(0);
            this.ucCascadingMenu11.Name = "ucCascadingMenu11";
            this.ucCascadingMenu11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCascadingMenu11.Size = new System.Drawing.Size(375, 95);
            this.ucCascadingMenu11.TabIndex = 75;
            // 
            // pnlaccounting
            // 
            this.pnlaccounting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlaccounting.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlaccounting.Controls.Add(this.btnaccounting);
            this.pnlaccounting.Controls.Add(this.flowLayoutPanel4);
            this.pnlaccounting.Location = new System.Drawing.Point(0, 862);
            this.pnlaccounting.Margin = new System.Windows.Forms.Padding(0);
            this.pnlaccounting.Name = "pnlaccounting";
            this.pnlaccounting.Size = new System.Drawing.Size(378, 960);
            this.pnlaccounting.TabIndex = 3;
            // 
            // btnaccounting
            // 
            this.btnaccounting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnaccounting.BackColor = System.Drawing.Color.Transparent;
            this.btnaccounting.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnaccounting.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnaccounting.DisplayText = "حسابداری و مالی";
            this.btnaccounting.FontForeColor = System.Drawing.Color.DimGray;
            this.btnaccounting.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnaccounting.ImageDropDone");
            this.btnaccounting.ImageIcon = global::AccountingUi.Properties.Resources.سند_و_حسابداری;
            this.btnaccounting.ImageIcon1 = global::AccountingUi.Properties.Resources.سند_و_حسابداری_2;
            this.btnaccounting.IsMaster = true;
            this.btnaccounting.Location = new System.Drawing.Point(2, 0);
            this.btnaccounting.Margin = new System.Windows.Forms.Padding(0);
            this.btnaccounting.Name = "btnaccounting";
            this.btnaccounting.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnaccounting.Size = new System.Drawing.Size(375, 95);
            this.btnaccounting.TabIndex = 1;
            this.btnaccounting.OnClick += new System.Action<object, System.EventArgs>(this.btnaccounting_OnClick);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel4.Controls.Add(this.btntafsiligroupmanagement);
            this.flowLayoutPanel4.Controls.Add(this.btntotalmanagement);
            this.flowLayoutPanel4.Controls.Add(this.btnmanagementcertainaccounts);
            this.flowLayoutPanel4.Controls.Add(this.btnmanagementspecialaccounts);
            this.flowLayoutPanel4.Controls.Add(this.btnissuanceaccountingdocument);
            this.flowLayoutPanel4.Controls.Add(this.btnlistdocuments);
            this.flowLayoutPanel4.Controls.Add(this.btnthebills);
            this.flowLayoutPanel4.Controls.Add(this.btnbalancesheet);
            this.flowLayoutPanel4.Controls.Add(this.btnprofitlossatatement);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(378, 854);
            this.flowLayoutPanel4.TabIndex = 0;
            // 
            // btntafsiligroupmanagement
            // 
            this.btntafsiligroupmanagement.BackColor = System.Drawing.Color.Transparent;
            this.btntafsiligroupmanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btntafsiligroupmanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btntafsiligroupmanagement.DisplayText = "مدیریت گروه تفصیلی";
            this.btntafsiligroupmanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btntafsiligroupmanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btntafsiligroupmanagement.ImageDropDone");
            this.btntafsiligroupmanagement.ImageIcon = null;
            this.btntafsiligroupmanagement.ImageIcon1 = null;
            this.btntafsiligroupmanagement.IsMaster = false;
            this.btntafsiligroupmanagement.Location = new System.Drawing.Point(3, 0);
            this.btntafsiligroupmanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btntafsiligroupmanagement.Name = "btntafsiligroupmanagement";
            this.btntafsiligroupmanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btntafsiligroupmanagement.Size = new System.Drawing.Size(375, 95);
            this.btntafsiligroupmanagement.TabIndex = 0;
            this.btntafsiligroupmanagement.OnClick += new System.Action<object, System.EventArgs>(this.btntafsiligroupmanagement_OnClick);
            // 
            // btntotalmanagement
            // 
            this.btntotalmanagement.BackColor = System.Drawing.Color.Transparent;
            this.btntotalmanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btntotalmanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btntotalmanagement.DisplayText = "مدیریت حساب کل ";
            this.btntotalmanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btntotalmanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btntotalmanagement.ImageDropDone");
            this.btntotalmanagement.ImageIcon = null;
            this.btntotalmanagement.ImageIcon1 = null;
            this.btntotalmanagement.IsMaster = false;
            this.btntotalmanagement.Location = new System.Drawing.Point(3, 95);
            this.btntotalmanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btntotalmanagement.Name = "btntotalmanagement";
            this.btntotalmanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btntotalmanagement.Size = new System.Drawing.Size(375, 95);
            this.btntotalmanagement.TabIndex = 2;
            this.btntotalmanagement.OnClick += new System.Action<object, System.EventArgs>(this.btntotalmanagement_OnClick);
            // 
            // btnmanagementcertainaccounts
            // 
            this.btnmanagementcertainaccounts.BackColor = System.Drawing.Color.Transparent;
            this.btnmanagementcertainaccounts.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnmanagementcertainaccounts.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnmanagementcertainaccounts.DisplayText = "مدیریت حساب های معین";
            this.btnmanagementcertainaccounts.FontForeColor = System.Drawing.Color.DimGray;
            this.btnmanagementcertainaccounts.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnmanagementcertainaccounts.ImageDropDone");
            this.btnmanagementcertainaccounts.ImageIcon = null;
            this.btnmanagementcertainaccounts.ImageIcon1 = null;
            this.btnmanagementcertainaccounts.IsMaster = false;
            this.btnmanagementcertainaccounts.Location = new System.Drawing.Point(3, 190);
            this.btnmanagementcertainaccounts.Margin = new System.Windows.Forms.Padding(0);
            this.btnmanagementcertainaccounts.Name = "btnmanagementcertainaccounts";
            this.btnmanagementcertainaccounts.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnmanagementcertainaccounts.Size = new System.Drawing.Size(375, 95);
            this.btnmanagementcertainaccounts.TabIndex = 3;
            this.btnmanagementcertainaccounts.OnClick += new System.Action<object, System.EventArgs>(this.btnmanagementcertainaccounts_OnClick);
            // 
            // btnmanagementspecialaccounts
            // 
            this.btnmanagementspecialaccounts.BackColor = System.Drawing.Color.Transparent;
            this.btnmanagementspecialaccounts.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnmanagementspecialaccounts.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnmanagementspecialaccounts.DisplayText = "مدیریت حساب های تفصیلی";
            this.btnmanagementspecialaccounts.FontForeColor = System.Drawing.Color.DimGray;
            this.btnmanagementspecialaccounts.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnmanagementspecialaccounts.ImageDropDone");
            this.btnmanagementspecialaccounts.ImageIcon = null;
            this.btnmanagementspecialaccounts.ImageIcon1 = null;
            this.btnmanagementspecialaccounts.IsMaster = false;
            this.btnmanagementspecialaccounts.Location = new System.Drawing.Point(3, 285);
            this.btnmanagementspecialaccounts.Margin = new System.Windows.Forms.Padding(0);
            this.btnmanagementspecialaccounts.Name = "btnmanagementspecialaccounts";
            this.btnmanagementspecialaccounts.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnmanagementspecialaccounts.Size = new System.Drawing.Size(375, 95);
            this.btnmanagementspecialaccounts.TabIndex = 4;
            this.btnmanagementspecialaccounts.OnClick += new System.Action<object, System.EventArgs>(this.btnmanagementspecialaccounts_OnClick);
            // 
            // btnissuanceaccountingdocument
            // 
            this.btnissuanceaccountingdocument.BackColor = System.Drawing.Color.Transparent;
            this.btnissuanceaccountingdocument.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnissuanceaccountingdocument.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnissuanceaccountingdocument.DisplayText = "صدور سند حسابداری ";
            this.btnissuanceaccountingdocument.FontForeColor = System.Drawing.Color.DimGray;
            this.btnissuanceaccountingdocument.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnissuanceaccountingdocument.ImageDropDone");
            this.btnissuanceaccountingdocument.ImageIcon = null;
            this.btnissuanceaccountingdocument.ImageIcon1 = null;
            this.btnissuanceaccountingdocument.IsMaster = false;
            this.btnissuanceaccountingdocument.Location = new System.Drawing.Point(3, 380);
            this.btnissuanceaccountingdocument.Margin = new System.Windows.Forms.Padding(0);
            this.btnissuanceaccountingdocument.Name = "btnissuanceaccountingdocument";
            this.btnissuanceaccountingdocument.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnissuanceaccountingdocument.Size = new System.Drawing.Size(375, 95);
            this.btnissuanceaccountingdocument.TabIndex = 5;
            this.btnissuanceaccountingdocument.OnClick += new System.Action<object, System.EventArgs>(this.btnissuanceaccountingdocument_OnClick);
            // 
            // btnlistdocuments
            // 
            this.btnlistdocuments.BackColor = System.Drawing.Color.Transparent;
            this.btnlistdocuments.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnlistdocuments.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnlistdocuments.DisplayText = "لیست اسناد";
            this.btnlistdocuments.FontForeColor = System.Drawing.Color.DimGray;
            this.btnlistdocuments.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnlistdocuments.ImageDropDone");
            this.btnlistdocuments.ImageIcon = null;
            this.btnlistdocuments.ImageIcon1 = null;
            this.btnlistdocuments.IsMaster = false;
            this.btnlistdocuments.Location = new System.Drawing.Point(3, 475);
            this.btnlistdocuments.Margin = new System.Windows.Forms.Padding(0);
            this.btnlistdocuments.Name = "btnlistdocuments";
            this.btnlistdocuments.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnlistdocuments.Size = new System.Drawing.Size(375, 95);
            this.btnlistdocuments.TabIndex = 6;
            this.btnlistdocuments.OnClick += new System.Action<object, System.EventArgs>(this.btnlistdocuments_OnClick);
            // 
            // btnthebills
            // 
            this.btnthebills.BackColor = System.Drawing.Color.Transparent;
            this.btnthebills.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnthebills.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnthebills.DisplayText = "صورت حساب ها";
            this.btnthebills.FontForeColor = System.Drawing.Color.DimGray;
            this.btnthebills.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnthebills.ImageDropDone");
            this.btnthebills.ImageIcon = null;
            this.btnthebills.ImageIcon1 = null;
            this.btnthebills.IsMaster = false;
            this.btnthebills.Location = new System.Drawing.Point(3, 570);
            this.btnthebills.Margin = new System.Windows.Forms.Padding(0);
            this.btnthebills.Name = "btnthebills";
            this.btnthebills.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnthebills.Size = new System.Drawing.Size(375, 95);
            this.btnthebills.TabIndex = 7;
            this.btnthebills.OnClick += new System.Action<object, System.EventArgs>(this.btnthebills_OnClick);
            // 
            // btnbalancesheet
            // 
            this.btnbalancesheet.BackColor = System.Drawing.Color.Transparent;
            this.btnbalancesheet.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnbalancesheet.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnbalancesheet.DisplayText = "تراز نامه";
            this.btnbalancesheet.FontForeColor = System.Drawing.Color.DimGray;
            this.btnbalancesheet.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnbalancesheet.ImageDropDone");
            this.btnbalancesheet.ImageIcon = null;
            this.btnbalancesheet.ImageIcon1 = null;
            this.btnbalancesheet.IsMaster = false;
            this.btnbalancesheet.Location = new System.Drawing.Point(3, 665);
            this.btnbalancesheet.Margin = new System.Windows.Forms.Padding(0);
            this.btnbalancesheet.Name = "btnbalancesheet";
            this.btnbalancesheet.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnbalancesheet.Size = new System.Drawing.Size(375, 95);
            this.btnbalancesheet.TabIndex = 8;
            this.btnbalancesheet.OnClick += new System.Action<object, System.EventArgs>(this.btnbalancesheet_OnClick);
            // 
            // btnprofitlossatatement
            // 
            this.btnprofitlossatatement.BackColor = System.Drawing.Color.Transparent;
            this.btnprofitlossatatement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnprofitlossatatement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnprofitlossatatement.DisplayText = "صورت سود و زیان";
            this.btnprofitlossatatement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnprofitlossatatement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnprofitlossatatement.ImageDropDone");
            this.btnprofitlossatatement.ImageIcon = null;
            this.btnprofitlossatatement.ImageIcon1 = null;
            this.btnprofitlossatatement.IsMaster = false;
            this.btnprofitlossatatement.Location = new System.Drawing.Point(3, 760);
            this.btnprofitlossatatement.Margin = new System.Windows.Forms.Padding(0);
            this.btnprofitlossatatement.Name = "btnprofitlossatatement";
            this.btnprofitlossatatement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnprofitlossatatement.Size = new System.Drawing.Size(375, 95);
            this.btnprofitlossatatement.TabIndex = 9;
            this.btnprofitlossatatement.OnClick += new System.Action<object, System.EventArgs>(this.btnprofitlossatatement_OnClick);
            // 
            // pnlstore
            // 
            this.pnlstore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlstore.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlstore.Controls.Add(this.btnstore);
            this.pnlstore.Controls.Add(this.flowLayoutPanel6);
            this.pnlstore.Location = new System.Drawing.Point(12, 1829);
            this.pnlstore.Margin = new System.Windows.Forms.Padding(0);
            this.pnlstore.Name = "pnlstore";
            this.pnlstore.Size = new System.Drawing.Size(378, 1528);
            this.pnlstore.TabIndex = 5;
            // 
            // btnstore
            // 
            this.btnstore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnstore.BackColor = System.Drawing.Color.Transparent;
            this.btnstore.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnstore.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnstore.DisplayText = "انبار";
            this.btnstore.FontForeColor = System.Drawing.Color.DimGray;
            this.btnstore.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnstore.ImageDropDone");
            this.btnstore.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnstore.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnstore.IsMaster = true;
            this.btnstore.Location = new System.Drawing.Point(2, 0);
            this.btnstore.Margin = new System.Windows.Forms.Padding(0);
            this.btnstore.Name = "btnstore";
            this.btnstore.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnstore.Size = new System.Drawing.Size(375, 95);
            this.btnstore.TabIndex = 1;
            this.btnstore.OnClick += new System.Action<object, System.EventArgs>(this.btnstore_OnClick);
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel6.Controls.Add(this.btnmanagementwarehouses);
            this.flowLayoutPanel6.Controls.Add(this.btnproductmanagement);
            this.flowLayoutPanel6.Controls.Add(this.btngroupgoods);
            this.flowLayoutPanel6.Controls.Add(this.btnunitgoods);
            this.flowLayoutPanel6.Controls.Add(this.btnsalesproforma);
            this.flowLayoutPanel6.Controls.Add(this.btnsalesinvoice);
            this.flowLayoutPanel6.Controls.Add(this.btnsalesreturninvoice);
            this.flowLayoutPanel6.Controls.Add(this.btnpurchaseinvoice);
            this.flowLayoutPanel6.Controls.Add(this.btnpurchasereturninvoice);
            this.flowLayoutPanel6.Controls.Add(this.btnwastefactor);
            this.flowLayoutPanel6.Controls.Add(this.btnsecurityinvoicereceived);
            this.flowLayoutPanel6.Controls.Add(this.btnsecurityinvoiceissued);
            this.flowLayoutPanel6.Controls.Add(this.btnreportinvoices);
            this.flowLayoutPanel6.Controls.Add(this.btissuancewarehousereceipt);
            this.flowLayoutPanel6.Controls.Add(this.btntransfergoodsbetweenwarehouses);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(378, 1434);
            this.flowLayoutPanel6.TabIndex = 0;
            // 
            // btnmanagementwarehouses
            // 
            this.btnmanagementwarehouses.BackColor = System.Drawing.Color.Transparent;
            this.btnmanagementwarehouses.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnmanagementwarehouses.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnmanagementwarehouses.DisplayText = "مدیریت انبار ها";
            this.btnmanagementwarehouses.FontForeColor = System.Drawing.Color.DimGray;
            this.btnmanagementwarehouses.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnmanagementwarehouses.ImageDropDone");
            this.btnmanagementwarehouses.ImageIcon = null;
            this.btnmanagementwarehouses.ImageIcon1 = null;
            this.btnmanagementwarehouses.IsMaster = false;
            this.btnmanagementwarehouses.Location = new System.Drawing.Point(3, 0);
            this.btnmanagementwarehouses.Margin = new System.Windows.Forms.Padding(0);
            this.btnmanagementwarehouses.Name = "btnmanagementwarehouses";
            this.btnmanagementwarehouses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnmanagementwarehouses.Size = new System.Drawing.Size(375, 95);
            this.btnmanagementwarehouses.TabIndex = 0;
            this.btnmanagementwarehouses.OnClick += new System.Action<object, System.EventArgs>(this.btnmanagementwarehouses_OnClick);
            // 
            // btnproductmanagement
            // 
            this.btnproductmanagement.BackColor = System.Drawing.Color.Transparent;
            this.btnproductmanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnproductmanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnproductmanagement.DisplayText = "مدیریت کالا";
            this.btnproductmanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnproductmanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnproductmanagement.ImageDropDone");
            this.btnproductmanagement.ImageIcon = null;
            this.btnproductmanagement.ImageIcon1 = null;
            this.btnproductmanagement.IsMaster = false;
            this.btnproductmanagement.Location = new System.Drawing.Point(3, 95);
            this.btnproductmanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnproductmanagement.Name = "btnproductmanagement";
            this.btnproductmanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnproductmanagement.Size = new System.Drawing.Size(375, 95);
            this.btnproductmanagement.TabIndex = 2;
            this.btnproductmanagement.OnClick += new System.Action<object, System.EventArgs>(this.btnproductmanagement_OnClick);
            // 
            // btngroupgoods
            // 
            this.btngroupgoods.BackColor = System.Drawing.Color.Transparent;
            this.btngroupgoods.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btngroupgoods.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btngroupgoods.DisplayText = "گروه کالاها";
            this.btngroupgoods.FontForeColor = System.Drawing.Color.DimGray;
            this.btngroupgoods.ImageDropDone = (System.Drawing.Image)resources.GetObject("btngroupgoods.ImageDropDone");
            this.btngroupgoods.ImageIcon = null;
            this.btngroupgoods.ImageIcon1 = null;
            this.btngroupgoods.IsMaster = false;
            this.btngroupgoods.Location = new System.Drawing.Point(3, 190);
            this.btngroupgoods.Margin = new System.Windows.Forms.Padding(0);
            this.btngroupgoods.Name = "btngroupgoods";
            this.btngroupgoods.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btngroupgoods.Size = new System.Drawing.Size(375, 95);
            this.btngroupgoods.TabIndex = 3;
            this.btngroupgoods.OnClick += new System.Action<object, System.EventArgs>(this.btngroupgoods_OnClick);
            // 
            // btnunitgoods
            // 
            this.btnunitgoods.BackColor = System.Drawing.Color.Transparent;
            this.btnunitgoods.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnunitgoods.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnunitgoods.DisplayText = "واحد کالاها";
            this.btnunitgoods.FontForeColor = System.Drawing.Color.DimGray;
            this.btnunitgoods.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnunitgoods.ImageDropDone");
            this.btnunitgoods.ImageIcon = null;
            this.btnunitgoods.ImageIcon1 = null;
            this.btnunitgoods.IsMaster = false;
            this.btnunitgoods.Location = new System.Drawing.Point(3, 285);
            this.btnunitgoods.Margin = new System.Windows.Forms.Padding(0);
            this.btnunitgoods.Name = "btnunitgoods";
            this.btnunitgoods.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnunitgoods.Size = new System.Drawing.Size(375, 95);
            this.btnunitgoods.TabIndex = 4;
            this.btnunitgoods.OnClick += new System.Action<object, System.EventArgs>(this.btnunitgoods_OnClick);
            // 
            // btnsalesproforma
            // 
            this.btnsalesproforma.BackColor = System.Drawing.Color.Transparent;
            this.btnsalesproforma.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsalesproforma.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnsalesproforma.DisplayText = "پیش فاکتور فروش";
            this.btnsalesproforma.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsalesproforma.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsalesproforma.ImageDropDone");
            this.btnsalesproforma.ImageIcon = null;
            this.btnsalesproforma.ImageIcon1 = null;
            this.btnsalesproforma.IsMaster = false;
            this.btnsalesproforma.Location = new System.Drawing.Point(3, 380);
            this.btnsalesproforma.Margin = new System.Windows.Forms.Padding(0);
            this.btnsalesproforma.Name = "btnsalesproforma";
            this.btnsalesproforma.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsalesproforma.Size = new System.Drawing.Size(375, 95);
            this.btnsalesproforma.TabIndex = 5;
            this.btnsalesproforma.OnClick += new System.Action<object, System.EventArgs>(this.btnsalesproforma_OnClick);
            // 
            // btnsalesinvoice
            // 
            this.btnsalesinvoice.BackColor = System.Drawing.Color.Transparent;
            this.btnsalesinvoice.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsalesinvoice.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnsalesinvoice.DisplayText = "فاکتور فروش";
            this.btnsalesinvoice.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsalesinvoice.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsalesinvoice.ImageDropDone");
            this.btnsalesinvoice.ImageIcon = null;
            this.btnsalesinvoice.ImageIcon1 = null;
            this.btnsalesinvoice.IsMaster = false;
            this.btnsalesinvoice.Location = new System.Drawing.Point(3, 475);
            this.btnsalesinvoice.Margin = new System.Windows.Forms.Padding(0);
            this.btnsalesinvoice.Name = "btnsalesinvoice";
            this.btnsalesinvoice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsalesinvoice.Size = new System.Drawing.Size(375, 95);
            this.btnsalesinvoice.TabIndex = 6;
            this.btnsalesinvoice.OnClick += new System.Action<object, System.EventArgs>(this.btnsalesinvoice_OnClick);
            // 
            // btnsalesreturninvoice
            // 
            this.btnsalesreturninvoice.BackColor = System.Drawing.Color.Transparent;
            this.btnsalesreturninvoice.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsalesreturninvoice.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnsalesreturninvoice.DisplayText = "فاکتور برگشت از فروش";
            this.btnsalesreturninvoice.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsalesreturninvoice.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsalesreturninvoice.ImageDropDone");
            this.btnsalesreturninvoice.ImageIcon = null;
            this.btnsalesreturninvoice.ImageIcon1 = null;
            this.btnsalesreturninvoice.IsMaster = false;
            this.btnsalesreturninvoice.Location = new System.Drawing.Point(3, 570);
            this.btnsalesreturninvoice.Margin = new System.Windows.Forms.Padding(0);
            this.btnsalesreturninvoice.Name = "btnsalesreturninvoice";
            this.btnsalesreturninvoice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsalesreturninvoice.Size = new System.Drawing.Size(375, 95);
            this.btnsalesreturninvoice.TabIndex = 7;
            this.btnsalesreturninvoice.OnClick += new System.Action<object, System.EventArgs>(this.btnsalesreturninvoice_OnClick);
            // 
            // btnpurchaseinvoice
            // 
            this.btnpurchaseinvoice.BackColor = System.Drawing.Color.Transparent;
            this.btnpurchaseinvoice.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnpurchaseinvoice.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnpurchaseinvoice.DisplayText = "فاکتور خرید";
            this.btnpurchaseinvoice.FontForeColor = System.Drawing.Color.DimGray;
            this.btnpurchaseinvoice.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnpurchaseinvoice.ImageDropDone");
            this.btnpurchaseinvoice.ImageIcon = null;
            this.btnpurchaseinvoice.ImageIcon1 = null;
            this.btnpurchaseinvoice.IsMaster = false;
            this.btnpurchaseinvoice.Location = new System.Drawing.Point(3, 665);
            this.btnpurchaseinvoice.Margin = new System.Windows.Forms.Padding(0);
            this.btnpurchaseinvoice.Name = "btnpurchaseinvoice";
            this.btnpurchaseinvoice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnpurchaseinvoice.Size = new System.Drawing.Size(375, 95);
            this.btnpurchaseinvoice.TabIndex = 8;
            this.btnpurchaseinvoice.OnClick += new System.Action<object, System.EventArgs>(this.btnpurchaseinvoice_OnClick);
            // 
            // btnpurchasereturninvoice
            // 
            this.btnpurchasereturninvoice.BackColor = System.Drawing.Color.Transparent;
            this.btnpurchasereturninvoice.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnpurchasereturninvoice.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnpurchasereturninvoice.DisplayText = "فاکتور برگشت از خرید";
            this.btnpurchasereturninvoice.FontForeColor = System.Drawing.Color.DimGray;
            this.btnpurchasereturninvoice.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnpurchasereturninvoice.ImageDropDone");
            this.btnpurchasereturninvoice.ImageIcon = null;
            this.btnpurchasereturninvoice.ImageIcon1 = null;
            this.btnpurchasereturninvoice.IsMaster = false;
            this.btnpurchasereturninvoice.Location = new System.Drawing.Point(3, 760);
            this.btnpurchasereturninvoice.Margin = new System.Windows.Forms.Padding(0);
            this.btnpurchasereturninvoice.Name = "btnpurchasereturninvoice";
            this.btnpurchasereturninvoice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnpurchasereturninvoice.Size = new System.Drawing.Size(375, 95);
            this.btnpurchasereturninvoice.TabIndex = 9;
            this.btnpurchasereturninvoice.OnClick += new System.Action<object, System.EventArgs>(this.btnpurchasereturninvoice_OnClick);
            // 
            // btnwastefactor
            // 
            this.btnwastefactor.BackColor = System.Drawing.Color.Transparent;
            this.btnwastefactor.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnwastefactor.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnwastefactor.DisplayText = "فاکتور ضایعات";
            this.btnwastefactor.FontForeColor = System.Drawing.Color.DimGray;
            this.btnwastefactor.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnwastefactor.ImageDropDone");
            this.btnwastefactor.ImageIcon = null;
            this.btnwastefactor.ImageIcon1 = null;
            this.btnwastefactor.IsMaster = false;
            this.btnwastefactor.Location = new System.Drawing.Point(3, 855);
            this.btnwastefactor.Margin = new System.Windows.Forms.Padding(0);
            this.btnwastefactor.Name = "btnwastefactor";
            this.btnwastefactor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnwastefactor.Size = new System.Drawing.Size(375, 95);
            this.btnwastefactor.TabIndex = 10;
            this.btnwastefactor.OnClick += new System.Action<object, System.EventArgs>(this.btnwastefactor_OnClick);
            // 
            // btnsecurityinvoicereceived
            // 
            this.btnsecurityinvoicereceived.BackColor = System.Drawing.Color.Transparent;
            this.btnsecurityinvoicereceived.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsecurityinvoicereceived.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnsecurityinvoicereceived.DisplayText = "فاکتور امانی وارده";
            this.btnsecurityinvoicereceived.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsecurityinvoicereceived.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsecurityinvoicereceived.ImageDropDone");
            this.btnsecurityinvoicereceived.ImageIcon = null;
            this.btnsecurityinvoicereceived.ImageIcon1 = null;
            this.btnsecurityinvoicereceived.IsMaster = false;
            this.btnsecurityinvoicereceived.Location = new System.Drawing.Point(3, 950);
            this.btnsecurityinvoicereceived.Margin = new System.Windows.Forms.Padding(0);
            this.btnsecurityinvoicereceived.Name = "btnsecurityinvoicereceived";
            this.btnsecurityinvoicereceived.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsecurityinvoicereceived.Size = new System.Drawing.Size(375, 95);
            this.btnsecurityinvoicereceived.TabIndex = 11;
            this.btnsecurityinvoicereceived.OnClick += new System.Action<object, System.EventArgs>(this.btnsecurityinvoicereceived_OnClick);
            // 
            // btnsecurityinvoiceissued
            // 
            this.btnsecurityinvoiceissued.BackColor = System.Drawing.Color.Transparent;
            this.btnsecurityinvoiceissued.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsecurityinvoiceissued.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnsecurityinvoiceissued.DisplayText = "فاکتور امانی صادره";
            this.btnsecurityinvoiceissued.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsecurityinvoiceissued.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsecurityinvoiceissued.ImageDropDone");
            this.btnsecurityinvoiceissued.ImageIcon = null;
            this.btnsecurityinvoiceissued.ImageIcon1 = null;
            this.btnsecurityinvoiceissued.IsMaster = false;
            this.btnsecurityinvoiceissued.Location = new System.Drawing.Point(3, 1045);
            this.btnsecurityinvoiceissued.Margin = new System.Windows.Forms.Padding(0);
            this.btnsecurityinvoiceissued.Name = "btnsecurityinvoiceissued";
            this.btnsecurityinvoiceissued.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsecurityinvoiceissued.Size = new System.Drawing.Size(375, 95);
            this.btnsecurityinvoiceissued.TabIndex = 12;
            this.btnsecurityinvoiceissued.OnClick += new System.Action<object, System.EventArgs>(this.btnsecurityinvoiceissued_OnClick);
            // 
            // btnreportinvoices
            // 
            this.btnreportinvoices.BackColor = System.Drawing.Color.Transparent;
            this.btnreportinvoices.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnreportinvoices.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnreportinvoices.DisplayText = "گزارش فاکتور ها";
            this.btnreportinvoices.FontForeColor = System.Drawing.Color.DimGray;
            this.btnreportinvoices.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnreportinvoices.ImageDropDone");
            this.btnreportinvoices.ImageIcon = null;
            this.btnreportinvoices.ImageIcon1 = null;
            this.btnreportinvoices.IsMaster = false;
            this.btnreportinvoices.Location = new System.Drawing.Point(3, 1140);
            this.btnreportinvoices.Margin = new System.Windows.Forms.Padding(0);
            this.btnreportinvoices.Name = "btnreportinvoices";
            this.btnreportinvoices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnreportinvoices.Size = new System.Drawing.Size(375, 95);
            this.btnreportinvoices.TabIndex = 13;
            this.btnreportinvoices.OnClick += new System.Action<object, System.EventArgs>(this.btnreportinvoices_OnClick);
            // 
            // btissuancewarehousereceipt
            // 
            this.btissuancewarehousereceipt.BackColor = System.Drawing.Color.Transparent;
            this.btissuancewarehousereceipt.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btissuancewarehousereceipt.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btissuancewarehousereceipt.DisplayText = "صدور رسید انبار ";
            this.btissuancewarehousereceipt.Enabled = false;
            this.btissuancewarehousereceipt.FontForeColor = System.Drawing.Color.DimGray;
            this.btissuancewarehousereceipt.ImageDropDone = (System.Drawing.Image)resources.GetObject("btissuancewarehousereceipt.ImageDropDone");
            this.btissuancewarehousereceipt.ImageIcon = null;
            this.btissuancewarehousereceipt.ImageIcon1 = null;
            this.btissuancewarehousereceipt.IsMaster = false;
            this.btissuancewarehousereceipt.Location = new System.Drawing.Point(3, 1235);
            this.btissuancewarehousereceipt.Margin = new System.Windows.Forms.Padding(0);
            this.btissuancewarehousereceipt.Name = "btissuancewarehousereceipt";
            this.btissuancewarehousereceipt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btissuancewarehousereceipt.Size = new System.Drawing.Size(375, 95);
            this.btissuancewarehousereceipt.TabIndex = 14;
            this.btissuancewarehousereceipt.OnClick += new System.Action<object, System.EventArgs>(this.btissuancewarehousereceipt_OnClick);
            // 
            // btntransfergoodsbetweenwarehouses
            // 
            this.btntransfergoodsbetweenwarehouses.BackColor = System.Drawing.Color.Transparent;
            this.btntransfergoodsbetweenwarehouses.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btntransfergoodsbetweenwarehouses.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btntransfergoodsbetweenwarehouses.DisplayText = "انتقال کالا بین انبارها ";
            this.btntransfergoodsbetweenwarehouses.FontForeColor = System.Drawing.Color.DimGray;
            this.btntransfergoodsbetweenwarehouses.ImageDropDone = (System.Drawing.Image)resources.GetObject("btntransfergoodsbetweenwarehouses.ImageDropDone");
            this.btntransfergoodsbetweenwarehouses.ImageIcon = null;
            this.btntransfergoodsbetweenwarehouses.ImageIcon1 = null;
            this.btntransfergoodsbetweenwarehouses.IsMaster = false;
            this.btntransfergoodsbetweenwarehouses.Location = new System.Drawing.Point(3, 1330);
            this.btntransfergoodsbetweenwarehouses.Margin = new System.Windows.Forms.Padding(0);
            this.btntransfergoodsbetweenwarehouses.Name = "btntransfergoodsbetweenwarehouses";
            this.btntransfergoodsbetweenwarehouses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btntransfergoodsbetweenwarehouses.Size = new System.Drawing.Size(375, 95);
            this.btntransfergoodsbetweenwarehouses.TabIndex = 15;
            this.btntransfergoodsbetweenwarehouses.OnClick += new System.Action<object, System.EventArgs>(this.btntransfergoodsbetweenwarehouses_OnClick);
            // 
            // pnlrights
            // 
            this.pnlrights.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlrights.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlrights.Controls.Add(this.btnsalary);
            this.pnlrights.Controls.Add(this.flowLayoutPanel7);
            this.pnlrights.Location = new System.Drawing.Point(12, 3357);
            this.pnlrights.Margin = new System.Windows.Forms.Padding(0);
            this.pnlrights.Name = "pnlrights";
            this.pnlrights.Size = new System.Drawing.Size(378, 569);
            this.pnlrights.TabIndex = 6;
            // 
            // btnsalary
            // 
            this.btnsalary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnsalary.BackColor = System.Drawing.Color.Transparent;
            this.btnsalary.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnsalary.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnsalary.DisplayText = "حقوق و دستمزد";
            this.btnsalary.FontForeColor = System.Drawing.Color.DimGray;
            this.btnsalary.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnsalary.ImageDropDone");
            this.btnsalary.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnsalary.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnsalary.IsMaster = true;
            this.btnsalary.Location = new System.Drawing.Point(2, 0);
            this.btnsalary.Margin = new System.Windows.Forms.Padding(0);
            this.btnsalary.Name = "btnsalary";
            this.btnsalary.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnsalary.Size = new System.Drawing.Size(375, 95);
            this.btnsalary.TabIndex = 1;
            this.btnsalary.OnClick += new System.Action<object, System.EventArgs>(this.btnsalary_OnClick);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel7.Controls.Add(this.btnshiftmanagement);
            this.flowLayoutPanel7.Controls.Add(this.btndevicereport);
            this.flowLayoutPanel7.Controls.Add(this.btnleave);
            this.flowLayoutPanel7.Controls.Add(this.btnfunctioncalculation);
            this.flowLayoutPanel7.Controls.Add(this.btnpayslip);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(378, 477);
            this.flowLayoutPanel7.TabIndex = 0;
            // 
            // btnshiftmanagement
            // 
            this.btnshiftmanagement.BackColor = System.Drawing.Color.Transparent;
            this.btnshiftmanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnshiftmanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnshiftmanagement.DisplayText = "مدیریت شیفت ها";
            this.btnshiftmanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnshiftmanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnshiftmanagement.ImageDropDone");
            this.btnshiftmanagement.ImageIcon = null;
            this.btnshiftmanagement.ImageIcon1 = null;
            this.btnshiftmanagement.IsMaster = false;
            this.btnshiftmanagement.Location = new System.Drawing.Point(3, 0);
            this.btnshiftmanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnshiftmanagement.Name = "btnshiftmanagement";
            this.btnshiftmanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnshiftmanagement.Size = new System.Drawing.Size(375, 95);
            this.btnshiftmanagement.TabIndex = 0;
            // 
            // btndevicereport
            // 
            this.btndevicereport.BackColor = System.Drawing.Color.Transparent;
            this.btndevicereport.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btndevicereport.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btndevicereport.DisplayText = "گزارش دستگاه";
            this.btndevicereport.FontForeColor = System.Drawing.Color.DimGray;
            this.btndevicereport.ImageDropDone = (System.Drawing.Image)resources.GetObject("btndevicereport.ImageDropDone");
            this.btndevicereport.ImageIcon = null;
            this.btndevicereport.ImageIcon1 = null;
            this.btndevicereport.IsMaster = false;
            this.btndevicereport.Location = new System.Drawing.Point(3, 95);
            this.btndevicereport.Margin = new System.Windows.Forms.Padding(0);
            this.btndevicereport.Name = "btndevicereport";
            this.btndevicereport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btndevicereport.Size = new System.Drawing.Size(375, 95);
            this.btndevicereport.TabIndex = 2;
            // 
            // btnleave
            // 
            this.btnleave.BackColor = System.Drawing.Color.Transparent;
            this.btnleave.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnleave.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnleave.DisplayText = "مرخصی";
            this.btnleave.FontForeColor = System.Drawing.Color.DimGray;
            this.btnleave.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnleave.ImageDropDone");
            this.btnleave.ImageIcon = null;
            this.btnleave.ImageIcon1 = null;
            this.btnleave.IsMaster = false;
            this.btnleave.Location = new System.Drawing.Point(3, 190);
            this.btnleave.Margin = new System.Windows.Forms.Padding(0);
            this.btnleave.Name = "btnleave";
            this.btnleave.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnleave.Size = new System.Drawing.Size(375, 95);
            this.btnleave.TabIndex = 3;
            // 
            // btnfunctioncalculation
            // 
            this.btnfunctioncalculation.BackColor = System.Drawing.Color.Transparent;
            this.btnfunctioncalculation.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnfunctioncalculation.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnfunctioncalculation.DisplayText = "محاسبه کارکرد";
            this.btnfunctioncalculation.FontForeColor = System.Drawing.Color.DimGray;
            this.btnfunctioncalculation.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnfunctioncalculation.ImageDropDone");
            this.btnfunctioncalculation.ImageIcon = null;
            this.btnfunctioncalculation.ImageIcon1 = null;
            this.btnfunctioncalculation.IsMaster = false;
            this.btnfunctioncalculation.Location = new System.Drawing.Point(3, 285);
            this.btnfunctioncalculation.Margin = new System.Windows.Forms.Padding(0);
            this.btnfunctioncalculation.Name = "btnfunctioncalculation";
            this.btnfunctioncalculation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnfunctioncalculation.Size = new System.Drawing.Size(375, 95);
            this.btnfunctioncalculation.TabIndex = 4;
            // 
            // btnpayslip
            // 
            this.btnpayslip.BackColor = System.Drawing.Color.Transparent;
            this.btnpayslip.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnpayslip.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnpayslip.DisplayText = "فیش حقوقی";
            this.btnpayslip.FontForeColor = System.Drawing.Color.DimGray;
            this.btnpayslip.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnpayslip.ImageDropDone");
            this.btnpayslip.ImageIcon = null;
            this.btnpayslip.ImageIcon1 = null;
            this.btnpayslip.IsMaster = false;
            this.btnpayslip.Location = new System.Drawing.Point(3, 380);
            this.btnpayslip.Margin = new System.Windows.Forms.Padding(0);
            this.btnpayslip.Name = "btnpayslip";
            this.btnpayslip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnpayslip.Size = new System.Drawing.Size(375, 95);
            this.btnpayslip.TabIndex = 5;
            // 
            // pnltreasury
            // 
            this.pnltreasury.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnltreasury.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnltreasury.Controls.Add(this.btntreasury);
            this.pnltreasury.Controls.Add(this.flowLayoutPanel5);
            this.pnltreasury.Location = new System.Drawing.Point(12, 3926);
            this.pnltreasury.Margin = new System.Windows.Forms.Padding(0);
            this.pnltreasury.Name = "pnltreasury";
            this.pnltreasury.Size = new System.Drawing.Size(378, 569);
            this.pnltreasury.TabIndex = 7;
            // 
            // btntreasury
            // 
            this.btntreasury.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btntreasury.BackColor = System.Drawing.Color.Transparent;
            this.btntreasury.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btntreasury.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btntreasury.DisplayText = "خزانه";
            this.btntreasury.FontForeColor = System.Drawing.Color.DimGray;
            this.btntreasury.ImageDropDone = (System.Drawing.Image)resources.GetObject("btntreasury.ImageDropDone");
            this.btntreasury.ImageIcon = global::AccountingUi.Properties.Resources.سند_و_حسابداری;
            this.btntreasury.ImageIcon1 = global::AccountingUi.Properties.Resources.سند_و_حسابداری_2;
            this.btntreasury.IsMaster = true;
            this.btntreasury.Location = new System.Drawing.Point(2, 0);
            this.btntreasury.Margin = new System.Windows.Forms.Padding(0);
            this.btntreasury.Name = "btntreasury";
            this.btntreasury.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btntreasury.Size = new System.Drawing.Size(375, 95);
            this.btntreasury.TabIndex = 1;
            this.btntreasury.OnClick += new System.Action<object, System.EventArgs>(this.btntreasury_OnClick_1);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel5.Controls.Add(this.btnmanagementfunds);
            this.flowLayoutPanel5.Controls.Add(this.btnmanagementbanks);
            this.flowLayoutPanel5.Controls.Add(this.btnoperationfunds);
            this.flowLayoutPanel5.Controls.Add(this.btnbankingoperations);
            this.flowLayoutPanel5.Controls.Add(this.btnoperationreceiptpaymentdocuments);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(378, 477);
            this.flowLayoutPanel5.TabIndex = 0;
            // 
            // btnmanagementfunds
            // 
            this.btnmanagementfunds.BackColor = System.Drawing.Color.Transparent;
            this.btnmanagementfunds.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnmanagementfunds.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnmanagementfunds.DisplayText = "مدیریت صندوق ها";
            this.btnmanagementfunds.FontForeColor = System.Drawing.Color.DimGray;
            this.btnmanagementfunds.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnmanagementfunds.ImageDropDone");
            this.btnmanagementfunds.ImageIcon = null;
            this.btnmanagementfunds.ImageIcon1 = null;
            this.btnmanagementfunds.IsMaster = false;
            this.btnmanagementfunds.Location = new System.Drawing.Point(3, 0);
            this.btnmanagementfunds.Margin = new System.Windows.Forms.Padding(0);
            this.btnmanagementfunds.Name = "btnmanagementfunds";
            this.btnmanagementfunds.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnmanagementfunds.Size = new System.Drawing.Size(375, 95);
            this.btnmanagementfunds.TabIndex = 0;
            // 
            // btnmanagementbanks
            // 
            this.btnmanagementbanks.BackColor = System.Drawing.Color.Transparent;
            this.btnmanagementbanks.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnmanagementbanks.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnmanagementbanks.DisplayText = "مدیریت بانک ها";
            this.btnmanagementbanks.FontForeColor = System.Drawing.Color.DimGray;
            this.btnmanagementbanks.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnmanagementbanks.ImageDropDone");
            this.btnmanagementbanks.ImageIcon = null;
            this.btnmanagementbanks.ImageIcon1 = null;
            this.btnmanagementbanks.IsMaster = false;
            this.btnmanagementbanks.Location = new System.Drawing.Point(3, 95);
            this.btnmanagementbanks.Margin = new System.Windows.Forms.Padding(0);
            this.btnmanagementbanks.Name = "btnmanagementbanks";
            this.btnmanagementbanks.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnmanagementbanks.Size = new System.Drawing.Size(375, 95);
            this.btnmanagementbanks.TabIndex = 2;
            // 
            // btnoperationfunds
            // 
            this.btnoperationfunds.BackColor = System.Drawing.Color.Transparent;
            this.btnoperationfunds.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnoperationfunds.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnoperationfunds.DisplayText = "عملیات صندوق ها";
            this.btnoperationfunds.FontForeColor = System.Drawing.Color.DimGray;
            this.btnoperationfunds.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnoperationfunds.ImageDropDone");
            this.btnoperationfunds.ImageIcon = null;
            this.btnoperationfunds.ImageIcon1 = null;
            this.btnoperationfunds.IsMaster = false;
            this.btnoperationfunds.Location = new System.Drawing.Point(3, 190);
            this.btnoperationfunds.Margin = new System.Windows.Forms.Padding(0);
            this.btnoperationfunds.Name = "btnoperationfunds";
            this.btnoperationfunds.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnoperationfunds.Size = new System.Drawing.Size(375, 95);
            this.btnoperationfunds.TabIndex = 3;
            // 
            // btnbankingoperations
            // 
            this.btnbankingoperations.BackColor = System.Drawing.Color.Transparent;
            this.btnbankingoperations.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnbankingoperations.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnbankingoperations.DisplayText = "عملیات بانکی";
            this.btnbankingoperations.FontForeColor = System.Drawing.Color.DimGray;
            this.btnbankingoperations.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnbankingoperations.ImageDropDone");
            this.btnbankingoperations.ImageIcon = null;
            this.btnbankingoperations.ImageIcon1 = null;
            this.btnbankingoperations.IsMaster = false;
            this.btnbankingoperations.Location = new System.Drawing.Point(3, 285);
            this.btnbankingoperations.Margin = new System.Windows.Forms.Padding(0);
            this.btnbankingoperations.Name = "btnbankingoperations";
            this.btnbankingoperations.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnbankingoperations.Size = new System.Drawing.Size(375, 95);
            this.btnbankingoperations.TabIndex = 4;
            // 
            // btnoperationreceiptpaymentdocuments
            // 
            this.btnoperationreceiptpaymentdocuments.BackColor = System.Drawing.Color.Transparent;
            this.btnoperationreceiptpaymentdocuments.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnoperationreceiptpaymentdocuments.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnoperationreceiptpaymentdocuments.DisplayText = "عملیات اسناد دریافتی و پرداختی";
            this.btnoperationreceiptpaymentdocuments.FontForeColor = System.Drawing.Color.DimGray;
            this.btnoperationreceiptpaymentdocuments.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnoperationreceiptpaymentdocuments.ImageDropDone");
            this.btnoperationreceiptpaymentdocuments.ImageIcon = null;
            this.btnoperationreceiptpaymentdocuments.ImageIcon1 = null;
            this.btnoperationreceiptpaymentdocuments.IsMaster = false;
            this.btnoperationreceiptpaymentdocuments.Location = new System.Drawing.Point(3, 380);
            this.btnoperationreceiptpaymentdocuments.Margin = new System.Windows.Forms.Padding(0);
            this.btnoperationreceiptpaymentdocuments.Name = "btnoperationreceiptpaymentdocuments";
            this.btnoperationreceiptpaymentdocuments.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnoperationreceiptpaymentdocuments.Size = new System.Drawing.Size(375, 95);
            this.btnoperationreceiptpaymentdocuments.TabIndex = 5;
            // 
            // pnlpossibilities
            // 
            this.pnlpossibilities.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlpossibilities.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlpossibilities.Controls.Add(this.btnpossibilities);
            this.pnlpossibilities.Controls.Add(this.flowLayoutPanel9);
            this.pnlpossibilities.Location = new System.Drawing.Point(12, 4495);
            this.pnlpossibilities.Margin = new System.Windows.Forms.Padding(0);
            this.pnlpossibilities.Name = "pnlpossibilities";
            this.pnlpossibilities.Size = new System.Drawing.Size(378, 286);
            this.pnlpossibilities.TabIndex = 8;
            // 
            // btnpossibilities
            // 
            this.btnpossibilities.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnpossibilities.BackColor = System.Drawing.Color.Transparent;
            this.btnpossibilities.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnpossibilities.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnpossibilities.DisplayText = "امکانات";
            this.btnpossibilities.FontForeColor = System.Drawing.Color.DimGray;
            this.btnpossibilities.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnpossibilities.ImageDropDone");
            this.btnpossibilities.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnpossibilities.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnpossibilities.IsMaster = true;
            this.btnpossibilities.Location = new System.Drawing.Point(2, 0);
            this.btnpossibilities.Margin = new System.Windows.Forms.Padding(0);
            this.btnpossibilities.Name = "btnpossibilities";
            this.btnpossibilities.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnpossibilities.Size = new System.Drawing.Size(375, 95);
            this.btnpossibilities.TabIndex = 1;
            this.btnpossibilities.OnClick += new System.Action<object, System.EventArgs>(this.btnpossibilities_OnClick);
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.btnphonebook);
            this.flowLayoutPanel9.Controls.Add(this.btnuserperformancereports);
            this.flowLayoutPanel9.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(378, 191);
            this.flowLayoutPanel9.TabIndex = 0;
            // 
            // btnphonebook
            // 
            this.btnphonebook.BackColor = System.Drawing.Color.Transparent;
            this.btnphonebook.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnphonebook.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnphonebook.DisplayText = "دفترچه تلفن";
            this.btnphonebook.FontForeColor = System.Drawing.Color.DimGray;
            this.btnphonebook.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnphonebook.ImageDropDone");
            this.btnphonebook.ImageIcon = null;
            this.btnphonebook.ImageIcon1 = null;
            this.btnphonebook.IsMaster = false;
            this.btnphonebook.Location = new System.Drawing.Point(3, 0);
            this.btnphonebook.Margin = new System.Windows.Forms.Padding(0);
            this.btnphonebook.Name = "btnphonebook";
            this.btnphonebook.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnphonebook.Size = new System.Drawing.Size(375, 95);
            this.btnphonebook.TabIndex = 0;
            // 
            // btnuserperformancereports
            // 
            this.btnuserperformancereports.BackColor = System.Drawing.Color.Transparent;
            this.btnuserperformancereports.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnuserperformancereports.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnuserperformancereports.DisplayText = "گزارش عملکرد کاربران";
            this.btnuserperformancereports.FontForeColor = System.Drawing.Color.DimGray;
            this.btnuserperformancereports.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnuserperformancereports.ImageDropDone");
            this.btnuserperformancereports.ImageIcon = null;
            this.btnuserperformancereports.ImageIcon1 = null;
            this.btnuserperformancereports.IsMaster = false;
            this.btnuserperformancereports.Location = new System.Drawing.Point(3, 95);
            this.btnuserperformancereports.Margin = new System.Windows.Forms.Padding(0);
            this.btnuserperformancereports.Name = "btnuserperformancereports";
            this.btnuserperformancereports.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnuserperformancereports.Size = new System.Drawing.Size(375, 95);
            this.btnuserperformancereports.TabIndex = 2;
            // 
            // pnlservices
            // 
            this.pnlservices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlservices.BackColor = System.Drawing.Color.FromArgb(237, 247, 251);
            this.pnlservices.Controls.Add(this.btnservices);
            this.pnlservices.Controls.Add(this.flowLayoutPanel8);
            this.pnlservices.Location = new System.Drawing.Point(12, 4781);
            this.pnlservices.Margin = new System.Windows.Forms.Padding(0);
            this.pnlservices.Name = "pnlservices";
            this.pnlservices.Size = new System.Drawing.Size(378, 285);
            this.pnlservices.TabIndex = 7;
            // 
            // btnservices
            // 
            this.btnservices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnservices.BackColor = System.Drawing.Color.Transparent;
            this.btnservices.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnservices.DisplayFont = new System.Drawing.Font("PeydaWeb", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnservices.DisplayText = "خدمات";
            this.btnservices.FontForeColor = System.Drawing.Color.DimGray;
            this.btnservices.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnservices.ImageDropDone");
            this.btnservices.ImageIcon = global::AccountingUi.Properties.Resources.فاکتور;
            this.btnservices.ImageIcon1 = global::AccountingUi.Properties.Resources.فاکتور_2;
            this.btnservices.IsMaster = true;
            this.btnservices.Location = new System.Drawing.Point(2, 0);
            this.btnservices.Margin = new System.Windows.Forms.Padding(0);
            this.btnservices.Name = "btnservices";
            this.btnservices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnservices.Size = new System.Drawing.Size(375, 95);
            this.btnservices.TabIndex = 1;
            this.btnservices.OnClick += new System.Action<object, System.EventArgs>(this.btnservices_OnClick);
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.flowLayoutPanel8.Controls.Add(this.btnservicesmanagement);
            this.flowLayoutPanel8.Controls.Add(this.btnserviceinvoice);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(2, 95);
            this.flowLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(378, 191);
            this.flowLayoutPanel8.TabIndex = 0;
            // 
            // btnservicesmanagement
            // 
            this.btnservicesmanagement.BackColor = System.Drawing.Color.Transparent;
            this.btnservicesmanagement.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnservicesmanagement.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnservicesmanagement.DisplayText = "مدیریت خدمات";
            this.btnservicesmanagement.FontForeColor = System.Drawing.Color.DimGray;
            this.btnservicesmanagement.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnservicesmanagement.ImageDropDone");
            this.btnservicesmanagement.ImageIcon = null;
            this.btnservicesmanagement.ImageIcon1 = null;
            this.btnservicesmanagement.IsMaster = false;
            this.btnservicesmanagement.Location = new System.Drawing.Point(3, 0);
            this.btnservicesmanagement.Margin = new System.Windows.Forms.Padding(0);
            this.btnservicesmanagement.Name = "btnservicesmanagement";
            this.btnservicesmanagement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnservicesmanagement.Size = new System.Drawing.Size(375, 95);
            this.btnservicesmanagement.TabIndex = 0;
            this.btnservicesmanagement.OnClick += new System.Action<object, System.EventArgs>(this.btnservicesmanagement_OnClick);
            // 
            // btnserviceinvoice
            // 
            this.btnserviceinvoice.BackColor = System.Drawing.Color.Transparent;
            this.btnserviceinvoice.DisplayColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.btnserviceinvoice.DisplayFont = new System.Drawing.Font("PeydaWeb", 12.75F, System.Drawing.FontStyle.Bold);
            this.btnserviceinvoice.DisplayText = "فاکتور خدمات";
            this.btnserviceinvoice.FontForeColor = System.Drawing.Color.DimGray;
            this.btnserviceinvoice.ImageDropDone = (System.Drawing.Image)resources.GetObject("btnserviceinvoice.ImageDropDone");
            this.btnserviceinvoice.ImageIcon = null;
            this.btnserviceinvoice.ImageIcon1 = null;
            this.btnserviceinvoice.IsMaster = false;
            this.btnserviceinvoice.Location = new System.Drawing.Point(3, 95);
            this.btnserviceinvoice.Margin = new System.Windows.Forms.Padding(0);
            this.btnserviceinvoice.Name = "btnserviceinvoice";
            this.btnserviceinvoice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnserviceinvoice.Size = new System.Drawing.Size(375, 95);
            this.btnserviceinvoice.TabIndex = 2;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBackground});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.contextMenuStrip1.Size = new System.Drawing.Size(177, 36);
            // 
            // mnuBackground
            // 
            this.mnuBackground.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDynamicBackground,
            this.toolStripMenuItem1,
            this.mnuBackground1,
            this.mnuBackground2,
            this.mnuBackground3,
            this.mnuBackground4});
            this.mnuBackground.Name = "mnuBackground";
            this.mnuBackground.Size = new System.Drawing.Size(176, 32);
            this.mnuBackground.Text = "تصویر زمینه";
            // 
            // mnuDynamicBackground
            // 
            this.mnuDynamicBackground.Name = "mnuDynamicBackground";
            this.mnuDynamicBackground.Size = new System.Drawing.Size(229, 34);
            this.mnuDynamicBackground.Text = "تصویر سفارشی";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(226, 6);
            // 
            // mnuBackground1
            // 
            this.mnuBackground1.Name = "mnuBackground1";
            this.mnuBackground1.Size = new System.Drawing.Size(229, 34);
            this.mnuBackground1.Text = "تصویر زمینه 1";
            // 
            // mnuBackground2
            // 
            this.mnuBackground2.Name = "mnuBackground2";
            this.mnuBackground2.Size = new System.Drawing.Size(229, 34);
            this.mnuBackground2.Text = "تصویر زمینه 2";
            // 
            // mnuBackground3
            // 
            this.mnuBackground3.Name = "mnuBackground3";
            this.mnuBackground3.Size = new System.Drawing.Size(229, 34);
            this.mnuBackground3.Text = "تصویر زمینه3";
            // 
            // mnuBackground4
            // 
            this.mnuBackground4.Name = "mnuBackground4";
            this.mnuBackground4.Size = new System.Drawing.Size(229, 34);
            this.mnuBackground4.Text = "تصویر زمینه4";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(-270, 772);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 36);
            this.label1.TabIndex = 50;
            this.label1.Text = "...";
            // 
            // frmHotelMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1608, 960);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.Name = "frmHotelMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "[نرم افزار هتلداری نمونه]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHotelMain_FormClosed);
            this.Load += new System.EventHandler(this.frmHotelMain_Load);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlbasicinformation.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.pnlreception.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.pnlaccounting.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.pnlstore.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            this.pnlrights.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.pnltreasury.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.pnlpossibilities.ResumeLayout(false);
            this.flowLayoutPanel9.ResumeLayout(false);
            this.pnlservices.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlbasicinformation;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private FormCustom.UC.UcCascadingMenu btnbasicinformation;
        private FormCustom.UC.UcCascadingMenu btnusergroups;
        private FormCustom.UC.UcCascadingMenu btnusers;
        private System.Windows.Forms.Panel pnlreception;
        private FormCustom.UC.UcCascadingMenu btnReceiption;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Panel pnlstore;
        private FormCustom.UC.UcCascadingMenu btnstore;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private FormCustom.UC.UcCascadingMenu btnmanagementwarehouses;
        private FormCustom.UC.UcCascadingMenu btnproductmanagement;
        private FormCustom.UC.UcCascadingMenu btngroupgoods;
        private FormCustom.UC.UcCascadingMenu btnunitgoods;
        private FormCustom.UC.UcCascadingMenu btnsalesproforma;
        private FormCustom.UC.UcCascadingMenu btnsalesinvoice;
        private FormCustom.UC.UcCascadingMenu btnsalesreturninvoice;
        private FormCustom.UC.UcCascadingMenu btnpurchaseinvoice;
        private FormCustom.UC.UcCascadingMenu btnpurchasereturninvoice;
        private FormCustom.UC.UcCascadingMenu btnwastefactor;
        private FormCustom.UC.UcCascadingMenu btnsecurityinvoicereceived;
        private FormCustom.UC.UcCascadingMenu btnsecurityinvoiceissued;
        private FormCustom.UC.UcCascadingMenu btnreportinvoices;
        private FormCustom.UC.UcCascadingMenu btissuancewarehousereceipt;
        private FormCustom.UC.UcCascadingMenu btntransfergoodsbetweenwarehouses;
        private System.Windows.Forms.Panel pnlrights;
        private FormCustom.UC.UcCascadingMenu btnsalary;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private FormCustom.UC.UcCascadingMenu btnshiftmanagement;
        private FormCustom.UC.UcCascadingMenu btndevicereport;
        private FormCustom.UC.UcCascadingMenu btnleave;
        private FormCustom.UC.UcCascadingMenu btnfunctioncalculation;
        private FormCustom.UC.UcCascadingMenu btnpayslip;
        private System.Windows.Forms.Panel pnlservices;
        private FormCustom.UC.UcCascadingMenu btnservices;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private FormCustom.UC.UcCascadingMenu btnservicesmanagement;
        private FormCustom.UC.UcCascadingMenu btnserviceinvoice;
        private System.Windows.Forms.Panel pnlpossibilities;
        private FormCustom.UC.UcCascadingMenu btnpossibilities;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private FormCustom.UC.UcCascadingMenu btnphonebook;
        private FormCustom.UC.UcCascadingMenu btnuserperformancereports;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuBackground;
        private System.Windows.Forms.ToolStripMenuItem mnuDynamicBackground;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuBackground1;
        private System.Windows.Forms.ToolStripMenuItem mnuBackground2;
        private System.Windows.Forms.ToolStripMenuItem mnuBackground3;
        private System.Windows.Forms.ToolStripMenuItem mnuBackground4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblNewDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblDbName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblLkSerial;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblCallerId;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblLastStatus;
        private FormCustom.UC.UcCascadingMenu btnFacilitiesManagement;
        private FormCustom.UC.UcCascadingMenu btnroommanagement;
        private FormCustom.UC.UcCascadingMenu btnHallManagement;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu4;
        private System.Windows.Forms.Panel pnlaccounting;
        private FormCustom.UC.UcCascadingMenu btnaccounting;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private FormCustom.UC.UcCascadingMenu btntafsiligroupmanagement;
        private FormCustom.UC.UcCascadingMenu btntotalmanagement;
        private FormCustom.UC.UcCascadingMenu btnmanagementcertainaccounts;
        private FormCustom.UC.UcCascadingMenu btnmanagementspecialaccounts;
        private FormCustom.UC.UcCascadingMenu btnissuanceaccountingdocument;
        private FormCustom.UC.UcCascadingMenu btnlistdocuments;
        private FormCustom.UC.UcCascadingMenu btnthebills;
        private FormCustom.UC.UcCascadingMenu btnbalancesheet;
        private FormCustom.UC.UcCascadingMenu btnprofitlossatatement;
        private System.Windows.Forms.Panel pnltreasury;
        private FormCustom.UC.UcCascadingMenu btntreasury;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private FormCustom.UC.UcCascadingMenu btnmanagementfunds;
        private FormCustom.UC.UcCascadingMenu btnmanagementbanks;
        private FormCustom.UC.UcCascadingMenu btnoperationfunds;
        private FormCustom.UC.UcCascadingMenu btnbankingoperations;
        private FormCustom.UC.UcCascadingMenu btnoperationreceiptpaymentdocuments;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu1;
        private FormCustom.UC.UcCascadingMenu btnRserve;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu6;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu7;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu8;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu9;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu10;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu11;
        private FormCustom.UC.UcCascadingMenu ucCascadingMenu3;
    }
}
