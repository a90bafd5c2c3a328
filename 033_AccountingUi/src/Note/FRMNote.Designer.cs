namespace AccountingUi.Note
{
    partial class FRMNote
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMNote));
            this.TxtTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtMain = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new System.Windows.Forms.Label();
            this.labelX2 = new System.Windows.Forms.Label();
            this.labelX5 = new System.Windows.Forms.Label();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.CmbPriority = new System.Windows.Forms.ComboBox();
            this.CmbUsual = new DevComponents.Editors.ComboItem();
            this.CmbImportant = new DevComponents.Editors.ComboItem();
            this.CmpVeryImportant = new DevComponents.Editors.ComboItem();
            this.DateYad = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.ChbYad = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.btnPrint = new DevComponents.DotNetBar.ButtonX();
            this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelX4 = new System.Windows.Forms.Label();
            this.labelX6 = new System.Windows.Forms.Label();
            this.Hour = new System.Windows.Forms.NumericUpDown();
            this.Min = new System.Windows.Forms.NumericUpDown();
            this.labelX7 = new System.Windows.Forms.Label();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.labelX8 = new System.Windows.Forms.Label();
            this.cmbNameUser = new System.Windows.Forms.ComboBox();
            this.CashierBingingSource = new System.Windows.Forms.BindingSource(this.components);
            this.labelX9 = new System.Windows.Forms.Label();
            this.labelX10 = new System.Windows.Forms.Label();
            this.cmbgroup = new System.Windows.Forms.ComboBox();
            this.noteGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min)).BeginInit();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBingingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noteGroupBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // TxtTitle
            // 
            this.TxtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtTitle.Border.Class = "TextBoxBorder";
            this.TxtTitle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtTitle.Location = new System.Drawing.Point(258, 235);
            this.TxtTitle.Name = "TxtTitle";
            this.TxtTitle.Size = new System.Drawing.Size(166, 21);
            this.TxtTitle.TabIndex = 1;
            this.TxtTitle.Enter += new System.EventHandler(this.TxtTitle_Enter);
            this.TxtTitle.Leave += new System.EventHandler(this.TxtTitle_Leave);
            // 
            // TxtMain
            // 
            this.TxtMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMain.Border.Class = "TextBoxBorder";
            this.TxtMain.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtMain.Location = new System.Drawing.Point(166, 262);
            this.TxtMain.Multiline = true;
            this.TxtMain.Name = "TxtMain";
            this.TxtMain.Size = new System.Drawing.Size(258, 121);
            this.TxtMain.TabIndex = 3;
            this.TxtMain.Enter += new System.EventHandler(this.TxtMain_Enter);
            this.TxtMain.Leave += new System.EventHandler(this.TxtMain_Leave);
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.Location = new System.Drawing.Point(430, 229);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(53, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "[عنوان :]";
            this.labelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.Location = new System.Drawing.Point(430, 148);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(53, 23);
            this.labelX2.TabIndex = 13;
            this.labelX2.Text = "[اولویت :]";
            this.labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.Location = new System.Drawing.Point(430, 256);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(53, 23);
            this.labelX5.TabIndex = 2;
            this.labelX5.Text = "[متن :]";
            this.labelX5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.BackColor = System.Drawing.Color.Transparent;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnCancel.Image = global::AccountingUi.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCancel.Location = new System.Drawing.Point(16, 1);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(48, 46);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Tooltip = "لغو یادداشت(Escape)";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.BackColor = System.Drawing.Color.Transparent;
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnAccept.Image = global::AccountingUi.Properties.Resources.accept1;
            this.BtnAccept.Location = new System.Drawing.Point(70, 1);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.Size = new System.Drawing.Size(48, 46);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 0;
            this.BtnAccept.Tooltip = "ثبت یادداشت(F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // CmbPriority
            // 
            this.CmbPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbPriority.DisplayMember = "Text";
            this.CmbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbPriority.FormattingEnabled = true;
            this.CmbPriority.Items.AddRange(new object[] {
            this.CmbUsual,
            this.CmbImportant,
            this.CmpVeryImportant});
            this.CmbPriority.Location = new System.Drawing.Point(258, 154);
            this.CmbPriority.Name = "CmbPriority";
            this.CmbPriority.Size = new System.Drawing.Size(166, 21);
            this.CmbPriority.TabIndex = 14;
            this.CmbPriority.Enter += new System.EventHandler(this.CmbPriority_Enter);
            this.CmbPriority.Leave += new System.EventHandler(this.CmbPriority_Leave);
            // 
            // CmbUsual
            // 
            this.CmbUsual.FontSize = 12F;
            this.CmbUsual.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbUsual.Text = "معمولی";
            // 
            // CmbImportant
            // 
            this.CmbImportant.FontSize = 12F;
            this.CmbImportant.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbImportant.Text = "مهم";
            // 
            // CmpVeryImportant
            // 
            this.CmpVeryImportant.FontSize = 12F;
            this.CmpVeryImportant.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmpVeryImportant.Text = "ضروری";
            // 
            // DateYad
            // 
            this.DateYad.AllowNull = false;
            this.DateYad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DateYad.BackcolorTooltip = System.Drawing.Color.Red;
            this.DateYad.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateYad.Enabled = false;
            this.DateYad.EnterToTab = true;
            this.DateYad.EscToClose = true;
            this.DateYad.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.DateYad.FocusBackColor = System.Drawing.Color.Yellow;
            this.DateYad.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.DateYad.FocusForeColor = System.Drawing.Color.Blue;
            this.DateYad.FocusTextSelect = true;
            this.DateYad.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.DateYad.Location = new System.Drawing.Point(258, 92);
            this.DateYad.MessageEmptyShowDialog = false;
            this.DateYad.MessegeEmpty = "";
            this.DateYad.MessegeEmptyInFormRight = true;
            this.DateYad.MessegeEmptyShowInForm = false;
            this.DateYad.MiladiDate = new System.DateTime(2024, 2, 4, 8, 31, 53, 355);
            this.DateYad.Name = "DateYad";
            this.DateYad.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.DateYad.ShowNameOfDayOnToolTip = false;
            this.DateYad.ShowToolTipText = false;
            this.DateYad.Size = new System.Drawing.Size(166, 29);
            this.DateYad.TabIndex = 8;
            this.DateYad.Text = "14/11/1402";
            this.DateYad.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DateYad.TootTipDelay = 500;
            this.DateYad.Enter += new System.EventHandler(this.Date_Enter);
            this.DateYad.Leave += new System.EventHandler(this.Date_Leave);
            // 
            // ChbYad
            // 
            this.ChbYad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbYad.BackColor = System.Drawing.Color.Transparent;
            this.ChbYad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbYad.Location = new System.Drawing.Point(337, 63);
            this.ChbYad.Name = "ChbYad";
            this.ChbYad.Size = new System.Drawing.Size(146, 23);
            this.ChbYad.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbYad.TabIndex = 6;
            this.ChbYad.Text = "[: یادداشت سر رسید دار]";
            this.ChbYad.CheckedChanged += new System.EventHandler(this.ChbYad_CheckedChanged);
            // 
            // panelEx2
            // 
            this.panelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx2.Controls.Add(this.btnPrint);
            this.panelEx2.Controls.Add(this.BTNDelete);
            this.panelEx2.Controls.Add(this.labelX3);
            this.panelEx2.Controls.Add(this.BtnCancel);
            this.panelEx2.Controls.Add(this.BtnAccept);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Location = new System.Drawing.Point(12, 441);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(592, 48);
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 4;
            // 
            // btnPrint
            // 
            this.btnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.btnPrint.Location = new System.Drawing.Point(202, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(77, 46);
            this.btnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "ذخیره و چاپ";
            this.btnPrint.Tooltip = "حذف یادداشت";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // BTNDelete
            // 
            this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.BackColor = System.Drawing.Color.Transparent;
            this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNDelete.Location = new System.Drawing.Point(124, 2);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.Size = new System.Drawing.Size(72, 46);
            this.BTNDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNDelete.TabIndex = 3;
            this.BTNDelete.Text = "حذف یادداشت";
            this.BTNDelete.Tooltip = "حذف یادداشت";
            this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelX3.Location = new System.Drawing.Point(366, 8);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(172, 32);
            this.labelX3.TabIndex = 1;
            this.labelX3.Text = "ولورا";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 431);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.Location = new System.Drawing.Point(430, 94);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(53, 23);
            this.labelX4.TabIndex = 7;
            this.labelX4.Text = "[تاریخ :]";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            this.labelX6.Location = new System.Drawing.Point(430, 121);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(53, 23);
            this.labelX6.TabIndex = 9;
            this.labelX6.Text = "[ساعت :]";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Hour
            // 
            this.Hour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Hour.Enabled = false;
            this.Hour.Location = new System.Drawing.Point(258, 127);
            this.Hour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.Hour.Name = "Hour";
            this.Hour.Size = new System.Drawing.Size(72, 21);
            this.Hour.TabIndex = 10;
            this.Hour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Hour.Enter += new System.EventHandler(this.Hour_Enter);
            this.Hour.Leave += new System.EventHandler(this.Hour_Leave);
            // 
            // Min
            // 
            this.Min.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Min.Enabled = false;
            this.Min.Location = new System.Drawing.Point(353, 127);
            this.Min.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.Min.Name = "Min";
            this.Min.Size = new System.Drawing.Size(72, 21);
            this.Min.TabIndex = 12;
            this.Min.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Min.Enter += new System.EventHandler(this.Min_Enter);
            this.Min.Leave += new System.EventHandler(this.Min_Leave);
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX7.Location = new System.Drawing.Point(337, 125);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(10, 23);
            this.labelX7.TabIndex = 11;
            this.labelX7.Text = ":";
            this.labelX7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.pictureBox1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(556, 12);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(48, 477);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 5;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            this.labelX8.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelX8.Location = new System.Drawing.Point(8, 12);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(33, 340);
            this.labelX8.TabIndex = 0;
            this.labelX8.Text = "    V\r\n    E\r\n    L\r\n    O\r\n    R\r\n    A";
            // 
            // cmbNameUser
            // 
            this.cmbNameUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbNameUser.DataSource = this.CashierBingingSource;
            this.cmbNameUser.DisplayMember = "Name";
            this.cmbNameUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNameUser.FormattingEnabled = true;
            this.cmbNameUser.Location = new System.Drawing.Point(258, 181);
            this.cmbNameUser.Name = "cmbNameUser";
            this.cmbNameUser.Size = new System.Drawing.Size(166, 21);
            this.cmbNameUser.TabIndex = 16;
            this.cmbNameUser.ValueMember = "Guid";
            // 
            // CashierBingingSource
            // 
            this.CashierBingingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.Location = new System.Drawing.Point(430, 175);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(53, 23);
            this.labelX9.TabIndex = 15;
            this.labelX9.Text = "[نام کاربر :]";
            this.labelX9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackColor = System.Drawing.Color.Transparent;
            this.labelX10.Location = new System.Drawing.Point(430, 202);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(53, 23);
            this.labelX10.TabIndex = 17;
            this.labelX10.Text = "[نام گروه :]";
            this.labelX10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbgroup
            // 
            this.cmbgroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbgroup.DataSource = this.noteGroupBindingSource;
            this.cmbgroup.DisplayMember = "Name";
            this.cmbgroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbgroup.FormattingEnabled = true;
            this.cmbgroup.Location = new System.Drawing.Point(258, 208);
            this.cmbgroup.Name = "cmbgroup";
            this.cmbgroup.Size = new System.Drawing.Size(166, 21);
            this.cmbgroup.TabIndex = 18;
            this.cmbgroup.ValueMember = "Guid";
            // 
            // noteGroupBindingSource
            // 
            this.noteGroupBindingSource.DataSource = typeof(EntityCache.Business.Accounting.Note.NoteGroupBusiness);
            // 
            // FRMNote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::AccountingUi.Properties.Resources.pen1;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(616, 501);
            this.Controls.Add(this.cmbgroup);
            this.Controls.Add(this.labelX10);
            this.Controls.Add(this.labelX9);
            this.Controls.Add(this.cmbNameUser);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.Hour);
            this.Controls.Add(this.Min);
            this.Controls.Add(this.labelX7);
            this.Controls.Add(this.labelX6);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.panelEx2);
            this.Controls.Add(this.ChbYad);
            this.Controls.Add(this.DateYad);
            this.Controls.Add(this.CmbPriority);
            this.Controls.Add(this.labelX5);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.TxtMain);
            this.Controls.Add(this.TxtTitle);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "FRMNote";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMNote_FormClosed);
            this.Load += new System.EventHandler(this.FRMNote_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMNote_KeyDown);
            this.panelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min)).EndInit();
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CashierBingingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noteGroupBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX TxtTitle;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtMain;
        private System.Windows.Forms.Label labelX1;
        private System.Windows.Forms.Label labelX2;
        private System.Windows.Forms.Label labelX5;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private System.Windows.Forms.ComboBox CmbPriority;
        internal FormCustom.CurrencyTextBox.DateBoxFa DateYad;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbYad;
        private DevComponents.Editors.ComboItem CmbUsual;
        private DevComponents.Editors.ComboItem CmbImportant;
        private DevComponents.Editors.ComboItem CmpVeryImportant;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelX3;
        private System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.Label labelX6;
        private System.Windows.Forms.NumericUpDown Hour;
        private System.Windows.Forms.NumericUpDown Min;
        internal System.Windows.Forms.Label labelX7;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label labelX8;
        private System.Windows.Forms.ComboBox cmbNameUser;
        private System.Windows.Forms.Label labelX9;
        private System.Windows.Forms.Label labelX10;
        private System.Windows.Forms.ComboBox cmbgroup;
        private System.Windows.Forms.BindingSource noteGroupBindingSource;
        private DevComponents.DotNetBar.ButtonX BTNDelete;
        private System.Windows.Forms.BindingSource CashierBingingSource;
        private DevComponents.DotNetBar.ButtonX btnPrint;
    }
}
