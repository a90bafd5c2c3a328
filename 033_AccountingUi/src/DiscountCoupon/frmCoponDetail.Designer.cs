namespace AccountingUi.DiscountCoupon
{
    partial class frmCoponDetail
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource bindTypeUse;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox picCustomerGroup;
        private System.Windows.Forms.PictureBox picIconCustomerGroup;
        private System.Windows.Forms.Label lblCustomerGroup;
        private System.Windows.Forms.PictureBox picProductGroup;
        private System.Windows.Forms.PictureBox picIconProductGroup;
        private System.Windows.Forms.Label lblProductGroup;
        private System.Windows.Forms.PictureBox picCustomer;
        private System.Windows.Forms.PictureBox picIconCustomer;
        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.PictureBox picProduct;
        private System.Windows.Forms.PictureBox picIconProduct;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.PictureBox picSetting;
        private System.Windows.Forms.PictureBox picIconSetting;
        private System.Windows.Forms.Label lbSetting;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlInformation;
        private FormCustom.UC.UcPercentAmount txtMaxBuy;
        private FormCustom.UC.UcPercentAmount txtMinBuy;
        private System.Windows.Forms.Label lblMaxDiscountTitle;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblCouponAmount;
        private System.Windows.Forms.ComboBox cbTypeDiscount;
        private System.Windows.Forms.Label label20;
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        private System.Windows.Forms.Panel pnlProduct;
        private AccountingUi.DiscountCoupon.Uc.UcSearchProduct SearchProduct;
        private System.Windows.Forms.Panel pnlCustomer;
        private AccountingUi.DiscountCoupon.Uc.UcSearchCustomer SearchCustomer;
        private System.Windows.Forms.Panel pnlProductGroup;
        private System.Windows.Forms.Panel pnlCustomerGroup;
        private FormCustom.UC.UcPercentAmount txtMaxDiscount;
        private FormCustom.UC.UcPercentAmount txtAmount;
        private AccountingUi.DiscountCoupon.Uc.UcSelectGift ucSelectGift;
        private AccountingUi.DiscountCoupon.Uc.UcSearchProductGroup ucSearchProductGroup1;
        private AccountingUi.DiscountCoupon.Uc.UcSearchCustomerGroup ucSearchCustomerGroup1;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private System.Windows.Forms.RadioButton rbtnSelectedCustomersNotContains;
        private System.Windows.Forms.RadioButton rbtnSelectedCustomersContains;
        private System.Windows.Forms.RadioButton rbtnAllCustomersContains;
        private System.Windows.Forms.RadioButton rbtnSelectedProductNotContains;
        private System.Windows.Forms.RadioButton rbtnSelectedProductContains;
        private System.Windows.Forms.RadioButton rbtnAllProductContains;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bindTypeUse = new System.Windows.Forms.BindingSource(this.components);
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.picCustomerGroup = new System.Windows.Forms.PictureBox();
            this.picIconCustomerGroup = new System.Windows.Forms.PictureBox();
            this.lblProduct = new System.Windows.Forms.Label();
            this.picIconProduct = new System.Windows.Forms.PictureBox();
            this.lblCustomerGroup = new System.Windows.Forms.Label();
            this.picProduct = new System.Windows.Forms.PictureBox();
            this.picProductGroup = new System.Windows.Forms.PictureBox();
            this.lblCustomer = new System.Windows.Forms.Label();
            this.picIconProductGroup = new System.Windows.Forms.PictureBox();
            this.picCustomer = new System.Windows.Forms.PictureBox();
            this.lblProductGroup = new System.Windows.Forms.Label();
            this.picIconCustomer = new System.Windows.Forms.PictureBox();
            this.picSetting = new System.Windows.Forms.PictureBox();
            this.picIconSetting = new System.Windows.Forms.PictureBox();
            this.lbSetting = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlInformation = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtnSelectedProductNotContains = new System.Windows.Forms.RadioButton();
            this.rbtnSelectedProductContains = new System.Windows.Forms.RadioButton();
            this.rbtnAllProductContains = new System.Windows.Forms.RadioButton();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbtnSelectedCustomersNotContains = new System.Windows.Forms.RadioButton();
            this.rbtnSelectedCustomersContains = new System.Windows.Forms.RadioButton();
            this.rbtnAllCustomersContains = new System.Windows.Forms.RadioButton();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.ucSelectGift = new AccountingUi.DiscountCoupon.Uc.UcSelectGift();
            this.txtMaxDiscount = new FormCustom.UC.UcPercentAmount();
            this.txtMaxBuy = new FormCustom.UC.UcPercentAmount();
            this.txtMinBuy = new FormCustom.UC.UcPercentAmount();
            this.lblMaxDiscountTitle = new System.Windows.Forms.Label();
            this.txtAmount = new FormCustom.UC.UcPercentAmount();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblCouponAmount = new System.Windows.Forms.Label();
            this.cbTypeDiscount = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.pnlProduct = new System.Windows.Forms.Panel();
            this.SearchProduct = new AccountingUi.DiscountCoupon.Uc.UcSearchProduct();
            this.pnlCustomer = new System.Windows.Forms.Panel();
            this.SearchCustomer = new AccountingUi.DiscountCoupon.Uc.UcSearchCustomer();
            this.pnlProductGroup = new System.Windows.Forms.Panel();
            this.ucSearchProductGroup1 = new AccountingUi.DiscountCoupon.Uc.UcSearchProductGroup();
            this.pnlCustomerGroup = new System.Windows.Forms.Panel();
            this.ucSearchCustomerGroup1 = new AccountingUi.DiscountCoupon.Uc.UcSearchCustomerGroup();
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeUse)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomerGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomerGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProductGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconSetting)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlInformation.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlProduct.SuspendLayout();
            this.pnlCustomer.SuspendLayout();
            this.pnlProductGroup.SuspendLayout();
            this.pnlCustomerGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // bindTypeUse
            // 
            this.bindTypeUse.DataSource = typeof(DitelDiscountTypeForDisplay);
            this.bindTypeUse.CurrentChanged += new System.EventHandler(this.bindTypeUse_CurrentChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(21, 528);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(135, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(162, 528);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(135, 30);
            this.btnOk.TabIndex = 0;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Ok;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::AccountingUi.Properties.Resources._41;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(587, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(258, 544);
            this.panel1.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Logo55;
            this.pictureBox1.Location = new System.Drawing.Point(15, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(228, 88);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.picCustomerGroup);
            this.panel3.Controls.Add(this.picIconCustomerGroup);
            this.panel3.Controls.Add(this.lblProduct);
            this.panel3.Controls.Add(this.picIconProduct);
            this.panel3.Controls.Add(this.lblCustomerGroup);
            this.panel3.Controls.Add(this.picProduct);
            this.panel3.Controls.Add(this.picProductGroup);
            this.panel3.Controls.Add(this.lblCustomer);
            this.panel3.Controls.Add(this.picIconProductGroup);
            this.panel3.Controls.Add(this.picCustomer);
            this.panel3.Controls.Add(this.lblProductGroup);
            this.panel3.Controls.Add(this.picIconCustomer);
            this.panel3.Controls.Add(this.picSetting);
            this.panel3.Controls.Add(this.picIconSetting);
            this.panel3.Controls.Add(this.lbSetting);
            this.panel3.Location = new System.Drawing.Point(4, 193);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(250, 211);
            this.panel3.TabIndex = 1;
            // 
            // picCustomerGroup
            // 
            this.picCustomerGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCustomerGroup.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picCustomerGroup.Location = new System.Drawing.Point(7, 98);
            this.picCustomerGroup.Margin = new System.Windows.Forms.Padding(15);
            this.picCustomerGroup.Name = "picCustomerGroup";
            this.picCustomerGroup.Size = new System.Drawing.Size(17, 17);
            this.picCustomerGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCustomerGroup.TabIndex = 18;
            this.picCustomerGroup.TabStop = false;
            this.picCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // picIconCustomerGroup
            // 
            this.picIconCustomerGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconCustomerGroup.Image = global::AccountingUi.Properties.Resources.CustomerBlack;
            this.picIconCustomerGroup.Location = new System.Drawing.Point(212, 86);
            this.picIconCustomerGroup.Name = "picIconCustomerGroup";
            this.picIconCustomerGroup.Size = new System.Drawing.Size(36, 40);
            this.picIconCustomerGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconCustomerGroup.TabIndex = 17;
            this.picIconCustomerGroup.TabStop = false;
            this.picIconCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblProduct.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblProduct.Location = new System.Drawing.Point(26, 130);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(184, 38);
            this.lblProduct.TabIndex = 1;
            this.lblProduct.Text = "[کــــــالــــــــاها]";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // picIconProduct
            // 
            this.picIconProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconProduct.Image = global::AccountingUi.Properties.Resources.ProductCoupon;
            this.picIconProduct.Location = new System.Drawing.Point(212, 126);
            this.picIconProduct.Name = "picIconProduct";
            this.picIconProduct.Size = new System.Drawing.Size(36, 40);
            this.picIconProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconProduct.TabIndex = 8;
            this.picIconProduct.TabStop = false;
            this.picIconProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // lblCustomerGroup
            // 
            this.lblCustomerGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCustomerGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCustomerGroup.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomerGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblCustomerGroup.Location = new System.Drawing.Point(26, 90);
            this.lblCustomerGroup.Name = "lblCustomerGroup";
            this.lblCustomerGroup.Size = new System.Drawing.Size(184, 38);
            this.lblCustomerGroup.TabIndex = 4;
            this.lblCustomerGroup.Text = "[گروه اشخاص]";
            this.lblCustomerGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCustomerGroup.Click += new System.EventHandler(this.picBlockUser_Click);
            // 
            // picProduct
            // 
            this.picProduct.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picProduct.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picProduct.Location = new System.Drawing.Point(7, 138);
            this.picProduct.Margin = new System.Windows.Forms.Padding(15);
            this.picProduct.Name = "picProduct";
            this.picProduct.Size = new System.Drawing.Size(17, 17);
            this.picProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picProduct.TabIndex = 9;
            this.picProduct.TabStop = false;
            this.picProduct.Click += new System.EventHandler(this.picProduct_Click);
            // 
            // picProductGroup
            // 
            this.picProductGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picProductGroup.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picProductGroup.Location = new System.Drawing.Point(7, 58);
            this.picProductGroup.Margin = new System.Windows.Forms.Padding(15);
            this.picProductGroup.Name = "picProductGroup";
            this.picProductGroup.Size = new System.Drawing.Size(17, 17);
            this.picProductGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picProductGroup.TabIndex = 15;
            this.picProductGroup.TabStop = false;
            this.picProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            // 
            // lblCustomer
            // 
            this.lblCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCustomer.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblCustomer.Location = new System.Drawing.Point(26, 170);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(179, 38);
            this.lblCustomer.TabIndex = 2;
            this.lblCustomer.Text = "[اشخـــــــــــــاص]";
            this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // picIconProductGroup
            // 
            this.picIconProductGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconProductGroup.Image = global::AccountingUi.Properties.Resources.ProductBlack;
            this.picIconProductGroup.Location = new System.Drawing.Point(212, 46);
            this.picIconProductGroup.Name = "picIconProductGroup";
            this.picIconProductGroup.Size = new System.Drawing.Size(36, 40);
            this.picIconProductGroup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconProductGroup.TabIndex = 14;
            this.picIconProductGroup.TabStop = false;
            this.picIconProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            // 
            // picCustomer
            // 
            this.picCustomer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCustomer.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picCustomer.Location = new System.Drawing.Point(7, 178);
            this.picCustomer.Margin = new System.Windows.Forms.Padding(15);
            this.picCustomer.Name = "picCustomer";
            this.picCustomer.Size = new System.Drawing.Size(17, 17);
            this.picCustomer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCustomer.TabIndex = 12;
            this.picCustomer.TabStop = false;
            this.picCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // lblProductGroup
            // 
            this.lblProductGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProductGroup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblProductGroup.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblProductGroup.Location = new System.Drawing.Point(26, 50);
            this.lblProductGroup.Name = "lblProductGroup";
            this.lblProductGroup.Size = new System.Drawing.Size(184, 38);
            this.lblProductGroup.TabIndex = 3;
            this.lblProductGroup.Text = "[گروه کالا]";
            this.lblProductGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblProductGroup.Click += new System.EventHandler(this.picBlockProduct_Click);
            this.lblProductGroup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblProductGroup_MouseClick);
            // 
            // picIconCustomer
            // 
            this.picIconCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconCustomer.Image = global::AccountingUi.Properties.Resources.Customer;
            this.picIconCustomer.Location = new System.Drawing.Point(212, 166);
            this.picIconCustomer.Name = "picIconCustomer";
            this.picIconCustomer.Size = new System.Drawing.Size(36, 40);
            this.picIconCustomer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconCustomer.TabIndex = 11;
            this.picIconCustomer.TabStop = false;
            this.picIconCustomer.Click += new System.EventHandler(this.picUesr_Click);
            // 
            // picSetting
            // 
            this.picSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSetting.Image = global::AccountingUi.Properties.Resources.Untitled_11;
            this.picSetting.Location = new System.Drawing.Point(7, 18);
            this.picSetting.Margin = new System.Windows.Forms.Padding(15);
            this.picSetting.Name = "picSetting";
            this.picSetting.Size = new System.Drawing.Size(17, 17);
            this.picSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSetting.TabIndex = 6;
            this.picSetting.TabStop = false;
            this.picSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // picIconSetting
            // 
            this.picIconSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picIconSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picIconSetting.Image = global::AccountingUi.Properties.Resources.عممومی;
            this.picIconSetting.Location = new System.Drawing.Point(212, 6);
            this.picIconSetting.Name = "picIconSetting";
            this.picIconSetting.Size = new System.Drawing.Size(36, 40);
            this.picIconSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIconSetting.TabIndex = 5;
            this.picIconSetting.TabStop = false;
            this.picIconSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // lbSetting
            // 
            this.lbSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbSetting.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lbSetting.Location = new System.Drawing.Point(26, 10);
            this.lbSetting.Name = "lbSetting";
            this.lbSetting.Size = new System.Drawing.Size(184, 38);
            this.lbSetting.TabIndex = 0;
            this.lbSetting.Text = "[تنظیمات عمومی]";
            this.lbSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.flowLayoutPanel1.Controls.Add(this.pnlInformation);
            this.flowLayoutPanel1.Controls.Add(this.pnlProduct);
            this.flowLayoutPanel1.Controls.Add(this.pnlCustomer);
            this.flowLayoutPanel1.Controls.Add(this.pnlProductGroup);
            this.flowLayoutPanel1.Controls.Add(this.pnlCustomerGroup);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(-2, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(595, 516);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // pnlInformation
            // 
            this.pnlInformation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.pnlInformation.Controls.Add(this.panel4);
            this.pnlInformation.Controls.Add(this.ucGroupBox2);
            this.pnlInformation.Controls.Add(this.panel2);
            this.pnlInformation.Controls.Add(this.ucGroupBox1);
            this.pnlInformation.Controls.Add(this.ucSelectGift);
            this.pnlInformation.Controls.Add(this.txtMaxDiscount);
            this.pnlInformation.Controls.Add(this.txtMaxBuy);
            this.pnlInformation.Controls.Add(this.txtMinBuy);
            this.pnlInformation.Controls.Add(this.lblMaxDiscountTitle);
            this.pnlInformation.Controls.Add(this.txtAmount);
            this.pnlInformation.Controls.Add(this.label15);
            this.pnlInformation.Controls.Add(this.label16);
            this.pnlInformation.Controls.Add(this.lblCouponAmount);
            this.pnlInformation.Controls.Add(this.cbTypeDiscount);
            this.pnlInformation.Controls.Add(this.label20);
            this.pnlInformation.Controls.Add(this.ucGroupBox3);
            this.pnlInformation.Location = new System.Drawing.Point(1, 0);
            this.pnlInformation.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInformation.Name = "pnlInformation";
            this.pnlInformation.Size = new System.Drawing.Size(568, 516);
            this.pnlInformation.TabIndex = 0;
            this.pnlInformation.Visible = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbtnSelectedProductNotContains);
            this.panel4.Controls.Add(this.rbtnSelectedProductContains);
            this.panel4.Controls.Add(this.rbtnAllProductContains);
            this.panel4.Location = new System.Drawing.Point(44, 403);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(502, 81);
            this.panel4.TabIndex = 187;
            // 
            // rbtnSelectedProductNotContains
            // 
            this.rbtnSelectedProductNotContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedProductNotContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnSelectedProductNotContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedProductNotContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnSelectedProductNotContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnSelectedProductNotContains.Location = new System.Drawing.Point(93, 50);
            this.rbtnSelectedProductNotContains.Name = "rbtnSelectedProductNotContains";
            this.rbtnSelectedProductNotContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedProductNotContains.Size = new System.Drawing.Size(394, 23);
            this.rbtnSelectedProductNotContains.TabIndex = 8;
            this.rbtnSelectedProductNotContains.Text = "[کالاها و یا گروه کالاهای انتخاب شده مشمول کوپن نمی باشند]";
            this.rbtnSelectedProductNotContains.UseVisualStyleBackColor = false;
            // 
            // rbtnSelectedProductContains
            // 
            this.rbtnSelectedProductContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedProductContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnSelectedProductContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedProductContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnSelectedProductContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnSelectedProductContains.Location = new System.Drawing.Point(73, 28);
            this.rbtnSelectedProductContains.Name = "rbtnSelectedProductContains";
            this.rbtnSelectedProductContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedProductContains.Size = new System.Drawing.Size(414, 23);
            this.rbtnSelectedProductContains.TabIndex = 9;
            this.rbtnSelectedProductContains.Text = "[فقط کالاها و یا گروه کالاهای انتخاب شده مشمول کوپن هستند]";
            this.rbtnSelectedProductContains.UseVisualStyleBackColor = false;
            // 
            // rbtnAllProductContains
            // 
            this.rbtnAllProductContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnAllProductContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnAllProductContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllProductContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnAllProductContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnAllProductContains.Location = new System.Drawing.Point(255, 6);
            this.rbtnAllProductContains.Name = "rbtnAllProductContains";
            this.rbtnAllProductContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnAllProductContains.Size = new System.Drawing.Size(232, 23);
            this.rbtnAllProductContains.TabIndex = 10;
            this.rbtnAllProductContains.Text = "[کلیه کالاها مشمول کوپن هستند]";
            this.rbtnAllProductContains.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox2.HeadHeight = 36;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new System.Drawing.Point(15, 394);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(538, 97);
            this.ucGroupBox2.TabIndex = 186;
            this.ucGroupBox2.Title = "اطلاعات پایه";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbtnSelectedCustomersNotContains);
            this.panel2.Controls.Add(this.rbtnSelectedCustomersContains);
            this.panel2.Controls.Add(this.rbtnAllCustomersContains);
            this.panel2.Location = new System.Drawing.Point(44, 297);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(502, 81);
            this.panel2.TabIndex = 185;
            // 
            // rbtnSelectedCustomersNotContains
            // 
            this.rbtnSelectedCustomersNotContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedCustomersNotContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnSelectedCustomersNotContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedCustomersNotContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnSelectedCustomersNotContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnSelectedCustomersNotContains.Location = new System.Drawing.Point(112, 49);
            this.rbtnSelectedCustomersNotContains.Name = "rbtnSelectedCustomersNotContains";
            this.rbtnSelectedCustomersNotContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedCustomersNotContains.Size = new System.Drawing.Size(375, 23);
            this.rbtnSelectedCustomersNotContains.TabIndex = 11;
            this.rbtnSelectedCustomersNotContains.Text = "[اشخاص و یا گروه اشخاص انتخاب شده مشمول کوپن نمی باشند]";
            this.rbtnSelectedCustomersNotContains.UseVisualStyleBackColor = false;
            // 
            // rbtnSelectedCustomersContains
            // 
            this.rbtnSelectedCustomersContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnSelectedCustomersContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnSelectedCustomersContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnSelectedCustomersContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnSelectedCustomersContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnSelectedCustomersContains.Location = new System.Drawing.Point(93, 27);
            this.rbtnSelectedCustomersContains.Name = "rbtnSelectedCustomersContains";
            this.rbtnSelectedCustomersContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnSelectedCustomersContains.Size = new System.Drawing.Size(394, 23);
            this.rbtnSelectedCustomersContains.TabIndex = 12;
            this.rbtnSelectedCustomersContains.Text = "[فقط اشخاص و یا گروه اشخاص انتخاب شده مشمول کوپن هستند]";
            this.rbtnSelectedCustomersContains.UseVisualStyleBackColor = false;
            // 
            // rbtnAllCustomersContains
            // 
            this.rbtnAllCustomersContains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnAllCustomersContains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnAllCustomersContains.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllCustomersContains.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbtnAllCustomersContains.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnAllCustomersContains.Location = new System.Drawing.Point(255, 5);
            this.rbtnAllCustomersContains.Name = "rbtnAllCustomersContains";
            this.rbtnAllCustomersContains.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbtnAllCustomersContains.Size = new System.Drawing.Size(232, 23);
            this.rbtnAllCustomersContains.TabIndex = 13;
            this.rbtnAllCustomersContains.Text = "[کلیه اشخاص مشمول کوپن هستند]";
            this.rbtnAllCustomersContains.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox1.HeadHeight = 36;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(15, 288);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(538, 97);
            this.ucGroupBox1.TabIndex = 184;
            this.ucGroupBox1.Title = "اطلاعات پایه";
            // 
            // ucSelectGift
            // 
            this.ucSelectGift.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucSelectGift.Font = new System.Drawing.Font("PeydaWeb", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucSelectGift.Location = new System.Drawing.Point(15, 94);
            this.ucSelectGift.Name = "ucSelectGift";
            this.ucSelectGift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSelectGift.Size = new System.Drawing.Size(550, 35);
            this.ucSelectGift.TabIndex = 183;
            this.ucSelectGift.TextGift = "";
            this.ucSelectGift.Visible = false;
            this.ucSelectGift.Load += new System.EventHandler(this.ucSelectGift_Load);
            // 
            // txtMaxDiscount
            // 
            this.txtMaxDiscount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.txtMaxDiscount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMaxDiscount.Location = new System.Drawing.Point(190, 237);
            this.txtMaxDiscount.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxDiscount.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMaxDiscount.Name = "txtMaxDiscount";
            this.txtMaxDiscount.Price = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtMaxDiscount.Size = new System.Drawing.Size(271, 35);
            this.txtMaxDiscount.TabIndex = 5;
            this.txtMaxDiscount.Title = null;
            this.txtMaxDiscount.Type = PacketParser.Entities.EnWageCalculationMethod.Amount;
            // 
            // txtMaxBuy
            // 
            this.txtMaxBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.txtMaxBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMaxBuy.Location = new System.Drawing.Point(190, 190);
            this.txtMaxBuy.Margin = new System.Windows.Forms.Padding(0);
            this.txtMaxBuy.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMaxBuy.Name = "txtMaxBuy";
            this.txtMaxBuy.Price = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtMaxBuy.Size = new System.Drawing.Size(271, 35);
            this.txtMaxBuy.TabIndex = 3;
            this.txtMaxBuy.Title = null;
            this.txtMaxBuy.Type = PacketParser.Entities.EnWageCalculationMethod.Amount;
            // 
            // txtMinBuy
            // 
            this.txtMinBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.txtMinBuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMinBuy.Location = new System.Drawing.Point(190, 142);
            this.txtMinBuy.Margin = new System.Windows.Forms.Padding(0);
            this.txtMinBuy.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtMinBuy.Name = "txtMinBuy";
            this.txtMinBuy.Price = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtMinBuy.Size = new System.Drawing.Size(271, 35);
            this.txtMinBuy.TabIndex = 2;
            this.txtMinBuy.Title = null;
            this.txtMinBuy.Type = PacketParser.Entities.EnWageCalculationMethod.Amount;
            // 
            // lblMaxDiscountTitle
            // 
            this.lblMaxDiscountTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxDiscountTitle.AutoSize = true;
            this.lblMaxDiscountTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblMaxDiscountTitle.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblMaxDiscountTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblMaxDiscountTitle.Location = new System.Drawing.Point(467, 244);
            this.lblMaxDiscountTitle.Name = "lblMaxDiscountTitle";
            this.lblMaxDiscountTitle.Size = new System.Drawing.Size(157, 28);
            this.lblMaxDiscountTitle.TabIndex = 6;
            this.lblMaxDiscountTitle.Text = "[حداکثر تخفیف :]";
            // 
            // txtAmount
            // 
            this.txtAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.txtAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.249999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtAmount.Location = new System.Drawing.Point(190, 94);
            this.txtAmount.Margin = new System.Windows.Forms.Padding(0);
            this.txtAmount.MinimumSize = new System.Drawing.Size(153, 35);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Price = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtAmount.Size = new System.Drawing.Size(271, 35);
            this.txtAmount.TabIndex = 1;
            this.txtAmount.Title = null;
            this.txtAmount.Type = PacketParser.Entities.EnWageCalculationMethod.Amount;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label15.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label15.Location = new System.Drawing.Point(477, 197);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(140, 28);
            this.label15.TabIndex = 3;
            this.label15.Text = "[حداکثر خرید :]";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label16.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label16.Location = new System.Drawing.Point(478, 149);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(134, 28);
            this.label16.TabIndex = 160;
            this.label16.Text = "[حد اقل خرید :]";
            // 
            // lblCouponAmount
            // 
            this.lblCouponAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCouponAmount.AutoSize = true;
            this.lblCouponAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblCouponAmount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblCouponAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblCouponAmount.Location = new System.Drawing.Point(488, 101);
            this.lblCouponAmount.Name = "lblCouponAmount";
            this.lblCouponAmount.Size = new System.Drawing.Size(111, 28);
            this.lblCouponAmount.TabIndex = 152;
            this.lblCouponAmount.Text = "مبلغ کوپن :";
            // 
            // cbTypeDiscount
            // 
            this.cbTypeDiscount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTypeDiscount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbTypeDiscount.DataSource = this.bindTypeUse;
            this.cbTypeDiscount.DisplayMember = "DiscountTypeForDisplay";
            this.cbTypeDiscount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeDiscount.Font = new System.Drawing.Font("PeydaWeb", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTypeDiscount.FormattingEnabled = true;
            this.cbTypeDiscount.Location = new System.Drawing.Point(190, 55);
            this.cbTypeDiscount.Name = "cbTypeDiscount";
            this.cbTypeDiscount.Size = new System.Drawing.Size(271, 35);
            this.cbTypeDiscount.TabIndex = 0;
            this.cbTypeDiscount.ValueMember = "DiscountType";
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label20.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label20.Location = new System.Drawing.Point(481, 59);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(135, 28);
            this.label20.TabIndex = 0;
            this.label20.Text = "[نحوه تخفیف :]";
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox3.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.ucGroupBox3.HeadHeight = 36;
            this.ucGroupBox3.IsShowHeader = true;
            this.ucGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(0);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(568, 516);
            this.ucGroupBox3.TabIndex = 2;
            this.ucGroupBox3.Title = "[اطلاعات پایه]";
            // 
            // pnlProduct
            // 
            this.pnlProduct.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.pnlProduct.Controls.Add(this.SearchProduct);
            this.pnlProduct.Location = new System.Drawing.Point(1, 516);
            this.pnlProduct.Margin = new System.Windows.Forms.Padding(0);
            this.pnlProduct.Name = "pnlProduct";
            this.pnlProduct.Size = new System.Drawing.Size(568, 516);
            this.pnlProduct.TabIndex = 187;
            this.pnlProduct.Visible = false;
            // 
            // SearchProduct
            // 
            this.SearchProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchProduct.Location = new System.Drawing.Point(0, 0);
            this.SearchProduct.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SearchProduct.Name = "SearchProduct";
            this.SearchProduct.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SearchProduct.Size = new System.Drawing.Size(568, 516);
            this.SearchProduct.TabIndex = 0;
            // 
            // pnlCustomer
            // 
            this.pnlCustomer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.pnlCustomer.Controls.Add(this.SearchCustomer);
            this.pnlCustomer.Location = new System.Drawing.Point(1, 1032);
            this.pnlCustomer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCustomer.Name = "pnlCustomer";
            this.pnlCustomer.Size = new System.Drawing.Size(568, 516);
            this.pnlCustomer.TabIndex = 188;
            this.pnlCustomer.Visible = false;
            // 
            // SearchCustomer
            // 
            this.SearchCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SearchCustomer.Location = new System.Drawing.Point(0, 0);
            this.SearchCustomer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SearchCustomer.Name = "SearchCustomer";
            this.SearchCustomer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SearchCustomer.Size = new System.Drawing.Size(568, 516);
            this.SearchCustomer.TabIndex = 0;
            // 
            // pnlProductGroup
            // 
            this.pnlProductGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.pnlProductGroup.Controls.Add(this.ucSearchProductGroup1);
            this.pnlProductGroup.Location = new System.Drawing.Point(1, 1548);
            this.pnlProductGroup.Margin = new System.Windows.Forms.Padding(0);
            this.pnlProductGroup.Name = "pnlProductGroup";
            this.pnlProductGroup.Size = new System.Drawing.Size(568, 516);
            this.pnlProductGroup.TabIndex = 190;
            this.pnlProductGroup.Visible = false;
            // 
            // ucSearchProductGroup1
            // 
            this.ucSearchProductGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSearchProductGroup1.Location = new System.Drawing.Point(0, 0);
            this.ucSearchProductGroup1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchProductGroup1.Name = "ucSearchProductGroup1";
            this.ucSearchProductGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchProductGroup1.Size = new System.Drawing.Size(568, 516);
            this.ucSearchProductGroup1.TabIndex = 0;
            // 
            // pnlCustomerGroup
            // 
            this.pnlCustomerGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.pnlCustomerGroup.Controls.Add(this.ucSearchCustomerGroup1);
            this.pnlCustomerGroup.Location = new System.Drawing.Point(1, 2064);
            this.pnlCustomerGroup.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCustomerGroup.Name = "pnlCustomerGroup";
            this.pnlCustomerGroup.Size = new System.Drawing.Size(568, 516);
            this.pnlCustomerGroup.TabIndex = 189;
            this.pnlCustomerGroup.Visible = false;
            // 
            // ucSearchCustomerGroup1
            // 
            this.ucSearchCustomerGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSearchCustomerGroup1.Location = new System.Drawing.Point(0, 0);
            this.ucSearchCustomerGroup1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchCustomerGroup1.Name = "ucSearchCustomerGroup1";
            this.ucSearchCustomerGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchCustomerGroup1.Size = new System.Drawing.Size(568, 516);
            this.ucSearchCustomerGroup1.TabIndex = 0;
            // 
            // frmCoponDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(845, 544);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("PeydaWeb", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(867, 600);
            this.MinimumSize = new System.Drawing.Size(867, 600);
            this.Name = "frmCoponDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[جزییات کوپن]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCoponMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCoponMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeUse)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCustomerGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomerGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconProductGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconCustomer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconSetting)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlInformation.ResumeLayout(false);
            this.pnlInformation.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlProduct.ResumeLayout(false);
            this.pnlCustomer.ResumeLayout(false);
            this.pnlProductGroup.ResumeLayout(false);
            this.pnlCustomerGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
