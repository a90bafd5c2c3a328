namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcDateNew
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.RBToday = new System.Windows.Forms.RadioButton();
            this.LBLToday = new System.Windows.Forms.Label();
            this.RB30GardeshAkhar = new System.Windows.Forms.RadioButton();
            this.RBInDate = new System.Windows.Forms.RadioButton();
            this.RBAllGardesh = new System.Windows.Forms.RadioButton();
            this.RBTarikhBetween = new System.Windows.Forms.RadioButton();
            this.PanelDateBetween = new System.Windows.Forms.Panel();
            this.M2One = new System.Windows.Forms.NumericUpDown();
            this.TXTDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.M1One = new System.Windows.Forms.NumericUpDown();
            this.H2One = new System.Windows.Forms.NumericUpDown();
            this.labelX6 = new System.Windows.Forms.Label();
            this.labelX4 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.H1One = new System.Windows.Forms.NumericUpDown();
            this.Label2 = new System.Windows.Forms.Label();
            this.TXTInDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.ucGroupBox1 = new UcFilterPanelNew();
            this.PanelDateBetween.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).BeginInit();
            this.SuspendLayout();
            // 
            // RBToday
            // 
            this.RBToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBToday.AutoSize = true;
            this.RBToday.BackColor = System.Drawing.Color.Transparent;
            this.RBToday.Checked = true;
            this.RBToday.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBToday.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBToday.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.RBToday.Location = new System.Drawing.Point(525, 43);
            this.RBToday.Name = "RBToday";
            this.RBToday.Size = new System.Drawing.Size(97, 22);
            this.RBToday.TabIndex = 17;
            this.RBToday.TabStop = true;
            this.RBToday.Text = "کارکرد امروز";
            this.RBToday.UseVisualStyleBackColor = false;
            this.RBToday.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // LBLToday
            // 
            this.LBLToday.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLToday.BackColor = System.Drawing.Color.Transparent;
            this.LBLToday.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLToday.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.LBLToday.Location = new System.Drawing.Point(8, 45);
            this.LBLToday.Name = "LBLToday";
            this.LBLToday.Size = new System.Drawing.Size(467, 22);
            this.LBLToday.TabIndex = 18;
            this.LBLToday.Text = "Today";
            this.LBLToday.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RB30GardeshAkhar
            // 
            this.RB30GardeshAkhar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RB30GardeshAkhar.AutoSize = true;
            this.RB30GardeshAkhar.BackColor = System.Drawing.Color.Transparent;
            this.RB30GardeshAkhar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RB30GardeshAkhar.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RB30GardeshAkhar.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.RB30GardeshAkhar.Location = new System.Drawing.Point(502, 74);
            this.RB30GardeshAkhar.Name = "RB30GardeshAkhar";
            this.RB30GardeshAkhar.Size = new System.Drawing.Size(120, 22);
            this.RB30GardeshAkhar.TabIndex = 19;
            this.RB30GardeshAkhar.Text = "30 گردشهای آخر";
            this.RB30GardeshAkhar.UseVisualStyleBackColor = false;
            this.RB30GardeshAkhar.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RBInDate
            // 
            this.RBInDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBInDate.AutoSize = true;
            this.RBInDate.BackColor = System.Drawing.Color.Transparent;
            this.RBInDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBInDate.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBInDate.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.RBInDate.Location = new System.Drawing.Point(553, 105);
            this.RBInDate.Name = "RBInDate";
            this.RBInDate.Size = new System.Drawing.Size(69, 22);
            this.RBInDate.TabIndex = 20;
            this.RBInDate.Text = "در تاریخ";
            this.RBInDate.UseVisualStyleBackColor = false;
            this.RBInDate.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RBAllGardesh
            // 
            this.RBAllGardesh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBAllGardesh.AutoSize = true;
            this.RBAllGardesh.BackColor = System.Drawing.Color.Transparent;
            this.RBAllGardesh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBAllGardesh.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBAllGardesh.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.RBAllGardesh.Location = new System.Drawing.Point(523, 166);
            this.RBAllGardesh.Name = "RBAllGardesh";
            this.RBAllGardesh.Size = new System.Drawing.Size(99, 22);
            this.RBAllGardesh.TabIndex = 22;
            this.RBAllGardesh.Text = "کلیه تاریخ ها";
            this.RBAllGardesh.UseVisualStyleBackColor = false;
            this.RBAllGardesh.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // RBTarikhBetween
            // 
            this.RBTarikhBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBTarikhBetween.AutoSize = true;
            this.RBTarikhBetween.BackColor = System.Drawing.Color.Transparent;
            this.RBTarikhBetween.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBTarikhBetween.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBTarikhBetween.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.RBTarikhBetween.Location = new System.Drawing.Point(518, 136);
            this.RBTarikhBetween.Name = "RBTarikhBetween";
            this.RBTarikhBetween.Size = new System.Drawing.Size(104, 22);
            this.RBTarikhBetween.TabIndex = 21;
            this.RBTarikhBetween.Text = "مابین دو تاریخ";
            this.RBTarikhBetween.UseVisualStyleBackColor = false;
            this.RBTarikhBetween.CheckedChanged += new System.EventHandler(this.RBToday_CheckedChanged);
            // 
            // PanelDateBetween
            // 
            this.PanelDateBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelDateBetween.BackColor = System.Drawing.Color.Transparent;
            this.PanelDateBetween.Controls.Add(this.M2One);
            this.PanelDateBetween.Controls.Add(this.TXTDate2);
            this.PanelDateBetween.Controls.Add(this.TXTDate1);
            this.PanelDateBetween.Controls.Add(this.M1One);
            this.PanelDateBetween.Controls.Add(this.H2One);
            this.PanelDateBetween.Controls.Add(this.labelX6);
            this.PanelDateBetween.Controls.Add(this.labelX4);
            this.PanelDateBetween.Controls.Add(this.Label1);
            this.PanelDateBetween.Controls.Add(this.H1One);
            this.PanelDateBetween.Controls.Add(this.Label2);
            this.PanelDateBetween.Enabled = false;
            this.PanelDateBetween.Location = new System.Drawing.Point(8, 132);
            this.PanelDateBetween.Name = "PanelDateBetween";
            this.PanelDateBetween.Size = new System.Drawing.Size(503, 41);
            this.PanelDateBetween.TabIndex = 66;
            // 
            // M2One
            // 
            this.M2One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.M2One.Location = new System.Drawing.Point(53, 8);
            this.M2One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.M2One.Name = "M2One";
            this.M2One.Size = new System.Drawing.Size(39, 27);
            this.M2One.TabIndex = 39;
            this.M2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TXTDate2
            // 
            this.TXTDate2.AllowNull = false;
            this.TXTDate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDate2.BackColor = System.Drawing.Color.White;
            this.TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate2.Border.BackColor = System.Drawing.SystemColors.Control;
            this.TXTDate2.Border.BackColor2 = System.Drawing.SystemColors.Control;
            this.TXTDate2.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate2.Border.BorderBottomWidth = 2;
            this.TXTDate2.Border.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate2.Border.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.TXTDate2.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate2.Border.BorderLeftColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate2.Border.BorderLeftWidth = 2;
            this.TXTDate2.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate2.Border.BorderRightColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate2.Border.BorderRightWidth = 2;
            this.TXTDate2.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate2.Border.BorderTopColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate2.Border.BorderTopWidth = 2;
            this.TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.TXTDate2.EnterToTab = true;
            this.TXTDate2.EscToClose = true;
            this.TXTDate2.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDate2.FocusBackColor = System.Drawing.Color.White;
            this.TXTDate2.FocusFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate2.FocusForeColor = System.Drawing.Color.Black;
            this.TXTDate2.FocusTextSelect = true;
            this.TXTDate2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold);
            this.TXTDate2.Location = new System.Drawing.Point(96, 5);
            this.TXTDate2.MessageEmptyShowDialog = false;
            this.TXTDate2.MessegeEmpty = "";
            this.TXTDate2.MessegeEmptyInFormRight = true;
            this.TXTDate2.MessegeEmptyShowInForm = false;
            this.TXTDate2.MiladiDate = new System.DateTime(2023, 7, 24, 17, 59, 34, 97);
            this.TXTDate2.Name = "TXTDate2";
            this.TXTDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate2.ShowNameOfDayOnToolTip = false;
            this.TXTDate2.ShowToolTipText = false;
            this.TXTDate2.Size = new System.Drawing.Size(116, 31);
            this.TXTDate2.TabIndex = 65;
            this.TXTDate2.Text = "7/24/2023 ";
            this.TXTDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate2.TootTipDelay = 500;
            this.TXTDate2.TextChanged += new System.EventHandler(this.TXTInDate_TextChanged);
            // 
            // TXTDate1
            // 
            this.TXTDate1.AllowNull = false;
            this.TXTDate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDate1.BackColor = System.Drawing.Color.White;
            this.TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate1.Border.BackColor = System.Drawing.SystemColors.Control;
            this.TXTDate1.Border.BackColor2 = System.Drawing.SystemColors.Control;
            this.TXTDate1.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate1.Border.BorderBottomWidth = 2;
            this.TXTDate1.Border.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate1.Border.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.TXTDate1.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate1.Border.BorderLeftColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate1.Border.BorderLeftWidth = 2;
            this.TXTDate1.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate1.Border.BorderRightColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate1.Border.BorderRightWidth = 2;
            this.TXTDate1.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTDate1.Border.BorderTopColor = System.Drawing.SystemColors.ControlDark;
            this.TXTDate1.Border.BorderTopWidth = 2;
            this.TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.TXTDate1.EnterToTab = true;
            this.TXTDate1.EscToClose = true;
            this.TXTDate1.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTDate1.FocusBackColor = System.Drawing.Color.White;
            this.TXTDate1.FocusFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDate1.FocusForeColor = System.Drawing.Color.Black;
            this.TXTDate1.FocusTextSelect = true;
            this.TXTDate1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold);
            this.TXTDate1.Location = new System.Drawing.Point(351, 5);
            this.TXTDate1.MessageEmptyShowDialog = false;
            this.TXTDate1.MessegeEmpty = "";
            this.TXTDate1.MessegeEmptyInFormRight = true;
            this.TXTDate1.MessegeEmptyShowInForm = false;
            this.TXTDate1.MiladiDate = new System.DateTime(2023, 7, 24, 17, 59, 11, 99);
            this.TXTDate1.Name = "TXTDate1";
            this.TXTDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate1.ShowNameOfDayOnToolTip = false;
            this.TXTDate1.ShowToolTipText = false;
            this.TXTDate1.Size = new System.Drawing.Size(116, 31);
            this.TXTDate1.TabIndex = 65;
            this.TXTDate1.Text = "7/24/2023 ";
            this.TXTDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate1.TootTipDelay = 500;
            this.TXTDate1.TextChanged += new System.EventHandler(this.TXTInDate_TextChanged);
            // 
            // M1One
            // 
            this.M1One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.M1One.Location = new System.Drawing.Point(309, 8);
            this.M1One.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.M1One.Name = "M1One";
            this.M1One.Size = new System.Drawing.Size(39, 27);
            this.M1One.TabIndex = 35;
            this.M1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // H2One
            // 
            this.H2One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.H2One.Location = new System.Drawing.Point(4, 8);
            this.H2One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.H2One.Name = "H2One";
            this.H2One.Size = new System.Drawing.Size(39, 27);
            this.H2One.TabIndex = 41;
            this.H2One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX6.Location = new System.Drawing.Point(43, 11);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(10, 21);
            this.labelX6.TabIndex = 40;
            this.labelX6.Text = ":";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(298, 10);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(10, 20);
            this.labelX4.TabIndex = 36;
            this.labelX4.Text = ":";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label1.Location = new System.Drawing.Point(470, 6);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(32, 28);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "از : ";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // H1One
            // 
            this.H1One.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.H1One.Location = new System.Drawing.Point(258, 8);
            this.H1One.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.H1One.Name = "H1One";
            this.H1One.Size = new System.Drawing.Size(39, 27);
            this.H1One.TabIndex = 37;
            this.H1One.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Label2
            // 
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label2.Font = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label2.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label2.Location = new System.Drawing.Point(216, 7);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(30, 28);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "تا :";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTInDate
            // 
            this.TXTInDate.AllowNull = false;
            this.TXTInDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTInDate.BackColor = System.Drawing.Color.White;
            this.TXTInDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTInDate.Border.BackColor = System.Drawing.SystemColors.Control;
            this.TXTInDate.Border.BackColor2 = System.Drawing.SystemColors.Control;
            this.TXTInDate.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTInDate.Border.BorderBottomWidth = 2;
            this.TXTInDate.Border.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.TXTInDate.Border.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.TXTInDate.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTInDate.Border.BorderLeftColor = System.Drawing.SystemColors.ControlDark;
            this.TXTInDate.Border.BorderLeftWidth = 2;
            this.TXTInDate.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTInDate.Border.BorderRightColor = System.Drawing.SystemColors.ControlDark;
            this.TXTInDate.Border.BorderRightWidth = 2;
            this.TXTInDate.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TXTInDate.Border.BorderTopColor = System.Drawing.SystemColors.ControlDark;
            this.TXTInDate.Border.BorderTopWidth = 2;
            this.TXTInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.TXTInDate.EnterToTab = true;
            this.TXTInDate.EscToClose = true;
            this.TXTInDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TXTInDate.FocusBackColor = System.Drawing.Color.White;
            this.TXTInDate.FocusFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTInDate.FocusForeColor = System.Drawing.Color.Black;
            this.TXTInDate.FocusTextSelect = true;
            this.TXTInDate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold);
            this.TXTInDate.Location = new System.Drawing.Point(359, 96);
            this.TXTInDate.MessageEmptyShowDialog = false;
            this.TXTInDate.MessegeEmpty = "";
            this.TXTInDate.MessegeEmptyInFormRight = true;
            this.TXTInDate.MessegeEmptyShowInForm = false;
            this.TXTInDate.MiladiDate = new System.DateTime(2023, 7, 25, 4, 28, 19, 108);
            this.TXTInDate.Name = "TXTInDate";
            this.TXTInDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTInDate.ShowNameOfDayOnToolTip = false;
            this.TXTInDate.ShowToolTipText = false;
            this.TXTInDate.Size = new System.Drawing.Size(116, 31);
            this.TXTInDate.TabIndex = 65;
            this.TXTInDate.Text = "7/24/2023 ";
            this.TXTInDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTInDate.TootTipDelay = 500;
            this.TXTInDate.TextChanged += new System.EventHandler(this.TXTInDate_TextChanged);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(634, 193);
            this.ucGroupBox1.TabIndex = 67;
            // 
            // UcDateNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Controls.Add(this.PanelDateBetween);
            this.Controls.Add(this.TXTInDate);
            this.Controls.Add(this.RBInDate);
            this.Controls.Add(this.RBAllGardesh);
            this.Controls.Add(this.RBTarikhBetween);
            this.Controls.Add(this.RB30GardeshAkhar);
            this.Controls.Add(this.RBToday);
            this.Controls.Add(this.LBLToday);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcDateNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(634, 193);
            this.PanelDateBetween.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.M2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.M1One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H2One)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.H1One)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton RBToday;
        private System.Windows.Forms.Label LBLToday;
        private System.Windows.Forms.RadioButton RB30GardeshAkhar;
        private System.Windows.Forms.RadioButton RBInDate;
        private System.Windows.Forms.RadioButton RBAllGardesh;
        private System.Windows.Forms.RadioButton RBTarikhBetween;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTInDate;
        private System.Windows.Forms.Panel PanelDateBetween;
        private System.Windows.Forms.NumericUpDown M2One;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate2;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate1;
        private System.Windows.Forms.NumericUpDown M1One;
        private System.Windows.Forms.NumericUpDown H2One;
        internal System.Windows.Forms.Label labelX6;
        internal System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.NumericUpDown H1One;
        private System.Windows.Forms.Label Label2;
        private UcFilterPanelNew ucGroupBox1;
    }
}
