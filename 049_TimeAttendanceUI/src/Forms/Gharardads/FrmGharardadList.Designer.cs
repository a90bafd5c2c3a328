namespace TimeAttendanceUI.Forms.Gharardads
{
    partial class FrmGharardadList
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGPersonID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.No = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateStartSHDGrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateFinishSHDGrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SalaryType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InsuranceOption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShiftName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gharardadStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemModify = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemCancelSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectAllTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.UpSelectAllTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.ReverseSelectAllDetTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.gharardadBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BtnCopyGharardads = new DevComponents.DotNetBar.ButtonX();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.BtnprintKol = new DevComponents.DotNetBar.ButtonX();
            this.CountRows = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.BtnEdit = new DevComponents.DotNetBar.ButtonX();
            this.BtnAdd = new DevComponents.DotNetBar.ButtonX();
            this.BtnCopyGharardadsFromSample = new DevComponents.DotNetBar.ButtonX();
            this.BtnSelect = new DevComponents.DotNetBar.ButtonX();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gharardadBindingSource)).BeginInit();
            this.GroupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BtnSelect);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Controls.Add(this.BtnCopyGharardads);
            this.PanelEx1.Controls.Add(this.BtnPrint);
            this.PanelEx1.Controls.Add(this.BtnprintKol);
            this.PanelEx1.Controls.Add(this.CountRows);
            this.PanelEx1.Controls.Add(this.labelX2);
            this.PanelEx1.Controls.Add(this.GroupPanel1);
            this.PanelEx1.Controls.Add(this.BtnDelete);
            this.PanelEx1.Controls.Add(this.BtnEdit);
            this.PanelEx1.Controls.Add(this.BtnAdd);
            this.PanelEx1.Controls.Add(this.BtnCopyGharardadsFromSample);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(784, 561);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGID,
            this.DGPersonID,
            this.IsChecked,
            this.FullName,
            this.No,
            this.DateStartSHDGrid,
            this.DateFinishSHDGrid,
            this.SalaryType,
            this.InsuranceOption,
            this.ShiftName,
            this.gharardadStatusDataGridViewTextBoxColumn});
            this.DGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.DGrid.DataSource = this.gharardadBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(150, 109);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(623, 411);
            this.DGrid.TabIndex = 1;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
            // 
            // DGID
            // 
            this.DGID.DataPropertyName = "ID";
            this.DGID.HeaderText = "ID";
            this.DGID.Name = "DGID";
            this.DGID.ReadOnly = true;
            this.DGID.Visible = false;
            // 
            // DGPersonID
            // 
            this.DGPersonID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGPersonID.DataPropertyName = "PersonID";
            this.DGPersonID.HeaderText = "[کد شخص]";
            this.DGPersonID.Name = "DGPersonID";
            this.DGPersonID.ReadOnly = true;
            this.DGPersonID.Visible = false;
            // 
            // IsChecked
            // 
            this.IsChecked.DataPropertyName = "IsChecked";
            this.IsChecked.HeaderText = "";
            this.IsChecked.MinimumWidth = 20;
            this.IsChecked.Name = "IsChecked";
            this.IsChecked.ReadOnly = true;
            this.IsChecked.Width = 20;
            // 
            // FullName
            // 
            this.FullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FullName.DataPropertyName = "FullName";
            this.FullName.HeaderText = "نام شخص";
            this.FullName.Name = "FullName";
            this.FullName.ReadOnly = true;
            // 
            // No
            // 
            this.No.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.No.DataPropertyName = "No";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.No.DefaultCellStyle = dataGridViewCellStyle3;
            this.No.HeaderText = "[شماره قرارداد]";
            this.No.Name = "No";
            this.No.ReadOnly = true;
            this.No.Width = 102;
            // 
            // DateStartSHDGrid
            // 
            this.DateStartSHDGrid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DateStartSHDGrid.DataPropertyName = "DateStartCalture";
            this.DateStartSHDGrid.HeaderText = "[شروع قرارداد]";
            this.DateStartSHDGrid.MinimumWidth = 60;
            this.DateStartSHDGrid.Name = "DateStartSHDGrid";
            this.DateStartSHDGrid.ReadOnly = true;
            // 
            // DateFinishSHDGrid
            // 
            this.DateFinishSHDGrid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DateFinishSHDGrid.DataPropertyName = "DateFinishCalture";
            this.DateFinishSHDGrid.HeaderText = "[پایان قرارداد]";
            this.DateFinishSHDGrid.MinimumWidth = 60;
            this.DateFinishSHDGrid.Name = "DateFinishSHDGrid";
            this.DateFinishSHDGrid.ReadOnly = true;
            this.DateFinishSHDGrid.Width = 96;
            // 
            // SalaryType
            // 
            this.SalaryType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.SalaryType.DataPropertyName = "SalaryTypeName";
            this.SalaryType.HeaderText = "نوع پرداخت";
            this.SalaryType.Name = "SalaryType";
            this.SalaryType.ReadOnly = true;
            this.SalaryType.Width = 84;
            // 
            // InsuranceOption
            // 
            this.InsuranceOption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.InsuranceOption.DataPropertyName = "InsuranceOptionName";
            this.InsuranceOption.HeaderText = "وضعیت بیمه";
            this.InsuranceOption.Name = "InsuranceOption";
            this.InsuranceOption.ReadOnly = true;
            this.InsuranceOption.Width = 86;
            // 
            // ShiftName
            // 
            this.ShiftName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ShiftName.DataPropertyName = "ShiftName";
            this.ShiftName.HeaderText = "شیفت کاری";
            this.ShiftName.Name = "ShiftName";
            this.ShiftName.ReadOnly = true;
            this.ShiftName.Width = 87;
            // 
            // gharardadStatusDataGridViewTextBoxColumn
            // 
            this.gharardadStatusDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.gharardadStatusDataGridViewTextBoxColumn.DataPropertyName = "GharardadStatusName";
            this.gharardadStatusDataGridViewTextBoxColumn.HeaderText = "وضعیت قرارداد";
            this.gharardadStatusDataGridViewTextBoxColumn.Name = "gharardadStatusDataGridViewTextBoxColumn";
            this.gharardadStatusDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolItemSelect,
            this.ToolItemModify,
            this.ToolItemAdd,
            this.ToolItemDelete,
            this.ToolItemCancelSearch,
            this.ToolItemSelectAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.contextMenuStrip1.Size = new System.Drawing.Size(154, 136);
            // 
            // ToolItemSelect
            // 
            this.ToolItemSelect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ToolItemSelect.Name = "ToolItemSelect";
            this.ToolItemSelect.Size = new System.Drawing.Size(153, 22);
            this.ToolItemSelect.Text = "[انتخاب]";
            this.ToolItemSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // ToolItemModify
            // 
            this.ToolItemModify.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ToolItemModify.Name = "ToolItemModify";
            this.ToolItemModify.Size = new System.Drawing.Size(153, 22);
            this.ToolItemModify.Text = "[ویرایش]";
            this.ToolItemModify.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // ToolItemAdd
            // 
            this.ToolItemAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ToolItemAdd.Name = "ToolItemAdd";
            this.ToolItemAdd.Size = new System.Drawing.Size(153, 22);
            this.ToolItemAdd.Text = "[اضافه]";
            this.ToolItemAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // ToolItemDelete
            // 
            this.ToolItemDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ToolItemDelete.Name = "ToolItemDelete";
            this.ToolItemDelete.Size = new System.Drawing.Size(153, 22);
            this.ToolItemDelete.Text = "[حذف]";
            this.ToolItemDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // ToolItemCancelSearch
            // 
            this.ToolItemCancelSearch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ToolItemCancelSearch.Name = "ToolItemCancelSearch";
            this.ToolItemCancelSearch.Size = new System.Drawing.Size(153, 22);
            this.ToolItemCancelSearch.Text = "[لغو جستجو]";
            this.ToolItemCancelSearch.Click += new System.EventHandler(this.ToolItemCancelSearch_Click);
            // 
            // ToolItemSelectAll
            // 
            this.ToolItemSelectAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectAllTSMI,
            this.UpSelectAllTSMI,
            this.ReverseSelectAllDetTSMI});
            this.ToolItemSelectAll.Name = "ToolItemSelectAll";
            this.ToolItemSelectAll.Size = new System.Drawing.Size(153, 22);
            this.ToolItemSelectAll.Text = "انتخاب چندتایی";
            // 
            // SelectAllTSMI
            // 
            this.SelectAllTSMI.Name = "SelectAllTSMI";
            this.SelectAllTSMI.Size = new System.Drawing.Size(208, 22);
            this.SelectAllTSMI.Text = "[انتخاب همه]";
            this.SelectAllTSMI.Click += new System.EventHandler(this.SelectAllTSMI_Click);
            // 
            // UpSelectAllTSMI
            // 
            this.UpSelectAllTSMI.Name = "UpSelectAllTSMI";
            this.UpSelectAllTSMI.Size = new System.Drawing.Size(208, 22);
            this.UpSelectAllTSMI.Text = "[پاک کردن همه]";
            this.UpSelectAllTSMI.Click += new System.EventHandler(this.UnSelectAllTSMI_Click);
            // 
            // ReverseSelectAllDetTSMI
            // 
            this.ReverseSelectAllDetTSMI.Name = "ReverseSelectAllDetTSMI";
            this.ReverseSelectAllDetTSMI.Size = new System.Drawing.Size(208, 22);
            this.ReverseSelectAllDetTSMI.Text = "[معکوس کردن انتخاب ها]";
            this.ReverseSelectAllDetTSMI.Click += new System.EventHandler(this.ReverseSelectAllDetTSMI_Click);
            // 
            // gharardadBindingSource
            // 
            this.gharardadBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORGharardad.GharardadNew);
            this.gharardadBindingSource.CurrentChanged += new System.EventHandler(this.gharardadBindingSource_CurrentChanged);
            // 
            // BtnCopyGharardads
            // 
            this.BtnCopyGharardads.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCopyGharardads.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCopyGharardads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnCopyGharardads.Image = global::TimeAttendanceUI.Properties.Resources.copydocs22;
            this.BtnCopyGharardads.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCopyGharardads.ImageTextSpacing = 2;
            this.BtnCopyGharardads.Location = new System.Drawing.Point(5, 324);
            this.BtnCopyGharardads.Name = "BtnCopyGharardads";
            this.BtnCopyGharardads.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCopyGharardads.Size = new System.Drawing.Size(140, 39);
            this.BtnCopyGharardads.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCopyGharardads.TabIndex = 9;
            this.BtnCopyGharardads.Text = "  [تمدید قرارداد]";
            this.BtnCopyGharardads.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnCopyGharardads.Click += new System.EventHandler(this.BtnCopyGharardads_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPrint.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnPrint.Image = global::TimeAttendanceUI.Properties.Resources.printer_green;
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnPrint.ImageTextSpacing = 2;
            this.BtnPrint.Location = new System.Drawing.Point(5, 281);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnPrint.Size = new System.Drawing.Size(140, 39);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 9;
            this.BtnPrint.Text = "  [چاپ قرارداد]";
            this.BtnPrint.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // BtnprintKol
            // 
            this.BtnprintKol.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnprintKol.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnprintKol.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnprintKol.Image = global::TimeAttendanceUI.Properties.Resources.printer_green;
            this.BtnprintKol.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnprintKol.ImageTextSpacing = 2;
            this.BtnprintKol.Location = new System.Drawing.Point(5, 238);
            this.BtnprintKol.Name = "BtnprintKol";
            this.BtnprintKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnprintKol.Size = new System.Drawing.Size(140, 39);
            this.BtnprintKol.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnprintKol.TabIndex = 8;
            this.BtnprintKol.Text = "  [چاپ لیست قراردادها]";
            this.BtnprintKol.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnprintKol.Click += new System.EventHandler(this.BtnprintKol_Click);
            // 
            // CountRows
            // 
            this.CountRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CountRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CountRows.ForeColor = System.Drawing.Color.DarkRed;
            this.CountRows.Location = new System.Drawing.Point(378, 526);
            this.CountRows.Name = "CountRows";
            this.CountRows.Size = new System.Drawing.Size(293, 23);
            this.CountRows.TabIndex = 6;
            this.CountRows.Text = "labelX3";
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(676, 526);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(98, 23);
            this.labelX2.TabIndex = 5;
            this.labelX2.Text = "[تعداد رکوردها]:";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.labelX3);
            this.GroupPanel1.Controls.Add(this.flowLayoutPanel1);
            this.GroupPanel1.Controls.Add(this.TxtSearch);
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Location = new System.Drawing.Point(5, 6);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(768, 97);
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
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 0;
            this.GroupPanel1.Text = "[جستجو]";
            this.GroupPanel1.TitleImage = global::TimeAttendanceUI.Properties.Resources.search2;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(700, 30);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(65, 23);
            this.labelX3.TabIndex = 17;
            this.labelX3.Text = "[پایان قرارداد]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 26);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(693, 40);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new System.Drawing.Point(3, 3);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(756, 20);
            this.TxtSearch.TabIndex = 1;
            this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnDelete.ImageTextSpacing = 2;
            this.BtnDelete.Location = new System.Drawing.Point(5, 195);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnDelete.Size = new System.Drawing.Size(140, 39);
            this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDelete.TabIndex = 4;
            this.BtnDelete.Text = "  [حذف] (Delete)    ";
            this.BtnDelete.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnEdit.Image = global::TimeAttendanceUI.Properties.Resources.edit2;
            this.BtnEdit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnEdit.ImageTextSpacing = 2;
            this.BtnEdit.Location = new System.Drawing.Point(5, 152);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnEdit.Size = new System.Drawing.Size(140, 39);
            this.BtnEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnEdit.TabIndex = 3;
            this.BtnEdit.Text = "  [ویرایش](F7)";
            this.BtnEdit.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnAdd
            // 
            this.BtnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnAdd.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.BtnAdd.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAdd.ImageTextSpacing = 2;
            this.BtnAdd.Location = new System.Drawing.Point(5, 109);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAdd.Size = new System.Drawing.Size(140, 39);
            this.BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAdd.TabIndex = 2;
            this.BtnAdd.Text = "  [اضافه](Insert)";
            this.BtnAdd.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // BtnCopyGharardadsFromSample
            // 
            this.BtnCopyGharardadsFromSample.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCopyGharardadsFromSample.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCopyGharardadsFromSample.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnCopyGharardadsFromSample.Image = global::TimeAttendanceUI.Properties.Resources.copydocs22;
            this.BtnCopyGharardadsFromSample.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCopyGharardadsFromSample.ImageTextSpacing = 2;
            this.BtnCopyGharardadsFromSample.Location = new System.Drawing.Point(5, 367);
            this.BtnCopyGharardadsFromSample.Name = "BtnCopyGharardadsFromSample";
            this.BtnCopyGharardadsFromSample.Padding = new System.Windows.Forms.Padding(5);
            this.BtnCopyGharardadsFromSample.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCopyGharardadsFromSample.Size = new System.Drawing.Size(140, 39);
            this.BtnCopyGharardadsFromSample.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCopyGharardadsFromSample.TabIndex = 20;
            this.BtnCopyGharardadsFromSample.Text = "  [تمدید قرارداد طبق نمونه] ";
            this.BtnCopyGharardadsFromSample.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            this.BtnCopyGharardadsFromSample.Click += new System.EventHandler(this.BtnCopyGharardadsFromSample_Click);
            // 
            // BtnSelect
            // 
            this.BtnSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnSelect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSelect.Location = new System.Drawing.Point(5, 109);
            this.BtnSelect.Name = "BtnSelect";
            this.BtnSelect.Size = new System.Drawing.Size(140, 297);
            this.BtnSelect.TabIndex = 19;
            this.BtnSelect.TabStop = false;
            this.BtnSelect.Text = "[انتخاب] \r\n    \r\n    (Enter)";
            this.BtnSelect.Visible = false;
            this.BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Location = new System.Drawing.Point(663, 4);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(58, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "[جستجو]  :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmGharardadList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.PanelEx1);
            this.Name = "FrmGharardadList";
            this.Text = "[قراردادها]*";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmGhararMain_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gharardadBindingSource)).EndInit();
            this.GroupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.LabelX CountRows;
        private DevComponents.DotNetBar.LabelX labelX2;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal DevComponents.DotNetBar.LabelX LabelX1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnEdit;
        internal DevComponents.DotNetBar.ButtonX BtnAdd;
        internal DevComponents.DotNetBar.ButtonX BtnprintKol;
        internal DevComponents.DotNetBar.ButtonX BtnPrint;
        private System.Windows.Forms.BindingSource gharardadBindingSource;
        protected DevComponents.DotNetBar.ButtonX BtnSelect;
        internal DevComponents.DotNetBar.ButtonX BtnCopyGharardads;
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        public System.Windows.Forms.ToolStripMenuItem ToolItemSelect;
        public System.Windows.Forms.ToolStripMenuItem ToolItemModify;
        public System.Windows.Forms.ToolStripMenuItem ToolItemAdd;
        public System.Windows.Forms.ToolStripMenuItem ToolItemDelete;
        public System.Windows.Forms.ToolStripMenuItem ToolItemCancelSearch;
        private System.Windows.Forms.ToolStripMenuItem ToolItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem SelectAllTSMI;
        private System.Windows.Forms.ToolStripMenuItem UpSelectAllTSMI;
        private System.Windows.Forms.ToolStripMenuItem ReverseSelectAllDetTSMI;
        internal DevComponents.DotNetBar.ButtonX BtnCopyGharardadsFromSample;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.LabelX labelX3;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGFullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGPersonID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn FullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn No;
        private System.Windows.Forms.DataGridViewTextBoxColumn DateStartSHDGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn DateFinishSHDGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn SalaryType;
        private System.Windows.Forms.DataGridViewTextBoxColumn InsuranceOption;
        private System.Windows.Forms.DataGridViewTextBoxColumn ShiftName;
        private System.Windows.Forms.DataGridViewTextBoxColumn gharardadStatusDataGridViewTextBoxColumn;
    }
}
