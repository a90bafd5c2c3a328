namespace TimeAttendanceUI.Salary.Shift
{
    partial class FrmShift
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmShift));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.groupPanel7 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BtnSplit = new DevComponents.DotNetBar.ButtonX();
            this.ChbSTTatili = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.numCodeShift = new System.Windows.Forms.NumericUpDown();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.BtnDelDetail = new DevComponents.DotNetBar.ButtonX();
            this.BtnEditDetail = new DevComponents.DotNetBar.ButtonX();
            this.BtnAddDeTail = new DevComponents.DotNetBar.ButtonX();
            this.TXTDes = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.TxtName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DGCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGIDShiftCodeing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGAzTar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGTaTar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGSat = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGSun = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGMon = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGTue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGWed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGThr = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DGFri = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.shiftIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shiftDetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCodeShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shiftDetBindingSource)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = (DevComponents.DotNetBar.eButtonColor)6;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(7, 516);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(86, 34);
            this.BtnCancel.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = (DevComponents.DotNetBar.eButtonColor)6;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(98, 516);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(81, 34);
            this.BtnAccept.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // groupPanel7
            // 
            this.groupPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel7.Controls.Add(this.BtnSplit);
            this.groupPanel7.Controls.Add(this.ChbSTTatili);
            this.groupPanel7.Controls.Add(this.numCodeShift);
            this.groupPanel7.Controls.Add(this.PictureBox1);
            this.groupPanel7.Controls.Add(this.BtnDelDetail);
            this.groupPanel7.Controls.Add(this.BtnEditDetail);
            this.groupPanel7.Controls.Add(this.BtnAddDeTail);
            this.groupPanel7.Controls.Add(this.TXTDes);
            this.groupPanel7.Controls.Add(this.labelX7);
            this.groupPanel7.Controls.Add(this.TxtName);
            this.groupPanel7.Controls.Add(this.labelX1);
            this.groupPanel7.Controls.Add(this.labelX5);
            this.groupPanel7.Controls.Add(this.DGrid);
            this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupPanel7.Location = new System.Drawing.Point(7, 12);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new System.Drawing.Size(857, 496);
            this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel7.Style.BackColorGradientAngle = 90;
            this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel7.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderBottomWidth = 3;
            this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel7.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderLeftWidth = 3;
            this.groupPanel7.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderRightWidth = 3;
            this.groupPanel7.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderTopWidth = 3;
            this.groupPanel7.Style.CornerDiameter = 4;
            this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.TabIndex = 0;
            // 
            // BtnSplit
            // 
            this.BtnSplit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSplit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnSplit.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
            this.BtnSplit.Image = ((System.Drawing.Image)(resources.GetObject("BtnSplit.Image")));
            this.BtnSplit.Location = new System.Drawing.Point(5, 251);
            this.BtnSplit.Name = "BtnSplit";
            this.BtnSplit.Size = new System.Drawing.Size(45, 28);
            this.BtnSplit.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnSplit.TabIndex = 12;
            this.BtnSplit.TabStop = false;
            this.BtnSplit.Tooltip = "[تکه کردن شیفت مانند جدا کردن  ماه رمضان بعنوان قسمت میانی شیفت]";
            this.BtnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            // 
            // ChbSTTatili
            // 
            this.ChbSTTatili.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbSTTatili.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSTTatili.Location = new System.Drawing.Point(286, 8);
            this.ChbSTTatili.Name = "ChbSTTatili";
            this.ChbSTTatili.Size = new System.Drawing.Size(308, 21);
            this.ChbSTTatili.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.ChbSTTatili.TabIndex = 2;
            this.ChbSTTatili.Text = "[( در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها ]";
            // 
            // numCodeShift
            // 
            this.numCodeShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numCodeShift.Location = new System.Drawing.Point(599, 8);
            this.numCodeShift.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numCodeShift.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCodeShift.Name = "numCodeShift";
            this.numCodeShift.Size = new System.Drawing.Size(123, 21);
            this.numCodeShift.TabIndex = 1;
            this.numCodeShift.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numCodeShift.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // PictureBox1
            // 
            this.PictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PictureBox1.Image = global::TimeAttendanceUI.Properties.Resources.FunClock;
            this.PictureBox1.Location = new System.Drawing.Point(791, 6);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(51, 52);
            this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PictureBox1.TabIndex = 11;
            this.PictureBox1.TabStop = false;
            // 
            // BtnDelDetail
            // 
            this.BtnDelDetail.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelDetail.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
            this.BtnDelDetail.Image = ((System.Drawing.Image)(resources.GetObject("BtnDelDetail.Image")));
            this.BtnDelDetail.Location = new System.Drawing.Point(5, 219);
            this.BtnDelDetail.Name = "BtnDelDetail";
            this.BtnDelDetail.Size = new System.Drawing.Size(45, 28);
            this.BtnDelDetail.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnDelDetail.TabIndex = 10;
            this.BtnDelDetail.TabStop = false;
            this.BtnDelDetail.Click += new System.EventHandler(this.BtnDelDetail_Click);
            // 
            // BtnEditDetail
            // 
            this.BtnEditDetail.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEditDetail.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
            this.BtnEditDetail.Image = ((System.Drawing.Image)(resources.GetObject("BtnEditDetail.Image")));
            this.BtnEditDetail.Location = new System.Drawing.Point(5, 187);
            this.BtnEditDetail.Name = "BtnEditDetail";
            this.BtnEditDetail.Size = new System.Drawing.Size(45, 28);
            this.BtnEditDetail.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnEditDetail.TabIndex = 9;
            this.BtnEditDetail.TabStop = false;
            this.BtnEditDetail.Click += new System.EventHandler(this.BtnEditDetail_Click);
            // 
            // BtnAddDeTail
            // 
            this.BtnAddDeTail.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAddDeTail.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
            this.BtnAddDeTail.Image = ((System.Drawing.Image)(resources.GetObject("BtnAddDeTail.Image")));
            this.BtnAddDeTail.Location = new System.Drawing.Point(5, 155);
            this.BtnAddDeTail.Name = "BtnAddDeTail";
            this.BtnAddDeTail.Size = new System.Drawing.Size(45, 28);
            this.BtnAddDeTail.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.BtnAddDeTail.TabIndex = 8;
            this.BtnAddDeTail.TabStop = false;
            this.BtnAddDeTail.Click += new System.EventHandler(this.BtnAddDetail_Click);
            // 
            // TXTDes
            // 
            this.TXTDes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDes.Border.Class = "TextBoxBorder";
            this.TXTDes.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDes.Location = new System.Drawing.Point(5, 64);
            this.TXTDes.Multiline = true;
            this.TXTDes.Name = "TXTDes";
            this.TXTDes.Size = new System.Drawing.Size(717, 85);
            this.TXTDes.TabIndex = 6;
            this.TXTDes.Text = "-";
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX7.Location = new System.Drawing.Point(727, 64);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(51, 23);
            this.labelX7.TabIndex = 5;
            this.labelX7.Text = "[شرح] :";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtName
            // 
            this.TxtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtName.Border.Class = "TextBoxBorder";
            this.TxtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtName.Location = new System.Drawing.Point(599, 37);
            this.TxtName.Name = "TxtName";
            this.TxtName.Size = new System.Drawing.Size(123, 21);
            this.TxtName.TabIndex = 4;
            this.TxtName.Text = "[شیفت1]";
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(727, 35);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(61, 23);
            this.labelX1.TabIndex = 3;
            this.labelX1.Text = "[نام شیفت] * :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(727, 6);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(59, 23);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "[کد شیفت] * :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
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
            this.DGCheck,
            this.DGDescription,
            this.DGIDShiftCodeing,
            this.DGAzTar,
            this.DGTaTar,
            this.StartTime,
            this.FinishTime,
            this.DGSat,
            this.DGSun,
            this.DGMon,
            this.DGTue,
            this.DGWed,
            this.DGThr,
            this.DGFri,
            this.shiftIdDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.shiftDetBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(56, 155);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(786, 332);
            this.DGrid.TabIndex = 7;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            // 
            // DGCheck
            // 
            this.DGCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGCheck.HeaderText = "   ";
            this.DGCheck.Name = "DGCheck";
            this.DGCheck.ReadOnly = true;
            this.DGCheck.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGCheck.Width = 20;
            // 
            // DGDescription
            // 
            this.DGDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGDescription.DataPropertyName = "Description";
            this.DGDescription.HeaderText = "[شرح]";
            this.DGDescription.MinimumWidth = 100;
            this.DGDescription.Name = "DGDescription";
            this.DGDescription.ReadOnly = true;
            // 
            // DGIDShiftCodeing
            // 
            this.DGIDShiftCodeing.DataPropertyName = "ShiftCodingId";
            this.DGIDShiftCodeing.HeaderText = "DGIDShiftCodeing";
            this.DGIDShiftCodeing.Name = "DGIDShiftCodeing";
            this.DGIDShiftCodeing.ReadOnly = true;
            this.DGIDShiftCodeing.Visible = false;
            // 
            // DGAzTar
            // 
            this.DGAzTar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGAzTar.DataPropertyName = "DateStartCalture";
            this.DGAzTar.HeaderText = "از تاریخ";
            this.DGAzTar.MinimumWidth = 100;
            this.DGAzTar.Name = "DGAzTar";
            this.DGAzTar.ReadOnly = true;
            // 
            // DGTaTar
            // 
            this.DGTaTar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGTaTar.DataPropertyName = "DateFinishCalture";
            this.DGTaTar.HeaderText = "تا تاریخ";
            this.DGTaTar.MinimumWidth = 100;
            this.DGTaTar.Name = "DGTaTar";
            this.DGTaTar.ReadOnly = true;
            // 
            // StartTime
            // 
            this.StartTime.DataPropertyName = "StartTime";
            this.StartTime.HeaderText = "[ساعت شروع]";
            this.StartTime.MinimumWidth = 50;
            this.StartTime.Name = "StartTime";
            this.StartTime.ReadOnly = true;
            this.StartTime.Width = 50;
            // 
            // FinishTime
            // 
            this.FinishTime.DataPropertyName = "FinishTime";
            this.FinishTime.HeaderText = "[ساعت پایان]";
            this.FinishTime.MinimumWidth = 50;
            this.FinishTime.Name = "FinishTime";
            this.FinishTime.ReadOnly = true;
            this.FinishTime.Width = 50;
            // 
            // DGSat
            // 
            this.DGSat.DataPropertyName = "Sat";
            this.DGSat.HeaderText = "[شنبه]";
            this.DGSat.MinimumWidth = 38;
            this.DGSat.Name = "DGSat";
            this.DGSat.ReadOnly = true;
            this.DGSat.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGSat.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGSat.Width = 38;
            // 
            // DGSun
            // 
            this.DGSun.DataPropertyName = "Sun";
            this.DGSun.HeaderText = "1 شنبه";
            this.DGSun.MinimumWidth = 38;
            this.DGSun.Name = "DGSun";
            this.DGSun.ReadOnly = true;
            this.DGSun.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGSun.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGSun.Width = 38;
            // 
            // DGMon
            // 
            this.DGMon.DataPropertyName = "Mon";
            this.DGMon.HeaderText = "2 شنبه";
            this.DGMon.MinimumWidth = 38;
            this.DGMon.Name = "DGMon";
            this.DGMon.ReadOnly = true;
            this.DGMon.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGMon.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGMon.Width = 38;
            // 
            // DGTue
            // 
            this.DGTue.DataPropertyName = "Tue";
            this.DGTue.HeaderText = "[3 شنبه]";
            this.DGTue.MinimumWidth = 38;
            this.DGTue.Name = "DGTue";
            this.DGTue.ReadOnly = true;
            this.DGTue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGTue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGTue.Width = 38;
            // 
            // DGWed
            // 
            this.DGWed.DataPropertyName = "Wed";
            this.DGWed.HeaderText = "[4 شنبه]";
            this.DGWed.MinimumWidth = 38;
            this.DGWed.Name = "DGWed";
            this.DGWed.ReadOnly = true;
            this.DGWed.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGWed.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGWed.Width = 38;
            // 
            // DGThr
            // 
            this.DGThr.DataPropertyName = "Tur";
            this.DGThr.HeaderText = "[5 شنبه]";
            this.DGThr.MinimumWidth = 38;
            this.DGThr.Name = "DGThr";
            this.DGThr.ReadOnly = true;
            this.DGThr.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGThr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGThr.Width = 38;
            // 
            // DGFri
            // 
            this.DGFri.DataPropertyName = "Fri";
            this.DGFri.HeaderText = "[جمعه]";
            this.DGFri.MinimumWidth = 38;
            this.DGFri.Name = "DGFri";
            this.DGFri.ReadOnly = true;
            this.DGFri.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DGFri.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DGFri.Width = 38;
            // 
            // shiftIdDataGridViewTextBoxColumn
            // 
            this.shiftIdDataGridViewTextBoxColumn.DataPropertyName = "ShiftId";
            this.shiftIdDataGridViewTextBoxColumn.HeaderText = "ShiftId";
            this.shiftIdDataGridViewTextBoxColumn.Name = "shiftIdDataGridViewTextBoxColumn";
            this.shiftIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.shiftIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // shiftDetBindingSource
            // 
            this.shiftDetBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORShift.ShiftDet);
            this.shiftDetBindingSource.CurrentChanged += new System.EventHandler(this.shiftDetBindingSource_CurrentChanged);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.groupPanel7);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(870, 562);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // FrmShift
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 562);
            this.Controls.Add(this.panelEx1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmShift";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMShift_KeyDown);
            this.groupPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numCodeShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shiftDetBindingSource)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTDes;
        internal DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtName;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.ButtonX BtnDelDetail;
        private DevComponents.DotNetBar.ButtonX BtnEditDetail;
        private DevComponents.DotNetBar.ButtonX BtnAddDeTail;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        internal System.Windows.Forms.PictureBox PictureBox1;
        private System.Windows.Forms.NumericUpDown numCodeShift;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbSTTatili;
        private System.Windows.Forms.BindingSource shiftDetBindingSource;
        private DevComponents.DotNetBar.ButtonX BtnSplit;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGIDShiftCodeing;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGAzTar;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGTaTar;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishTime;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGSat;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGSun;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGMon;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGTue;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGWed;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGThr;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGFri;
        private System.Windows.Forms.DataGridViewTextBoxColumn shiftIdDataGridViewTextBoxColumn;
    }
}
