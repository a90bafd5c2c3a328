namespace TimeAttendanceUI.Sms
{
    partial class FrmSmsNotSentList
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSmsNotSentList));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.PanelAutoUpdate = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.NumAutoUpdate = new System.Windows.Forms.NumericUpDown();
            this.LblAutoUpdate = new System.Windows.Forms.Label();
            this.BtnAutoRefresh = new DevComponents.DotNetBar.ButtonX();
            this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
            this.LblCount = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TbxDateTo = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.label1 = new System.Windows.Forms.Label();
            this.TbxDateFrom = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FixedMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateSH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TryCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SmsNotSentListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelEx1.SuspendLayout();
            this.PanelAutoUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumAutoUpdate)).BeginInit();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmsNotSentListBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.PanelAutoUpdate);
            this.panelEx1.Controls.Add(this.BtnAutoRefresh);
            this.panelEx1.Controls.Add(this.BTNDelete);
            this.panelEx1.Controls.Add(this.LblCount);
            this.panelEx1.Controls.Add(this.label3);
            this.panelEx1.Controls.Add(this.label2);
            this.panelEx1.Controls.Add(this.TbxDateTo);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.TbxDateFrom);
            this.panelEx1.Controls.Add(this.GroupPanel1);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1182, 270);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // PanelAutoUpdate
            // 
            this.PanelAutoUpdate.Controls.Add(this.label6);
            this.PanelAutoUpdate.Controls.Add(this.label5);
            this.PanelAutoUpdate.Controls.Add(this.label4);
            this.PanelAutoUpdate.Controls.Add(this.NumAutoUpdate);
            this.PanelAutoUpdate.Controls.Add(this.LblAutoUpdate);
            this.PanelAutoUpdate.Location = new System.Drawing.Point(3, 171);
            this.PanelAutoUpdate.Name = "PanelAutoUpdate";
            this.PanelAutoUpdate.Size = new System.Drawing.Size(141, 82);
            this.PanelAutoUpdate.TabIndex = 29;
            this.PanelAutoUpdate.Visible = false;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.MediumBlue;
            this.label6.Location = new System.Drawing.Point(111, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(27, 19);
            this.label6.TabIndex = 32;
            this.label6.Text = "هر";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.ForeColor = System.Drawing.Color.MediumBlue;
            this.label5.Location = new System.Drawing.Point(6, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 19);
            this.label5.TabIndex = 31;
            this.label5.Text = "ثانیه";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.Color.DarkRed;
            this.label4.Location = new System.Drawing.Point(9, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(123, 22);
            this.label4.TabIndex = 27;
            this.label4.Text = "بروزرسانی فعال است";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // NumAutoUpdate
            // 
            this.NumAutoUpdate.Location = new System.Drawing.Point(47, 55);
            this.NumAutoUpdate.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.NumAutoUpdate.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.NumAutoUpdate.Name = "NumAutoUpdate";
            this.NumAutoUpdate.Size = new System.Drawing.Size(61, 21);
            this.NumAutoUpdate.TabIndex = 30;
            this.NumAutoUpdate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumAutoUpdate.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // LblAutoUpdate
            // 
            this.LblAutoUpdate.ForeColor = System.Drawing.Color.MediumBlue;
            this.LblAutoUpdate.Location = new System.Drawing.Point(9, 33);
            this.LblAutoUpdate.Name = "LblAutoUpdate";
            this.LblAutoUpdate.Size = new System.Drawing.Size(123, 19);
            this.LblAutoUpdate.TabIndex = 29;
            this.LblAutoUpdate.Text = "فاصله بین بروز رسانی";
            this.LblAutoUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BtnAutoRefresh
            // 
            this.BtnAutoRefresh.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAutoRefresh.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAutoRefresh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAutoRefresh.Image = global::TimeAttendanceUI.Properties.Resources.backup;
            this.BtnAutoRefresh.ImageFixedSize = new System.Drawing.Size(30, 30);
            this.BtnAutoRefresh.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAutoRefresh.ImageTextSpacing = 10;
            this.BtnAutoRefresh.Location = new System.Drawing.Point(10, 119);
            this.BtnAutoRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.BtnAutoRefresh.Name = "BtnAutoRefresh";
            this.BtnAutoRefresh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAutoRefresh.Size = new System.Drawing.Size(128, 34);
            this.BtnAutoRefresh.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAutoRefresh.TabIndex = 24;
            this.BtnAutoRefresh.TabStop = false;
            this.BtnAutoRefresh.Text = "بروزرسانی خودکار";
            this.BtnAutoRefresh.Click += new System.EventHandler(this.BtnAutoRefresh_Click);
            // 
            // BTNDelete
            // 
            this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BTNDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNDelete.Location = new System.Drawing.Point(10, 79);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNDelete.Size = new System.Drawing.Size(128, 34);
            this.BTNDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNDelete.TabIndex = 23;
            this.BTNDelete.TabStop = false;
            this.BTNDelete.Text = "[حذف] (Delete)";
            this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
            // 
            // LblCount
            // 
            this.LblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCount.ForeColor = System.Drawing.Color.Blue;
            this.LblCount.Location = new System.Drawing.Point(858, 245);
            this.LblCount.Name = "LblCount";
            this.LblCount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblCount.Size = new System.Drawing.Size(264, 13);
            this.LblCount.TabIndex = 21;
            this.LblCount.Text = "---";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1128, 245);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "تعداد: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(126, 46);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(21, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "تا: ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TbxDateTo
            // 
            this.TbxDateTo.AllowNull = false;
            this.TbxDateTo.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxDateTo.Border.Class = "TextBoxBorder";
            this.TbxDateTo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxDateTo.EnterToTab = true;
            this.TbxDateTo.EscToClose = true;
            this.TbxDateTo.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TbxDateTo.FocusBackColor = System.Drawing.Color.Yellow;
            this.TbxDateTo.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TbxDateTo.FocusForeColor = System.Drawing.Color.Blue;
            this.TbxDateTo.FocusTextSelect = true;
            this.TbxDateTo.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TbxDateTo.Location = new System.Drawing.Point(15, 40);
            this.TbxDateTo.MessageEmptyShowDialog = false;
            this.TbxDateTo.MessegeEmpty = "";
            this.TbxDateTo.MessegeEmptyInFormRight = true;
            this.TbxDateTo.MessegeEmptyShowInForm = false;
            this.TbxDateTo.MiladiDate = new System.DateTime(2024, 11, 1, 8, 19, 3, 325);
            this.TbxDateTo.Name = "TbxDateTo";
            this.TbxDateTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TbxDateTo.ShowNameOfDayOnToolTip = false;
            this.TbxDateTo.ShowToolTipText = false;
            this.TbxDateTo.Size = new System.Drawing.Size(107, 26);
            this.TbxDateTo.TabIndex = 18;
            this.TbxDateTo.Text = "31/10/2024";
            this.TbxDateTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TbxDateTo.TootTipDelay = 500;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(126, 13);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(22, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "از: ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TbxDateFrom
            // 
            this.TbxDateFrom.AllowNull = false;
            this.TbxDateFrom.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxDateFrom.Border.Class = "TextBoxBorder";
            this.TbxDateFrom.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxDateFrom.EnterToTab = true;
            this.TbxDateFrom.EscToClose = true;
            this.TbxDateFrom.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TbxDateFrom.FocusBackColor = System.Drawing.Color.Yellow;
            this.TbxDateFrom.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TbxDateFrom.FocusForeColor = System.Drawing.Color.Blue;
            this.TbxDateFrom.FocusTextSelect = true;
            this.TbxDateFrom.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TbxDateFrom.Location = new System.Drawing.Point(15, 7);
            this.TbxDateFrom.MessageEmptyShowDialog = false;
            this.TbxDateFrom.MessegeEmpty = "";
            this.TbxDateFrom.MessegeEmptyInFormRight = true;
            this.TbxDateFrom.MessegeEmptyShowInForm = false;
            this.TbxDateFrom.MiladiDate = new System.DateTime(2024, 10, 31, 17, 20, 12, 341);
            this.TbxDateFrom.Name = "TbxDateFrom";
            this.TbxDateFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TbxDateFrom.ShowNameOfDayOnToolTip = false;
            this.TbxDateFrom.ShowToolTipText = false;
            this.TbxDateFrom.Size = new System.Drawing.Size(107, 26);
            this.TbxDateFrom.TabIndex = 16;
            this.TbxDateFrom.Text = "31/10/2024";
            this.TbxDateFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TbxDateFrom.TootTipDelay = 500;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.TxtSearch);
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Location = new System.Drawing.Point(182, 7);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(988, 60);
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
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new System.Drawing.Point(3, 5);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(976, 21);
            this.TxtSearch.TabIndex = 0;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Number,
            this.FixedMessage,
            this.DateSH,
            this.dateMDataGridViewTextBoxColumn,
            this.TryCount,
            this.Column1});
            this.DGrid.DataSource = this.SmsNotSentListBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(146, 73);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(1024, 157);
            this.DGrid.TabIndex = 2;
            // 
            // Number
            // 
            this.Number.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Number.DataPropertyName = "Number";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Number.DefaultCellStyle = dataGridViewCellStyle3;
            this.Number.HeaderText = "گیرنده";
            this.Number.MinimumWidth = 100;
            this.Number.Name = "Number";
            this.Number.ReadOnly = true;
            // 
            // FixedMessage
            // 
            this.FixedMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FixedMessage.DataPropertyName = "FixedMessage";
            this.FixedMessage.HeaderText = "متن پیام";
            this.FixedMessage.Name = "FixedMessage";
            this.FixedMessage.ReadOnly = true;
            // 
            // DateSH
            // 
            this.DateSH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DateSH.DataPropertyName = "DateSH";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DateSH.DefaultCellStyle = dataGridViewCellStyle4;
            this.DateSH.HeaderText = "تاریخ ارسال";
            this.DateSH.MinimumWidth = 100;
            this.DateSH.Name = "DateSH";
            this.DateSH.ReadOnly = true;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "t";
            dataGridViewCellStyle5.NullValue = null;
            this.dateMDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.dateMDataGridViewTextBoxColumn.HeaderText = "ساعت";
            this.dateMDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateMDataGridViewTextBoxColumn.Width = 66;
            // 
            // TryCount
            // 
            this.TryCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TryCount.DataPropertyName = "TryCount";
            this.TryCount.HeaderText = "تعداد تلاش";
            this.TryCount.Name = "TryCount";
            this.TryCount.ReadOnly = true;
            this.TryCount.Width = 88;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column1.DataPropertyName = "NextTry";
            dataGridViewCellStyle6.Format = "t";
            this.Column1.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column1.HeaderText = "تلاش بعدی";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 89;
            // 
            // SmsNotSentListBindingSource
            // 
            this.SmsNotSentListBindingSource.DataSource = typeof(PacketParser.Payamak.Entities.BaseSmsOutBox);
            this.SmsNotSentListBindingSource.CurrentChanged += new System.EventHandler(this.SmsSentListBindingSource_CurrentChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmSmsNotSentList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1182, 270);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmSmsNotSentList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست پیامهای در نوبت ارسال";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMHesabList_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.PanelAutoUpdate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumAutoUpdate)).EndInit();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmsNotSentListBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        public DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
        private System.Windows.Forms.BindingSource SmsNotSentListBindingSource;
        private FormCustom.CurrencyTextBox.DateBoxFa TbxDateFrom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private FormCustom.CurrencyTextBox.DateBoxFa TbxDateTo;
        private System.Windows.Forms.Label LblCount;
        private System.Windows.Forms.Label label3;
        private DevComponents.DotNetBar.ButtonX BTNDelete;
        private System.Windows.Forms.Timer timer1;
        private DevComponents.DotNetBar.ButtonX BtnAutoRefresh;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel PanelAutoUpdate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown NumAutoUpdate;
        private System.Windows.Forms.Label LblAutoUpdate;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Number;
        private System.Windows.Forms.DataGridViewTextBoxColumn FixedMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn DateSH;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TryCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    }
}
