namespace TimeAttendanceUI.Forms.HardwareCode
{
    partial class FrmHardwareCodeList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHardwareCodeList));
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DGridDetail = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DateTimeLogShWithTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.personNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bindingSourceTaradods = new System.Windows.Forms.BindingSource(this.components);
            this.BtnSelect = new DevComponents.DotNetBar.ButtonX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.HardwareCodesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BtnCopyGharardads = new DevComponents.DotNetBar.ButtonX();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.BtnprintKol = new DevComponents.DotNetBar.ButtonX();
            this.LblCount = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BtnCopyGharardadsFromSample = new DevComponents.DotNetBar.ButtonX();
            this.ToolItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemModify = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemCancelSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectAllTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.UpSelectAllTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.ReverseSelectAllDetTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.DeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PersonFullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGhardwareCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDeviceId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PanelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGridDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTaradods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HardwareCodesBindingSource)).BeginInit();
            this.GroupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.DGridDetail);
            this.PanelEx1.Controls.Add(this.BtnSelect);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Controls.Add(this.BtnCopyGharardads);
            this.PanelEx1.Controls.Add(this.BtnPrint);
            this.PanelEx1.Controls.Add(this.BtnprintKol);
            this.PanelEx1.Controls.Add(this.LblCount);
            this.PanelEx1.Controls.Add(this.labelX2);
            this.PanelEx1.Controls.Add(this.GroupPanel1);
            this.PanelEx1.Controls.Add(this.BtnCopyGharardadsFromSample);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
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
            // DGridDetail
            // 
            this.DGridDetail.AllowUserToAddRows = false;
            this.DGridDetail.AllowUserToDeleteRows = false;
            this.DGridDetail.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGridDetail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGridDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.DGridDetail.AutoGenerateColumns = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGridDetail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGridDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGridDetail.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DateTimeLogShWithTime,
            this.personNoDataGridViewTextBoxColumn});
            this.DGridDetail.ContextMenuStrip = this.contextMenuStrip1;
            this.DGridDetail.DataSource = this.bindingSourceTaradods;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGridDetail.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGridDetail.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGridDetail.Location = new System.Drawing.Point(5, 111);
            this.DGridDetail.MinimumSize = new System.Drawing.Size(140, 416);
            this.DGridDetail.MultiSelect = false;
            this.DGridDetail.Name = "DGridDetail";
            this.DGridDetail.ReadOnly = true;
            this.DGridDetail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.DGridDetail.RowHeadersVisible = false;
            this.DGridDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGridDetail.Size = new System.Drawing.Size(140, 416);
            this.DGridDetail.TabIndex = 24;
            // 
            // DateTimeLogShWithTime
            // 
            this.DateTimeLogShWithTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DateTimeLogShWithTime.DataPropertyName = "DatetimeCalture";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DateTimeLogShWithTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.DateTimeLogShWithTime.HeaderText = "[تردد های اخیر شخص]";
            this.DateTimeLogShWithTime.Name = "DateTimeLogShWithTime";
            this.DateTimeLogShWithTime.ReadOnly = true;
            this.DateTimeLogShWithTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // personNoDataGridViewTextBoxColumn
            // 
            this.personNoDataGridViewTextBoxColumn.DataPropertyName = "PersonNo";
            this.personNoDataGridViewTextBoxColumn.HeaderText = "[شماره پرسنلی]";
            this.personNoDataGridViewTextBoxColumn.Name = "personNoDataGridViewTextBoxColumn";
            this.personNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.personNoDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // bindingSourceTaradods
            // 
            this.bindingSourceTaradods.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.LogOnPersonel);
            // 
            // BtnSelect
            // 
            this.BtnSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.BtnSelect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSelect.Location = new System.Drawing.Point(5, 27);
            this.BtnSelect.Name = "BtnSelect";
            this.BtnSelect.Size = new System.Drawing.Size(140, 78);
            this.BtnSelect.TabIndex = 19;
            this.BtnSelect.TabStop = false;
            this.BtnSelect.Text = "[انتخاب] (Enter):";
            this.BtnSelect.Visible = false;
            this.BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeviceName,
            this.PersonFullName,
            this.DGhardwareCode,
            this.DgDeviceId});
            this.DGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.DGrid.DataSource = this.HardwareCodesBindingSource;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle7;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(151, 148);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(623, 379);
            this.DGrid.TabIndex = 1;
            this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
            // 
            // HardwareCodesBindingSource
            // 
            this.HardwareCodesBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Device.HardwareCodeCUSView);
            this.HardwareCodesBindingSource.CurrentChanged += new System.EventHandler(this.HardwareCodesBindingSource_CurrentChanged);
            // 
            // BtnCopyGharardads
            // 
            this.BtnCopyGharardads.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCopyGharardads.Location = new System.Drawing.Point(0, 0);
            this.BtnCopyGharardads.Name = "BtnCopyGharardads";
            this.BtnCopyGharardads.Size = new System.Drawing.Size(0, 0);
            this.BtnCopyGharardads.TabIndex = 20;
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.Location = new System.Drawing.Point(0, 0);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(0, 0);
            this.BtnPrint.TabIndex = 21;
            // 
            // BtnprintKol
            // 
            this.BtnprintKol.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnprintKol.Location = new System.Drawing.Point(0, 0);
            this.BtnprintKol.Name = "BtnprintKol";
            this.BtnprintKol.Size = new System.Drawing.Size(0, 0);
            this.BtnprintKol.TabIndex = 22;
            // 
            // LblCount
            // 
            this.LblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCount.ForeColor = System.Drawing.Color.DarkRed;
            this.LblCount.Location = new System.Drawing.Point(526, 532);
            this.LblCount.Name = "LblCount";
            this.LblCount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblCount.Size = new System.Drawing.Size(81, 23);
            this.LblCount.TabIndex = 6;
            this.LblCount.Text = "LblCount";
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(621, 532);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(153, 23);
            this.labelX2.TabIndex = 5;
            this.labelX2.Text = "[تعداد کل کدهای سخت افزاری]:";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.flowLayoutPanel1);
            this.GroupPanel1.Controls.Add(this.TxtSearch);
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Location = new System.Drawing.Point(150, 6);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(623, 136);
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
            this.GroupPanel1.TitleImage = ((System.Drawing.Image)(resources.GetObject("GroupPanel1.TitleImage")));
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 31);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(611, 72);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new System.Drawing.Point(3, 5);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(611, 20);
            this.TxtSearch.TabIndex = 1;
            this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            // 
            // BtnCopyGharardadsFromSample
            // 
            this.BtnCopyGharardadsFromSample.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCopyGharardadsFromSample.Location = new System.Drawing.Point(0, 0);
            this.BtnCopyGharardadsFromSample.Name = "BtnCopyGharardadsFromSample";
            this.BtnCopyGharardadsFromSample.Size = new System.Drawing.Size(0, 0);
            this.BtnCopyGharardadsFromSample.TabIndex = 23;
            // 
            // ToolItemSelect
            // 
            this.ToolItemSelect.Name = "ToolItemSelect";
            this.ToolItemSelect.Size = new System.Drawing.Size(32, 19);
            // 
            // ToolItemModify
            // 
            this.ToolItemModify.Name = "ToolItemModify";
            this.ToolItemModify.Size = new System.Drawing.Size(32, 19);
            // 
            // ToolItemAdd
            // 
            this.ToolItemAdd.Name = "ToolItemAdd";
            this.ToolItemAdd.Size = new System.Drawing.Size(32, 19);
            // 
            // ToolItemDelete
            // 
            this.ToolItemDelete.Name = "ToolItemDelete";
            this.ToolItemDelete.Size = new System.Drawing.Size(32, 19);
            // 
            // ToolItemCancelSearch
            // 
            this.ToolItemCancelSearch.Name = "ToolItemCancelSearch";
            this.ToolItemCancelSearch.Size = new System.Drawing.Size(32, 19);
            // 
            // ToolItemSelectAll
            // 
            this.ToolItemSelectAll.Name = "ToolItemSelectAll";
            this.ToolItemSelectAll.Size = new System.Drawing.Size(32, 19);
            // 
            // SelectAllTSMI
            // 
            this.SelectAllTSMI.Name = "SelectAllTSMI";
            this.SelectAllTSMI.Size = new System.Drawing.Size(32, 19);
            // 
            // UpSelectAllTSMI
            // 
            this.UpSelectAllTSMI.Name = "UpSelectAllTSMI";
            this.UpSelectAllTSMI.Size = new System.Drawing.Size(32, 19);
            // 
            // ReverseSelectAllDetTSMI
            // 
            this.ReverseSelectAllDetTSMI.Name = "ReverseSelectAllDetTSMI";
            this.ReverseSelectAllDetTSMI.Size = new System.Drawing.Size(32, 19);
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Location = new System.Drawing.Point(663, 4);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(58, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "[انتخاب]  :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DeviceName
            // 
            this.DeviceName.DataPropertyName = "DeviceName";
            this.DeviceName.HeaderText = "نام دستگاه";
            this.DeviceName.MinimumWidth = 50;
            this.DeviceName.Name = "DeviceName";
            this.DeviceName.ReadOnly = true;
            // 
            // PersonFullName
            // 
            this.PersonFullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PersonFullName.DataPropertyName = "FullName";
            this.PersonFullName.HeaderText = "نام شخص";
            this.PersonFullName.MinimumWidth = 100;
            this.PersonFullName.Name = "PersonFullName";
            this.PersonFullName.ReadOnly = true;
            // 
            // DGhardwareCode
            // 
            this.DGhardwareCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGhardwareCode.DataPropertyName = "HardwareCode";
            this.DGhardwareCode.HeaderText = "[کد سخت افزاری]";
            this.DGhardwareCode.MinimumWidth = 50;
            this.DGhardwareCode.Name = "DGhardwareCode";
            this.DGhardwareCode.ReadOnly = true;
            this.DGhardwareCode.Width = 127;
            // 
            // DgDeviceId
            // 
            this.DgDeviceId.DataPropertyName = "DeviceId";
            this.DgDeviceId.HeaderText = "[شناسه دستگاه]";
            this.DgDeviceId.Name = "DgDeviceId";
            this.DgDeviceId.ReadOnly = true;
            this.DgDeviceId.Visible = false;
            // 
            // FrmHardwareCodeList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.PanelEx1);
            this.Name = "FrmHardwareCodeList";
            this.Text = "[کد سخت افزاری پرسنل]*";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmHardwareCode_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGridDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTaradods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HardwareCodesBindingSource)).EndInit();
            this.GroupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.LabelX LblCount;
        private DevComponents.DotNetBar.LabelX labelX2;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal DevComponents.DotNetBar.LabelX LabelX1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
        internal DevComponents.DotNetBar.ButtonX BtnprintKol;
        internal DevComponents.DotNetBar.ButtonX BtnPrint;
        private System.Windows.Forms.BindingSource HardwareCodesBindingSource;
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
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGridDetail;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.BindingSource bindingSourceTaradods;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGdeviceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGFullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DateTimeLogShWithTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn personNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PersonFullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGhardwareCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgDeviceId;
    }
}
