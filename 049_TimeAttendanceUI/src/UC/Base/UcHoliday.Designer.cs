namespace TimeAttendanceUI.UC.Base;

partial class UcHoliday
{
    private System.ComponentModel.IContainer components;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.BtnUpdateTaghvim = new DevComponents.DotNetBar.ButtonX();
        this.LblCountHol = new DevComponents.DotNetBar.LabelX();
        this.labelX4 = new DevComponents.DotNetBar.LabelX();
        this.ucTatili1 = new UCTatili();
        this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
        this.CountRows = new DevComponents.DotNetBar.LabelX();
        this.LblRowCount = new DevComponents.DotNetBar.LabelX();
        this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
        this.BtnEdit = new DevComponents.DotNetBar.ButtonX();
        this.BtnAdd = new DevComponents.DotNetBar.ButtonX();
        this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
        this.holidayBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.TxtDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.TxtDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.labelX3 = new DevComponents.DotNetBar.LabelX();
        this.ChbMonasebat = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.ChbFromdate = new System.Windows.Forms.CheckBox();
        this.ChbHoliday = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.LabelX1 = new DevComponents.DotNetBar.LabelX();
        this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.DGSTRasmi = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.DGDateSh = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGDateM = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.PanelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.holidayBindingSource)).BeginInit();
        this.GroupPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // PanelEx1
        // 
        this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx1.Controls.Add(this.BtnUpdateTaghvim);
        this.PanelEx1.Controls.Add(this.LblCountHol);
        this.PanelEx1.Controls.Add(this.labelX4);
        this.PanelEx1.Controls.Add(this.ucTatili1);
        this.PanelEx1.Controls.Add(this.BtnPrint);
        this.PanelEx1.Controls.Add(this.CountRows);
        this.PanelEx1.Controls.Add(this.LblRowCount);
        this.PanelEx1.Controls.Add(this.BtnDelete);
        this.PanelEx1.Controls.Add(this.BtnEdit);
        this.PanelEx1.Controls.Add(this.BtnAdd);
        this.PanelEx1.Controls.Add(this.DGrid);
        this.PanelEx1.Controls.Add(this.GroupPanel1);
        this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelEx1.Location = new System.Drawing.Point(0, 0);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.Size = new System.Drawing.Size(962, 439);
        this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
        this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 0;
        // 
        // BtnUpdateTaghvim
        // 
        this.BtnUpdateTaghvim.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnUpdateTaghvim.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnUpdateTaghvim.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
        this.BtnUpdateTaghvim.Image = global::TimeAttendanceUI.Properties.Resources.table_refresh;
        this.BtnUpdateTaghvim.ImageFixedSize = new System.Drawing.Size(30, 30);
        this.BtnUpdateTaghvim.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnUpdateTaghvim.Location = new System.Drawing.Point(3, 106);
        this.BtnUpdateTaghvim.Name = "BtnUpdateTaghvim";
        this.BtnUpdateTaghvim.Size = new System.Drawing.Size(128, 33);
        this.BtnUpdateTaghvim.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnUpdateTaghvim.TabIndex = 22;
        this.BtnUpdateTaghvim.Text = " [بروزرسانی تقویم]";
        this.BtnUpdateTaghvim.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
        this.BtnUpdateTaghvim.Click += new System.EventHandler(this.BtnUpdateTaghvim_Click);
        // 
        // LblCountHol
        // 
        this.LblCountHol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LblCountHol.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblCountHol.ForeColor = System.Drawing.Color.DarkRed;
        this.LblCountHol.Location = new System.Drawing.Point(485, 411);
        this.LblCountHol.Name = "LblCountHol";
        this.LblCountHol.Size = new System.Drawing.Size(124, 23);
        this.LblCountHol.TabIndex = 13;
        this.LblCountHol.Text = "labelX3";
        // 
        // labelX4
        // 
        this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX4.Location = new System.Drawing.Point(615, 411);
        this.labelX4.Name = "labelX4";
        this.labelX4.Size = new System.Drawing.Size(101, 23);
        this.labelX4.TabIndex = 12;
        this.labelX4.Text = "[تعداد کل تعطیلات] :";
        this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ucTatili1
        // 
        this.ucTatili1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.ucTatili1.BackColor = System.Drawing.Color.Transparent;
        this.ucTatili1.GhRasmi = System.Drawing.Color.Black;
        this.ucTatili1.Location = new System.Drawing.Point(3, 330);
        this.ucTatili1.Name = "ucTatili1";
        this.ucTatili1.Rasmi = System.Drawing.Color.Red;
        this.ucTatili1.Size = new System.Drawing.Size(128, 75);
        this.ucTatili1.TabIndex = 9;
        this.ucTatili1.ColorTatiliChanedEvent += new UCTatili.ColorTatiliChanedEventHandler(this.ucTatili1_ColorTatiliChanedEvent);
        // 
        // BtnPrint
        // 
        this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnPrint.Image = global::TimeAttendanceUI.Properties.Resources.printer_green;
        this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnPrint.Location = new System.Drawing.Point(3, 223);
        this.BtnPrint.Name = "BtnPrint";
        this.BtnPrint.Size = new System.Drawing.Size(128, 33);
        this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnPrint.TabIndex = 7;
        this.BtnPrint.Text = "[چاپ](Ctrl+P)";
        this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
        // 
        // CountRows
        // 
        this.CountRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.CountRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.CountRows.ForeColor = System.Drawing.Color.DarkRed;
        this.CountRows.Location = new System.Drawing.Point(738, 412);
        this.CountRows.Name = "CountRows";
        this.CountRows.Size = new System.Drawing.Size(124, 23);
        this.CountRows.TabIndex = 11;
        this.CountRows.Text = "labelX3";
        // 
        // LblRowCount
        // 
        this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblRowCount.Location = new System.Drawing.Point(868, 411);
        this.LblRowCount.Name = "LblRowCount";
        this.LblRowCount.Size = new System.Drawing.Size(91, 23);
        this.LblRowCount.TabIndex = 10;
        this.LblRowCount.Text = "[تعداد کل روزها] :";
        this.LblRowCount.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // BtnDelete
        // 
        this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BtnDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
        this.BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnDelete.Location = new System.Drawing.Point(3, 262);
        this.BtnDelete.Name = "BtnDelete";
        this.BtnDelete.Size = new System.Drawing.Size(128, 33);
        this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnDelete.TabIndex = 8;
        this.BtnDelete.Text = "[حذف] (Delete)    ";
        this.BtnDelete.Visible = false;
        this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
        // 
        // BtnEdit
        // 
        this.BtnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BtnEdit.Image = global::TimeAttendanceUI.Properties.Resources.edit2;
        this.BtnEdit.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnEdit.Location = new System.Drawing.Point(3, 184);
        this.BtnEdit.Name = "BtnEdit";
        this.BtnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.BtnEdit.Size = new System.Drawing.Size(128, 33);
        this.BtnEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnEdit.TabIndex = 6;
        this.BtnEdit.Text = "    [ویرایش]";
        this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
        // 
        // BtnAdd
        // 
        this.BtnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BtnAdd.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
        this.BtnAdd.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnAdd.Location = new System.Drawing.Point(3, 145);
        this.BtnAdd.Name = "BtnAdd";
        this.BtnAdd.Size = new System.Drawing.Size(128, 33);
        this.BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnAdd.TabIndex = 5;
        this.BtnAdd.Text = "[اضافه] (Insert)";
        this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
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
        this.DGSTRasmi,
        this.DGDateSh,
        this.DGDay,
        this.dataGridViewTextBoxColumn1,
        this.dataGridViewTextBoxColumn2,
        this.DGDateM});
        this.DGrid.DataSource = this.holidayBindingSource;
        defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
        defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
        defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.DGrid.DefaultCellStyle = defaultCellStyle;
        this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
        this.DGrid.Location = new System.Drawing.Point(137, 105);
        this.DGrid.MultiSelect = false;
        this.DGrid.Name = "DGrid";
        this.DGrid.ReadOnly = true;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(817, 300);
        this.DGrid.TabIndex = 4;
        this.DGrid.Sorted += new System.EventHandler(this.DGrid_Sorted);
        this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
        this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
        this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
        // 
        // holidayBindingSource
        // 
        this.holidayBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Other.Holiday);
        // 
        // GroupPanel1
        // 
        this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
        this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.GroupPanel1.Controls.Add(this.TxtDate2);
        this.GroupPanel1.Controls.Add(this.TxtDate1);
        this.GroupPanel1.Controls.Add(this.labelX3);
        this.GroupPanel1.Controls.Add(this.ChbMonasebat);
        this.GroupPanel1.Controls.Add(this.ChbFromdate);
        this.GroupPanel1.Controls.Add(this.ChbHoliday);
        this.GroupPanel1.Controls.Add(this.LabelX1);
        this.GroupPanel1.Controls.Add(this.TxtSearch);
        this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
        this.GroupPanel1.Location = new System.Drawing.Point(3, 6);
        this.GroupPanel1.Name = "GroupPanel1";
        this.GroupPanel1.Size = new System.Drawing.Size(951, 93);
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
        // TxtDate2
        // 
        this.TxtDate2.AllowNull = false;
        this.TxtDate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtDate2.BackcolorTooltip = System.Drawing.Color.Red;
        this.TxtDate2.Border.Class = "TextBoxBorder";
        this.TxtDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtDate2.EnterToTab = true;
        this.TxtDate2.EscToClose = true;
        this.TxtDate2.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
        this.TxtDate2.FocusBackColor = System.Drawing.Color.Yellow;
        this.TxtDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TxtDate2.FocusForeColor = System.Drawing.Color.Blue;
        this.TxtDate2.FocusTextSelect = true;
        this.TxtDate2.Font = new System.Drawing.Font("Times New Roman", 12F);
        this.TxtDate2.Location = new System.Drawing.Point(597, 34);
        this.TxtDate2.MessageEmptyShowDialog = false;
        this.TxtDate2.MessegeEmpty = "";
        this.TxtDate2.MessegeEmptyInFormRight = true;
        this.TxtDate2.MessegeEmptyShowInForm = false;
        this.TxtDate2.MiladiDate = new System.DateTime(2025, 7, 27, 3, 58, 33, 152);
        this.TxtDate2.Name = "TxtDate2";
        this.TxtDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TxtDate2.ShowNameOfDayOnToolTip = false;
        this.TxtDate2.ShowToolTipText = false;
        this.TxtDate2.Size = new System.Drawing.Size(100, 26);
        this.TxtDate2.TabIndex = 21;
        this.TxtDate2.Text = "26/07/2025";
        this.TxtDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TxtDate2.TootTipDelay = 500;
        // 
        // TxtDate1
        // 
        this.TxtDate1.AllowNull = false;
        this.TxtDate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtDate1.BackcolorTooltip = System.Drawing.Color.Red;
        this.TxtDate1.Border.Class = "TextBoxBorder";
        this.TxtDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtDate1.EnterToTab = true;
        this.TxtDate1.EscToClose = true;
        this.TxtDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
        this.TxtDate1.FocusBackColor = System.Drawing.Color.Yellow;
        this.TxtDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TxtDate1.FocusForeColor = System.Drawing.Color.Blue;
        this.TxtDate1.FocusTextSelect = true;
        this.TxtDate1.Font = new System.Drawing.Font("Times New Roman", 12F);
        this.TxtDate1.Location = new System.Drawing.Point(771, 34);
        this.TxtDate1.MessageEmptyShowDialog = false;
        this.TxtDate1.MessegeEmpty = "";
        this.TxtDate1.MessegeEmptyInFormRight = true;
        this.TxtDate1.MessegeEmptyShowInForm = false;
        this.TxtDate1.MiladiDate = new System.DateTime(2025, 7, 27, 3, 58, 33, 152);
        this.TxtDate1.Name = "TxtDate1";
        this.TxtDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TxtDate1.ShowNameOfDayOnToolTip = false;
        this.TxtDate1.ShowToolTipText = false;
        this.TxtDate1.Size = new System.Drawing.Size(100, 26);
        this.TxtDate1.TabIndex = 20;
        this.TxtDate1.Text = "26/07/2025";
        this.TxtDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TxtDate1.TootTipDelay = 500;
        // 
        // labelX3
        // 
        this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX3.Location = new System.Drawing.Point(703, 34);
        this.labelX3.Name = "labelX3";
        this.labelX3.Size = new System.Drawing.Size(51, 21);
        this.labelX3.TabIndex = 19;
        this.labelX3.Text = "[ToDate] :";
        this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ChbMonasebat
        // 
        this.ChbMonasebat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.ChbMonasebat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbMonasebat.Location = new System.Drawing.Point(421, 34);
        this.ChbMonasebat.Name = "ChbMonasebat";
        this.ChbMonasebat.Size = new System.Drawing.Size(81, 21);
        this.ChbMonasebat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbMonasebat.TabIndex = 2;
        this.ChbMonasebat.Text = "[مناسبت ها]";
        this.ChbMonasebat.CheckedChanged += new System.EventHandler(this.TxtSearch_TextChanged);
        // 
        // ChbFromdate
        // 
        this.ChbFromdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.ChbFromdate.AutoSize = true;
        this.ChbFromdate.Location = new System.Drawing.Point(862, 38);
        this.ChbFromdate.Name = "ChbFromdate";
        this.ChbFromdate.Size = new System.Drawing.Size(80, 17);
        this.ChbFromdate.TabIndex = 15;
        this.ChbFromdate.Text = "[از تاریخ] :";
        this.ChbFromdate.UseVisualStyleBackColor = true;
        // 
        // ChbHoliday
        // 
        this.ChbHoliday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.ChbHoliday.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbHoliday.Location = new System.Drawing.Point(508, 34);
        this.ChbHoliday.Name = "ChbHoliday";
        this.ChbHoliday.Size = new System.Drawing.Size(67, 21);
        this.ChbHoliday.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbHoliday.TabIndex = 1;
        this.ChbHoliday.Text = "[تعطیلات]";
        this.ChbHoliday.CheckedChanged += new System.EventHandler(this.TxtSearch_TextChanged);
        // 
        // LabelX1
        // 
        this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LabelX1.Location = new System.Drawing.Point(870, 3);
        this.LabelX1.Name = "LabelX1";
        this.LabelX1.Size = new System.Drawing.Size(51, 23);
        this.LabelX1.TabIndex = 0;
        this.LabelX1.Text = "[جستجو]  :";
        this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // TxtSearch
        // 
        this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtSearch.Border.Class = "TextBoxBorder";
        this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtSearch.Location = new System.Drawing.Point(3, 5);
        this.TxtSearch.Name = "TxtSearch";
        this.TxtSearch.Size = new System.Drawing.Size(863, 21);
        this.TxtSearch.TabIndex = 1;
        this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
        this.TxtSearch.Enter += new System.EventHandler(this.TxtSearch_Enter);
        this.TxtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtSearch_KeyDown);
        this.TxtSearch.Leave += new System.EventHandler(this.TxtSearch_Leave);
        // 
        // DGSTRasmi
        // 
        this.DGSTRasmi.DataPropertyName = "StRasmi";
        this.DGSTRasmi.HeaderText = "[وضعیت تعطیل رسمی]";
        this.DGSTRasmi.Name = "DGSTRasmi";
        this.DGSTRasmi.ReadOnly = true;
        this.DGSTRasmi.Visible = false;
        // 
        // DGDateSh
        // 
        this.DGDateSh.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGDateSh.DataPropertyName = "DateCalture";
        this.DGDateSh.HeaderText = "تاریخ شمسی";
        this.DGDateSh.Name = "DGDateSh";
        this.DGDateSh.ReadOnly = true;
        this.DGDateSh.Width = 97;
        // 
        // DGDay
        // 
        this.DGDay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGDay.DataPropertyName = "Day";
        this.DGDay.HeaderText = "[روز]";
        this.DGDay.MinimumWidth = 40;
        this.DGDay.Name = "DGDay";
        this.DGDay.ReadOnly = true;
        this.DGDay.Width = 58;
        // 
        // dataGridViewTextBoxColumn1
        // 
        this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.dataGridViewTextBoxColumn1.DataPropertyName = "Monasebat";
        this.dataGridViewTextBoxColumn1.HeaderText = "[مناسبت]";
        this.dataGridViewTextBoxColumn1.MinimumWidth = 100;
        this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        this.dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn2
        // 
        this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.dataGridViewTextBoxColumn2.DataPropertyName = "Description";
        this.dataGridViewTextBoxColumn2.HeaderText = "[شرح]";
        this.dataGridViewTextBoxColumn2.MinimumWidth = 50;
        this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        this.dataGridViewTextBoxColumn2.ReadOnly = true;
        // 
        // DGDateM
        // 
        this.DGDateM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGDateM.DataPropertyName = "DateM";
        this.DGDateM.HeaderText = "[تاریخ میلادی]";
        this.DGDateM.Name = "DGDateM";
        this.DGDateM.ReadOnly = true;
        this.DGDateM.Width = 98;
        // 
        // UcHoliday
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.PanelEx1);
        this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Name = "UcHoliday";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(962, 439);
        this.PanelEx1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.holidayBindingSource)).EndInit();
        this.GroupPanel1.ResumeLayout(false);
        this.GroupPanel1.PerformLayout();
        this.ResumeLayout(false);
    }

    internal DevComponents.DotNetBar.PanelEx PanelEx1;
    internal DevComponents.DotNetBar.ButtonX BtnDelete;
    internal DevComponents.DotNetBar.ButtonX BtnEdit;
    internal DevComponents.DotNetBar.ButtonX BtnAdd;
    internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
    private DevComponents.DotNetBar.LabelX CountRows;
    private DevComponents.DotNetBar.LabelX LblRowCount;
    private DevComponents.DotNetBar.ButtonX BtnPrint;
    private UCTatili ucTatili1;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbMonasebat;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbHoliday;
    internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
    internal DevComponents.DotNetBar.LabelX LabelX1;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
    private DevComponents.DotNetBar.LabelX LblCountHol;
    private DevComponents.DotNetBar.LabelX labelX4;
    private System.Windows.Forms.CheckBox ChbFromdate;
    private System.Windows.Forms.BindingSource holidayBindingSource;
    internal DevComponents.DotNetBar.LabelX labelX3;
    private FormCustom.CurrencyTextBox.DateBoxFa TxtDate2;
    private FormCustom.CurrencyTextBox.DateBoxFa TxtDate1;
    internal DevComponents.DotNetBar.ButtonX BtnUpdateTaghvim;
    private System.Windows.Forms.DataGridViewCheckBoxColumn DGSTRasmi;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGDateSh;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGDay;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGDateM;
}
