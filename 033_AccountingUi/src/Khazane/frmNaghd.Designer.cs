namespace AccountingUi.Khazane
{
    partial class frmNaghd
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNaghd));
            this.N_H = new System.Windows.Forms.NumericUpDown();
            this.Label22 = new System.Windows.Forms.Label();
            this.N_M = new System.Windows.Forms.NumericUpDown();
            this.Label23 = new System.Windows.Forms.Label();
            this.TXTNaghdiDesc = new System.Windows.Forms.TextBox();
            this.LBLNaghdiDate = new System.Windows.Forms.Label();
            this.TXTNaghdiYear = new System.Windows.Forms.NumericUpDown();
            this.TXTNaghdiMonth = new System.Windows.Forms.NumericUpDown();
            this.TXTNaghdiDay = new System.Windows.Forms.NumericUpDown();
            this.lblDateTitle = new System.Windows.Forms.Label();
            this.LBLMojodi = new System.Windows.Forms.Label();
            this.TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label9 = new System.Windows.Forms.Label();
            this.CMBSandogh = new FormCustom.ExtendedControls.CustomeComboBox();
            this.SandoghBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LBLNaghd_Price = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.panelEx3 = new FormCustom.UC.UcGroupBox();
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // N_H
            // 
            this.N_H.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.N_H.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.N_H.Location = new System.Drawing.Point(235, 10);
            this.N_H.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.Name = "N_H";
            this.N_H.Size = new System.Drawing.Size(45, 27);
            this.N_H.TabIndex = 7;
            this.N_H.Value = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_H.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.N_H.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // Label22
            // 
            this.Label22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label22.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label22.Location = new System.Drawing.Point(286, 10);
            this.Label22.Name = "Label22";
            this.Label22.Size = new System.Drawing.Size(10, 29);
            this.Label22.TabIndex = 47;
            this.Label22.Text = ":";
            this.Label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // N_M
            // 
            this.N_M.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.N_M.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.N_M.Location = new System.Drawing.Point(304, 10);
            this.N_M.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.Name = "N_M";
            this.N_M.Size = new System.Drawing.Size(45, 27);
            this.N_M.TabIndex = 6;
            this.N_M.Value = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_M.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.N_M.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label23.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label23.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label23.Location = new System.Drawing.Point(382, 140);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(48, 20);
            this.Label23.TabIndex = 53;
            this.Label23.Text = "[شرح] :";
            this.Label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghdiDesc
            // 
            this.TXTNaghdiDesc.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghdiDesc.Location = new System.Drawing.Point(12, 137);
            this.TXTNaghdiDesc.MaxLength = 200;
            this.TXTNaghdiDesc.Multiline = true;
            this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            this.TXTNaghdiDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TXTNaghdiDesc.Size = new System.Drawing.Size(337, 143);
            this.TXTNaghdiDesc.TabIndex = 2;
            // 
            // LBLNaghdiDate
            // 
            this.LBLNaghdiDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLNaghdiDate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLNaghdiDate.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghdiDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghdiDate.Location = new System.Drawing.Point(3, 40);
            this.LBLNaghdiDate.Name = "LBLNaghdiDate";
            this.LBLNaghdiDate.Size = new System.Drawing.Size(346, 29);
            this.LBLNaghdiDate.TabIndex = 52;
            this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            this.LBLNaghdiDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTNaghdiYear
            // 
            this.TXTNaghdiYear.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiYear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghdiYear.Location = new System.Drawing.Point(39, 10);
            this.TXTNaghdiYear.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
            this.TXTNaghdiYear.Minimum = new decimal(new int[] { 1370, 0, 0, 0 });
            this.TXTNaghdiYear.Name = "TXTNaghdiYear";
            this.TXTNaghdiYear.Size = new System.Drawing.Size(58, 27);
            this.TXTNaghdiYear.TabIndex = 5;
            this.TXTNaghdiYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiYear.Value = new decimal(new int[] { 1387, 0, 0, 0 });
            this.TXTNaghdiYear.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiYear.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.TXTNaghdiYear.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // TXTNaghdiMonth
            // 
            this.TXTNaghdiMonth.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiMonth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghdiMonth.Location = new System.Drawing.Point(103, 10);
            this.TXTNaghdiMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.TXTNaghdiMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.Name = "TXTNaghdiMonth";
            this.TXTNaghdiMonth.Size = new System.Drawing.Size(43, 27);
            this.TXTNaghdiMonth.TabIndex = 4;
            this.TXTNaghdiMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiMonth.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiMonth.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // TXTNaghdiDay
            // 
            this.TXTNaghdiDay.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTNaghdiDay.Location = new System.Drawing.Point(152, 10);
            this.TXTNaghdiDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.TXTNaghdiDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.Name = "TXTNaghdiDay";
            this.TXTNaghdiDay.Size = new System.Drawing.Size(47, 27);
            this.TXTNaghdiDay.TabIndex = 3;
            this.TXTNaghdiDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiDay.Enter += new System.EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiDay.Leave += new System.EventHandler(this.TXTDescription_Leave);
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblDateTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDateTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDateTitle.Location = new System.Drawing.Point(355, 12);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new System.Drawing.Size(79, 20);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ واریز] :";
            this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLMojodi
            // 
            this.LBLMojodi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLMojodi.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLMojodi.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.LBLMojodi.Location = new System.Drawing.Point(13, 104);
            this.LBLMojodi.Name = "LBLMojodi";
            this.LBLMojodi.Size = new System.Drawing.Size(171, 26);
            this.LBLMojodi.TabIndex = 50;
            this.LBLMojodi.Text = "------";
            this.LBLMojodi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.TXTNaghd_Price.Location = new System.Drawing.Point(189, 72);
            this.TXTNaghd_Price.MaxLength = 19;
            this.TXTNaghd_Price.Name = "TXTNaghd_Price";
            this.TXTNaghd_Price.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TXTNaghd_Price.SendShiftTabAfterDown = true;
            this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterUP = true;
            this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ShowInToolTip;
            this.TXTNaghd_Price.ShowToolTipText = true;
            this.TXTNaghd_Price.Size = new System.Drawing.Size(160, 27);
            this.TXTNaghd_Price.TabIndex = 0;
            this.TXTNaghd_Price.Text = "0";
            this.TXTNaghd_Price.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ToolTipPostFix = "";
            this.TXTNaghd_Price.TootTipDelay = 10000;
            this.TXTNaghd_Price.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.TXTNaghd_Price.TextChanged += new System.EventHandler(this.TXTNaghd_Price_TextChanged);
            // 
            // Label9
            // 
            this.Label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label9.AutoSize = true;
            this.Label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label9.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label9.Location = new System.Drawing.Point(369, 107);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(61, 20);
            this.Label9.TabIndex = 48;
            this.Label9.Text = "[صندوق] :";
            this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CMBSandogh
            // 
            this.CMBSandogh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CMBSandogh.DataSource = this.SandoghBindingSource;
            this.CMBSandogh.DisplayMember = "Name";
            this.CMBSandogh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBSandogh.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CMBSandogh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.CMBSandogh.FormattingEnabled = true;
            this.CMBSandogh.Location = new System.Drawing.Point(189, 104);
            this.CMBSandogh.Name = "CMBSandogh";
            this.CMBSandogh.Size = new System.Drawing.Size(160, 28);
            this.CMBSandogh.TabIndex = 1;
            this.CMBSandogh.ValueMember = "Guid";
            // 
            // SandoghBindingSource
            // 
            this.SandoghBindingSource.DataSource = typeof(EntityCache.Business.Accounting.SandoghBusiness);
            this.SandoghBindingSource.CurrentChanged += new System.EventHandler(this.SandoghBindingSource_CurrentChanged);
            // 
            // LBLNaghd_Price
            // 
            this.LBLNaghd_Price.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLNaghd_Price.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLNaghd_Price.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLNaghd_Price.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghd_Price.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghd_Price.Location = new System.Drawing.Point(4, 69);
            this.LBLNaghd_Price.Name = "LBLNaghd_Price";
            this.LBLNaghd_Price.Size = new System.Drawing.Size(180, 29);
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
            this.Label1.Location = new System.Drawing.Point(384, 75);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(46, 20);
            this.Label1.TabIndex = 45;
            this.Label1.Text = "[مبلغ] :";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelEx3
            // 
            this.panelEx3.BackColor = System.Drawing.Color.Transparent;
            this.panelEx3.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelEx3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.panelEx3.HeadHeight = 40;
            this.panelEx3.IsShowHeader = false;
            this.panelEx3.Location = new System.Drawing.Point(0, 0);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelEx3.Size = new System.Drawing.Size(446, 295);
            this.panelEx3.TabIndex = 0;
            this.panelEx3.Title = "        عنوان";
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(13, 305);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 2;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Cancel;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(212, 305);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(215, 28);
            this.BTNInsert.TabIndex = 1;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Ok;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // frmNaghd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 341);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.TXTNaghdiYear);
            this.Controls.Add(this.Label23);
            this.Controls.Add(this.N_H);
            this.Controls.Add(this.TXTNaghdiDesc);
            this.Controls.Add(this.LBLMojodi);
            this.Controls.Add(this.lblDateTitle);
            this.Controls.Add(this.Label22);
            this.Controls.Add(this.TXTNaghd_Price);
            this.Controls.Add(this.TXTNaghdiDay);
            this.Controls.Add(this.Label9);
            this.Controls.Add(this.N_M);
            this.Controls.Add(this.CMBSandogh);
            this.Controls.Add(this.TXTNaghdiMonth);
            this.Controls.Add(this.LBLNaghd_Price);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.LBLNaghdiDate);
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNaghd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmNaghd_FormClosed);
            this.Load += new System.EventHandler(this.frmNaghd_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNaghd_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.NumericUpDown N_H;
        internal System.Windows.Forms.Label Label22;
        internal System.Windows.Forms.NumericUpDown N_M;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.TextBox TXTNaghdiDesc;
        internal System.Windows.Forms.Label LBLNaghdiDate;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiYear;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiMonth;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiDay;
        internal System.Windows.Forms.Label lblDateTitle;
        internal System.Windows.Forms.Label LBLMojodi;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal System.Windows.Forms.Label Label9;
        internal FormCustom.ExtendedControls.CustomeComboBox CMBSandogh;
        internal System.Windows.Forms.Label LBLNaghd_Price;
        internal System.Windows.Forms.Label Label1;
        private FormCustom.UC.UcGroupBox panelEx3;
        internal System.Windows.Forms.BindingSource SandoghBindingSource;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
    }
}
