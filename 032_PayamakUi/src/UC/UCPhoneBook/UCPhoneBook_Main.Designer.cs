namespace PayamakUi.UC.UCPhoneBook;

partial class UCPhoneBook_Main : System.Windows.Forms.UserControl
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
        this.ContextMenue = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.CMASelectAll = new System.Windows.Forms.ToolStripMenuItem();
        this.CMASelectNone = new System.Windows.Forms.ToolStripMenuItem();
        this.CMASelectReverce = new System.Windows.Forms.ToolStripMenuItem();
        this.SplitContainer1 = new System.Windows.Forms.SplitContainer();
        this.GpUser_Tel = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.Btn_Excel = new DevComponents.DotNetBar.ButtonX();
        this.LabelX3 = new System.Windows.Forms.Label();
        this.ComboBoxEx1 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
        this.ComboItem1 = new DevComponents.Editors.ComboItem();
        this.ComboItem2 = new DevComponents.Editors.ComboItem();
        this.BTNAdd_List = new DevComponents.DotNetBar.ButtonX();
        this.BTNExit = new DevComponents.DotNetBar.ButtonX();
        this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
        this.DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.familyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGFullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.titleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.groupIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.fullCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.groupNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.stDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.hidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.hTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.add1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.add2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number5DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number6DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number7DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number8DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number9DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.number10DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.Mob1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.Mob2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob5DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob6DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob7DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob8DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob9DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mob10DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.birthDayDateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.birthDayDateMVisableDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.birthDayDateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateM1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateSh1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateM2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateSh2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateM3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateSh3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateM4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dateSh4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field4DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field5DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field6DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field7DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field8DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field9DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.field10DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.picDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.signDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.iMG1DataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.iMG2DataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.iMG3DataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.zipcodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.meliCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.PhoneBookBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.BTNBlackList = new DevComponents.DotNetBar.ButtonX();
        this.BTNAdd = new DevComponents.DotNetBar.ButtonX();
        this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
        this.BTNEdite = new DevComponents.DotNetBar.ButtonX();
        this.BTNSelect = new DevComponents.DotNetBar.ButtonX();
        this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.LBLSelected = new System.Windows.Forms.Label();
        this.LBLTotal = new System.Windows.Forms.Label();
        this.LabelX2 = new System.Windows.Forms.Label();
        this.LabelX4 = new System.Windows.Forms.Label();
        this.GpSearch_Tel = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.BTNPrint = new DevComponents.DotNetBar.ButtonX();
        this.LabelX1 = new System.Windows.Forms.Label();
        this.TXTSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.EpAdvanced_Tel = new DevComponents.DotNetBar.ExpandablePanel();
        this.LabelX12 = new System.Windows.Forms.Label();
        this.LabelX13 = new System.Windows.Forms.Label();
        this.LabelX14 = new System.Windows.Forms.Label();
        this.TxtAdd_Tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.LabelX15 = new System.Windows.Forms.Label();
        this.LabelX16 = new System.Windows.Forms.Label();
        this.LabelX17 = new System.Windows.Forms.Label();
        this.LabelX18 = new System.Windows.Forms.Label();
        this.TxtDateBirth_Tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.TxtCity_Tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.TxtMob_tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.TxtCompany_tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.TxtTel_Tel = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.TxtName = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.UcGroup1 = new UCPhoneBookGroup();
        this.ContextMenue.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
        this.SplitContainer1.Panel1.SuspendLayout();
        this.SplitContainer1.Panel2.SuspendLayout();
        this.SplitContainer1.SuspendLayout();
        this.GpUser_Tel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.PhoneBookBindingSource)).BeginInit();
        this.GroupPanel1.SuspendLayout();
        this.GpSearch_Tel.SuspendLayout();
        this.EpAdvanced_Tel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ContextMenue
        // 
        this.ContextMenue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.انتخابToolStripMenuItem});
        this.ContextMenue.Name = "ContextMenue";
        this.ContextMenue.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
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
        // SplitContainer1
        // 
        this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
        this.SplitContainer1.Name = "SplitContainer1";
        // 
        // SplitContainer1.Panel1
        // 
        this.SplitContainer1.Panel1.Controls.Add(this.UcGroup1);
        this.SplitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        // 
        // SplitContainer1.Panel2
        // 
        this.SplitContainer1.Panel2.Controls.Add(this.GpUser_Tel);
        this.SplitContainer1.Panel2.Controls.Add(this.GpSearch_Tel);
        this.SplitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.SplitContainer1.Size = new System.Drawing.Size(762, 375);
        this.SplitContainer1.SplitterDistance = 199;
        this.SplitContainer1.TabIndex = 28;
        // 
        // GpUser_Tel
        // 
        this.GpUser_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.GpUser_Tel.BackColor = System.Drawing.Color.Transparent;
        this.GpUser_Tel.CanvasColor = System.Drawing.SystemColors.Control;
        this.GpUser_Tel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.GpUser_Tel.Controls.Add(this.Btn_Excel);
        this.GpUser_Tel.Controls.Add(this.LabelX3);
        this.GpUser_Tel.Controls.Add(this.ComboBoxEx1);
        this.GpUser_Tel.Controls.Add(this.BTNAdd_List);
        this.GpUser_Tel.Controls.Add(this.BTNExit);
        this.GpUser_Tel.Controls.Add(this.DGrid);
        this.GpUser_Tel.Controls.Add(this.BTNBlackList);
        this.GpUser_Tel.Controls.Add(this.BTNAdd);
        this.GpUser_Tel.Controls.Add(this.BTNDelete);
        this.GpUser_Tel.Controls.Add(this.BTNEdite);
        this.GpUser_Tel.Controls.Add(this.BTNSelect);
        this.GpUser_Tel.Controls.Add(this.GroupPanel1);
        this.GpUser_Tel.DisabledBackColor = System.Drawing.Color.Empty;
        this.GpUser_Tel.Location = new System.Drawing.Point(3, 66);
        this.GpUser_Tel.Name = "GpUser_Tel";
        this.GpUser_Tel.Size = new System.Drawing.Size(553, 306);
        this.GpUser_Tel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.GpUser_Tel.Style.BackColorGradientAngle = 90;
        this.GpUser_Tel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.GpUser_Tel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpUser_Tel.Style.BorderBottomWidth = 1;
        this.GpUser_Tel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.GpUser_Tel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpUser_Tel.Style.BorderLeftWidth = 1;
        this.GpUser_Tel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpUser_Tel.Style.BorderRightWidth = 1;
        this.GpUser_Tel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpUser_Tel.Style.BorderTopWidth = 1;
        this.GpUser_Tel.Style.CornerDiameter = 4;
        this.GpUser_Tel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.GpUser_Tel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
        this.GpUser_Tel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.GpUser_Tel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        this.GpUser_Tel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.GpUser_Tel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.GpUser_Tel.TabIndex = 6;
        this.GpUser_Tel.Text = "لیست دفترچه تلفن";
        // 
        // Btn_Excel
        // 
        this.Btn_Excel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.Btn_Excel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.Btn_Excel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.Btn_Excel.Image = global::PayamakUi.Properties.Resources.ex2;
        this.Btn_Excel.Location = new System.Drawing.Point(55, 178);
        this.Btn_Excel.Name = "Btn_Excel";
        this.Btn_Excel.Size = new System.Drawing.Size(39, 32);
        this.Btn_Excel.TabIndex = 28;
        this.Btn_Excel.TabStop = false;
        this.Btn_Excel.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Right;
        this.Btn_Excel.Tooltip = "افزودن از فایل اکسل";
        this.Btn_Excel.Click += new System.EventHandler(this.Btn_Excel_Click);
        // 
        // LabelX3
        // 
        this.LabelX3.Location = new System.Drawing.Point(130, 3);
        this.LabelX3.Name = "LabelX3";
        this.LabelX3.Size = new System.Drawing.Size(58, 17);
        this.LabelX3.TabIndex = 27;
        this.LabelX3.Text = "ذخیره در  :";
        // 
        // ComboBoxEx1
        // 
        this.ComboBoxEx1.DisplayMember = "Text";
        this.ComboBoxEx1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.ComboBoxEx1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ComboBoxEx1.FormattingEnabled = true;
        this.ComboBoxEx1.ItemHeight = 15;
        this.ComboBoxEx1.Items.AddRange(new object[] {
        this.ComboItem1,
        this.ComboItem2});
        this.ComboBoxEx1.Location = new System.Drawing.Point(3, 1);
        this.ComboBoxEx1.Name = "ComboBoxEx1";
        this.ComboBoxEx1.Size = new System.Drawing.Size(121, 21);
        this.ComboBoxEx1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ComboBoxEx1.TabIndex = 26;
        this.ComboBoxEx1.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEx1_SelectedIndexChanged);
        // 
        // ComboItem1
        // 
        this.ComboItem1.FontSize = 15F;
        this.ComboItem1.FontStyle = System.Drawing.FontStyle.Bold;
        this.ComboItem1.Text = "دفترچه تلفن";
        // 
        // ComboItem2
        // 
        this.ComboItem2.FontSize = 15F;
        this.ComboItem2.FontStyle = System.Drawing.FontStyle.Bold;
        this.ComboItem2.Text = "سیم کارت";
        // 
        // BTNAdd_List
        // 
        this.BTNAdd_List.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNAdd_List.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNAdd_List.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNAdd_List.Image = global::PayamakUi.Properties.Resources.accept_page;
        this.BTNAdd_List.Location = new System.Drawing.Point(100, 178);
        this.BTNAdd_List.Name = "BTNAdd_List";
        this.BTNAdd_List.Size = new System.Drawing.Size(39, 32);
        this.BTNAdd_List.TabIndex = 14;
        this.BTNAdd_List.TabStop = false;
        this.BTNAdd_List.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Right;
        this.BTNAdd_List.Tooltip = "افزودن گروهی";
        this.BTNAdd_List.Click += new System.EventHandler(this.BTNAdd_List_Click);
        // 
        // BTNExit
        // 
        this.BTNExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.BTNExit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNExit.Image = global::PayamakUi.Properties.Resources._123;
        this.BTNExit.Location = new System.Drawing.Point(3, 178);
        this.BTNExit.Name = "BTNExit";
        this.BTNExit.Size = new System.Drawing.Size(39, 32);
        this.BTNExit.TabIndex = 23;
        this.BTNExit.TabStop = false;
        this.BTNExit.Tooltip = "خروج";
        this.BTNExit.Click += new System.EventHandler(this.BTNExit_Click);
        // 
        // DGrid
        // 
        this.DGrid.AllowUserToAddRows = false;
        this.DGrid.AllowUserToDeleteRows = false;
        this.DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
        this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.DGID,
        this.nameDataGridViewTextBoxColumn,
        this.familyDataGridViewTextBoxColumn,
        this.DGFullName,
        this.titleDataGridViewTextBoxColumn,
        this.groupIdDataGridViewTextBoxColumn,
        this.codeDataGridViewTextBoxColumn,
        this.fullCodeDataGridViewTextBoxColumn,
        this.groupNameDataGridViewTextBoxColumn,
        this.stDataGridViewCheckBoxColumn,
        this.typeDataGridViewTextBoxColumn,
        this.hidDataGridViewTextBoxColumn,
        this.hTypeDataGridViewTextBoxColumn,
        this.add1DataGridViewTextBoxColumn,
        this.add2DataGridViewTextBoxColumn,
        this.number1DataGridViewTextBoxColumn,
        this.number2DataGridViewTextBoxColumn,
        this.number3DataGridViewTextBoxColumn,
        this.number4DataGridViewTextBoxColumn,
        this.number5DataGridViewTextBoxColumn,
        this.number6DataGridViewTextBoxColumn,
        this.number7DataGridViewTextBoxColumn,
        this.number8DataGridViewTextBoxColumn,
        this.number9DataGridViewTextBoxColumn,
        this.number10DataGridViewTextBoxColumn,
        this.Mob1,
        this.Mob2,
        this.mob3DataGridViewTextBoxColumn,
        this.mob4DataGridViewTextBoxColumn,
        this.mob5DataGridViewTextBoxColumn,
        this.mob6DataGridViewTextBoxColumn,
        this.mob7DataGridViewTextBoxColumn,
        this.mob8DataGridViewTextBoxColumn,
        this.mob9DataGridViewTextBoxColumn,
        this.mob10DataGridViewTextBoxColumn,
        this.birthDayDateMDataGridViewTextBoxColumn,
        this.birthDayDateMVisableDataGridViewCheckBoxColumn,
        this.birthDayDateShDataGridViewTextBoxColumn,
        this.dateM1DataGridViewTextBoxColumn,
        this.dateSh1DataGridViewTextBoxColumn,
        this.dateM2DataGridViewTextBoxColumn,
        this.dateSh2DataGridViewTextBoxColumn,
        this.dateM3DataGridViewTextBoxColumn,
        this.dateSh3DataGridViewTextBoxColumn,
        this.dateM4DataGridViewTextBoxColumn,
        this.dateSh4DataGridViewTextBoxColumn,
        this.field1DataGridViewTextBoxColumn,
        this.field2DataGridViewTextBoxColumn,
        this.field3DataGridViewTextBoxColumn,
        this.field4DataGridViewTextBoxColumn,
        this.field5DataGridViewTextBoxColumn,
        this.field6DataGridViewTextBoxColumn,
        this.field7DataGridViewTextBoxColumn,
        this.field8DataGridViewTextBoxColumn,
        this.field9DataGridViewTextBoxColumn,
        this.field10DataGridViewTextBoxColumn,
        this.picDataGridViewImageColumn,
        this.signDataGridViewImageColumn,
        this.iMG1DataGridViewImageColumn,
        this.iMG2DataGridViewImageColumn,
        this.iMG3DataGridViewImageColumn,
        this.zipcodeDataGridViewTextBoxColumn,
        this.meliCodeDataGridViewTextBoxColumn,
        this.descriptionDataGridViewTextBoxColumn,
        this.DGCheck});
        this.DGrid.ContextMenuStrip = this.ContextMenue;
        this.DGrid.DataSource = this.PhoneBookBindingSource;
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
        this.DGrid.Location = new System.Drawing.Point(3, 27);
        this.DGrid.Name = "DGrid";
        this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(535, 140);
        this.DGrid.TabIndex = 12;
        this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
        this.DGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellDoubleClick);
        this.DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
        // 
        // DGID
        // 
        this.DGID.DataPropertyName = "Id";
        this.DGID.HeaderText = "Id";
        this.DGID.Name = "DGID";
        this.DGID.Visible = false;
        // 
        // nameDataGridViewTextBoxColumn
        // 
        this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
        this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
        this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
        this.nameDataGridViewTextBoxColumn.Visible = false;
        // 
        // familyDataGridViewTextBoxColumn
        // 
        this.familyDataGridViewTextBoxColumn.DataPropertyName = "Family";
        this.familyDataGridViewTextBoxColumn.HeaderText = "Family";
        this.familyDataGridViewTextBoxColumn.Name = "familyDataGridViewTextBoxColumn";
        this.familyDataGridViewTextBoxColumn.Visible = false;
        // 
        // DGFullName
        // 
        this.DGFullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.DGFullName.DataPropertyName = "FullName";
        this.DGFullName.HeaderText = "مشخصات کامل";
        this.DGFullName.Name = "DGFullName";
        // 
        // titleDataGridViewTextBoxColumn
        // 
        this.titleDataGridViewTextBoxColumn.DataPropertyName = "Title";
        this.titleDataGridViewTextBoxColumn.HeaderText = "Title";
        this.titleDataGridViewTextBoxColumn.Name = "titleDataGridViewTextBoxColumn";
        this.titleDataGridViewTextBoxColumn.Visible = false;
        // 
        // groupIdDataGridViewTextBoxColumn
        // 
        this.groupIdDataGridViewTextBoxColumn.DataPropertyName = "GroupId";
        this.groupIdDataGridViewTextBoxColumn.HeaderText = "GroupId";
        this.groupIdDataGridViewTextBoxColumn.Name = "groupIdDataGridViewTextBoxColumn";
        this.groupIdDataGridViewTextBoxColumn.Visible = false;
        // 
        // codeDataGridViewTextBoxColumn
        // 
        this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
        this.codeDataGridViewTextBoxColumn.HeaderText = "Code";
        this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
        this.codeDataGridViewTextBoxColumn.Visible = false;
        // 
        // fullCodeDataGridViewTextBoxColumn
        // 
        this.fullCodeDataGridViewTextBoxColumn.DataPropertyName = "FullCode";
        this.fullCodeDataGridViewTextBoxColumn.HeaderText = "FullCode";
        this.fullCodeDataGridViewTextBoxColumn.Name = "fullCodeDataGridViewTextBoxColumn";
        this.fullCodeDataGridViewTextBoxColumn.Visible = false;
        // 
        // groupNameDataGridViewTextBoxColumn
        // 
        this.groupNameDataGridViewTextBoxColumn.DataPropertyName = "GroupName";
        this.groupNameDataGridViewTextBoxColumn.HeaderText = "GroupName";
        this.groupNameDataGridViewTextBoxColumn.Name = "groupNameDataGridViewTextBoxColumn";
        // 
        // stDataGridViewCheckBoxColumn
        // 
        this.stDataGridViewCheckBoxColumn.DataPropertyName = "St";
        this.stDataGridViewCheckBoxColumn.HeaderText = "St";
        this.stDataGridViewCheckBoxColumn.Name = "stDataGridViewCheckBoxColumn";
        this.stDataGridViewCheckBoxColumn.Visible = false;
        // 
        // typeDataGridViewTextBoxColumn
        // 
        this.typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
        this.typeDataGridViewTextBoxColumn.HeaderText = "Type";
        this.typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
        this.typeDataGridViewTextBoxColumn.Visible = false;
        // 
        // hidDataGridViewTextBoxColumn
        // 
        this.hidDataGridViewTextBoxColumn.DataPropertyName = "Hid";
        this.hidDataGridViewTextBoxColumn.HeaderText = "Hid";
        this.hidDataGridViewTextBoxColumn.Name = "hidDataGridViewTextBoxColumn";
        this.hidDataGridViewTextBoxColumn.Visible = false;
        // 
        // hTypeDataGridViewTextBoxColumn
        // 
        this.hTypeDataGridViewTextBoxColumn.DataPropertyName = "HType";
        this.hTypeDataGridViewTextBoxColumn.HeaderText = "HType";
        this.hTypeDataGridViewTextBoxColumn.Name = "hTypeDataGridViewTextBoxColumn";
        this.hTypeDataGridViewTextBoxColumn.Visible = false;
        // 
        // add1DataGridViewTextBoxColumn
        // 
        this.add1DataGridViewTextBoxColumn.DataPropertyName = "Add1";
        this.add1DataGridViewTextBoxColumn.HeaderText = "Add1";
        this.add1DataGridViewTextBoxColumn.Name = "add1DataGridViewTextBoxColumn";
        this.add1DataGridViewTextBoxColumn.Visible = false;
        // 
        // add2DataGridViewTextBoxColumn
        // 
        this.add2DataGridViewTextBoxColumn.DataPropertyName = "Add2";
        this.add2DataGridViewTextBoxColumn.HeaderText = "Add2";
        this.add2DataGridViewTextBoxColumn.Name = "add2DataGridViewTextBoxColumn";
        this.add2DataGridViewTextBoxColumn.Visible = false;
        // 
        // number1DataGridViewTextBoxColumn
        // 
        this.number1DataGridViewTextBoxColumn.DataPropertyName = "Number1";
        this.number1DataGridViewTextBoxColumn.HeaderText = "Number1";
        this.number1DataGridViewTextBoxColumn.Name = "number1DataGridViewTextBoxColumn";
        this.number1DataGridViewTextBoxColumn.Visible = false;
        // 
        // number2DataGridViewTextBoxColumn
        // 
        this.number2DataGridViewTextBoxColumn.DataPropertyName = "Number2";
        this.number2DataGridViewTextBoxColumn.HeaderText = "Number2";
        this.number2DataGridViewTextBoxColumn.Name = "number2DataGridViewTextBoxColumn";
        this.number2DataGridViewTextBoxColumn.Visible = false;
        // 
        // number3DataGridViewTextBoxColumn
        // 
        this.number3DataGridViewTextBoxColumn.DataPropertyName = "Number3";
        this.number3DataGridViewTextBoxColumn.HeaderText = "Number3";
        this.number3DataGridViewTextBoxColumn.Name = "number3DataGridViewTextBoxColumn";
        this.number3DataGridViewTextBoxColumn.Visible = false;
        // 
        // number4DataGridViewTextBoxColumn
        // 
        this.number4DataGridViewTextBoxColumn.DataPropertyName = "Number4";
        this.number4DataGridViewTextBoxColumn.HeaderText = "Number4";
        this.number4DataGridViewTextBoxColumn.Name = "number4DataGridViewTextBoxColumn";
        this.number4DataGridViewTextBoxColumn.Visible = false;
        // 
        // number5DataGridViewTextBoxColumn
        // 
        this.number5DataGridViewTextBoxColumn.DataPropertyName = "Number5";
        this.number5DataGridViewTextBoxColumn.HeaderText = "Number5";
        this.number5DataGridViewTextBoxColumn.Name = "number5DataGridViewTextBoxColumn";
        this.number5DataGridViewTextBoxColumn.Visible = false;
        // 
        // number6DataGridViewTextBoxColumn
        // 
        this.number6DataGridViewTextBoxColumn.DataPropertyName = "Number6";
        this.number6DataGridViewTextBoxColumn.HeaderText = "Number6";
        this.number6DataGridViewTextBoxColumn.Name = "number6DataGridViewTextBoxColumn";
        this.number6DataGridViewTextBoxColumn.Visible = false;
        // 
        // number7DataGridViewTextBoxColumn
        // 
        this.number7DataGridViewTextBoxColumn.DataPropertyName = "Number7";
        this.number7DataGridViewTextBoxColumn.HeaderText = "Number7";
        this.number7DataGridViewTextBoxColumn.Name = "number7DataGridViewTextBoxColumn";
        this.number7DataGridViewTextBoxColumn.Visible = false;
        // 
        // number8DataGridViewTextBoxColumn
        // 
        this.number8DataGridViewTextBoxColumn.DataPropertyName = "Number8";
        this.number8DataGridViewTextBoxColumn.HeaderText = "Number8";
        this.number8DataGridViewTextBoxColumn.Name = "number8DataGridViewTextBoxColumn";
        this.number8DataGridViewTextBoxColumn.Visible = false;
        // 
        // number9DataGridViewTextBoxColumn
        // 
        this.number9DataGridViewTextBoxColumn.DataPropertyName = "Number9";
        this.number9DataGridViewTextBoxColumn.HeaderText = "Number9";
        this.number9DataGridViewTextBoxColumn.Name = "number9DataGridViewTextBoxColumn";
        this.number9DataGridViewTextBoxColumn.Visible = false;
        // 
        // number10DataGridViewTextBoxColumn
        // 
        this.number10DataGridViewTextBoxColumn.DataPropertyName = "Number10";
        this.number10DataGridViewTextBoxColumn.HeaderText = "Number10";
        this.number10DataGridViewTextBoxColumn.Name = "number10DataGridViewTextBoxColumn";
        this.number10DataGridViewTextBoxColumn.Visible = false;
        // 
        // Mob1
        // 
        this.Mob1.DataPropertyName = "Mob1";
        this.Mob1.HeaderText = "شماره موبایل 1";
        this.Mob1.Name = "Mob1";
        // 
        // Mob2
        // 
        this.Mob2.DataPropertyName = "Mob2";
        this.Mob2.HeaderText = "شماره موبایل 2";
        this.Mob2.Name = "Mob2";
        // 
        // mob3DataGridViewTextBoxColumn
        // 
        this.mob3DataGridViewTextBoxColumn.DataPropertyName = "Mob3";
        this.mob3DataGridViewTextBoxColumn.HeaderText = "Mob3";
        this.mob3DataGridViewTextBoxColumn.Name = "mob3DataGridViewTextBoxColumn";
        this.mob3DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob4DataGridViewTextBoxColumn
        // 
        this.mob4DataGridViewTextBoxColumn.DataPropertyName = "Mob4";
        this.mob4DataGridViewTextBoxColumn.HeaderText = "Mob4";
        this.mob4DataGridViewTextBoxColumn.Name = "mob4DataGridViewTextBoxColumn";
        this.mob4DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob5DataGridViewTextBoxColumn
        // 
        this.mob5DataGridViewTextBoxColumn.DataPropertyName = "Mob5";
        this.mob5DataGridViewTextBoxColumn.HeaderText = "Mob5";
        this.mob5DataGridViewTextBoxColumn.Name = "mob5DataGridViewTextBoxColumn";
        this.mob5DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob6DataGridViewTextBoxColumn
        // 
        this.mob6DataGridViewTextBoxColumn.DataPropertyName = "Mob6";
        this.mob6DataGridViewTextBoxColumn.HeaderText = "Mob6";
        this.mob6DataGridViewTextBoxColumn.Name = "mob6DataGridViewTextBoxColumn";
        this.mob6DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob7DataGridViewTextBoxColumn
        // 
        this.mob7DataGridViewTextBoxColumn.DataPropertyName = "Mob7";
        this.mob7DataGridViewTextBoxColumn.HeaderText = "Mob7";
        this.mob7DataGridViewTextBoxColumn.Name = "mob7DataGridViewTextBoxColumn";
        this.mob7DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob8DataGridViewTextBoxColumn
        // 
        this.mob8DataGridViewTextBoxColumn.DataPropertyName = "Mob8";
        this.mob8DataGridViewTextBoxColumn.HeaderText = "Mob8";
        this.mob8DataGridViewTextBoxColumn.Name = "mob8DataGridViewTextBoxColumn";
        this.mob8DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob9DataGridViewTextBoxColumn
        // 
        this.mob9DataGridViewTextBoxColumn.DataPropertyName = "Mob9";
        this.mob9DataGridViewTextBoxColumn.HeaderText = "Mob9";
        this.mob9DataGridViewTextBoxColumn.Name = "mob9DataGridViewTextBoxColumn";
        this.mob9DataGridViewTextBoxColumn.Visible = false;
        // 
        // mob10DataGridViewTextBoxColumn
        // 
        this.mob10DataGridViewTextBoxColumn.DataPropertyName = "Mob10";
        this.mob10DataGridViewTextBoxColumn.HeaderText = "Mob10";
        this.mob10DataGridViewTextBoxColumn.Name = "mob10DataGridViewTextBoxColumn";
        this.mob10DataGridViewTextBoxColumn.Visible = false;
        // 
        // birthDayDateMDataGridViewTextBoxColumn
        // 
        this.birthDayDateMDataGridViewTextBoxColumn.DataPropertyName = "BirthDayDateM";
        this.birthDayDateMDataGridViewTextBoxColumn.HeaderText = "BirthDayDateM";
        this.birthDayDateMDataGridViewTextBoxColumn.Name = "birthDayDateMDataGridViewTextBoxColumn";
        this.birthDayDateMDataGridViewTextBoxColumn.Visible = false;
        // 
        // birthDayDateMVisableDataGridViewCheckBoxColumn
        // 
        this.birthDayDateMVisableDataGridViewCheckBoxColumn.DataPropertyName = "BirthDayDateMVisable";
        this.birthDayDateMVisableDataGridViewCheckBoxColumn.HeaderText = "BirthDayDateMVisable";
        this.birthDayDateMVisableDataGridViewCheckBoxColumn.Name = "birthDayDateMVisableDataGridViewCheckBoxColumn";
        this.birthDayDateMVisableDataGridViewCheckBoxColumn.Visible = false;
        // 
        // birthDayDateShDataGridViewTextBoxColumn
        // 
        this.birthDayDateShDataGridViewTextBoxColumn.DataPropertyName = "BirthDayDateSh";
        this.birthDayDateShDataGridViewTextBoxColumn.HeaderText = "BirthDayDateSh";
        this.birthDayDateShDataGridViewTextBoxColumn.Name = "birthDayDateShDataGridViewTextBoxColumn";
        this.birthDayDateShDataGridViewTextBoxColumn.ReadOnly = true;
        this.birthDayDateShDataGridViewTextBoxColumn.Visible = false;
        // 
        // dateM1DataGridViewTextBoxColumn
        // 
        this.dateM1DataGridViewTextBoxColumn.DataPropertyName = "DateM1";
        this.dateM1DataGridViewTextBoxColumn.HeaderText = "DateM1";
        this.dateM1DataGridViewTextBoxColumn.Name = "dateM1DataGridViewTextBoxColumn";
        this.dateM1DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateSh1DataGridViewTextBoxColumn
        // 
        this.dateSh1DataGridViewTextBoxColumn.DataPropertyName = "DateSh1";
        this.dateSh1DataGridViewTextBoxColumn.HeaderText = "DateSh1";
        this.dateSh1DataGridViewTextBoxColumn.Name = "dateSh1DataGridViewTextBoxColumn";
        this.dateSh1DataGridViewTextBoxColumn.ReadOnly = true;
        this.dateSh1DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateM2DataGridViewTextBoxColumn
        // 
        this.dateM2DataGridViewTextBoxColumn.DataPropertyName = "DateM2";
        this.dateM2DataGridViewTextBoxColumn.HeaderText = "DateM2";
        this.dateM2DataGridViewTextBoxColumn.Name = "dateM2DataGridViewTextBoxColumn";
        this.dateM2DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateSh2DataGridViewTextBoxColumn
        // 
        this.dateSh2DataGridViewTextBoxColumn.DataPropertyName = "DateSh2";
        this.dateSh2DataGridViewTextBoxColumn.HeaderText = "DateSh2";
        this.dateSh2DataGridViewTextBoxColumn.Name = "dateSh2DataGridViewTextBoxColumn";
        this.dateSh2DataGridViewTextBoxColumn.ReadOnly = true;
        this.dateSh2DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateM3DataGridViewTextBoxColumn
        // 
        this.dateM3DataGridViewTextBoxColumn.DataPropertyName = "DateM3";
        this.dateM3DataGridViewTextBoxColumn.HeaderText = "DateM3";
        this.dateM3DataGridViewTextBoxColumn.Name = "dateM3DataGridViewTextBoxColumn";
        this.dateM3DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateSh3DataGridViewTextBoxColumn
        // 
        this.dateSh3DataGridViewTextBoxColumn.DataPropertyName = "DateSh3";
        this.dateSh3DataGridViewTextBoxColumn.HeaderText = "DateSh3";
        this.dateSh3DataGridViewTextBoxColumn.Name = "dateSh3DataGridViewTextBoxColumn";
        this.dateSh3DataGridViewTextBoxColumn.ReadOnly = true;
        this.dateSh3DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateM4DataGridViewTextBoxColumn
        // 
        this.dateM4DataGridViewTextBoxColumn.DataPropertyName = "DateM4";
        this.dateM4DataGridViewTextBoxColumn.HeaderText = "DateM4";
        this.dateM4DataGridViewTextBoxColumn.Name = "dateM4DataGridViewTextBoxColumn";
        this.dateM4DataGridViewTextBoxColumn.Visible = false;
        // 
        // dateSh4DataGridViewTextBoxColumn
        // 
        this.dateSh4DataGridViewTextBoxColumn.DataPropertyName = "DateSh4";
        this.dateSh4DataGridViewTextBoxColumn.HeaderText = "DateSh4";
        this.dateSh4DataGridViewTextBoxColumn.Name = "dateSh4DataGridViewTextBoxColumn";
        this.dateSh4DataGridViewTextBoxColumn.ReadOnly = true;
        this.dateSh4DataGridViewTextBoxColumn.Visible = false;
        // 
        // field1DataGridViewTextBoxColumn
        // 
        this.field1DataGridViewTextBoxColumn.DataPropertyName = "Field1";
        this.field1DataGridViewTextBoxColumn.HeaderText = "Field1";
        this.field1DataGridViewTextBoxColumn.Name = "field1DataGridViewTextBoxColumn";
        this.field1DataGridViewTextBoxColumn.Visible = false;
        // 
        // field2DataGridViewTextBoxColumn
        // 
        this.field2DataGridViewTextBoxColumn.DataPropertyName = "Field2";
        this.field2DataGridViewTextBoxColumn.HeaderText = "Field2";
        this.field2DataGridViewTextBoxColumn.Name = "field2DataGridViewTextBoxColumn";
        this.field2DataGridViewTextBoxColumn.Visible = false;
        // 
        // field3DataGridViewTextBoxColumn
        // 
        this.field3DataGridViewTextBoxColumn.DataPropertyName = "Field3";
        this.field3DataGridViewTextBoxColumn.HeaderText = "Field3";
        this.field3DataGridViewTextBoxColumn.Name = "field3DataGridViewTextBoxColumn";
        this.field3DataGridViewTextBoxColumn.Visible = false;
        // 
        // field4DataGridViewTextBoxColumn
        // 
        this.field4DataGridViewTextBoxColumn.DataPropertyName = "Field4";
        this.field4DataGridViewTextBoxColumn.HeaderText = "Field4";
        this.field4DataGridViewTextBoxColumn.Name = "field4DataGridViewTextBoxColumn";
        this.field4DataGridViewTextBoxColumn.Visible = false;
        // 
        // field5DataGridViewTextBoxColumn
        // 
        this.field5DataGridViewTextBoxColumn.DataPropertyName = "Field5";
        this.field5DataGridViewTextBoxColumn.HeaderText = "Field5";
        this.field5DataGridViewTextBoxColumn.Name = "field5DataGridViewTextBoxColumn";
        this.field5DataGridViewTextBoxColumn.Visible = false;
        // 
        // field6DataGridViewTextBoxColumn
        // 
        this.field6DataGridViewTextBoxColumn.DataPropertyName = "Field6";
        this.field6DataGridViewTextBoxColumn.HeaderText = "Field6";
        this.field6DataGridViewTextBoxColumn.Name = "field6DataGridViewTextBoxColumn";
        this.field6DataGridViewTextBoxColumn.Visible = false;
        // 
        // field7DataGridViewTextBoxColumn
        // 
        this.field7DataGridViewTextBoxColumn.DataPropertyName = "Field7";
        this.field7DataGridViewTextBoxColumn.HeaderText = "Field7";
        this.field7DataGridViewTextBoxColumn.Name = "field7DataGridViewTextBoxColumn";
        this.field7DataGridViewTextBoxColumn.Visible = false;
        // 
        // field8DataGridViewTextBoxColumn
        // 
        this.field8DataGridViewTextBoxColumn.DataPropertyName = "Field8";
        this.field8DataGridViewTextBoxColumn.HeaderText = "Field8";
        this.field8DataGridViewTextBoxColumn.Name = "field8DataGridViewTextBoxColumn";
        this.field8DataGridViewTextBoxColumn.Visible = false;
        // 
        // field9DataGridViewTextBoxColumn
        // 
        this.field9DataGridViewTextBoxColumn.DataPropertyName = "Field9";
        this.field9DataGridViewTextBoxColumn.HeaderText = "Field9";
        this.field9DataGridViewTextBoxColumn.Name = "field9DataGridViewTextBoxColumn";
        this.field9DataGridViewTextBoxColumn.Visible = false;
        // 
        // field10DataGridViewTextBoxColumn
        // 
        this.field10DataGridViewTextBoxColumn.DataPropertyName = "Field10";
        this.field10DataGridViewTextBoxColumn.HeaderText = "Field10";
        this.field10DataGridViewTextBoxColumn.Name = "field10DataGridViewTextBoxColumn";
        this.field10DataGridViewTextBoxColumn.Visible = false;
        // 
        // picDataGridViewImageColumn
        // 
        this.picDataGridViewImageColumn.DataPropertyName = "Pic";
        this.picDataGridViewImageColumn.HeaderText = "Pic";
        this.picDataGridViewImageColumn.Name = "picDataGridViewImageColumn";
        this.picDataGridViewImageColumn.Visible = false;
        // 
        // signDataGridViewImageColumn
        // 
        this.signDataGridViewImageColumn.DataPropertyName = "Sign";
        this.signDataGridViewImageColumn.HeaderText = "Sign";
        this.signDataGridViewImageColumn.Name = "signDataGridViewImageColumn";
        this.signDataGridViewImageColumn.Visible = false;
        // 
        // iMG1DataGridViewImageColumn
        // 
        this.iMG1DataGridViewImageColumn.DataPropertyName = "IMG1";
        this.iMG1DataGridViewImageColumn.HeaderText = "IMG1";
        this.iMG1DataGridViewImageColumn.Name = "iMG1DataGridViewImageColumn";
        this.iMG1DataGridViewImageColumn.Visible = false;
        // 
        // iMG2DataGridViewImageColumn
        // 
        this.iMG2DataGridViewImageColumn.DataPropertyName = "IMG2";
        this.iMG2DataGridViewImageColumn.HeaderText = "IMG2";
        this.iMG2DataGridViewImageColumn.Name = "iMG2DataGridViewImageColumn";
        this.iMG2DataGridViewImageColumn.Visible = false;
        // 
        // iMG3DataGridViewImageColumn
        // 
        this.iMG3DataGridViewImageColumn.DataPropertyName = "IMG3";
        this.iMG3DataGridViewImageColumn.HeaderText = "IMG3";
        this.iMG3DataGridViewImageColumn.Name = "iMG3DataGridViewImageColumn";
        this.iMG3DataGridViewImageColumn.Visible = false;
        // 
        // zipcodeDataGridViewTextBoxColumn
        // 
        this.zipcodeDataGridViewTextBoxColumn.DataPropertyName = "Zipcode";
        this.zipcodeDataGridViewTextBoxColumn.HeaderText = "Zipcode";
        this.zipcodeDataGridViewTextBoxColumn.Name = "zipcodeDataGridViewTextBoxColumn";
        this.zipcodeDataGridViewTextBoxColumn.Visible = false;
        // 
        // meliCodeDataGridViewTextBoxColumn
        // 
        this.meliCodeDataGridViewTextBoxColumn.DataPropertyName = "MeliCode";
        this.meliCodeDataGridViewTextBoxColumn.HeaderText = "MeliCode";
        this.meliCodeDataGridViewTextBoxColumn.Name = "meliCodeDataGridViewTextBoxColumn";
        this.meliCodeDataGridViewTextBoxColumn.Visible = false;
        // 
        // descriptionDataGridViewTextBoxColumn
        // 
        this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        this.descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
        this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
        this.descriptionDataGridViewTextBoxColumn.Visible = false;
        // 
        // DGCheck
        // 
        this.DGCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
        this.DGCheck.FalseValue = "False";
        this.DGCheck.HeaderText = "انتخاب";
        this.DGCheck.IndeterminateValue = "False";
        this.DGCheck.Name = "DGCheck";
        this.DGCheck.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        this.DGCheck.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.DGCheck.TrueValue = "True";
        this.DGCheck.Width = 62;
        // 
        // PhoneBookBindingSource
        // 
        this.PhoneBookBindingSource.DataSource = typeof(PayamakDAL.Business.PhoneBook);
        // 
        // BTNBlackList
        // 
        this.BTNBlackList.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNBlackList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNBlackList.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNBlackList.Image = global::PayamakUi.Properties.Resources.SMSD_Phone_Nareside;
        this.BTNBlackList.Location = new System.Drawing.Point(143, 178);
        this.BTNBlackList.Name = "BTNBlackList";
        this.BTNBlackList.Size = new System.Drawing.Size(39, 32);
        this.BTNBlackList.TabIndex = 11;
        this.BTNBlackList.TabStop = false;
        this.BTNBlackList.Tooltip = "ثبت در لیست سیاه";
        this.BTNBlackList.Click += new System.EventHandler(this.BTNBlackList_Click);
        // 
        // BTNAdd
        // 
        this.BTNAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNAdd.Image = global::PayamakUi.Properties.Resources.add;
        this.BTNAdd.Location = new System.Drawing.Point(272, 178);
        this.BTNAdd.Name = "BTNAdd";
        this.BTNAdd.Size = new System.Drawing.Size(39, 32);
        this.BTNAdd.TabIndex = 9;
        this.BTNAdd.TabStop = false;
        this.BTNAdd.Tooltip = "تعریف";
        this.BTNAdd.Click += new System.EventHandler(this.BtnAddUser_tel_Click);
        // 
        // BTNDelete
        // 
        this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNDelete.Image = global::PayamakUi.Properties.Resources.cancel;
        this.BTNDelete.Location = new System.Drawing.Point(229, 178);
        this.BTNDelete.Name = "BTNDelete";
        this.BTNDelete.Size = new System.Drawing.Size(39, 32);
        this.BTNDelete.TabIndex = 8;
        this.BTNDelete.TabStop = false;
        this.BTNDelete.Tooltip = "حذف";
        this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
        // 
        // BTNEdite
        // 
        this.BTNEdite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNEdite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNEdite.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNEdite.Image = global::PayamakUi.Properties.Resources.XP2_21;
        this.BTNEdite.Location = new System.Drawing.Point(186, 178);
        this.BTNEdite.Name = "BTNEdite";
        this.BTNEdite.Size = new System.Drawing.Size(39, 32);
        this.BTNEdite.TabIndex = 6;
        this.BTNEdite.TabStop = false;
        this.BTNEdite.Tooltip = "ویرایش";
        this.BTNEdite.Click += new System.EventHandler(this.BTNEdite_Click);
        // 
        // BTNSelect
        // 
        this.BTNSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNSelect.Location = new System.Drawing.Point(3, 212);
        this.BTNSelect.Name = "BTNSelect";
        this.BTNSelect.Size = new System.Drawing.Size(309, 33);
        this.BTNSelect.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BTNSelect.TabIndex = 13;
        this.BTNSelect.Text = "انتخاب";
        this.BTNSelect.Visible = false;
        this.BTNSelect.Click += new System.EventHandler(this.BTNSelect_Click);
        // 
        // GroupPanel1
        // 
        this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.GroupPanel1.BackColor = System.Drawing.Color.Transparent;
        this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
        this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.GroupPanel1.Controls.Add(this.LBLSelected);
        this.GroupPanel1.Controls.Add(this.LBLTotal);
        this.GroupPanel1.Controls.Add(this.LabelX2);
        this.GroupPanel1.Controls.Add(this.LabelX4);
        this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
        this.GroupPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        this.GroupPanel1.Location = new System.Drawing.Point(318, 173);
        this.GroupPanel1.Name = "GroupPanel1";
        this.GroupPanel1.Size = new System.Drawing.Size(220, 72);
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
        this.GroupPanel1.TabIndex = 24;
        // 
        // LBLSelected
        // 
        this.LBLSelected.Location = new System.Drawing.Point(2, 34);
        this.LBLSelected.Name = "LBLSelected";
        this.LBLSelected.Size = new System.Drawing.Size(47, 19);
        this.LBLSelected.TabIndex = 16;
        this.LBLSelected.Text = "10000";
        // 
        // LBLTotal
        // 
        this.LBLTotal.Location = new System.Drawing.Point(2, 13);
        this.LBLTotal.Name = "LBLTotal";
        this.LBLTotal.Size = new System.Drawing.Size(47, 19);
        this.LBLTotal.TabIndex = 15;
        this.LBLTotal.Text = "10000";
        // 
        // LabelX2
        // 
        this.LabelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        this.LabelX2.Location = new System.Drawing.Point(64, 34);
        this.LabelX2.Name = "LabelX2";
        this.LabelX2.Size = new System.Drawing.Size(119, 19);
        this.LabelX2.TabIndex = 13;
        this.LabelX2.Text = "مخاطبین انتخاب شده :";
        this.LabelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // LabelX4
        // 
        this.LabelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        this.LabelX4.Location = new System.Drawing.Point(64, 13);
        this.LabelX4.Name = "LabelX4";
        this.LabelX4.Size = new System.Drawing.Size(119, 19);
        this.LabelX4.TabIndex = 12;
        this.LabelX4.Text = "تعداد مخاطبین :";
        this.LabelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // GpSearch_Tel
        // 
        this.GpSearch_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.GpSearch_Tel.BackColor = System.Drawing.Color.Transparent;
        this.GpSearch_Tel.CanvasColor = System.Drawing.SystemColors.Control;
        this.GpSearch_Tel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.GpSearch_Tel.Controls.Add(this.BTNPrint);
        this.GpSearch_Tel.Controls.Add(this.LabelX1);
        this.GpSearch_Tel.Controls.Add(this.TXTSearch);
        this.GpSearch_Tel.Controls.Add(this.EpAdvanced_Tel);
        this.GpSearch_Tel.DisabledBackColor = System.Drawing.Color.Empty;
        this.GpSearch_Tel.Location = new System.Drawing.Point(4, 3);
        this.GpSearch_Tel.Name = "GpSearch_Tel";
        this.GpSearch_Tel.Size = new System.Drawing.Size(553, 59);
        this.GpSearch_Tel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.GpSearch_Tel.Style.BackColorGradientAngle = 90;
        this.GpSearch_Tel.Style.BackColorGradientType = DevComponents.DotNetBar.eGradientType.Radial;
        this.GpSearch_Tel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.GpSearch_Tel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpSearch_Tel.Style.BorderBottomWidth = 1;
        this.GpSearch_Tel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.GpSearch_Tel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpSearch_Tel.Style.BorderLeftWidth = 1;
        this.GpSearch_Tel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpSearch_Tel.Style.BorderRightWidth = 1;
        this.GpSearch_Tel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.GpSearch_Tel.Style.BorderTopWidth = 1;
        this.GpSearch_Tel.Style.CornerDiameter = 4;
        this.GpSearch_Tel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.GpSearch_Tel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
        this.GpSearch_Tel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.GpSearch_Tel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        this.GpSearch_Tel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.GpSearch_Tel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.GpSearch_Tel.TabIndex = 8;
        this.GpSearch_Tel.Text = "جستجوی مخاطبین";
        // 
        // BTNPrint
        // 
        this.BTNPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BTNPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BTNPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BTNPrint.Location = new System.Drawing.Point(2, -1);
        this.BTNPrint.Name = "BTNPrint";
        this.BTNPrint.Size = new System.Drawing.Size(80, 30);
        this.BTNPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BTNPrint.TabIndex = 44;
        this.BTNPrint.Text = "           چـــاپ";
        // 
        // LabelX1
        // 
        this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX1.Location = new System.Drawing.Point(495, 3);
        this.LabelX1.Name = "LabelX1";
        this.LabelX1.Size = new System.Drawing.Size(49, 17);
        this.LabelX1.TabIndex = 7;
        this.LabelX1.Text = "جستجو :";
        // 
        // TXTSearch
        // 
        this.TXTSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TXTSearch.Border.Class = "TextBoxBorder";
        this.TXTSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TXTSearch.Location = new System.Drawing.Point(88, 3);
        this.TXTSearch.Name = "TXTSearch";
        this.TXTSearch.Size = new System.Drawing.Size(402, 20);
        this.TXTSearch.TabIndex = 7;
        this.TXTSearch.TextChanged += new System.EventHandler(this.TXTSearch_TextChanged);
        this.TXTSearch.Enter += new System.EventHandler(this.TXTSearch_GotFocus);
        this.TXTSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTSearch_KeyDown);
        // 
        // EpAdvanced_Tel
        // 
        this.EpAdvanced_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.EpAdvanced_Tel.CanvasColor = System.Drawing.SystemColors.Control;
        this.EpAdvanced_Tel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.EpAdvanced_Tel.Controls.Add(this.LabelX12);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX13);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX14);
        this.EpAdvanced_Tel.Controls.Add(this.TxtAdd_Tel);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX15);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX16);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX17);
        this.EpAdvanced_Tel.Controls.Add(this.LabelX18);
        this.EpAdvanced_Tel.Controls.Add(this.TxtDateBirth_Tel);
        this.EpAdvanced_Tel.Controls.Add(this.TxtCity_Tel);
        this.EpAdvanced_Tel.Controls.Add(this.TxtMob_tel);
        this.EpAdvanced_Tel.Controls.Add(this.TxtCompany_tel);
        this.EpAdvanced_Tel.Controls.Add(this.TxtTel_Tel);
        this.EpAdvanced_Tel.Controls.Add(this.TxtName);
        this.EpAdvanced_Tel.DisabledBackColor = System.Drawing.Color.Empty;
        this.EpAdvanced_Tel.Location = new System.Drawing.Point(3, 22);
        this.EpAdvanced_Tel.Name = "EpAdvanced_Tel";
        this.EpAdvanced_Tel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.EpAdvanced_Tel.Size = new System.Drawing.Size(487, 114);
        this.EpAdvanced_Tel.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.EpAdvanced_Tel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.EpAdvanced_Tel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.EpAdvanced_Tel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.EpAdvanced_Tel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
        this.EpAdvanced_Tel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
        this.EpAdvanced_Tel.Style.GradientAngle = 90;
        this.EpAdvanced_Tel.TabIndex = 12;
        this.EpAdvanced_Tel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
        this.EpAdvanced_Tel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.EpAdvanced_Tel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.EpAdvanced_Tel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
        this.EpAdvanced_Tel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.EpAdvanced_Tel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.EpAdvanced_Tel.TitleStyle.GradientAngle = 90;
        this.EpAdvanced_Tel.TitleText = "جستجوی پیشرفته<b></b>";
        this.EpAdvanced_Tel.Visible = false;
        // 
        // LabelX12
        // 
        this.LabelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX12.Location = new System.Drawing.Point(438, 93);
        this.LabelX12.Name = "LabelX12";
        this.LabelX12.Size = new System.Drawing.Size(33, 18);
        this.LabelX12.TabIndex = 15;
        this.LabelX12.Text = "آدرس";
        // 
        // LabelX13
        // 
        this.LabelX13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX13.Location = new System.Drawing.Point(301, 46);
        this.LabelX13.Name = "LabelX13";
        this.LabelX13.Size = new System.Drawing.Size(55, 25);
        this.LabelX13.TabIndex = 14;
        this.LabelX13.Text = "شماره ثابت";
        // 
        // LabelX14
        // 
        this.LabelX14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX14.Location = new System.Drawing.Point(301, 29);
        this.LabelX14.Name = "LabelX14";
        this.LabelX14.Size = new System.Drawing.Size(64, 20);
        this.LabelX14.TabIndex = 13;
        this.LabelX14.Text = "شماره همراه";
        // 
        // TxtAdd_Tel
        // 
        this.TxtAdd_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtAdd_Tel.Border.Class = "TextBoxBorder";
        this.TxtAdd_Tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtAdd_Tel.Location = new System.Drawing.Point(7, 91);
        this.TxtAdd_Tel.Name = "TxtAdd_Tel";
        this.TxtAdd_Tel.Size = new System.Drawing.Size(420, 20);
        this.TxtAdd_Tel.TabIndex = 1;
        // 
        // LabelX15
        // 
        this.LabelX15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX15.Location = new System.Drawing.Point(433, 74);
        this.LabelX15.Name = "LabelX15";
        this.LabelX15.Size = new System.Drawing.Size(48, 18);
        this.LabelX15.TabIndex = 12;
        this.LabelX15.Text = "تاریخ تولد";
        // 
        // LabelX16
        // 
        this.LabelX16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX16.Location = new System.Drawing.Point(433, 51);
        this.LabelX16.Name = "LabelX16";
        this.LabelX16.Size = new System.Drawing.Size(36, 21);
        this.LabelX16.TabIndex = 11;
        this.LabelX16.Text = "شرکت ";
        // 
        // LabelX17
        // 
        this.LabelX17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX17.Location = new System.Drawing.Point(301, 68);
        this.LabelX17.Name = "LabelX17";
        this.LabelX17.Size = new System.Drawing.Size(55, 23);
        this.LabelX17.TabIndex = 10;
        this.LabelX17.Text = "شماره ملی";
        // 
        // LabelX18
        // 
        this.LabelX18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX18.Location = new System.Drawing.Point(438, 30);
        this.LabelX18.Name = "LabelX18";
        this.LabelX18.Size = new System.Drawing.Size(18, 23);
        this.LabelX18.TabIndex = 8;
        this.LabelX18.Text = "نام";
        // 
        // TxtDateBirth_Tel
        // 
        this.TxtDateBirth_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtDateBirth_Tel.Border.Class = "TextBoxBorder";
        this.TxtDateBirth_Tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtDateBirth_Tel.Location = new System.Drawing.Point(7, 71);
        this.TxtDateBirth_Tel.Name = "TxtDateBirth_Tel";
        this.TxtDateBirth_Tel.Size = new System.Drawing.Size(288, 20);
        this.TxtDateBirth_Tel.TabIndex = 6;
        // 
        // TxtCity_Tel
        // 
        this.TxtCity_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtCity_Tel.Border.Class = "TextBoxBorder";
        this.TxtCity_Tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtCity_Tel.Location = new System.Drawing.Point(368, 72);
        this.TxtCity_Tel.Name = "TxtCity_Tel";
        this.TxtCity_Tel.Size = new System.Drawing.Size(59, 20);
        this.TxtCity_Tel.TabIndex = 5;
        // 
        // TxtMob_tel
        // 
        this.TxtMob_tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtMob_tel.Border.Class = "TextBoxBorder";
        this.TxtMob_tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtMob_tel.Location = new System.Drawing.Point(7, 29);
        this.TxtMob_tel.Name = "TxtMob_tel";
        this.TxtMob_tel.Size = new System.Drawing.Size(288, 20);
        this.TxtMob_tel.TabIndex = 4;
        // 
        // TxtCompany_tel
        // 
        this.TxtCompany_tel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtCompany_tel.Border.Class = "TextBoxBorder";
        this.TxtCompany_tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtCompany_tel.Location = new System.Drawing.Point(368, 51);
        this.TxtCompany_tel.Name = "TxtCompany_tel";
        this.TxtCompany_tel.Size = new System.Drawing.Size(59, 20);
        this.TxtCompany_tel.TabIndex = 3;
        // 
        // TxtTel_Tel
        // 
        this.TxtTel_Tel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtTel_Tel.Border.Class = "TextBoxBorder";
        this.TxtTel_Tel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtTel_Tel.Location = new System.Drawing.Point(7, 50);
        this.TxtTel_Tel.Name = "TxtTel_Tel";
        this.TxtTel_Tel.Size = new System.Drawing.Size(288, 20);
        this.TxtTel_Tel.TabIndex = 2;
        // 
        // TxtName
        // 
        this.TxtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtName.Border.Class = "TextBoxBorder";
        this.TxtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtName.Location = new System.Drawing.Point(368, 30);
        this.TxtName.Name = "TxtName";
        this.TxtName.Size = new System.Drawing.Size(59, 20);
        this.TxtName.TabIndex = 1;
        // 
        // UcGroup1
        // 
        this.UcGroup1.BackColor = System.Drawing.Color.Transparent;
        this.UcGroup1.ContextGuid = null;
        this.UcGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.UcGroup1.Location = new System.Drawing.Point(0, 0);
        this.UcGroup1.ModifiedID = -1;
        this.UcGroup1.MultiSelect = true;
        this.UcGroup1.Name = "UcGroup1";
        this.UcGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.UcGroup1.SelectedID = 0;
        this.UcGroup1.Size = new System.Drawing.Size(199, 375);
        this.UcGroup1.TabIndex = 9;
        this.UcGroup1.TabStop = false;
        this.UcGroup1.CheckChanged += new UCPhoneBookGroup.CheckChangedEventHandler(this.UcGroup1_CheckChanged);
        this.UcGroup1.Delete += new UCPhoneBookGroup.DeleteEventHandler(this.UcGroup1_Delete);
        // 
        // UCPhoneBook_Main
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.AliceBlue;
        this.Controls.Add(this.SplitContainer1);
        this.Name = "UCPhoneBook_Main";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(762, 375);
        this.ContextMenue.ResumeLayout(false);
        this.SplitContainer1.Panel1.ResumeLayout(false);
        this.SplitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
        this.SplitContainer1.ResumeLayout(false);
        this.GpUser_Tel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.PhoneBookBindingSource)).EndInit();
        this.GroupPanel1.ResumeLayout(false);
        this.GpSearch_Tel.ResumeLayout(false);
        this.EpAdvanced_Tel.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    internal DevComponents.DotNetBar.Controls.GroupPanel GpUser_Tel;
    internal DevComponents.DotNetBar.ButtonX BTNBlackList;
    internal DevComponents.DotNetBar.ButtonX BTNAdd;
    internal DevComponents.DotNetBar.ButtonX BTNDelete;
    internal DevComponents.DotNetBar.ButtonX BTNEdite;
    internal DevComponents.DotNetBar.Controls.GroupPanel GpSearch_Tel;
    internal DevComponents.DotNetBar.ExpandablePanel EpAdvanced_Tel;
    internal System.Windows.Forms.Label LabelX12;
    internal System.Windows.Forms.Label LabelX13;
    internal System.Windows.Forms.Label LabelX14;
    internal System.Windows.Forms.Label LabelX15;
    internal System.Windows.Forms.Label LabelX16;
    internal System.Windows.Forms.Label LabelX17;
    internal System.Windows.Forms.Label LabelX18;
    internal DevComponents.DotNetBar.Controls.TextBoxX TXTSearch;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtDateBirth_Tel;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtCity_Tel;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtMob_tel;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtCompany_tel;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtTel_Tel;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtName;
    internal System.Windows.Forms.Label LabelX1;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtAdd_Tel;
    internal UCPhoneBookGroup UcGroup1;
    internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
    internal System.Windows.Forms.BindingSource PhoneBookBindingSource;
    internal System.Windows.Forms.ContextMenuStrip ContextMenue;
    internal System.Windows.Forms.ToolStripMenuItem انتخابToolStripMenuItem;
    internal System.Windows.Forms.ToolStripMenuItem CMASelectAll;
    internal System.Windows.Forms.ToolStripMenuItem CMASelectNone;
    internal System.Windows.Forms.ToolStripMenuItem CMASelectReverce;
    internal DevComponents.DotNetBar.ButtonX BTNSelect;
    internal DevComponents.DotNetBar.ButtonX BTNExit;
    internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
    internal System.Windows.Forms.Label LBLSelected;
    internal System.Windows.Forms.Label LBLTotal;
    internal System.Windows.Forms.Label LabelX2;
    internal System.Windows.Forms.Label LabelX4;
    internal DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxEx1;
    internal DevComponents.Editors.ComboItem ComboItem1;
    internal DevComponents.Editors.ComboItem ComboItem2;
    internal DevComponents.DotNetBar.ButtonX BTNAdd_List;
    internal System.Windows.Forms.SplitContainer SplitContainer1;
    internal System.Windows.Forms.Label LabelX3;
    internal DevComponents.DotNetBar.ButtonX Btn_Excel;
    internal DevComponents.DotNetBar.ButtonX BTNPrint;
    private System.Windows.Forms.DataGridViewCheckBoxColumn DGCheck;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
    private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn familyDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGFullName;
    private System.Windows.Forms.DataGridViewTextBoxColumn titleDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn groupIdDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn fullCodeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn groupNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn stDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn hidDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn hTypeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn add1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn add2DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number2DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number3DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number4DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number5DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number6DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number7DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number8DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number9DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn number10DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn Mob1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Mob2;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob3DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob4DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob5DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob6DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob7DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob8DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob9DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mob10DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn birthDayDateMDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn birthDayDateMVisableDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn birthDayDateShDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateM1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateSh1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateM2DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateSh2DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateM3DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateSh3DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateM4DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dateSh4DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field2DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field3DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field4DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field5DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field6DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field7DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field8DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field9DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn field10DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewImageColumn picDataGridViewImageColumn;
    private System.Windows.Forms.DataGridViewImageColumn signDataGridViewImageColumn;
    private System.Windows.Forms.DataGridViewImageColumn iMG1DataGridViewImageColumn;
    private System.Windows.Forms.DataGridViewImageColumn iMG2DataGridViewImageColumn;
    private System.Windows.Forms.DataGridViewImageColumn iMG3DataGridViewImageColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn zipcodeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn meliCodeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
}
