namespace AccountingUi.Products.Product.SubForms
{
    partial class frm01_ProductPublicInfo
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlPublicInfo = new System.Windows.Forms.Panel();
            this.ucProductBarcodeSummery1 = new AccountingUi.Products.Product.UC.UcProductBarcodeSummery();
            this.cmbGroup = new UcMultiSelectComboBox();
            this.ProductGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucProductPrice1 = new AccountingUi.Products.Product.UC.UcProductPrice();
            this.picGroup = new System.Windows.Forms.PictureBox();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.picOrderPoint = new System.Windows.Forms.PictureBox();
            this.picAppendFile = new System.Windows.Forms.PictureBox();
            this.picDeletePic = new System.Windows.Forms.PictureBox();
            this.picAddPic = new System.Windows.Forms.PictureBox();
            this.TXTDescription = new System.Windows.Forms.TextBox();
            this.Label9 = new System.Windows.Forms.Label();
            this.PIC = new System.Windows.Forms.PictureBox();
            this.txtNameForDisplay = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ucAllVariations = new AccountingUi.Products.Variation.UserControls.UcAllVariationSelect();
            this.BTNVahed = new FormCustom.UC.UcButtons();
            this.CMBVahed = new System.Windows.Forms.ComboBox();
            this.ProductsvahedBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.Label4 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.TXTName = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.LBLCode = new System.Windows.Forms.Label();
            this.Label20 = new System.Windows.Forms.Label();
            this.TXTDateCreate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.grpPublicInfo = new FormCustom.UC.UcGroupBox();
            this.grpVariations = new FormCustom.UC.UcGroupBox();
            this.ucprdName1 = new AccountingUi.Products.Product.UC.UCPRDName();
            this.pnlPublicInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGroup)).BeginInit();
            this.pnlInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeletePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsvahedBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlPublicInfo
            // 
            this.pnlPublicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPublicInfo.Controls.Add(this.ucProductBarcodeSummery1);
            this.pnlPublicInfo.Controls.Add(this.cmbGroup);
            this.pnlPublicInfo.Controls.Add(this.ucProductPrice1);
            this.pnlPublicInfo.Controls.Add(this.picGroup);
            this.pnlPublicInfo.Controls.Add(this.pnlInfo);
            this.pnlPublicInfo.Controls.Add(this.ucAllVariations);
            this.pnlPublicInfo.Controls.Add(this.BTNVahed);
            this.pnlPublicInfo.Controls.Add(this.CMBVahed);
            this.pnlPublicInfo.Controls.Add(this.Label4);
            this.pnlPublicInfo.Controls.Add(this.Label3);
            this.pnlPublicInfo.Controls.Add(this.TXTName);
            this.pnlPublicInfo.Controls.Add(this.Label1);
            this.pnlPublicInfo.Controls.Add(this.LBLCode);
            this.pnlPublicInfo.Controls.Add(this.Label20);
            this.pnlPublicInfo.Controls.Add(this.TXTDateCreate);
            this.pnlPublicInfo.Controls.Add(this.grpPublicInfo);
            this.pnlPublicInfo.Controls.Add(this.grpVariations);
            this.pnlPublicInfo.Controls.Add(this.ucprdName1);
            this.pnlPublicInfo.Location = new System.Drawing.Point(-2, -1);
            this.pnlPublicInfo.Name = "pnlPublicInfo";
            this.pnlPublicInfo.Size = new System.Drawing.Size(512, 498);
            this.pnlPublicInfo.TabIndex = 0;
            // 
            // ucProductBarcodeSummery1
            // 
            this.ucProductBarcodeSummery1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucProductBarcodeSummery1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucProductBarcodeSummery1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductBarcodeSummery1.Location = new System.Drawing.Point(249, 34);
            this.ucProductBarcodeSummery1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductBarcodeSummery1.Name = "ucProductBarcodeSummery1";
            this.ucProductBarcodeSummery1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductBarcodeSummery1.Size = new System.Drawing.Size(246, 34);
            this.ucProductBarcodeSummery1.TabIndex = 145;
            // 
            // cmbGroup
            // 
            this.cmbGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbGroup.DataSource = this.ProductGroupBindingSource;
            this.cmbGroup.DisplayMember = "FullGroupParentName";
            this.cmbGroup.DropDownHeight = 1;
            this.cmbGroup.FormattingEnabled = true;
            this.cmbGroup.IntegralHeight = false;
            this.cmbGroup.Location = new System.Drawing.Point(253, 70);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(182, 28);
            this.cmbGroup.TabIndex = 146;
            this.cmbGroup.ValueMember = "Guid";
            this.cmbGroup.SelectedValueChanged += new System.EventHandler(this.cmbGroup_SelectedValueChanged);
            this.cmbGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ucProductMultiGroup1_KeyDown);
            // 
            // ProductGroupBindingSource
            // 
            this.ProductGroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
            // 
            // ucProductPrice1
            // 
            this.ucProductPrice1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucProductPrice1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductPrice1.Location = new System.Drawing.Point(17, 257);
            this.ucProductPrice1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductPrice1.Name = "ucProductPrice1";
            this.ucProductPrice1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductPrice1.Size = new System.Drawing.Size(418, 233);
            this.ucProductPrice1.TabIndex = 5;
            // 
            // picGroup
            // 
            this.picGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picGroup.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.picGroup.Image = global::AccountingUi.Properties.Resources.Info;
            this.picGroup.Location = new System.Drawing.Point(241, 65);
            this.picGroup.Name = "picGroup";
            this.picGroup.Size = new System.Drawing.Size(10, 15);
            this.picGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picGroup.TabIndex = 44;
            this.picGroup.TabStop = false;
            // 
            // pnlInfo
            // 
            this.pnlInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInfo.Controls.Add(this.picOrderPoint);
            this.pnlInfo.Controls.Add(this.picAppendFile);
            this.pnlInfo.Controls.Add(this.picDeletePic);
            this.pnlInfo.Controls.Add(this.picAddPic);
            this.pnlInfo.Controls.Add(this.TXTDescription);
            this.pnlInfo.Controls.Add(this.Label9);
            this.pnlInfo.Controls.Add(this.PIC);
            this.pnlInfo.Controls.Add(this.txtNameForDisplay);
            this.pnlInfo.Controls.Add(this.label5);
            this.pnlInfo.Location = new System.Drawing.Point(8, 135);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(490, 125);
            this.pnlInfo.TabIndex = 4;
            // 
            // picOrderPoint
            // 
            this.picOrderPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picOrderPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picOrderPoint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOrderPoint.Image = global::AccountingUi.Properties.Resources.NP_Inventory_warning;
            this.picOrderPoint.Location = new System.Drawing.Point(3, 91);
            this.picOrderPoint.Name = "picOrderPoint";
            this.picOrderPoint.Size = new System.Drawing.Size(35, 27);
            this.picOrderPoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picOrderPoint.TabIndex = 44;
            this.picOrderPoint.TabStop = false;
            this.picOrderPoint.Click += new System.EventHandler(this.picOrderPoint_Click);
            // 
            // picAppendFile
            // 
            this.picAppendFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picAppendFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picAppendFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAppendFile.Image = global::AccountingUi.Properties.Resources.NP_Attachment;
            this.picAppendFile.Location = new System.Drawing.Point(3, 62);
            this.picAppendFile.Name = "picAppendFile";
            this.picAppendFile.Size = new System.Drawing.Size(35, 27);
            this.picAppendFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAppendFile.TabIndex = 44;
            this.picAppendFile.TabStop = false;
            this.picAppendFile.Click += new System.EventHandler(this.picAppendFile_Click);
            // 
            // picDeletePic
            // 
            this.picDeletePic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picDeletePic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picDeletePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDeletePic.Image = global::AccountingUi.Properties.Resources.NP_close;
            this.picDeletePic.Location = new System.Drawing.Point(3, 33);
            this.picDeletePic.Name = "picDeletePic";
            this.picDeletePic.Size = new System.Drawing.Size(35, 27);
            this.picDeletePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDeletePic.TabIndex = 44;
            this.picDeletePic.TabStop = false;
            this.picDeletePic.Click += new System.EventHandler(this.btnDeleteImage_OnClick);
            // 
            // picAddPic
            // 
            this.picAddPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picAddPic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picAddPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAddPic.Image = global::AccountingUi.Properties.Resources.add2;
            this.picAddPic.Location = new System.Drawing.Point(3, 4);
            this.picAddPic.Name = "picAddPic";
            this.picAddPic.Size = new System.Drawing.Size(35, 27);
            this.picAddPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAddPic.TabIndex = 44;
            this.picAddPic.TabStop = false;
            this.picAddPic.Click += new System.EventHandler(this.btnAddPic_OnClick);
            // 
            // TXTDescription
            // 
            this.TXTDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTDescription.Location = new System.Drawing.Point(174, 36);
            this.TXTDescription.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTDescription.Multiline = true;
            this.TXTDescription.Name = "TXTDescription";
            this.TXTDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TXTDescription.Size = new System.Drawing.Size(253, 80);
            this.TXTDescription.TabIndex = 1;
            this.TXTDescription.Enter += new System.EventHandler(this.TXTName_Enter);
            this.TXTDescription.Leave += new System.EventHandler(this.TXTName_Leave);
            // 
            // Label9
            // 
            this.Label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label9.AutoSize = true;
            this.Label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label9.Location = new System.Drawing.Point(429, 41);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(68, 20);
            this.Label9.TabIndex = 21;
            this.Label9.Text = "&[توضیحات]:";
            this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PIC
            // 
            this.PIC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PIC.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PIC.Location = new System.Drawing.Point(44, 4);
            this.PIC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PIC.Name = "PIC";
            this.PIC.Size = new System.Drawing.Size(124, 112);
            this.PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PIC.TabIndex = 133;
            this.PIC.TabStop = false;
            this.PIC.Click += new System.EventHandler(this.PIC_Click);
            // 
            // txtNameForDisplay
            // 
            this.txtNameForDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNameForDisplay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtNameForDisplay.Location = new System.Drawing.Point(174, 4);
            this.txtNameForDisplay.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtNameForDisplay.Name = "txtNameForDisplay";
            this.txtNameForDisplay.Size = new System.Drawing.Size(253, 27);
            this.txtNameForDisplay.TabIndex = 0;
            this.txtNameForDisplay.TextChanged += new System.EventHandler(this.TXTName_TextChanged);
            this.txtNameForDisplay.Enter += new System.EventHandler(this.TXTName_Enter);
            this.txtNameForDisplay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTName_KeyDown);
            this.txtNameForDisplay.Leave += new System.EventHandler(this.TXTName_Leave);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label5.Location = new System.Drawing.Point(422, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(75, 20);
            this.label5.TabIndex = 12;
            this.label5.Text = "[نام نمایشی]:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucAllVariations
            // 
            this.ucAllVariations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAllVariations.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucAllVariations.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAllVariations.Location = new System.Drawing.Point(17, 298);
            this.ucAllVariations.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAllVariations.Name = "ucAllVariations";
            this.ucAllVariations.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAllVariations.Size = new System.Drawing.Size(481, 190);
            this.ucAllVariations.TabIndex = 0;
            // 
            // BTNVahed
            // 
            this.BTNVahed.BackColor = System.Drawing.Color.Transparent;
            this.BTNVahed.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.BTNVahed.DisplayText = "...";
            this.BTNVahed.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNVahed.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNVahed.Id = 0;
            this.BTNVahed.IsShowMoreDetails = true;
            this.BTNVahed.Location = new System.Drawing.Point(17, 70);
            this.BTNVahed.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNVahed.Name = "BTNVahed";
            this.BTNVahed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNVahed.Size = new System.Drawing.Size(33, 28);
            this.BTNVahed.TabIndex = 18;
            this.BTNVahed.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNVahed.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNVahed.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNVahed_OnClick);
            // 
            // CMBVahed
            // 
            this.CMBVahed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CMBVahed.DataSource = this.ProductsvahedBindingSource;
            this.CMBVahed.DisplayMember = "name";
            this.CMBVahed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBVahed.FormattingEnabled = true;
            this.CMBVahed.Location = new System.Drawing.Point(52, 70);
            this.CMBVahed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CMBVahed.Name = "CMBVahed";
            this.CMBVahed.Size = new System.Drawing.Size(124, 28);
            this.CMBVahed.TabIndex = 2;
            this.CMBVahed.ValueMember = "Guid";
            this.CMBVahed.SelectedValueChanged += new System.EventHandler(this.CMBVahed_SelectedValueChanged);
            this.CMBVahed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CMBVahed_KeyDown);
            // 
            // ProductsvahedBindingSource
            // 
            this.ProductsvahedBindingSource.DataSource = typeof(EntityCache.Business.PrdVahedBusiness);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label4.Location = new System.Drawing.Point(182, 73);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(65, 20);
            this.Label4.TabIndex = 15;
            this.Label4.Text = "&[واحد کالا]:";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label3
            // 
            this.Label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label3.AutoSize = true;
            this.Label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label3.Location = new System.Drawing.Point(442, 73);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(63, 20);
            this.Label3.TabIndex = 13;
            this.Label3.Text = "&[گروه کالا]:";
            this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTName
            // 
            this.TXTName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.TXTName.Location = new System.Drawing.Point(17, 104);
            this.TXTName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new System.Drawing.Size(418, 27);
            this.TXTName.TabIndex = 3;
            this.TXTName.TextChanged += new System.EventHandler(this.TXTName_TextChanged);
            this.TXTName.Enter += new System.EventHandler(this.TXTName_Enter);
            this.TXTName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTName_KeyDown);
            this.TXTName.Leave += new System.EventHandler(this.TXTName_Leave);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label1.Location = new System.Drawing.Point(450, 107);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(55, 20);
            this.Label1.TabIndex = 12;
            this.Label1.Text = "&[نام کالا]:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLCode
            // 
            this.LBLCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LBLCode.ForeColor = System.Drawing.Color.Red;
            this.LBLCode.Location = new System.Drawing.Point(7, 34);
            this.LBLCode.Name = "LBLCode";
            this.LBLCode.Size = new System.Drawing.Size(239, 66);
            this.LBLCode.TabIndex = 17;
            this.LBLCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LBLCode.Visible = false;
            // 
            // Label20
            // 
            this.Label20.AutoSize = true;
            this.Label20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label20.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label20.Location = new System.Drawing.Point(164, 40);
            this.Label20.Name = "Label20";
            this.Label20.Size = new System.Drawing.Size(77, 20);
            this.Label20.TabIndex = 16;
            this.Label20.Text = "[تاریخ ایجاد] :";
            this.Label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTDateCreate
            // 
            this.TXTDateCreate.AllowNull = false;
            this.TXTDateCreate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDateCreate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateCreate.EnterToTab = true;
            this.TXTDateCreate.EscToClose = true;
            this.TXTDateCreate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Numeric;
            this.TXTDateCreate.FocusBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.TXTDateCreate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateCreate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateCreate.FocusTextSelect = true;
            this.TXTDateCreate.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDateCreate.Location = new System.Drawing.Point(27, 37);
            this.TXTDateCreate.MessageEmptyShowDialog = false;
            this.TXTDateCreate.MessegeEmpty = "";
            this.TXTDateCreate.MessegeEmptyInFormRight = true;
            this.TXTDateCreate.MessegeEmptyShowInForm = false;
            this.TXTDateCreate.MiladiDate = new System.DateTime(2025, 10, 10, 5, 46, 50, 610);
            this.TXTDateCreate.Name = "TXTDateCreate";
            this.TXTDateCreate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateCreate.ShowNameOfDayOnToolTip = false;
            this.TXTDateCreate.ShowToolTipText = false;
            this.TXTDateCreate.Size = new System.Drawing.Size(129, 23);
            this.TXTDateCreate.TabIndex = 47;
            this.TXTDateCreate.TabStop = false;
            this.TXTDateCreate.Text = "2025/10/09";
            this.TXTDateCreate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateCreate.TootTipDelay = 500;
            // 
            // grpPublicInfo
            // 
            this.grpPublicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPublicInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpPublicInfo.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpPublicInfo.HeadHeight = 30;
            this.grpPublicInfo.IsShowHeader = true;
            this.grpPublicInfo.Location = new System.Drawing.Point(4, 3);
            this.grpPublicInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpPublicInfo.Name = "grpPublicInfo";
            this.grpPublicInfo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.grpPublicInfo.Size = new System.Drawing.Size(504, 264);
            this.grpPublicInfo.TabIndex = 6;
            this.grpPublicInfo.Title = "[اطلاعات عمومی]";
            // 
            // grpVariations
            // 
            this.grpVariations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVariations.BackColor = System.Drawing.Color.Transparent;
            this.grpVariations.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpVariations.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpVariations.HeadHeight = 30;
            this.grpVariations.IsShowHeader = true;
            this.grpVariations.Location = new System.Drawing.Point(4, 268);
            this.grpVariations.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpVariations.Name = "grpVariations";
            this.grpVariations.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.grpVariations.Size = new System.Drawing.Size(504, 230);
            this.grpVariations.TabIndex = 144;
            this.grpVariations.Title = "[ویژگی ها]";
            // 
            // ucprdName1
            // 
            this.ucprdName1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucprdName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucprdName1.Location = new System.Drawing.Point(17, 135);
            this.ucprdName1.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.ucprdName1.Name = "ucprdName1";
            this.ucprdName1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucprdName1.Size = new System.Drawing.Size(481, 354);
            this.ucprdName1.TabIndex = 19;
            this.ucprdName1.Visible = false;
            // 
            // frm01_ProductPublicInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(512, 499);
            this.Controls.Add(this.pnlPublicInfo);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm01_ProductPublicInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frm01_ProductPublicInfo_KeyDown);
            this.pnlPublicInfo.ResumeLayout(false);
            this.pnlPublicInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGroup)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeletePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAddPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsvahedBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlPublicInfo;
        private AccountingUi.Products.Variation.UserControls.UcAllVariationSelect ucAllVariations;
        internal System.Windows.Forms.PictureBox PIC;
        internal System.Windows.Forms.TextBox TXTDescription;
        internal System.Windows.Forms.Label Label9;
        private FormCustom.UC.UcButtons BTNVahed;
        internal System.Windows.Forms.ComboBox CMBVahed;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.TextBox TXTName;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label LBLCode;
        internal System.Windows.Forms.Label Label20;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateCreate;
        private FormCustom.UC.UcGroupBox grpPublicInfo;
        private AccountingUi.Products.Product.UC.UCPRDName ucprdName1;
        internal System.Windows.Forms.BindingSource ProductsvahedBindingSource;
        private FormCustom.UC.UcGroupBox grpVariations;
        private System.Windows.Forms.Panel pnlInfo;
        private AccountingUi.Products.Product.UC.UcProductPrice ucProductPrice1;
        internal System.Windows.Forms.PictureBox picDeletePic;
        internal System.Windows.Forms.PictureBox picAddPic;
        internal System.Windows.Forms.PictureBox picAppendFile;
        internal System.Windows.Forms.PictureBox picOrderPoint;
        internal System.Windows.Forms.TextBox txtNameForDisplay;
        internal System.Windows.Forms.Label label5;
        private AccountingUi.Products.Product.UC.UcProductBarcodeSummery ucProductBarcodeSummery1;
        private UcMultiSelectComboBox cmbGroup;
        private System.Windows.Forms.BindingSource ProductGroupBindingSource;
        internal System.Windows.Forms.PictureBox picGroup;
    }
}
