namespace AccountingUi.Khazane
{
    partial class frmCheque
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheque));
            this.panelEx3 = new FormCustom.UC.UcGroupBox();
            this.picAppendFile = new System.Windows.Forms.PictureBox();
            this.cmbChequeType = new FormCustom.ExtendedControls.CustomeComboBox();
            this.ChequeTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.chbSayadi = new System.Windows.Forms.CheckBox();
            this.pnlReception = new System.Windows.Forms.Panel();
            this.cmbSandouq = new FormCustom.ExtendedControls.CustomeComboBox();
            this.SandoghBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNSearchBankSuggest = new FormCustom.UC.UcButtons();
            this.CMBCheckBankSegest = new System.Windows.Forms.ComboBox();
            this.BankSegestBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label4 = new System.Windows.Forms.Label();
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
            this.pnlPardakht = new System.Windows.Forms.Panel();
            this.CMSCheckSH = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMSCanPardakhtOutOfDasteCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSCheckSHSave = new System.Windows.Forms.ToolStripMenuItem();
            this.btnChequeShSearchNumber = new FormCustom.UC.UcButtons();
            this.btnChequeShSearchBank = new FormCustom.UC.UcButtons();
            this.LBLShowAsnadePardakhtani = new System.Windows.Forms.LinkLabel();
            this.TXTCheckSHNumber = new System.Windows.Forms.NumericUpDown();
            this.CMBCheckSHBank = new FormCustom.ExtendedControls.CustomeComboBox();
            this.bankBusinessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.picQrCode = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChequeTypeBindingSource)).BeginInit();
            this.pnlReception.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankSegestBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).BeginInit();
            this.pnlPardakht.SuspendLayout();
            this.CMSCheckSH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTCheckSHNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankBusinessBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQrCode)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx3
            // 
            this.panelEx3.BackColor = System.Drawing.Color.Transparent;
            this.panelEx3.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelEx3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.panelEx3.HeadHeight = 40;
            this.panelEx3.IsShowHeader = false;
            this.panelEx3.Location = new System.Drawing.Point(2, 2);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelEx3.Size = new System.Drawing.Size(446, 536);
            this.panelEx3.TabIndex = 14;
            this.panelEx3.Title = "        عنوان";
            // 
            // picAppendFile
            // 
            this.picAppendFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picAppendFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAppendFile.Image = global::AccountingUi.Properties.Resources.AppendFile;
            this.picAppendFile.Location = new System.Drawing.Point(9, 302);
            this.picAppendFile.Name = "picAppendFile";
            this.picAppendFile.Size = new System.Drawing.Size(34, 32);
            this.picAppendFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAppendFile.TabIndex = 70;
            this.picAppendFile.TabStop = false;
            this.picAppendFile.Click += new System.EventHandler(this.picAppendFile_Click);
            // 
            // cmbChequeType
            // 
            this.cmbChequeType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbChequeType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbChequeType.DataSource = this.ChequeTypeBindingSource;
            this.cmbChequeType.DisplayMember = "ChequeTypeStr";
            this.cmbChequeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChequeType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.cmbChequeType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.cmbChequeType.FormattingEnabled = true;
            this.cmbChequeType.Location = new System.Drawing.Point(14, 274);
            this.cmbChequeType.Name = "cmbChequeType";
            this.cmbChequeType.Size = new System.Drawing.Size(309, 28);
            this.cmbChequeType.TabIndex = 6;
            this.cmbChequeType.ValueMember = "ChequeTypeShort";
            this.cmbChequeType.SelectedValueChanged += new System.EventHandler(this.cmbChequeType_SelectedValueChanged);
            // 
            // ChequeTypeBindingSource
            // 
            this.ChequeTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Cheque.ChequeTypeModel);
            // 
            // chbSayadi
            // 
            this.chbSayadi.AutoSize = true;
            this.chbSayadi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.chbSayadi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chbSayadi.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbSayadi.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.chbSayadi.Location = new System.Drawing.Point(110, 307);
            this.chbSayadi.Name = "chbSayadi";
            this.chbSayadi.Size = new System.Drawing.Size(213, 24);
            this.chbSayadi.TabIndex = 7;
            this.chbSayadi.Text = "[چک در سامانه صیادی ثبت شده است]";
            this.chbSayadi.UseVisualStyleBackColor = false;
            // 
            // pnlReception
            // 
            this.pnlReception.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.pnlReception.Controls.Add(this.cmbSandouq);
            this.pnlReception.Controls.Add(this.BTNSearchBankSuggest);
            this.pnlReception.Controls.Add(this.CMBCheckBankSegest);
            this.pnlReception.Controls.Add(this.label4);
            this.pnlReception.Controls.Add(this.Label10);
            this.pnlReception.Controls.Add(this.RBAshkhas);
            this.pnlReception.Controls.Add(this.Label7);
            this.pnlReception.Controls.Add(this.TXTPoshtnomreh);
            this.pnlReception.Controls.Add(this.Label6);
            this.pnlReception.Controls.Add(this.RBPersonal);
            this.pnlReception.Controls.Add(this.Label16);
            this.pnlReception.Controls.Add(this.TXTCheckHesab);
            this.pnlReception.Controls.Add(this.Label13);
            this.pnlReception.Controls.Add(this.TXTCheck_Number);
            this.pnlReception.Location = new System.Drawing.Point(4, 71);
            this.pnlReception.Name = "pnlReception";
            this.pnlReception.Size = new System.Drawing.Size(431, 197);
            this.pnlReception.TabIndex = 4;
            // 
            // cmbSandouq
            // 
            this.cmbSandouq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSandouq.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbSandouq.DataSource = this.SandoghBindingSource;
            this.cmbSandouq.DisplayMember = "Name";
            this.cmbSandouq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSandouq.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.cmbSandouq.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.cmbSandouq.FormattingEnabled = true;
            this.cmbSandouq.Location = new System.Drawing.Point(14, 40);
            this.cmbSandouq.Name = "cmbSandouq";
            this.cmbSandouq.Size = new System.Drawing.Size(305, 28);
            this.cmbSandouq.TabIndex = 2;
            this.cmbSandouq.ValueMember = "Guid";
            // 
            // SandoghBindingSource
            // 
            this.SandoghBindingSource.DataSource = typeof(EntityCache.Business.Accounting.SandoghBusiness);
            // 
            // BTNSearchBankSuggest
            // 
            this.BTNSearchBankSuggest.BackColor = System.Drawing.Color.Transparent;
            this.BTNSearchBankSuggest.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.BTNSearchBankSuggest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTNSearchBankSuggest.DisplayText = "...";
            this.BTNSearchBankSuggest.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNSearchBankSuggest.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNSearchBankSuggest.IsShowMoreDetails = true;
            this.BTNSearchBankSuggest.Location = new System.Drawing.Point(14, 7);
            this.BTNSearchBankSuggest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNSearchBankSuggest.Name = "BTNSearchBankSuggest";
            this.BTNSearchBankSuggest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNSearchBankSuggest.Size = new System.Drawing.Size(32, 26);
            this.BTNSearchBankSuggest.TabIndex = 1;
            this.BTNSearchBankSuggest.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.BTNSearchBankSuggest.Type = FormCustom.UC.EnButtonType.Default;
            this.BTNSearchBankSuggest.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNSearchBankSuggest_OnClick);
            // 
            // CMBCheckBankSegest
            // 
            this.CMBCheckBankSegest.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.CMBCheckBankSegest.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.CMBCheckBankSegest.DataSource = this.BankSegestBindingSource;
            this.CMBCheckBankSegest.DisplayMember = "BankName";
            this.CMBCheckBankSegest.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CMBCheckBankSegest.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.CMBCheckBankSegest.FormattingEnabled = true;
            this.CMBCheckBankSegest.Location = new System.Drawing.Point(53, 7);
            this.CMBCheckBankSegest.Name = "CMBCheckBankSegest";
            this.CMBCheckBankSegest.Size = new System.Drawing.Size(266, 28);
            this.CMBCheckBankSegest.TabIndex = 0;
            this.CMBCheckBankSegest.ValueMember = "Guid";
            // 
            // BankSegestBindingSource
            // 
            this.BankSegestBindingSource.DataSource = typeof(EntityCache.Business.SuggestedBankBusiness);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(346, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 20);
            this.label4.TabIndex = 62;
            this.label4.Text = "صندوق پذیرنده:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label10
            // 
            this.Label10.AutoSize = true;
            this.Label10.BackColor = System.Drawing.Color.Transparent;
            this.Label10.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label10.Location = new System.Drawing.Point(346, 10);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(88, 20);
            this.Label10.TabIndex = 62;
            this.Label10.Text = "بانک صادرکننده:";
            this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBAshkhas
            // 
            this.RBAshkhas.BackColor = System.Drawing.Color.Transparent;
            this.RBAshkhas.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBAshkhas.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBAshkhas.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.RBAshkhas.Location = new System.Drawing.Point(204, 73);
            this.RBAshkhas.Name = "RBAshkhas";
            this.RBAshkhas.Size = new System.Drawing.Size(115, 29);
            this.RBAshkhas.TabIndex = 3;
            this.RBAshkhas.Text = "چک اشخاص";
            this.RBAshkhas.UseVisualStyleBackColor = false;
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.BackColor = System.Drawing.Color.Transparent;
            this.Label7.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label7.Location = new System.Drawing.Point(401, 77);
            this.Label7.Name = "Label7";
            this.Label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label7.Size = new System.Drawing.Size(33, 20);
            this.Label7.TabIndex = 70;
            this.Label7.Text = "نوع :";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTPoshtnomreh
            // 
            this.TXTPoshtnomreh.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTPoshtnomreh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTPoshtnomreh.Location = new System.Drawing.Point(14, 134);
            this.TXTPoshtnomreh.MaxLength = 15;
            this.TXTPoshtnomreh.Name = "TXTPoshtnomreh";
            this.TXTPoshtnomreh.Size = new System.Drawing.Size(305, 27);
            this.TXTPoshtnomreh.TabIndex = 6;
            this.TXTPoshtnomreh.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTPoshtnomreh.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // Label6
            // 
            this.Label6.AutoSize = true;
            this.Label6.BackColor = System.Drawing.Color.Transparent;
            this.Label6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label6.Location = new System.Drawing.Point(346, 169);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(88, 20);
            this.Label6.TabIndex = 65;
            this.Label6.Text = "[شماره حساب :]";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBPersonal
            // 
            this.RBPersonal.BackColor = System.Drawing.Color.Transparent;
            this.RBPersonal.Checked = true;
            this.RBPersonal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBPersonal.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBPersonal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.RBPersonal.Location = new System.Drawing.Point(72, 73);
            this.RBPersonal.Name = "RBPersonal";
            this.RBPersonal.Size = new System.Drawing.Size(115, 29);
            this.RBPersonal.TabIndex = 4;
            this.RBPersonal.TabStop = true;
            this.RBPersonal.Text = "چک شخصی";
            this.RBPersonal.UseVisualStyleBackColor = false;
            // 
            // Label16
            // 
            this.Label16.AutoSize = true;
            this.Label16.BackColor = System.Drawing.Color.Transparent;
            this.Label16.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label16.Location = new System.Drawing.Point(359, 137);
            this.Label16.Name = "Label16";
            this.Label16.Size = new System.Drawing.Size(75, 20);
            this.Label16.TabIndex = 46;
            this.Label16.Text = "[پشت نمره :]";
            this.Label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTCheckHesab
            // 
            this.TXTCheckHesab.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCheckHesab.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTCheckHesab.Location = new System.Drawing.Point(14, 166);
            this.TXTCheckHesab.MaxLength = 20;
            this.TXTCheckHesab.Name = "TXTCheckHesab";
            this.TXTCheckHesab.Size = new System.Drawing.Size(305, 27);
            this.TXTCheckHesab.TabIndex = 7;
            this.TXTCheckHesab.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTCheckHesab.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // Label13
            // 
            this.Label13.AutoSize = true;
            this.Label13.BackColor = System.Drawing.Color.Transparent;
            this.Label13.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label13.Location = new System.Drawing.Point(345, 109);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(89, 20);
            this.Label13.TabIndex = 67;
            this.Label13.Text = "[شماره سریال :]";
            this.Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTCheck_Number
            // 
            this.TXTCheck_Number.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCheck_Number.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTCheck_Number.Location = new System.Drawing.Point(14, 102);
            this.TXTCheck_Number.MaxLength = 20;
            this.TXTCheck_Number.Name = "TXTCheck_Number";
            this.TXTCheck_Number.Size = new System.Drawing.Size(305, 27);
            this.TXTCheck_Number.TabIndex = 5;
            this.TXTCheck_Number.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTCheck_Number.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // TXTNaghdiYear
            // 
            this.TXTNaghdiYear.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiYear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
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
            this.TXTNaghdiYear.Size = new System.Drawing.Size(58, 27);
            this.TXTNaghdiYear.TabIndex = 2;
            this.TXTNaghdiYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiYear.Value = new decimal(new int[] {
            1387,
            0,
            0,
            0});
            this.TXTNaghdiYear.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiYear.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiYear.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label23.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label23.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label23.Location = new System.Drawing.Point(386, 433);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(48, 20);
            this.Label23.TabIndex = 53;
            this.Label23.Text = "[شرح :]";
            this.Label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghdiDesc
            // 
            this.TXTNaghdiDesc.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghdiDesc.Location = new System.Drawing.Point(14, 430);
            this.TXTNaghdiDesc.MaxLength = 200;
            this.TXTNaghdiDesc.Multiline = true;
            this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            this.TXTNaghdiDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TXTNaghdiDesc.Size = new System.Drawing.Size(305, 96);
            this.TXTNaghdiDesc.TabIndex = 11;
            this.TXTNaghdiDesc.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiDesc.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblDateTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDateTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDateTitle.Location = new System.Drawing.Point(342, 11);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new System.Drawing.Size(92, 20);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ سررسید:]";
            this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghd_Price
            // 
            this.TXTNaghd_Price.AllowEmpty = false;
            this.TXTNaghd_Price.BackColor = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.TXTNaghd_Price.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTNaghd_Price.CurrencyFormat = "N0";
            this.TXTNaghd_Price.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghd_Price.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTNaghd_Price.GetColoresFromSettingDLL = false;
            this.TXTNaghd_Price.HandleKeydown = false;
            this.TXTNaghd_Price.Location = new System.Drawing.Point(160, 42);
            this.TXTNaghd_Price.MaxLength = 19;
            this.TXTNaghd_Price.Name = "TXTNaghd_Price";
            this.TXTNaghd_Price.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TXTNaghd_Price.SendShiftTabAfterDown = true;
            this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterUP = true;
            this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTNaghd_Price.ShowToolTipText = true;
            this.TXTNaghd_Price.Size = new System.Drawing.Size(160, 27);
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
            this.TXTNaghd_Price.Leave += new System.EventHandler(this.TXTNaghd_Price_Leave);
            // 
            // TXTNaghdiDay
            // 
            this.TXTNaghdiDay.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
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
            this.TXTNaghdiDay.Size = new System.Drawing.Size(47, 27);
            this.TXTNaghdiDay.TabIndex = 0;
            this.TXTNaghdiDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiDay.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiDay.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiDay.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // TXTNaghdiMonth
            // 
            this.TXTNaghdiMonth.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiMonth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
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
            this.TXTNaghdiMonth.Size = new System.Drawing.Size(43, 27);
            this.TXTNaghdiMonth.TabIndex = 1;
            this.TXTNaghdiMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TXTNaghdiMonth.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiMonth.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiMonth.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // LBLNaghd_Price
            // 
            this.LBLNaghd_Price.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLNaghd_Price.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLNaghd_Price.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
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
            this.Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(386, 45);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(46, 20);
            this.Label1.TabIndex = 45;
            this.Label1.Text = "[مبلغ :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label34.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label34.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label34.Location = new System.Drawing.Point(341, 402);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(93, 20);
            this.label34.TabIndex = 68;
            this.label34.Text = "[شناسه صیادی :]";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLNaghdiDate
            // 
            this.LBLNaghdiDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLNaghdiDate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLNaghdiDate.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghdiDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghdiDate.Location = new System.Drawing.Point(14, 7);
            this.LBLNaghdiDate.Name = "LBLNaghdiDate";
            this.LBLNaghdiDate.Size = new System.Drawing.Size(140, 29);
            this.LBLNaghdiDate.TabIndex = 52;
            this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            this.LBLNaghdiDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(373, 277);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 20);
            this.label3.TabIndex = 66;
            this.label3.Text = "[نوع چک:]";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label19.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label19.Location = new System.Drawing.Point(328, 340);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(106, 20);
            this.label19.TabIndex = 66;
            this.label19.Text = "[کد ملی/اقتصادی :]";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label21.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label21.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label21.Location = new System.Drawing.Point(336, 372);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(98, 20);
            this.label21.TabIndex = 69;
            this.label21.Text = "[نام طرف حساب :]";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtChequeMSayadiIdentity
            // 
            this.txtChequeMSayadiIdentity.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtChequeMSayadiIdentity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtChequeMSayadiIdentity.Location = new System.Drawing.Point(15, 399);
            this.txtChequeMSayadiIdentity.MaxLength = 20;
            this.txtChequeMSayadiIdentity.Name = "txtChequeMSayadiIdentity";
            this.txtChequeMSayadiIdentity.Size = new System.Drawing.Size(305, 27);
            this.txtChequeMSayadiIdentity.TabIndex = 10;
            this.txtChequeMSayadiIdentity.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.txtChequeMSayadiIdentity.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // txtChequeMName
            // 
            this.txtChequeMName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtChequeMName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtChequeMName.Location = new System.Drawing.Point(15, 369);
            this.txtChequeMName.MaxLength = 200;
            this.txtChequeMName.Name = "txtChequeMName";
            this.txtChequeMName.Size = new System.Drawing.Size(305, 27);
            this.txtChequeMName.TabIndex = 9;
            this.txtChequeMName.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.txtChequeMName.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // txtChequeMNationalCode
            // 
            this.txtChequeMNationalCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtChequeMNationalCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtChequeMNationalCode.Location = new System.Drawing.Point(15, 337);
            this.txtChequeMNationalCode.MaxLength = 20;
            this.txtChequeMNationalCode.Name = "txtChequeMNationalCode";
            this.txtChequeMNationalCode.Size = new System.Drawing.Size(305, 27);
            this.txtChequeMNationalCode.TabIndex = 8;
            this.txtChequeMNationalCode.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.txtChequeMNationalCode.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // pnlPardakht
            // 
            this.pnlPardakht.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.pnlPardakht.ContextMenuStrip = this.CMSCheckSH;
            this.pnlPardakht.Controls.Add(this.btnChequeShSearchNumber);
            this.pnlPardakht.Controls.Add(this.btnChequeShSearchBank);
            this.pnlPardakht.Controls.Add(this.LBLShowAsnadePardakhtani);
            this.pnlPardakht.Controls.Add(this.TXTCheckSHNumber);
            this.pnlPardakht.Controls.Add(this.CMBCheckSHBank);
            this.pnlPardakht.Controls.Add(this.label2);
            this.pnlPardakht.Controls.Add(this.label8);
            this.pnlPardakht.Location = new System.Drawing.Point(6, 74);
            this.pnlPardakht.Name = "pnlPardakht";
            this.pnlPardakht.Size = new System.Drawing.Size(432, 109);
            this.pnlPardakht.TabIndex = 5;
            // 
            // CMSCheckSH
            // 
            this.CMSCheckSH.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CMSCheckSH.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.CMSCheckSH.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMSCanPardakhtOutOfDasteCheck,
            this.ToolStripSeparator1,
            this.CMSCheckSHSave});
            this.CMSCheckSH.Name = "CMSCheckSH";
            this.CMSCheckSH.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CMSCheckSH.Size = new System.Drawing.Size(339, 58);
            // 
            // CMSCanPardakhtOutOfDasteCheck
            // 
            this.CMSCanPardakhtOutOfDasteCheck.CheckOnClick = true;
            this.CMSCanPardakhtOutOfDasteCheck.Name = "CMSCanPardakhtOutOfDasteCheck";
            this.CMSCanPardakhtOutOfDasteCheck.Size = new System.Drawing.Size(338, 24);
            this.CMSCanPardakhtOutOfDasteCheck.Text = "چک پرداختنی خارج از سریال دسته چک پذیرفته نشود";
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(335, 6);
            // 
            // CMSCheckSHSave
            // 
            this.CMSCheckSHSave.Name = "CMSCheckSHSave";
            this.CMSCheckSHSave.Size = new System.Drawing.Size(338, 24);
            this.CMSCheckSHSave.Text = "ذخیره تنظیمات فرم";
            // 
            // btnChequeShSearchNumber
            // 
            this.btnChequeShSearchNumber.BackColor = System.Drawing.Color.Transparent;
            this.btnChequeShSearchNumber.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnChequeShSearchNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChequeShSearchNumber.DisplayText = "...";
            this.btnChequeShSearchNumber.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeShSearchNumber.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnChequeShSearchNumber.IsShowMoreDetails = true;
            this.btnChequeShSearchNumber.Location = new System.Drawing.Point(17, 42);
            this.btnChequeShSearchNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnChequeShSearchNumber.Name = "btnChequeShSearchNumber";
            this.btnChequeShSearchNumber.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnChequeShSearchNumber.Size = new System.Drawing.Size(37, 26);
            this.btnChequeShSearchNumber.TabIndex = 3;
            this.btnChequeShSearchNumber.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeShSearchNumber.Type = FormCustom.UC.EnButtonType.Default;
            this.btnChequeShSearchNumber.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnChequeShSearchNumber_OnClick);
            // 
            // btnChequeShSearchBank
            // 
            this.btnChequeShSearchBank.BackColor = System.Drawing.Color.Transparent;
            this.btnChequeShSearchBank.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnChequeShSearchBank.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChequeShSearchBank.DisplayText = "...";
            this.btnChequeShSearchBank.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeShSearchBank.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnChequeShSearchBank.IsShowMoreDetails = true;
            this.btnChequeShSearchBank.Location = new System.Drawing.Point(17, 3);
            this.btnChequeShSearchBank.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnChequeShSearchBank.Name = "btnChequeShSearchBank";
            this.btnChequeShSearchBank.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnChequeShSearchBank.Size = new System.Drawing.Size(37, 26);
            this.btnChequeShSearchBank.TabIndex = 1;
            this.btnChequeShSearchBank.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeShSearchBank.Type = FormCustom.UC.EnButtonType.Default;
            this.btnChequeShSearchBank.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnChequeShSearchBank_OnClick);
            // 
            // LBLShowAsnadePardakhtani
            // 
            this.LBLShowAsnadePardakhtani.BackColor = System.Drawing.Color.Transparent;
            this.LBLShowAsnadePardakhtani.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLShowAsnadePardakhtani.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLShowAsnadePardakhtani.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LBLShowAsnadePardakhtani.Location = new System.Drawing.Point(3, 74);
            this.LBLShowAsnadePardakhtani.Name = "LBLShowAsnadePardakhtani";
            this.LBLShowAsnadePardakhtani.Size = new System.Drawing.Size(416, 34);
            this.LBLShowAsnadePardakhtani.TabIndex = 4;
            this.LBLShowAsnadePardakhtani.TabStop = true;
            this.LBLShowAsnadePardakhtani.Text = "[نمایش اسناد پرداختنی]";
            this.LBLShowAsnadePardakhtani.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LBLShowAsnadePardakhtani.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LBLShowAsnadePardakhtani_LinkClicked);
            // 
            // TXTCheckSHNumber
            // 
            this.TXTCheckSHNumber.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCheckSHNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTCheckSHNumber.Location = new System.Drawing.Point(61, 42);
            this.TXTCheckSHNumber.Maximum = new decimal(new int[] {
            -727379969,
            232,
            0,
            0});
            this.TXTCheckSHNumber.Name = "TXTCheckSHNumber";
            this.TXTCheckSHNumber.Size = new System.Drawing.Size(258, 27);
            this.TXTCheckSHNumber.TabIndex = 2;
            this.TXTCheckSHNumber.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTCheckSHNumber.Leave += new System.EventHandler(this.TXTCheckSHNumber_Leave);
            // 
            // CMBCheckSHBank
            // 
            this.CMBCheckSHBank.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CMBCheckSHBank.DataSource = this.bankBusinessBindingSource;
            this.CMBCheckSHBank.DisplayMember = "FullName";
            this.CMBCheckSHBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBCheckSHBank.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CMBCheckSHBank.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.CMBCheckSHBank.FormattingEnabled = true;
            this.CMBCheckSHBank.Location = new System.Drawing.Point(61, 3);
            this.CMBCheckSHBank.Name = "CMBCheckSHBank";
            this.CMBCheckSHBank.Size = new System.Drawing.Size(258, 28);
            this.CMBCheckSHBank.TabIndex = 0;
            this.CMBCheckSHBank.ValueMember = "Guid";
            // 
            // bankBusinessBindingSource
            // 
            this.bankBusinessBindingSource.DataSource = typeof(EntityCache.Business.Accounting.BankBusiness);
            this.bankBusinessBindingSource.CurrentChanged += new System.EventHandler(this.bankBusinessBindingSource_CurrentChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(383, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 20);
            this.label2.TabIndex = 62;
            this.label2.Text = "[بانک :]";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(344, 44);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 20);
            this.label8.TabIndex = 67;
            this.label8.Text = "[شماره سریال :]";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(18, 548);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 13;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Default;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(258, 548);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(164, 28);
            this.BTNInsert.TabIndex = 12;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Primary;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // picQrCode
            // 
            this.picQrCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picQrCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picQrCode.Image = global::AccountingUi.Properties.Resources.qrcode;
            this.picQrCode.Location = new System.Drawing.Point(45, 302);
            this.picQrCode.Name = "picQrCode";
            this.picQrCode.Size = new System.Drawing.Size(34, 32);
            this.picQrCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picQrCode.TabIndex = 70;
            this.picQrCode.TabStop = false;
            this.picQrCode.Click += new System.EventHandler(this.picQrCode_Click);
            // 
            // frmCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 580);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.pnlPardakht);
            this.Controls.Add(this.picQrCode);
            this.Controls.Add(this.picAppendFile);
            this.Controls.Add(this.cmbChequeType);
            this.Controls.Add(this.chbSayadi);
            this.Controls.Add(this.pnlReception);
            this.Controls.Add(this.TXTNaghdiYear);
            this.Controls.Add(this.Label23);
            this.Controls.Add(this.TXTNaghdiDesc);
            this.Controls.Add(this.lblDateTitle);
            this.Controls.Add(this.TXTNaghd_Price);
            this.Controls.Add(this.TXTNaghdiDay);
            this.Controls.Add(this.TXTNaghdiMonth);
            this.Controls.Add(this.LBLNaghd_Price);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.LBLNaghdiDate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.txtChequeMSayadiIdentity);
            this.Controls.Add(this.txtChequeMName);
            this.Controls.Add(this.txtChequeMNationalCode);
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChequeSh";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmChequeSh_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmChequeSh_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChequeTypeBindingSource)).EndInit();
            this.pnlReception.ResumeLayout(false);
            this.pnlReception.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankSegestBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).EndInit();
            this.pnlPardakht.ResumeLayout(false);
            this.pnlPardakht.PerformLayout();
            this.CMSCheckSH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TXTCheckSHNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankBusinessBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picQrCode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FormCustom.UC.UcGroupBox panelEx3;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiYear;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.TextBox TXTNaghdiDesc;
        internal System.Windows.Forms.Label lblDateTitle;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiDay;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiMonth;
        internal System.Windows.Forms.Label LBLNaghd_Price;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label LBLNaghdiDate;
        private System.Windows.Forms.Panel pnlReception;
        internal System.Windows.Forms.ComboBox CMBCheckBankSegest;
        internal System.Windows.Forms.Label Label10;
        internal System.Windows.Forms.RadioButton RBAshkhas;
        internal System.Windows.Forms.Label Label7;
        internal System.Windows.Forms.RadioButton RBPersonal;
        internal System.Windows.Forms.TextBox TXTCheck_Number;
        internal System.Windows.Forms.Label Label13;
        internal System.Windows.Forms.TextBox TXTPoshtnomreh;
        internal System.Windows.Forms.Label Label16;
        internal System.Windows.Forms.Label Label6;
        internal System.Windows.Forms.TextBox TXTCheckHesab;
        internal System.Windows.Forms.Label label34;
        internal System.Windows.Forms.Label label21;
        internal System.Windows.Forms.Label label19;
        internal System.Windows.Forms.TextBox txtChequeMSayadiIdentity;
        internal System.Windows.Forms.TextBox txtChequeMName;
        internal System.Windows.Forms.TextBox txtChequeMNationalCode;
        private System.Windows.Forms.Panel pnlPardakht;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label8;
        internal FormCustom.ExtendedControls.CustomeComboBox CMBCheckSHBank;
        internal System.Windows.Forms.NumericUpDown TXTCheckSHNumber;
        internal System.Windows.Forms.LinkLabel LBLShowAsnadePardakhtani;
        private FormCustom.UC.UcButtons BTNSearchBankSuggest;
        private FormCustom.UC.UcButtons btnChequeShSearchNumber;
        private FormCustom.UC.UcButtons btnChequeShSearchBank;
        internal System.Windows.Forms.BindingSource BankSegestBindingSource;
        private System.Windows.Forms.BindingSource bankBusinessBindingSource;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
        internal System.Windows.Forms.ContextMenuStrip CMSCheckSH;
        internal System.Windows.Forms.ToolStripMenuItem CMSCanPardakhtOutOfDasteCheck;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem CMSCheckSHSave;
        private System.Windows.Forms.CheckBox chbSayadi;
        internal System.Windows.Forms.Label label3;
        internal FormCustom.ExtendedControls.CustomeComboBox cmbChequeType;
        internal System.Windows.Forms.BindingSource ChequeTypeBindingSource;
        internal FormCustom.ExtendedControls.CustomeComboBox cmbSandouq;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.BindingSource SandoghBindingSource;
        private System.Windows.Forms.PictureBox picAppendFile;
        private System.Windows.Forms.PictureBox picQrCode;
    }
}
