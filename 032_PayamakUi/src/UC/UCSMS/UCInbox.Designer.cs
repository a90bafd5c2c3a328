namespace PayamakUi.UC.UCSMS
{
    partial class UCInbox
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCInbox));
            this.TabC2_Inbox = new DevComponents.DotNetBar.TabControl();
            this.TabCp_Inbox = new DevComponents.DotNetBar.TabControlPanel();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.TextBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SMSInboxBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.LBLTotal = new System.Windows.Forms.Label();
            this.LBLUNReaded = new System.Windows.Forms.Label();
            this.LBLReaded = new System.Windows.Forms.Label();
            this.LabelX3 = new System.Windows.Forms.Label();
            this.LabelX2 = new System.Windows.Forms.Label();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.ContextMenue = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CMASelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CMASelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.CMASelectReverce = new System.Windows.Forms.ToolStripMenuItem();
            this.GroupPanel_Search_Inbox = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BTNPrint = new DevComponents.DotNetBar.ButtonX();
            this.LblSearch_Inbox = new System.Windows.Forms.Label();
            this.TXTSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BTNExit = new DevComponents.DotNetBar.ButtonX();
            this.BTNAddPeople = new DevComponents.DotNetBar.ButtonX();
            this.BTNReply = new DevComponents.DotNetBar.ButtonX();
            this.BtnDeleteuser_Inbox = new DevComponents.DotNetBar.ButtonX();
            this.BTNForward = new DevComponents.DotNetBar.ButtonX();
            this.TabItem1_Inbox = new DevComponents.DotNetBar.TabItem(this.components);
            this.marckDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.senderNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.refrenseAccountIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.customerIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fixedMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sTDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.TabC2_Inbox)).BeginInit();
            this.TabC2_Inbox.SuspendLayout();
            this.TabCp_Inbox.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SMSInboxBindingSource)).BeginInit();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.ContextMenue.SuspendLayout();
            this.GroupPanel_Search_Inbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabC2_Inbox
            // 
            this.TabC2_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TabC2_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.TabC2_Inbox.CanReorderTabs = true;
            this.TabC2_Inbox.Controls.Add(this.TabCp_Inbox);
            this.TabC2_Inbox.Location = new System.Drawing.Point(3, 3);
            this.TabC2_Inbox.Name = "TabC2_Inbox";
            this.TabC2_Inbox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TabC2_Inbox.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.TabC2_Inbox.SelectedTabIndex = 0;
            this.TabC2_Inbox.Size = new System.Drawing.Size(414, 347);
            this.TabC2_Inbox.TabIndex = 0;
            this.TabC2_Inbox.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.TabC2_Inbox.Tabs.Add(this.TabItem1_Inbox);
            this.TabC2_Inbox.Text = "Tصندوق ورودیabControl1";
            // 
            // TabCp_Inbox
            // 
            this.TabCp_Inbox.Controls.Add(this.Panel1);
            this.TabCp_Inbox.Controls.Add(this.GroupPanel1);
            this.TabCp_Inbox.Controls.Add(this.BTNDelete);
            this.TabCp_Inbox.Controls.Add(this.DGrid);
            this.TabCp_Inbox.Controls.Add(this.GroupPanel_Search_Inbox);
            this.TabCp_Inbox.Controls.Add(this.BTNExit);
            this.TabCp_Inbox.Controls.Add(this.BTNAddPeople);
            this.TabCp_Inbox.Controls.Add(this.BTNReply);
            this.TabCp_Inbox.Controls.Add(this.BtnDeleteuser_Inbox);
            this.TabCp_Inbox.Controls.Add(this.BTNForward);
            this.TabCp_Inbox.DisabledBackColor = System.Drawing.Color.Empty;
            this.TabCp_Inbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabCp_Inbox.Location = new System.Drawing.Point(0, 26);
            this.TabCp_Inbox.Name = "TabCp_Inbox";
            this.TabCp_Inbox.Padding = new System.Windows.Forms.Padding(1);
            this.TabCp_Inbox.Size = new System.Drawing.Size(414, 321);
            this.TabCp_Inbox.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.TabCp_Inbox.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.TabCp_Inbox.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabCp_Inbox.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.TabCp_Inbox.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.TabCp_Inbox.Style.GradientAngle = 90;
            this.TabCp_Inbox.TabIndex = 1;
            this.TabCp_Inbox.TabItem = this.TabItem1_Inbox;
            // 
            // Panel1
            // 
            this.Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Panel1.Controls.Add(this.TextBoxX1);
            this.Panel1.Location = new System.Drawing.Point(4, 205);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(227, 79);
            this.Panel1.TabIndex = 15;
            // 
            // TextBoxX1
            // 
            this.TextBoxX1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.TextBoxX1.Border.Class = "TextBoxBorder";
            this.TextBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TextBoxX1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.SMSInboxBindingSource, "Message", true));
            this.TextBoxX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextBoxX1.Location = new System.Drawing.Point(0, 0);
            this.TextBoxX1.Multiline = true;
            this.TextBoxX1.Name = "TextBoxX1";
            this.TextBoxX1.ReadOnly = true;
            this.TextBoxX1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TextBoxX1.Size = new System.Drawing.Size(225, 77);
            this.TextBoxX1.TabIndex = 12;
            // 
            // SMSInboxBindingSource
            // 
            this.SMSInboxBindingSource.DataSource = typeof(PayamakDAL.Business.SMSInBox);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel1.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.LBLTotal);
            this.GroupPanel1.Controls.Add(this.LBLUNReaded);
            this.GroupPanel1.Controls.Add(this.LBLReaded);
            this.GroupPanel1.Controls.Add(this.LabelX3);
            this.GroupPanel1.Controls.Add(this.LabelX2);
            this.GroupPanel1.Controls.Add(this.LabelX1);
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.GroupPanel1.Location = new System.Drawing.Point(233, 205);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(177, 79);
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 14;
            // 
            // LBLTotal
            // 
            this.LBLTotal.Location = new System.Drawing.Point(1, 49);
            this.LBLTotal.Name = "LBLTotal";
            this.LBLTotal.Size = new System.Drawing.Size(47, 19);
            this.LBLTotal.TabIndex = 16;
            this.LBLTotal.Text = "0";
            // 
            // LBLUNReaded
            // 
            this.LBLUNReaded.Location = new System.Drawing.Point(1, 28);
            this.LBLUNReaded.Name = "LBLUNReaded";
            this.LBLUNReaded.Size = new System.Drawing.Size(47, 19);
            this.LBLUNReaded.TabIndex = 16;
            this.LBLUNReaded.Text = "0";
            // 
            // LBLReaded
            // 
            this.LBLReaded.Location = new System.Drawing.Point(1, 7);
            this.LBLReaded.Name = "LBLReaded";
            this.LBLReaded.Size = new System.Drawing.Size(47, 19);
            this.LBLReaded.TabIndex = 15;
            this.LBLReaded.Text = "0";
            // 
            // LabelX3
            // 
            this.LabelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LabelX3.Location = new System.Drawing.Point(44, 49);
            this.LabelX3.Name = "LabelX3";
            this.LabelX3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LabelX3.Size = new System.Drawing.Size(129, 19);
            this.LabelX3.TabIndex = 14;
            this.LabelX3.Text = "کل پیام ها :";
            this.LabelX3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelX2
            // 
            this.LabelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LabelX2.Location = new System.Drawing.Point(44, 28);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(129, 19);
            this.LabelX2.TabIndex = 13;
            this.LabelX2.Text = "پیام های خوانده نشده :";
            this.LabelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LabelX1.Location = new System.Drawing.Point(44, 7);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(129, 19);
            this.LabelX1.TabIndex = 12;
            this.LabelX1.Text = "پیام های خوانده شده :";
            this.LabelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BTNDelete
            // 
            this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNDelete.Location = new System.Drawing.Point(305, 290);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.Size = new System.Drawing.Size(30, 28);
            this.BTNDelete.TabIndex = 6;
            this.BTNDelete.TabStop = false;
            this.BTNDelete.Tooltip = "حذف پیام دریافتی";
            this.BTNDelete.Click += new System.EventHandler(this.BtnDelete_Inbox_Click);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.marckDataGridViewTextBoxColumn,
            this.senderNumberDataGridViewTextBoxColumn,
            this.refrenseAccountIdDataGridViewTextBoxColumn,
            this.iDDataGridViewTextBoxColumn,
            this.numberDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.customerIdDataGridViewTextBoxColumn,
            this.dataGridViewTextBoxColumn3,
            this.fixedMessageDataGridViewTextBoxColumn,
            this.sTDataGridViewCheckBoxColumn});
            this.DGrid.ContextMenuStrip = this.ContextMenue;
            this.DGrid.DataSource = this.SMSInboxBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(3, 80);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(408, 119);
            this.DGrid.TabIndex = 3;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellContentClick);
            this.DGrid.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellDoubleClick);
            this.DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
            // 
            // ContextMenue
            // 
            this.ContextMenue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.انتخابToolStripMenuItem});
            this.ContextMenue.Name = "ContextMenue";
            this.ContextMenue.Size = new System.Drawing.Size(107, 26);
            // 
            // انتخابToolStripMenuItem
            // 
            this.انتخابToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMASelectAll,
            this.CMASelectNone,
            this.CMASelectReverce});
            this.انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
            this.انتخابToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.انتخابToolStripMenuItem.Text = "انتخاب";
            // 
            // CMASelectAll
            // 
            this.CMASelectAll.Name = "CMASelectAll";
            this.CMASelectAll.Size = new System.Drawing.Size(176, 22);
            this.CMASelectAll.Text = "انتخاب همه";
            // 
            // CMASelectNone
            // 
            this.CMASelectNone.Name = "CMASelectNone";
            this.CMASelectNone.Size = new System.Drawing.Size(176, 22);
            this.CMASelectNone.Text = "انتخاب هیچکدام";
            // 
            // CMASelectReverce
            // 
            this.CMASelectReverce.Name = "CMASelectReverce";
            this.CMASelectReverce.Size = new System.Drawing.Size(176, 22);
            this.CMASelectReverce.Text = "معکوس کردن انتخاب";
            // 
            // GroupPanel_Search_Inbox
            // 
            this.GroupPanel_Search_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel_Search_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel_Search_Inbox.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel_Search_Inbox.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel_Search_Inbox.Controls.Add(this.BTNPrint);
            this.GroupPanel_Search_Inbox.Controls.Add(this.LblSearch_Inbox);
            this.GroupPanel_Search_Inbox.Controls.Add(this.TXTSearch);
            this.GroupPanel_Search_Inbox.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel_Search_Inbox.Location = new System.Drawing.Point(3, 0);
            this.GroupPanel_Search_Inbox.Name = "GroupPanel_Search_Inbox";
            this.GroupPanel_Search_Inbox.Size = new System.Drawing.Size(408, 74);
            this.GroupPanel_Search_Inbox.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel_Search_Inbox.Style.BackColorGradientAngle = 90;
            this.GroupPanel_Search_Inbox.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel_Search_Inbox.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderBottomWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel_Search_Inbox.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderLeftWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderRightWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderTopWidth = 1;
            this.GroupPanel_Search_Inbox.Style.CornerDiameter = 4;
            this.GroupPanel_Search_Inbox.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel_Search_Inbox.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel_Search_Inbox.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel_Search_Inbox.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel_Search_Inbox.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel_Search_Inbox.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel_Search_Inbox.TabIndex = 2;
            this.GroupPanel_Search_Inbox.Text = "جستجو در پیام های دریافتی";
            // 
            // BTNPrint
            // 
            this.BTNPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNPrint.Image = ((System.Drawing.Image)(resources.GetObject("BTNPrint.Image")));
            this.BTNPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNPrint.Location = new System.Drawing.Point(1, 0);
            this.BTNPrint.Name = "BTNPrint";
            this.BTNPrint.Size = new System.Drawing.Size(84, 34);
            this.BTNPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNPrint.TabIndex = 20;
            this.BTNPrint.Text = "           چـــاپ";
            // 
            // LblSearch_Inbox
            // 
            this.LblSearch_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSearch_Inbox.Location = new System.Drawing.Point(342, 4);
            this.LblSearch_Inbox.Name = "LblSearch_Inbox";
            this.LblSearch_Inbox.Size = new System.Drawing.Size(50, 25);
            this.LblSearch_Inbox.TabIndex = 11;
            this.LblSearch_Inbox.Text = "جستجو  :";
            // 
            // TXTSearch
            // 
            this.TXTSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTSearch.Border.Class = "TextBoxBorder";
            this.TXTSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTSearch.Location = new System.Drawing.Point(91, 8);
            this.TXTSearch.Name = "TXTSearch";
            this.TXTSearch.Size = new System.Drawing.Size(245, 20);
            this.TXTSearch.TabIndex = 1;
            this.TXTSearch.TextChanged += new System.EventHandler(this.TextBoxX1_TextChanged);
            // 
            // BTNExit
            // 
            this.BTNExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTNExit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNExit.Image = ((System.Drawing.Image)(resources.GetObject("BTNExit.Image")));
            this.BTNExit.Location = new System.Drawing.Point(4, 290);
            this.BTNExit.Name = "BTNExit";
            this.BTNExit.Size = new System.Drawing.Size(30, 28);
            this.BTNExit.TabIndex = 13;
            this.BTNExit.TabStop = false;
            this.BTNExit.Tooltip = "خروج از صفحه";
            this.BTNExit.Click += new System.EventHandler(this.BTNExit_Click);
            // 
            // BTNAddPeople
            // 
            this.BTNAddPeople.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAddPeople.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTNAddPeople.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNAddPeople.Enabled = false;
            this.BTNAddPeople.Image = ((System.Drawing.Image)(resources.GetObject("BTNAddPeople.Image")));
            this.BTNAddPeople.Location = new System.Drawing.Point(76, 290);
            this.BTNAddPeople.Name = "BTNAddPeople";
            this.BTNAddPeople.Size = new System.Drawing.Size(30, 28);
            this.BTNAddPeople.TabIndex = 9;
            this.BTNAddPeople.TabStop = false;
            this.BTNAddPeople.Tooltip = "اضافه کردن فرستنده به لیست مخاطبین";
            this.BTNAddPeople.Click += new System.EventHandler(this.BTNAddPeople_Click);
            // 
            // BTNReply
            // 
            this.BTNReply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNReply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNReply.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNReply.Image = ((System.Drawing.Image)(resources.GetObject("BTNReply.Image")));
            this.BTNReply.Location = new System.Drawing.Point(341, 290);
            this.BTNReply.Name = "BTNReply";
            this.BTNReply.Size = new System.Drawing.Size(30, 28);
            this.BTNReply.TabIndex = 11;
            this.BTNReply.TabStop = false;
            this.BTNReply.Tooltip = "پاسخ دادن به پیام";
            this.BTNReply.Click += new System.EventHandler(this.BTNReply_Click);
            // 
            // BtnDeleteuser_Inbox
            // 
            this.BtnDeleteuser_Inbox.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDeleteuser_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnDeleteuser_Inbox.BackColor = System.Drawing.Color.Gainsboro;
            this.BtnDeleteuser_Inbox.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDeleteuser_Inbox.Enabled = false;
            this.BtnDeleteuser_Inbox.Image = ((System.Drawing.Image)(resources.GetObject("BtnDeleteuser_Inbox.Image")));
            this.BtnDeleteuser_Inbox.Location = new System.Drawing.Point(40, 290);
            this.BtnDeleteuser_Inbox.Name = "BtnDeleteuser_Inbox";
            this.BtnDeleteuser_Inbox.Size = new System.Drawing.Size(30, 28);
            this.BtnDeleteuser_Inbox.TabIndex = 8;
            this.BtnDeleteuser_Inbox.TabStop = false;
            this.BtnDeleteuser_Inbox.Tooltip = "حذف فرستنده از لیست مخاطبین";
            this.BtnDeleteuser_Inbox.Click += new System.EventHandler(this.BtnDeleteuser_Inbox_Click);
            // 
            // BTNForward
            // 
            this.BTNForward.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNForward.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNForward.Image = ((System.Drawing.Image)(resources.GetObject("BTNForward.Image")));
            this.BTNForward.Location = new System.Drawing.Point(380, 290);
            this.BTNForward.Name = "BTNForward";
            this.BTNForward.Size = new System.Drawing.Size(30, 28);
            this.BTNForward.TabIndex = 10;
            this.BTNForward.TabStop = false;
            this.BTNForward.Tooltip = "ارسال پیام به دیگری";
            // 
            // TabItem1_Inbox
            // 
            this.TabItem1_Inbox.AttachedControl = this.TabCp_Inbox;
            this.TabItem1_Inbox.Name = "TabItem1_Inbox";
            this.TabItem1_Inbox.Text = "صندوق ورودی";
            // 
            // marckDataGridViewTextBoxColumn
            // 
            this.marckDataGridViewTextBoxColumn.DataPropertyName = "Marck";
            this.marckDataGridViewTextBoxColumn.HeaderText = "Marck";
            this.marckDataGridViewTextBoxColumn.Name = "marckDataGridViewTextBoxColumn";
            // 
            // senderNumberDataGridViewTextBoxColumn
            // 
            this.senderNumberDataGridViewTextBoxColumn.DataPropertyName = "SenderNumber";
            this.senderNumberDataGridViewTextBoxColumn.HeaderText = "SenderNumber";
            this.senderNumberDataGridViewTextBoxColumn.Name = "senderNumberDataGridViewTextBoxColumn";
            // 
            // refrenseAccountIdDataGridViewTextBoxColumn
            // 
            this.refrenseAccountIdDataGridViewTextBoxColumn.DataPropertyName = "RefrenseAccountId";
            this.refrenseAccountIdDataGridViewTextBoxColumn.HeaderText = "RefrenseAccountId";
            this.refrenseAccountIdDataGridViewTextBoxColumn.Name = "refrenseAccountIdDataGridViewTextBoxColumn";
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            this.iDDataGridViewTextBoxColumn.HeaderText = "ID";
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            // 
            // numberDataGridViewTextBoxColumn
            // 
            this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            this.numberDataGridViewTextBoxColumn.HeaderText = "Number";
            this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.HeaderText = "Message";
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "DateM";
            this.dataGridViewTextBoxColumn1.HeaderText = "DateM";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "DateSH";
            this.dataGridViewTextBoxColumn2.HeaderText = "DateSH";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // customerIdDataGridViewTextBoxColumn
            // 
            this.customerIdDataGridViewTextBoxColumn.DataPropertyName = "CustomerId";
            this.customerIdDataGridViewTextBoxColumn.HeaderText = "CustomerId";
            this.customerIdDataGridViewTextBoxColumn.Name = "customerIdDataGridViewTextBoxColumn";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "CustomerName";
            this.dataGridViewTextBoxColumn3.HeaderText = "CustomerName";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // fixedMessageDataGridViewTextBoxColumn
            // 
            this.fixedMessageDataGridViewTextBoxColumn.DataPropertyName = "FixedMessage";
            this.fixedMessageDataGridViewTextBoxColumn.HeaderText = "متن پیام";
            this.fixedMessageDataGridViewTextBoxColumn.Name = "fixedMessageDataGridViewTextBoxColumn";
            this.fixedMessageDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // sTDataGridViewCheckBoxColumn
            // 
            this.sTDataGridViewCheckBoxColumn.DataPropertyName = "ST";
            this.sTDataGridViewCheckBoxColumn.HeaderText = "ST";
            this.sTDataGridViewCheckBoxColumn.Name = "sTDataGridViewCheckBoxColumn";
            // 
            // DGCheck, DGID, DGNumber, DGMessage, DGRStr1: the columns the control's code reads the grid by. The check
            // column (the rows ticked for reply and delete) is unbound and starts unticked on every bind; the mark
            // is read as its number (RStr1).
            // 
            this.DGCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn { Name = "DGCheck", HeaderText = "", Width = 30 };
            this.DGrid.Columns.Insert(0, this.DGCheck);
            this.DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (System.Windows.Forms.DataGridViewRow row in this.DGrid.Rows)
                    row.Cells[this.DGCheck.Index].Value = false;
            };
            this.DGID = this.iDDataGridViewTextBoxColumn;
            this.DGNumber = this.numberDataGridViewTextBoxColumn;
            this.DGMessage = this.messageDataGridViewTextBoxColumn;
            this.DGRStr1 = new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "DGRStr1", DataPropertyName = "RStr1", Visible = false };
            this.DGrid.Columns.Add(this.DGRStr1);
            // 
            // UCInbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.TabC2_Inbox);
            this.Name = "UCInbox";
            this.Size = new System.Drawing.Size(420, 353);
            ((System.ComponentModel.ISupportInitialize)(this.TabC2_Inbox)).EndInit();
            this.TabC2_Inbox.ResumeLayout(false);
            this.TabCp_Inbox.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SMSInboxBindingSource)).EndInit();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ContextMenue.ResumeLayout(false);
            this.GroupPanel_Search_Inbox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal DevComponents.DotNetBar.TabControl TabC2_Inbox;
        internal DevComponents.DotNetBar.TabControlPanel TabCp_Inbox;
        internal DevComponents.DotNetBar.TabItem TabItem1_Inbox;
        internal System.Windows.Forms.BindingSource SMSInboxBindingSource;
        internal System.Windows.Forms.ContextMenuStrip ContextMenue;
        internal System.Windows.Forms.ToolStripMenuItem انتخابToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem CMASelectAll;
        internal System.Windows.Forms.ToolStripMenuItem CMASelectNone;
        internal System.Windows.Forms.ToolStripMenuItem CMASelectReverce;
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TextBoxX1;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal System.Windows.Forms.Label LBLTotal;
        internal System.Windows.Forms.Label LBLUNReaded;
        internal System.Windows.Forms.Label LBLReaded;
        internal System.Windows.Forms.Label LabelX3;
        internal System.Windows.Forms.Label LabelX2;
        internal System.Windows.Forms.Label LabelX1;
        internal DevComponents.DotNetBar.ButtonX BTNExit;
        internal DevComponents.DotNetBar.ButtonX BTNAddPeople;
        internal DevComponents.DotNetBar.ButtonX BTNReply;
        internal DevComponents.DotNetBar.ButtonX BtnDeleteuser_Inbox;
        internal DevComponents.DotNetBar.ButtonX BTNForward;
        internal DevComponents.DotNetBar.ButtonX BTNDelete;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel_Search_Inbox;
        internal DevComponents.DotNetBar.ButtonX BTNPrint;
        internal System.Windows.Forms.Label LblSearch_Inbox;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTSearch;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGRStr1;
        internal System.Windows.Forms.DataGridViewCheckBoxColumn DGCheck;
        internal System.Windows.Forms.DataGridViewImageColumn DGIMG;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DateSHDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DateMDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGNumber;
        internal System.Windows.Forms.DataGridViewTextBoxColumn CustomerNameDataGridViewTextBoxColumn;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn marckDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn senderNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn refrenseAccountIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn customerIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn fixedMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn sTDataGridViewCheckBoxColumn;
    }
}
