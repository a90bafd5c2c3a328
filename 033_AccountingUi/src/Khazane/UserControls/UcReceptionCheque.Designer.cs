using FormCustom.ExtendedControls;

namespace AccountingUi.Khazane.UserControls
{
    partial class UcReceptionCheque
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.BindingSource ChequeTypeBindingSource;
        internal System.Windows.Forms.BindingSource BankSegestBindingSource;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal CustomeComboBox cmbChequeType;
        private System.Windows.Forms.CheckBox chbSayadi;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiYear;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.TextBox TXTNaghdiDesc;
        internal System.Windows.Forms.Label lblDateTitle;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiDay;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiMonth;
        internal System.Windows.Forms.Label LBLNaghd_Price;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label label34;
        internal System.Windows.Forms.Label LBLNaghdiDate;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Label label19;
        internal System.Windows.Forms.Label label21;
        internal System.Windows.Forms.TextBox txtChequeMSayadiIdentity;
        internal System.Windows.Forms.TextBox txtChequeMName;
        internal System.Windows.Forms.TextBox txtChequeMNationalCode;
        private FormCustom.UC.UcButtons BTNSearchBankSuggest;
        internal System.Windows.Forms.ComboBox CMBCheckBankSegest;
        internal System.Windows.Forms.Label Label10;
        internal System.Windows.Forms.RadioButton RBAshkhas;
        internal System.Windows.Forms.Label Label7;
        internal System.Windows.Forms.TextBox TXTPoshtnomreh;
        internal System.Windows.Forms.Label Label6;
        internal System.Windows.Forms.RadioButton RBPersonal;
        internal System.Windows.Forms.Label Label16;
        internal System.Windows.Forms.TextBox TXTCheckHesab;
        internal System.Windows.Forms.Label Label13;
        internal System.Windows.Forms.TextBox TXTCheck_Number;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ChequeTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BankSegestBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.BTNSearchBankSuggest = new FormCustom.UC.UcButtons();
            this.CMBCheckBankSegest = new System.Windows.Forms.ComboBox();
            this.Label10 = new System.Windows.Forms.Label();
            this.RBAshkhas = new System.Windows.Forms.RadioButton();
            this.Label7 = new System.Windows.Forms.Label();
            this.TXTPoshtnomreh = new System.Windows.Forms.TextBox();
            this.Label6 = new System.Windows.Forms.Label();
            this.RBPersonal = new System.Windows.Forms.RadioButton();
            this.Label16 = new System.Windows.Forms.Label();
            this.TXTCheckHesab = new System.Windows.Forms.TextBox();
            this.Label13 = new System.Windows.Forms.Label();
            this.TXTCheck_Number = new System.Windows.Forms.TextBox();
            this.cmbChequeType = new CustomeComboBox();
            this.chbSayadi = new System.Windows.Forms.CheckBox();
            this.TXTNaghdiYear = new System.Windows.Forms.NumericUpDown();
            this.Label23 = new System.Windows.Forms.Label();
            this.TXTNaghdiDesc = new System.Windows.Forms.TextBox();
            this.lblDateTitle = new System.Windows.Forms.Label();
            this.TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTNaghdiDay = new System.Windows.Forms.NumericUpDown();
            this.TXTNaghdiMonth = new System.Windows.Forms.NumericUpDown();
            this.LBLNaghd_Price = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.LBLNaghdiDate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtChequeMSayadiIdentity = new System.Windows.Forms.TextBox();
            this.txtChequeMName = new System.Windows.Forms.TextBox();
            this.txtChequeMNationalCode = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.ChequeTypeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankSegestBindingSource)).BeginInit();
            this.panelEx3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).BeginInit();
            this.SuspendLayout();
            // 
            // ChequeTypeBindingSource
            // 
            this.ChequeTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Cheque.ChequeTypeModel);
            // 
            // BankSegestBindingSource
            // 
            this.BankSegestBindingSource.DataSource = typeof(EntityCache.Business.SuggestedBankBusiness);
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.BTNSearchBankSuggest);
            this.panelEx3.Controls.Add(this.CMBCheckBankSegest);
            this.panelEx3.Controls.Add(this.Label10);
            this.panelEx3.Controls.Add(this.RBAshkhas);
            this.panelEx3.Controls.Add(this.Label7);
            this.panelEx3.Controls.Add(this.TXTPoshtnomreh);
            this.panelEx3.Controls.Add(this.Label6);
            this.panelEx3.Controls.Add(this.RBPersonal);
            this.panelEx3.Controls.Add(this.Label16);
            this.panelEx3.Controls.Add(this.TXTCheckHesab);
            this.panelEx3.Controls.Add(this.Label13);
            this.panelEx3.Controls.Add(this.TXTCheck_Number);
            this.panelEx3.Controls.Add(this.cmbChequeType);
            this.panelEx3.Controls.Add(this.chbSayadi);
            this.panelEx3.Controls.Add(this.TXTNaghdiYear);
            this.panelEx3.Controls.Add(this.Label23);
            this.panelEx3.Controls.Add(this.TXTNaghdiDesc);
            this.panelEx3.Controls.Add(this.lblDateTitle);
            this.panelEx3.Controls.Add(this.TXTNaghd_Price);
            this.panelEx3.Controls.Add(this.TXTNaghdiDay);
            this.panelEx3.Controls.Add(this.TXTNaghdiMonth);
            this.panelEx3.Controls.Add(this.LBLNaghd_Price);
            this.panelEx3.Controls.Add(this.Label1);
            this.panelEx3.Controls.Add(this.label34);
            this.panelEx3.Controls.Add(this.LBLNaghdiDate);
            this.panelEx3.Controls.Add(this.label3);
            this.panelEx3.Controls.Add(this.label19);
            this.panelEx3.Controls.Add(this.label21);
            this.panelEx3.Controls.Add(this.txtChequeMSayadiIdentity);
            this.panelEx3.Controls.Add(this.txtChequeMName);
            this.panelEx3.Controls.Add(this.txtChequeMNationalCode);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(1, 1);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(446, 496);
            // 
            // 
            // 
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 0;
            // 
            // BTNSearchBankSuggest
            // 
            this.BTNSearchBankSuggest.BackColor = System.Drawing.Color.Transparent;
            this.BTNSearchBankSuggest.CornerType = FormCustom.UC.EnButtonCornerType.LeftBottom;
            this.BTNSearchBankSuggest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTNSearchBankSuggest.DisplayText = "...";
            this.BTNSearchBankSuggest.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNSearchBankSuggest.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNSearchBankSuggest.IsShowMoreDetails = true;
            this.BTNSearchBankSuggest.Location = new System.Drawing.Point(16, 74);
            this.BTNSearchBankSuggest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNSearchBankSuggest.Name = "BTNSearchBankSuggest";
            this.BTNSearchBankSuggest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNSearchBankSuggest.Size = new System.Drawing.Size(32, 26);
            this.BTNSearchBankSuggest.TabIndex = 72;
            this.BTNSearchBankSuggest.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.BTNSearchBankSuggest.Type = FormCustom.UC.EnButtonType.Public;
            this.BTNSearchBankSuggest.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNSearchBankSuggest_OnClick);
            // 
            // CMBCheckBankSegest
            // 
            this.CMBCheckBankSegest.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.CMBCheckBankSegest.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.CMBCheckBankSegest.DataSource = this.BankSegestBindingSource;
            this.CMBCheckBankSegest.DisplayMember = "BankName";
            this.CMBCheckBankSegest.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.CMBCheckBankSegest.FormattingEnabled = true;
            this.CMBCheckBankSegest.Location = new System.Drawing.Point(55, 74);
            this.CMBCheckBankSegest.Name = "CMBCheckBankSegest";
            this.CMBCheckBankSegest.Size = new System.Drawing.Size(266, 35);
            this.CMBCheckBankSegest.TabIndex = 4;
            this.CMBCheckBankSegest.ValueMember = "Guid";
            // 
            // Label10
            // 
            this.Label10.AutoSize = true;
            this.Label10.BackColor = System.Drawing.Color.Transparent;
            this.Label10.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label10.Location = new System.Drawing.Point(385, 77);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(74, 28);
            this.Label10.TabIndex = 79;
            this.Label10.Text = "[بانک :]";
            this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBAshkhas
            // 
            this.RBAshkhas.BackColor = System.Drawing.Color.Transparent;
            this.RBAshkhas.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBAshkhas.Location = new System.Drawing.Point(206, 102);
            this.RBAshkhas.Name = "RBAshkhas";
            this.RBAshkhas.Size = new System.Drawing.Size(115, 29);
            this.RBAshkhas.TabIndex = 5;
            this.RBAshkhas.Text = "[چک اشخاص]";
            this.RBAshkhas.UseVisualStyleBackColor = false;
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.BackColor = System.Drawing.Color.Transparent;
            this.Label7.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label7.Location = new System.Drawing.Point(392, 107);
            this.Label7.Name = "Label7";
            this.Label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label7.Size = new System.Drawing.Size(62, 28);
            this.Label7.TabIndex = 82;
            this.Label7.Text = "[نوع :]";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTPoshtnomreh
            // 
            this.TXTPoshtnomreh.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTPoshtnomreh.Location = new System.Drawing.Point(16, 163);
            this.TXTPoshtnomreh.MaxLength = 15;
            this.TXTPoshtnomreh.Name = "TXTPoshtnomreh";
            this.TXTPoshtnomreh.Size = new System.Drawing.Size(305, 35);
            this.TXTPoshtnomreh.TabIndex = 8;
            // 
            // Label6
            // 
            this.Label6.AutoSize = true;
            this.Label6.BackColor = System.Drawing.Color.Transparent;
            this.Label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label6.Location = new System.Drawing.Point(354, 201);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(134, 28);
            this.Label6.TabIndex = 80;
            this.Label6.Text = "[شماره حساب :]";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBPersonal
            // 
            this.RBPersonal.BackColor = System.Drawing.Color.Transparent;
            this.RBPersonal.Checked = true;
            this.RBPersonal.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.RBPersonal.Location = new System.Drawing.Point(74, 102);
            this.RBPersonal.Name = "RBPersonal";
            this.RBPersonal.Size = new System.Drawing.Size(115, 29);
            this.RBPersonal.TabIndex = 6;
            this.RBPersonal.TabStop = true;
            this.RBPersonal.Text = "[چک شخصی]";
            this.RBPersonal.UseVisualStyleBackColor = false;
            // 
            // Label16
            // 
            this.Label16.AutoSize = true;
            this.Label16.BackColor = System.Drawing.Color.Transparent;
            this.Label16.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label16.Location = new System.Drawing.Point(361, 166);
            this.Label16.Name = "Label16";
            this.Label16.Size = new System.Drawing.Size(111, 28);
            this.Label16.TabIndex = 78;
            this.Label16.Text = "[پشت نمره :]";
            this.Label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTCheckHesab
            // 
            this.TXTCheckHesab.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTCheckHesab.Location = new System.Drawing.Point(16, 195);
            this.TXTCheckHesab.MaxLength = 20;
            this.TXTCheckHesab.Name = "TXTCheckHesab";
            this.TXTCheckHesab.Size = new System.Drawing.Size(305, 35);
            this.TXTCheckHesab.TabIndex = 9;
            // 
            // Label13
            // 
            this.Label13.AutoSize = true;
            this.Label13.BackColor = System.Drawing.Color.Transparent;
            this.Label13.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label13.Location = new System.Drawing.Point(354, 134);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(132, 28);
            this.Label13.TabIndex = 81;
            this.Label13.Text = "[شماره سریال :]";
            this.Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTCheck_Number
            // 
            this.TXTCheck_Number.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTCheck_Number.ForeColor = System.Drawing.Color.Red;
            this.TXTCheck_Number.Location = new System.Drawing.Point(16, 131);
            this.TXTCheck_Number.MaxLength = 20;
            this.TXTCheck_Number.Name = "TXTCheck_Number";
            this.TXTCheck_Number.Size = new System.Drawing.Size(305, 35);
            this.TXTCheck_Number.TabIndex = 7;
            // 
            // cmbChequeType
            // 
            this.cmbChequeType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbChequeType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbChequeType.DataSource = this.ChequeTypeBindingSource;
            this.cmbChequeType.DisplayMember = "ChequeTypeStr";
            this.cmbChequeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChequeType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.cmbChequeType.FormattingEnabled = true;
            this.cmbChequeType.Location = new System.Drawing.Point(14, 227);
            this.cmbChequeType.Name = "cmbChequeType";
            this.cmbChequeType.Size = new System.Drawing.Size(305, 35);
            this.cmbChequeType.TabIndex = 10;
            this.cmbChequeType.ValueMember = "ChequeTypeShort";
            this.cmbChequeType.SelectedValueChanged += new System.EventHandler(this.cmbChequeType_SelectedValueChanged);
            // 
            // chbSayadi
            // 
            this.chbSayadi.AutoSize = true;
            this.chbSayadi.BackColor = System.Drawing.Color.Transparent;
            this.chbSayadi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbSayadi.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.chbSayadi.Location = new System.Drawing.Point(113, 260);
            this.chbSayadi.Name = "chbSayadi";
            this.chbSayadi.Size = new System.Drawing.Size(333, 32);
            this.chbSayadi.TabIndex = 11;
            this.chbSayadi.Text = "[چک در سامانه صیادی ثبت شده است]";
            this.chbSayadi.UseVisualStyleBackColor = false;
            // 
            // TXTNaghdiYear
            // 
            this.TXTNaghdiYear.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiYear.Location = new System.Drawing.Point(160, 10);
            this.TXTNaghdiYear.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.TXTNaghdiYear.Minimum = new decimal(new int[] {
            1370,
            0,
            0,
            0});
            this.TXTNaghdiYear.Name = "TXTNaghdiYear";
            this.TXTNaghdiYear.Size = new System.Drawing.Size(58, 35);
            this.TXTNaghdiYear.TabIndex = 2;
            this.TXTNaghdiYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiYear.Value = new decimal(new int[] {
            1387,
            0,
            0,
            0});
            this.TXTNaghdiYear.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiYear.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.BackColor = System.Drawing.Color.Transparent;
            this.Label23.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label23.Location = new System.Drawing.Point(384, 390);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(71, 28);
            this.Label23.TabIndex = 53;
            this.Label23.Text = "[شرح :]";
            this.Label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghdiDesc
            // 
            this.TXTNaghdiDesc.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiDesc.ForeColor = System.Drawing.Color.Black;
            this.TXTNaghdiDesc.Location = new System.Drawing.Point(14, 387);
            this.TXTNaghdiDesc.MaxLength = 200;
            this.TXTNaghdiDesc.Multiline = true;
            this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            this.TXTNaghdiDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TXTNaghdiDesc.Size = new System.Drawing.Size(305, 98);
            this.TXTNaghdiDesc.TabIndex = 15;
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblDateTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDateTitle.Location = new System.Drawing.Point(355, 12);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new System.Drawing.Size(139, 28);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ سررسید:]";
            this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghd_Price
            // 
            this.TXTNaghd_Price.AllowEmpty = false;
            this.TXTNaghd_Price.BackColor = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTNaghd_Price.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTNaghd_Price.CurrencyFormat = "N0";
            this.TXTNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghd_Price.ForeColor = System.Drawing.Color.Black;
            this.TXTNaghd_Price.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTNaghd_Price.GetColoresFromSettingDLL = true;
            this.TXTNaghd_Price.HandleKeydown = false;
            this.TXTNaghd_Price.Location = new System.Drawing.Point(160, 42);
            this.TXTNaghd_Price.MaxLength = 19;
            this.TXTNaghd_Price.Name = "TXTNaghd_Price";
            this.TXTNaghd_Price.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TXTNaghd_Price.SendShiftTabAfterDown = true;
            this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterUP = true;
            this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.RialToman;
            this.TXTNaghd_Price.ShowToolTipText = true;
            this.TXTNaghd_Price.Size = new System.Drawing.Size(160, 35);
            this.TXTNaghd_Price.TabIndex = 3;
            this.TXTNaghd_Price.Text = "0";
            this.TXTNaghd_Price.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ToolTipPostFix = "";
            this.TXTNaghd_Price.TootTipDelay = 10000;
            this.TXTNaghd_Price.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTNaghd_Price.TextChanged += new System.EventHandler(this.TXTNaghd_Price_TextChanged);
            // 
            // TXTNaghdiDay
            // 
            this.TXTNaghdiDay.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiDay.Location = new System.Drawing.Point(273, 10);
            this.TXTNaghdiDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.TXTNaghdiDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiDay.Name = "TXTNaghdiDay";
            this.TXTNaghdiDay.Size = new System.Drawing.Size(47, 35);
            this.TXTNaghdiDay.TabIndex = 0;
            this.TXTNaghdiDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiDay.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiDay.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            // 
            // TXTNaghdiMonth
            // 
            this.TXTNaghdiMonth.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiMonth.Location = new System.Drawing.Point(224, 10);
            this.TXTNaghdiMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.TXTNaghdiMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiMonth.Name = "TXTNaghdiMonth";
            this.TXTNaghdiMonth.Size = new System.Drawing.Size(43, 35);
            this.TXTNaghdiMonth.TabIndex = 1;
            this.TXTNaghdiMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiMonth.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiMonth.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            // 
            // LBLNaghd_Price
            // 
            this.LBLNaghd_Price.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLNaghd_Price.BackColor = System.Drawing.Color.Transparent;
            this.LBLNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLNaghd_Price.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghd_Price.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghd_Price.Location = new System.Drawing.Point(8, 40);
            this.LBLNaghd_Price.Name = "LBLNaghd_Price";
            this.LBLNaghd_Price.Size = new System.Drawing.Size(146, 29);
            this.LBLNaghd_Price.TabIndex = 46;
            this.LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
            this.LBLNaghd_Price.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(386, 45);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(70, 28);
            this.Label1.TabIndex = 45;
            this.Label1.Text = "[مبلغ :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.BackColor = System.Drawing.Color.Transparent;
            this.label34.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label34.Location = new System.Drawing.Point(343, 357);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(143, 28);
            this.label34.TabIndex = 68;
            this.label34.Text = "[شناسه صیادی :]";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLNaghdiDate
            // 
            this.LBLNaghdiDate.BackColor = System.Drawing.Color.Transparent;
            this.LBLNaghdiDate.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLNaghdiDate.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghdiDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghdiDate.Location = new System.Drawing.Point(3, 7);
            this.LBLNaghdiDate.Name = "LBLNaghdiDate";
            this.LBLNaghdiDate.Size = new System.Drawing.Size(151, 29);
            this.LBLNaghdiDate.TabIndex = 52;
            this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            this.LBLNaghdiDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(367, 230);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 28);
            this.label3.TabIndex = 66;
            this.label3.Text = "[نوع چک:]";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label19.Location = new System.Drawing.Point(325, 292);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(175, 28);
            this.label19.TabIndex = 66;
            this.label19.Text = "[کد ملی/اقتصادی :]";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label21.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label21.Location = new System.Drawing.Point(343, 325);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(150, 28);
            this.label21.TabIndex = 69;
            this.label21.Text = "[نام طرف حساب :]";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtChequeMSayadiIdentity
            // 
            this.txtChequeMSayadiIdentity.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtChequeMSayadiIdentity.ForeColor = System.Drawing.Color.Red;
            this.txtChequeMSayadiIdentity.Location = new System.Drawing.Point(15, 354);
            this.txtChequeMSayadiIdentity.MaxLength = 20;
            this.txtChequeMSayadiIdentity.Name = "txtChequeMSayadiIdentity";
            this.txtChequeMSayadiIdentity.Size = new System.Drawing.Size(305, 35);
            this.txtChequeMSayadiIdentity.TabIndex = 14;
            // 
            // txtChequeMName
            // 
            this.txtChequeMName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtChequeMName.ForeColor = System.Drawing.Color.Black;
            this.txtChequeMName.Location = new System.Drawing.Point(15, 322);
            this.txtChequeMName.MaxLength = 200;
            this.txtChequeMName.Name = "txtChequeMName";
            this.txtChequeMName.Size = new System.Drawing.Size(305, 35);
            this.txtChequeMName.TabIndex = 13;
            // 
            // txtChequeMNationalCode
            // 
            this.txtChequeMNationalCode.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtChequeMNationalCode.ForeColor = System.Drawing.Color.Black;
            this.txtChequeMNationalCode.Location = new System.Drawing.Point(15, 290);
            this.txtChequeMNationalCode.MaxLength = 20;
            this.txtChequeMNationalCode.Name = "txtChequeMNationalCode";
            this.txtChequeMNationalCode.Size = new System.Drawing.Size(305, 35);
            this.txtChequeMNationalCode.TabIndex = 12;
            // 
            // UcReceptionCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcReceptionCheque";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(446, 496);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UcChequeSh_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ChequeTypeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankSegestBindingSource)).EndInit();
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
