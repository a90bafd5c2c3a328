namespace TimeAttendanceUI.UC.Base
{
    partial class UCMorakhasiDaily
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.TbxSearch = new System.Windows.Forms.TextBox();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.BtnEdit = new DevComponents.DotNetBar.ButtonX();
            this.BtnAdd = new DevComponents.DotNetBar.ButtonX();
            this.DG_Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PersonFullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDateCalture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeMorakhasiName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HasHoghogh = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.HasBimeh = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.HasMaliyat = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DgId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dowDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.morakhasidailyBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.PanelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.morakhasidailyBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.flowLayoutPanel1);
            this.PanelEx1.Controls.Add(this.label1);
            this.PanelEx1.Controls.Add(this.TbxSearch);
            this.PanelEx1.Controls.Add(this.BtnPrint);
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.labelX2);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Controls.Add(this.BtnDelete);
            this.PanelEx1.Controls.Add(this.BtnEdit);
            this.PanelEx1.Controls.Add(this.BtnAdd);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(1032, 461);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(162, 43);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(863, 54);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(917, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "جستجو:";
            // 
            // TbxSearch
            // 
            this.TbxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxSearch.Location = new System.Drawing.Point(162, 15);
            this.TbxSearch.Name = "TbxSearch";
            this.TbxSearch.Size = new System.Drawing.Size(749, 21);
            this.TbxSearch.TabIndex = 13;
            this.TbxSearch.TextChanged += new System.EventHandler(this.TbxSearch_TextChanged);
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnPrint.Image = global::TimeAttendanceUI.Properties.Resources.printer_green;
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnPrint.Location = new System.Drawing.Point(7, 132);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(149, 33);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 9;
            this.BtnPrint.Text = "[چاپ](Ctrl+P)";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.ForeColor = System.Drawing.Color.DarkRed;
            this.LblRowCount.Location = new System.Drawing.Point(162, 428);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(724, 23);
            this.LblRowCount.TabIndex = 11;
            this.LblRowCount.Text = "labelX3";
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(892, 426);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(133, 23);
            this.labelX2.TabIndex = 10;
            this.labelX2.Text = "[تعداد کل مرخصی روزانه] :";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DgId,
            this.DG_Check,
            this.PersonFullName,
            this.DgDateCalture,
            this.dowDataGridViewTextBoxColumn,
            this.TypeMorakhasiName,
            this.DgDesc,
            this.HasHoghogh,
            this.HasBimeh,
            this.HasMaliyat});
            this.DGrid.DataSource = this.morakhasidailyBindingSource;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = defaultCellStyle;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(162, 103);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(863, 317);
            this.DGrid.TabIndex = 5;
            this.DGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGrid_CellMouseClick);
            this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnDelete.Location = new System.Drawing.Point(7, 93);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(149, 33);
            this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDelete.TabIndex = 8;
            this.BtnDelete.Text = "[حذف] (Delete)    ";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnEdit.Image = global::TimeAttendanceUI.Properties.Resources.edit2;
            this.BtnEdit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnEdit.Location = new System.Drawing.Point(7, 54);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnEdit.Size = new System.Drawing.Size(149, 33);
            this.BtnEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnEdit.TabIndex = 7;
            this.BtnEdit.Text = "    [ویرایش](F7)";
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnAdd
            // 
            this.BtnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnAdd.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.BtnAdd.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAdd.Location = new System.Drawing.Point(7, 15);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(149, 33);
            this.BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAdd.TabIndex = 6;
            this.BtnAdd.Text = "[اضافه](Insert)";
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // DG_Check
            // 
            this.DG_Check.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Check.DataPropertyName = "IsChecked";
            this.DG_Check.HeaderText = "";
            this.DG_Check.MinimumWidth = 10;
            this.DG_Check.Name = "DG_Check";
            this.DG_Check.ReadOnly = true;
            this.DG_Check.Width = 10;
            // 
            // PersonFullName
            // 
            this.PersonFullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PersonFullName.DataPropertyName = "PersonFullName";
            this.PersonFullName.HeaderText = "نام شخص";
            this.PersonFullName.MinimumWidth = 150;
            this.PersonFullName.Name = "PersonFullName";
            this.PersonFullName.ReadOnly = true;
            this.PersonFullName.Width = 150;
            // 
            // DgDateCalture
            // 
            this.DgDateCalture.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgDateCalture.DataPropertyName = "DateCalture";
            this.DgDateCalture.HeaderText = "[تاریخ]";
            this.DgDateCalture.MinimumWidth = 100;
            this.DgDateCalture.Name = "DgDateCalture";
            this.DgDateCalture.ReadOnly = true;
            // 
            // TypeMorakhasiName
            // 
            this.TypeMorakhasiName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TypeMorakhasiName.DataPropertyName = "TypeMorakhasiName";
            this.TypeMorakhasiName.HeaderText = "نوع مرخصی";
            this.TypeMorakhasiName.MinimumWidth = 100;
            this.TypeMorakhasiName.Name = "TypeMorakhasiName";
            this.TypeMorakhasiName.ReadOnly = true;
            // 
            // HasHoghogh
            // 
            this.HasHoghogh.DataPropertyName = "HasHoghogh";
            this.HasHoghogh.HeaderText = "حقوق";
            this.HasHoghogh.Name = "HasHoghogh";
            this.HasHoghogh.ReadOnly = true;
            // 
            // HasBimeh
            // 
            this.HasBimeh.DataPropertyName = "HasBimeh";
            this.HasBimeh.HeaderText = "بیمه";
            this.HasBimeh.Name = "HasBimeh";
            this.HasBimeh.ReadOnly = true;
            // 
            // HasMaliyat
            // 
            this.HasMaliyat.DataPropertyName = "HasMaliyat";
            this.HasMaliyat.HeaderText = "مالیات";
            this.HasMaliyat.Name = "HasMaliyat";
            this.HasMaliyat.ReadOnly = true;
            // 
            // DgId
            // 
            this.DgId.DataPropertyName = "Id";
            this.DgId.HeaderText = "[شناسه]";
            this.DgId.Name = "DgId";
            this.DgId.ReadOnly = true;
            this.DgId.Visible = false;
            // 
            // dowDataGridViewTextBoxColumn
            // 
            this.dowDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dowDataGridViewTextBoxColumn.DataPropertyName = "Dow";
            this.dowDataGridViewTextBoxColumn.HeaderText = "[روز هفته]";
            this.dowDataGridViewTextBoxColumn.MinimumWidth = 80;
            this.dowDataGridViewTextBoxColumn.Name = "dowDataGridViewTextBoxColumn";
            this.dowDataGridViewTextBoxColumn.ReadOnly = true;
            this.dowDataGridViewTextBoxColumn.Width = 108;
            // 
            // DgDesc
            // 
            this.DgDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DgDesc.DataPropertyName = "Desc";
            this.DgDesc.HeaderText = "[شرح]";
            this.DgDesc.MinimumWidth = 100;
            this.DgDesc.Name = "DgDesc";
            this.DgDesc.ReadOnly = true;
            // 
            // morakhasidailyBindingSource
            // 
            this.morakhasidailyBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.Morakhasidaily);
            this.morakhasidailyBindingSource.CurrentChanged += new System.EventHandler(this.morakhasidailyBindingSource_CurrentChanged);
            // 
            // UCMorakhasiDaily
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "UCMorakhasiDaily";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(1032, 461);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.morakhasidailyBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private DevComponents.DotNetBar.LabelX labelX2;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnEdit;
        internal DevComponents.DotNetBar.ButtonX BtnAdd;
        private DevComponents.DotNetBar.ButtonX BtnPrint;
        private System.Windows.Forms.BindingSource morakhasidailyBindingSource;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TbxSearch;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgFullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgTypeMorakhasi;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgId;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DG_Check;
        private System.Windows.Forms.DataGridViewTextBoxColumn PersonFullName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgDateCalture;
        private System.Windows.Forms.DataGridViewTextBoxColumn dowDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeMorakhasiName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgDesc;
        private System.Windows.Forms.DataGridViewCheckBoxColumn HasHoghogh;
        private System.Windows.Forms.DataGridViewCheckBoxColumn HasBimeh;
        private System.Windows.Forms.DataGridViewCheckBoxColumn HasMaliyat;
    }
}
