namespace AccountingUi.DepotReceipt
{
    partial class frmDepotReceiptFilter
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepotReceiptFilter));
            this.grpKind = new FormCustom.UC.UcGroupBox();
            this.grpTafsil = new FormCustom.UC.UcGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtTafsil = new System.Windows.Forms.TextBox();
            this.lblTafsil = new System.Windows.Forms.Label();
            this.picDeleteTafsil = new System.Windows.Forms.PictureBox();
            this.btnSearchTafsil = new FormCustom.UC.UcButtons();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox5 = new FormCustom.UC.UcGroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtnIsNotTemp = new System.Windows.Forms.RadioButton();
            this.rbtnIsTemp = new System.Windows.Forms.RadioButton();
            this.rbtnAllTemp = new System.Windows.Forms.RadioButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cmbCashier = new System.Windows.Forms.ComboBox();
            this.CashierBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlDate = new System.Windows.Forms.Panel();
            this.pnlInDate = new System.Windows.Forms.Panel();
            this.txtInDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.pnlBetweenDate = new System.Windows.Forms.Panel();
            this.txtMinTo = new System.Windows.Forms.NumericUpDown();
            this.txtMinFrom = new System.Windows.Forms.NumericUpDown();
            this.txtHourTo = new System.Windows.Forms.NumericUpDown();
            this.labelX6 = new System.Windows.Forms.Label();
            this.txtDateFrom = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX4 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtHourFrom = new System.Windows.Forms.NumericUpDown();
            this.txtDateTo = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Label2 = new System.Windows.Forms.Label();
            this.rbtnToday = new System.Windows.Forms.RadioButton();
            this.rbtnInDate = new System.Windows.Forms.RadioButton();
            this.LBLToday = new System.Windows.Forms.Label();
            this.rbtnAllDate = new System.Windows.Forms.RadioButton();
            this.rbtnBetweenDate = new System.Windows.Forms.RadioButton();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteTafsil)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).BeginInit();
            this.pnlDate.SuspendLayout();
            this.pnlInDate.SuspendLayout();
            this.pnlBetweenDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHourTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHourFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // grpKind
            // 
            this.grpKind.BackColor = System.Drawing.Color.Transparent;
            this.grpKind.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpKind.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpKind.HeadHeight = 30;
            this.grpKind.IsShowHeader = true;
            this.grpKind.Location = new System.Drawing.Point(2, 3);
            this.grpKind.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpKind.Name = "grpKind";
            this.grpKind.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.grpKind.Size = new System.Drawing.Size(536, 155);
            this.grpKind.TabIndex = 25;
            this.grpKind.Title = "تاریخ";
            // 
            // grpTafsil
            // 
            this.grpTafsil.BackColor = System.Drawing.Color.Transparent;
            this.grpTafsil.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpTafsil.HeadHeight = 30;
            this.grpTafsil.IsShowHeader = true;
            this.grpTafsil.Location = new System.Drawing.Point(2, 238);
            this.grpTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpTafsil.Name = "grpTafsil";
            this.grpTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.grpTafsil.Size = new System.Drawing.Size(536, 85);
            this.grpTafsil.TabIndex = 25;
            this.grpTafsil.Title = "---";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.txtTafsil);
            this.panel1.Controls.Add(this.lblTafsil);
            this.panel1.Controls.Add(this.picDeleteTafsil);
            this.panel1.Controls.Add(this.btnSearchTafsil);
            this.panel1.Location = new System.Drawing.Point(12, 270);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(513, 43);
            this.panel1.TabIndex = 26;
            // 
            // txtTafsil
            // 
            this.txtTafsil.Enabled = false;
            this.txtTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtTafsil.Location = new System.Drawing.Point(81, 7);
            this.txtTafsil.Name = "txtTafsil";
            this.txtTafsil.Size = new System.Drawing.Size(362, 27);
            this.txtTafsil.TabIndex = 1078;
            // 
            // lblTafsil
            // 
            this.lblTafsil.AutoSize = true;
            this.lblTafsil.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblTafsil.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.lblTafsil.Location = new System.Drawing.Point(450, 10);
            this.lblTafsil.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTafsil.Name = "lblTafsil";
            this.lblTafsil.Size = new System.Drawing.Size(64, 20);
            this.lblTafsil.TabIndex = 1076;
            this.lblTafsil.Text = "طرف حساب";
            this.lblTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picDeleteTafsil
            // 
            this.picDeleteTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDeleteTafsil.Image = global::AccountingUi.Properties.Resources.delete1;
            this.picDeleteTafsil.Location = new System.Drawing.Point(12, 8);
            this.picDeleteTafsil.Name = "picDeleteTafsil";
            this.picDeleteTafsil.Size = new System.Drawing.Size(30, 26);
            this.picDeleteTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDeleteTafsil.TabIndex = 1079;
            this.picDeleteTafsil.TabStop = false;
            this.picDeleteTafsil.Click += new System.EventHandler(this.picDeleteTafsil_Click);
            // 
            // btnSearchTafsil
            // 
            this.btnSearchTafsil.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchTafsil.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnSearchTafsil.DisplayText = "...";
            this.btnSearchTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearchTafsil.IsShowMoreDetails = true;
            this.btnSearchTafsil.Location = new System.Drawing.Point(45, 8);
            this.btnSearchTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSearchTafsil.Name = "btnSearchTafsil";
            this.btnSearchTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearchTafsil.Size = new System.Drawing.Size(29, 26);
            this.btnSearchTafsil.TabIndex = 1077;
            this.btnSearchTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnSearchTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearchTafsil_OnClick);
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 30;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new System.Drawing.Point(2, 159);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(536, 77);
            this.ucGroupBox4.TabIndex = 25;
            this.ucGroupBox4.Title = "وضعیت";
            // 
            // ucGroupBox5
            // 
            this.ucGroupBox5.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox5.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox5.HeadHeight = 30;
            this.ucGroupBox5.IsShowHeader = true;
            this.ucGroupBox5.Location = new System.Drawing.Point(2, 325);
            this.ucGroupBox5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox5.Name = "ucGroupBox5";
            this.ucGroupBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox5.Size = new System.Drawing.Size(536, 80);
            this.ucGroupBox5.TabIndex = 25;
            this.ucGroupBox5.Title = "صادر کننده";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.panel4.Controls.Add(this.rbtnIsNotTemp);
            this.panel4.Controls.Add(this.rbtnIsTemp);
            this.panel4.Controls.Add(this.rbtnAllTemp);
            this.panel4.Location = new System.Drawing.Point(12, 193);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(508, 32);
            this.panel4.TabIndex = 26;
            // 
            // rbtnIsNotTemp
            // 
            this.rbtnIsNotTemp.AutoSize = true;
            this.rbtnIsNotTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnIsNotTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnIsNotTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnIsNotTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnIsNotTemp.Location = new System.Drawing.Point(53, 3);
            this.rbtnIsNotTemp.Name = "rbtnIsNotTemp";
            this.rbtnIsNotTemp.Size = new System.Drawing.Size(78, 24);
            this.rbtnIsNotTemp.TabIndex = 4;
            this.rbtnIsNotTemp.Text = "اسناد دائم";
            this.rbtnIsNotTemp.UseVisualStyleBackColor = false;
            // 
            // rbtnIsTemp
            // 
            this.rbtnIsTemp.AutoSize = true;
            this.rbtnIsTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnIsTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnIsTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnIsTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnIsTemp.Location = new System.Drawing.Point(229, 3);
            this.rbtnIsTemp.Name = "rbtnIsTemp";
            this.rbtnIsTemp.Size = new System.Drawing.Size(84, 24);
            this.rbtnIsTemp.TabIndex = 4;
            this.rbtnIsTemp.Text = "اسناد موقت";
            this.rbtnIsTemp.UseVisualStyleBackColor = false;
            // 
            // rbtnAllTemp
            // 
            this.rbtnAllTemp.AutoSize = true;
            this.rbtnAllTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnAllTemp.Checked = true;
            this.rbtnAllTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnAllTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnAllTemp.Location = new System.Drawing.Point(429, 3);
            this.rbtnAllTemp.Name = "rbtnAllTemp";
            this.rbtnAllTemp.Size = new System.Drawing.Size(76, 24);
            this.rbtnAllTemp.TabIndex = 4;
            this.rbtnAllTemp.TabStop = true;
            this.rbtnAllTemp.Text = "همه اسناد";
            this.rbtnAllTemp.UseVisualStyleBackColor = false;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.panel5.Controls.Add(this.cmbCashier);
            this.panel5.Location = new System.Drawing.Point(12, 358);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(508, 40);
            this.panel5.TabIndex = 26;
            // 
            // cmbCashier
            // 
            this.cmbCashier.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbCashier.DataSource = this.CashierBindingSource;
            this.cmbCashier.DisplayMember = "name";
            this.cmbCashier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCashier.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.cmbCashier.FormattingEnabled = true;
            this.cmbCashier.Location = new System.Drawing.Point(81, 5);
            this.cmbCashier.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbCashier.Name = "cmbCashier";
            this.cmbCashier.Size = new System.Drawing.Size(362, 28);
            this.cmbCashier.TabIndex = 2;
            this.cmbCashier.ValueMember = "Guid";
            // 
            // CashierBindingSource
            // 
            this.CashierBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            // 
            // pnlDate
            // 
            this.pnlDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.pnlDate.Controls.Add(this.pnlInDate);
            this.pnlDate.Controls.Add(this.pnlBetweenDate);
            this.pnlDate.Controls.Add(this.rbtnToday);
            this.pnlDate.Controls.Add(this.rbtnInDate);
            this.pnlDate.Controls.Add(this.LBLToday);
            this.pnlDate.Controls.Add(this.rbtnAllDate);
            this.pnlDate.Controls.Add(this.rbtnBetweenDate);
            this.pnlDate.Location = new System.Drawing.Point(12, 38);
            this.pnlDate.Name = "pnlDate";
            this.pnlDate.Size = new System.Drawing.Size(513, 112);
            this.pnlDate.TabIndex = 27;
            // 
            // pnlInDate
            // 
            this.pnlInDate.BackColor = System.Drawing.Color.Transparent;
            this.pnlInDate.Controls.Add(this.txtInDate);
            this.pnlInDate.Enabled = false;
            this.pnlInDate.Location = new System.Drawing.Point(3, 25);
            this.pnlInDate.Name = "pnlInDate";
            this.pnlInDate.Size = new System.Drawing.Size(410, 30);
            this.pnlInDate.TabIndex = 5;
            // 
            // txtInDate
            // 
            this.txtInDate.AllowNull = false;
            this.txtInDate.BackColor = System.Drawing.Color.White;
            this.txtInDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtInDate.DisabledBackColor = System.Drawing.Color.White;
            this.txtInDate.EnterToTab = true;
            this.txtInDate.EscToClose = true;
            this.txtInDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.txtInDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.txtInDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtInDate.FocusForeColor = System.Drawing.Color.Blue;
            this.txtInDate.FocusTextSelect = true;
            this.txtInDate.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtInDate.ForeColor = System.Drawing.Color.Black;
            this.txtInDate.Location = new System.Drawing.Point(283, 4);
            this.txtInDate.MessageEmptyShowDialog = false;
            this.txtInDate.MessegeEmpty = "";
            this.txtInDate.MessegeEmptyInFormRight = true;
            this.txtInDate.MessegeEmptyShowInForm = false;
            this.txtInDate.MiladiDate = new System.DateTime(2024, 1, 10, 3, 55, 24, 3);
            this.txtInDate.Name = "txtInDate";
            this.txtInDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtInDate.ShowNameOfDayOnToolTip = false;
            this.txtInDate.ShowToolTipText = false;
            this.txtInDate.Size = new System.Drawing.Size(97, 22);
            this.txtInDate.TabIndex = 0;
            this.txtInDate.Text = "1/9/2024 1";
            this.txtInDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtInDate.TootTipDelay = 5000;
            // 
            // pnlBetweenDate
            // 
            this.pnlBetweenDate.BackColor = System.Drawing.Color.Transparent;
            this.pnlBetweenDate.Controls.Add(this.txtMinTo);
            this.pnlBetweenDate.Controls.Add(this.txtMinFrom);
            this.pnlBetweenDate.Controls.Add(this.txtHourTo);
            this.pnlBetweenDate.Controls.Add(this.labelX6);
            this.pnlBetweenDate.Controls.Add(this.txtDateFrom);
            this.pnlBetweenDate.Controls.Add(this.labelX4);
            this.pnlBetweenDate.Controls.Add(this.Label1);
            this.pnlBetweenDate.Controls.Add(this.txtHourFrom);
            this.pnlBetweenDate.Controls.Add(this.txtDateTo);
            this.pnlBetweenDate.Controls.Add(this.Label2);
            this.pnlBetweenDate.Enabled = false;
            this.pnlBetweenDate.Location = new System.Drawing.Point(3, 54);
            this.pnlBetweenDate.Name = "pnlBetweenDate";
            this.pnlBetweenDate.Size = new System.Drawing.Size(410, 33);
            this.pnlBetweenDate.TabIndex = 6;
            // 
            // txtMinTo
            // 
            this.txtMinTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinTo.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtMinTo.Location = new System.Drawing.Point(41, 1);
            this.txtMinTo.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.txtMinTo.Name = "txtMinTo";
            this.txtMinTo.Size = new System.Drawing.Size(33, 27);
            this.txtMinTo.TabIndex = 39;
            this.txtMinTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtMinFrom
            // 
            this.txtMinFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinFrom.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtMinFrom.Location = new System.Drawing.Point(246, 1);
            this.txtMinFrom.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.txtMinFrom.Name = "txtMinFrom";
            this.txtMinFrom.Size = new System.Drawing.Size(33, 27);
            this.txtMinFrom.TabIndex = 35;
            this.txtMinFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtHourTo
            // 
            this.txtHourTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHourTo.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtHourTo.Location = new System.Drawing.Point(1, 1);
            this.txtHourTo.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.txtHourTo.Name = "txtHourTo";
            this.txtHourTo.Size = new System.Drawing.Size(33, 27);
            this.txtHourTo.TabIndex = 41;
            this.txtHourTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.labelX6.Location = new System.Drawing.Point(32, 0);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(10, 21);
            this.labelX6.TabIndex = 40;
            this.labelX6.Text = ":";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtDateFrom
            // 
            this.txtDateFrom.AllowNull = false;
            this.txtDateFrom.BackColor = System.Drawing.Color.White;
            this.txtDateFrom.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDateFrom.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateFrom.DisabledBackColor = System.Drawing.Color.White;
            this.txtDateFrom.EnterToTab = true;
            this.txtDateFrom.EscToClose = true;
            this.txtDateFrom.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.txtDateFrom.FocusBackColor = System.Drawing.Color.Yellow;
            this.txtDateFrom.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtDateFrom.FocusForeColor = System.Drawing.Color.Blue;
            this.txtDateFrom.FocusTextSelect = true;
            this.txtDateFrom.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtDateFrom.ForeColor = System.Drawing.Color.Black;
            this.txtDateFrom.Location = new System.Drawing.Point(281, 0);
            this.txtDateFrom.MessageEmptyShowDialog = false;
            this.txtDateFrom.MessegeEmpty = "";
            this.txtDateFrom.MessegeEmptyInFormRight = true;
            this.txtDateFrom.MessegeEmptyShowInForm = false;
            this.txtDateFrom.MiladiDate = new System.DateTime(2024, 1, 10, 3, 55, 24, 12);
            this.txtDateFrom.Name = "txtDateFrom";
            this.txtDateFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDateFrom.ShowNameOfDayOnToolTip = false;
            this.txtDateFrom.ShowToolTipText = false;
            this.txtDateFrom.Size = new System.Drawing.Size(98, 21);
            this.txtDateFrom.TabIndex = 1;
            this.txtDateFrom.Text = "1/9/2024 1";
            this.txtDateFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDateFrom.TootTipDelay = 5000;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.labelX4.Location = new System.Drawing.Point(236, 1);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(10, 20);
            this.labelX4.TabIndex = 36;
            this.labelX4.Text = ":";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label1.Location = new System.Drawing.Point(383, -3);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(32, 28);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "از : ";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHourFrom
            // 
            this.txtHourFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHourFrom.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtHourFrom.Location = new System.Drawing.Point(203, 1);
            this.txtHourFrom.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.txtHourFrom.Name = "txtHourFrom";
            this.txtHourFrom.Size = new System.Drawing.Size(33, 27);
            this.txtHourFrom.TabIndex = 37;
            this.txtHourFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDateTo
            // 
            this.txtDateTo.AllowNull = false;
            this.txtDateTo.BackColor = System.Drawing.Color.White;
            this.txtDateTo.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDateTo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateTo.DisabledBackColor = System.Drawing.Color.White;
            this.txtDateTo.EnterToTab = true;
            this.txtDateTo.EscToClose = true;
            this.txtDateTo.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.txtDateTo.FocusBackColor = System.Drawing.Color.Yellow;
            this.txtDateTo.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtDateTo.FocusForeColor = System.Drawing.Color.Blue;
            this.txtDateTo.FocusTextSelect = true;
            this.txtDateTo.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtDateTo.ForeColor = System.Drawing.Color.Black;
            this.txtDateTo.Location = new System.Drawing.Point(73, 0);
            this.txtDateTo.MessageEmptyShowDialog = false;
            this.txtDateTo.MessegeEmpty = "";
            this.txtDateTo.MessegeEmptyInFormRight = true;
            this.txtDateTo.MessegeEmptyShowInForm = false;
            this.txtDateTo.MiladiDate = new System.DateTime(2024, 1, 10, 3, 55, 24, 17);
            this.txtDateTo.Name = "txtDateTo";
            this.txtDateTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDateTo.ShowNameOfDayOnToolTip = false;
            this.txtDateTo.ShowToolTipText = false;
            this.txtDateTo.Size = new System.Drawing.Size(98, 22);
            this.txtDateTo.TabIndex = 3;
            this.txtDateTo.Text = "1/9/2024 1";
            this.txtDateTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDateTo.TootTipDelay = 5000;
            // 
            // Label2
            // 
            this.Label2.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label2.Location = new System.Drawing.Point(177, -3);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(30, 28);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "تا :";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbtnToday
            // 
            this.rbtnToday.AutoSize = true;
            this.rbtnToday.BackColor = System.Drawing.Color.Transparent;
            this.rbtnToday.Checked = true;
            this.rbtnToday.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnToday.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnToday.ForeColor = System.Drawing.Color.Black;
            this.rbtnToday.Location = new System.Drawing.Point(417, 3);
            this.rbtnToday.Name = "rbtnToday";
            this.rbtnToday.Size = new System.Drawing.Size(88, 24);
            this.rbtnToday.TabIndex = 0;
            this.rbtnToday.TabStop = true;
            this.rbtnToday.Text = "کارکرد امروز";
            this.rbtnToday.UseVisualStyleBackColor = false;
            this.rbtnToday.CheckedChanged += new System.EventHandler(this.rbtnToday_CheckedChanged);
            // 
            // rbtnInDate
            // 
            this.rbtnInDate.AutoSize = true;
            this.rbtnInDate.BackColor = System.Drawing.Color.Transparent;
            this.rbtnInDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnInDate.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnInDate.ForeColor = System.Drawing.Color.Black;
            this.rbtnInDate.Location = new System.Drawing.Point(438, 27);
            this.rbtnInDate.Name = "rbtnInDate";
            this.rbtnInDate.Size = new System.Drawing.Size(66, 24);
            this.rbtnInDate.TabIndex = 2;
            this.rbtnInDate.Text = "در تاریخ";
            this.rbtnInDate.UseVisualStyleBackColor = false;
            this.rbtnInDate.CheckedChanged += new System.EventHandler(this.rbtnToday_CheckedChanged);
            // 
            // LBLToday
            // 
            this.LBLToday.BackColor = System.Drawing.Color.Transparent;
            this.LBLToday.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLToday.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.LBLToday.Location = new System.Drawing.Point(3, 3);
            this.LBLToday.Name = "LBLToday";
            this.LBLToday.Size = new System.Drawing.Size(406, 22);
            this.LBLToday.TabIndex = 16;
            this.LBLToday.Text = "Today";
            this.LBLToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rbtnAllDate
            // 
            this.rbtnAllDate.AutoSize = true;
            this.rbtnAllDate.BackColor = System.Drawing.Color.Transparent;
            this.rbtnAllDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllDate.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnAllDate.ForeColor = System.Drawing.Color.Black;
            this.rbtnAllDate.Location = new System.Drawing.Point(417, 83);
            this.rbtnAllDate.Name = "rbtnAllDate";
            this.rbtnAllDate.Size = new System.Drawing.Size(88, 24);
            this.rbtnAllDate.TabIndex = 4;
            this.rbtnAllDate.Text = "کلیه تاریخ ها";
            this.rbtnAllDate.UseVisualStyleBackColor = false;
            this.rbtnAllDate.CheckedChanged += new System.EventHandler(this.rbtnToday_CheckedChanged);
            // 
            // rbtnBetweenDate
            // 
            this.rbtnBetweenDate.AutoSize = true;
            this.rbtnBetweenDate.BackColor = System.Drawing.Color.Transparent;
            this.rbtnBetweenDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnBetweenDate.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnBetweenDate.ForeColor = System.Drawing.Color.Black;
            this.rbtnBetweenDate.Location = new System.Drawing.Point(410, 54);
            this.rbtnBetweenDate.Name = "rbtnBetweenDate";
            this.rbtnBetweenDate.Size = new System.Drawing.Size(95, 24);
            this.rbtnBetweenDate.TabIndex = 3;
            this.rbtnBetweenDate.Text = "مابین دو تاریخ";
            this.rbtnBetweenDate.UseVisualStyleBackColor = false;
            this.rbtnBetweenDate.CheckedChanged += new System.EventHandler(this.rbtnToday_CheckedChanged);
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 40;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new System.Drawing.Point(2, 406);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(536, 54);
            this.ucGroupBox2.TabIndex = 1092;
            this.ucGroupBox2.Title = "        عنوان";
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(15, 417);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(152, 30);
            this.btn_cancel.TabIndex = 1094;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "تایید (F5)";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(170, 417);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(247, 30);
            this.btnOk.TabIndex = 1093;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Accept;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // frmDepotReceiptFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 462);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.pnlDate);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.ucGroupBox5);
            this.Controls.Add(this.grpTafsil);
            this.Controls.Add(this.ucGroupBox4);
            this.Controls.Add(this.grpKind);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDepotReceiptFilter";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDepotReceiptFilter_FormClosed);
            this.Load += new System.EventHandler(this.frmDepotReceiptFilter_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDepotReceiptFilter_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteTafsil)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).EndInit();
            this.pnlDate.ResumeLayout(false);
            this.pnlDate.PerformLayout();
            this.pnlInDate.ResumeLayout(false);
            this.pnlBetweenDate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMinTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHourTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHourFrom)).EndInit();
            this.ResumeLayout(false);

        }

        private FormCustom.UC.UcGroupBox grpKind;
        private FormCustom.UC.UcGroupBox grpTafsil;
        private System.Windows.Forms.Panel panel1;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        internal System.Windows.Forms.Panel pnlDate;
        private System.Windows.Forms.Panel pnlInDate;
        private FormCustom.CurrencyTextBox.DateBoxFa txtInDate;
        private System.Windows.Forms.Panel pnlBetweenDate;
        private System.Windows.Forms.NumericUpDown txtMinTo;
        private System.Windows.Forms.NumericUpDown txtMinFrom;
        private System.Windows.Forms.NumericUpDown txtHourTo;
        internal System.Windows.Forms.Label labelX6;
        private FormCustom.CurrencyTextBox.DateBoxFa txtDateFrom;
        internal System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.NumericUpDown txtHourFrom;
        private FormCustom.CurrencyTextBox.DateBoxFa txtDateTo;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.RadioButton rbtnToday;
        private System.Windows.Forms.RadioButton rbtnInDate;
        private System.Windows.Forms.Label LBLToday;
        private System.Windows.Forms.RadioButton rbtnAllDate;
        private System.Windows.Forms.RadioButton rbtnBetweenDate;
        private System.Windows.Forms.RadioButton rbtnIsNotTemp;
        private System.Windows.Forms.RadioButton rbtnIsTemp;
        private System.Windows.Forms.RadioButton rbtnAllTemp;
        internal System.Windows.Forms.TextBox txtTafsil;
        internal System.Windows.Forms.Label lblTafsil;
        internal System.Windows.Forms.PictureBox picDeleteTafsil;
        private FormCustom.UC.UcButtons btnSearchTafsil;
        internal System.Windows.Forms.ComboBox cmbCashier;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private FormCustom.UC.UcButtons btn_cancel;
        private FormCustom.UC.UcButtons btnOk;
        private System.Windows.Forms.BindingSource CashierBindingSource;
    }
}
