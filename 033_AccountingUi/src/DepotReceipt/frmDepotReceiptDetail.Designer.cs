namespace AccountingUi.DepotReceipt
{
    partial class frmDepotReceiptDetail
    {
        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox txtIdProduct;
        private FormCustom.UC.UcButtons btnSearchTafsil;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.TextBox txtProductName;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.ComboBox cmbDepot;
        internal System.Windows.Forms.Label lblEqual;
        internal System.Windows.Forms.TextBox txtQuantity2;
        internal System.Windows.Forms.ComboBox cmbUnit;
        internal System.Windows.Forms.TextBox txtQuantity;
        internal System.Windows.Forms.Label lblUnit2;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.PictureBox PIC;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Label lblAmount;
        internal System.Windows.Forms.Label label6;
        internal System.Windows.Forms.TextBox txtServicePrdDescription;
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        internal System.Windows.Forms.Label label7;
        internal AccountingUi.Desc.DescriptionTextBox txtDescription;
        private FormCustom.UC.UcButtons btn_cancel;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        internal System.Windows.Forms.BindingSource DepotBindingSource;
        internal System.Windows.Forms.Label lblQt2;
        private System.Windows.Forms.BindingSource MultiUnitBindingSource;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepotReceiptDetail));
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtIdProduct = new System.Windows.Forms.TextBox();
            this.btnSearchTafsil = new FormCustom.UC.UcButtons();
            this.label5 = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDepot = new System.Windows.Forms.ComboBox();
            this.DepotBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblEqual = new System.Windows.Forms.Label();
            this.txtQuantity2 = new System.Windows.Forms.TextBox();
            this.cmbUnit = new System.Windows.Forms.ComboBox();
            this.MultiUnitBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PIC = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtServicePrdDescription = new System.Windows.Forms.TextBox();
            this.ucGroupBox3 = new FormCustom.UC.UcGroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.txtDescription = new AccountingUi.Desc.DescriptionTextBox(this.components);
            this.lblQt2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DepotBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiUnitBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(784, 457);
            this.ucGroupBox1.TabIndex = 8;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(17, 7);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(754, 241);
            this.ucGroupBox2.TabIndex = 33;
            this.ucGroupBox2.Title = "مشخصات کالا";
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(700, 44);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label1.Size = new System.Drawing.Size(43, 20);
            this.Label1.TabIndex = 34;
            this.Label1.Text = "کد کالا:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIdProduct
            // 
            this.txtIdProduct.CausesValidation = false;
            this.txtIdProduct.Location = new System.Drawing.Point(579, 41);
            this.txtIdProduct.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtIdProduct.Name = "txtIdProduct";
            this.txtIdProduct.Size = new System.Drawing.Size(117, 27);
            this.txtIdProduct.TabIndex = 0;
            this.txtIdProduct.TextChanged += new System.EventHandler(this.txtIdProduct_TextChanged);
            this.txtIdProduct.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtIdProduct.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtIdProduct.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIdProduct_KeyPress);
            this.txtIdProduct.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // btnSearchTafsil
            // 
            this.btnSearchTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearchTafsil.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchTafsil.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnSearchTafsil.DisplayText = "...";
            this.btnSearchTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearchTafsil.IsShowMoreDetails = true;
            this.btnSearchTafsil.Location = new System.Drawing.Point(547, 41);
            this.btnSearchTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSearchTafsil.Name = "btnSearchTafsil";
            this.btnSearchTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearchTafsil.Size = new System.Drawing.Size(29, 26);
            this.btnSearchTafsil.TabIndex = 9;
            this.btnSearchTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnSearchTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearchTafsil_OnClick);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(504, 44);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label5.Size = new System.Drawing.Size(41, 20);
            this.label5.TabIndex = 34;
            this.label5.Text = "عنوان:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProductName
            // 
            this.txtProductName.Location = new System.Drawing.Point(44, 41);
            this.txtProductName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(460, 27);
            this.txtProductName.TabIndex = 1075;
            this.txtProductName.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(709, 75);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(34, 20);
            this.label2.TabIndex = 34;
            this.label2.Text = "انبار:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDepot
            // 
            this.cmbDepot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDepot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbDepot.DataSource = this.DepotBindingSource;
            this.cmbDepot.DisplayMember = "name";
            this.cmbDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDepot.FormattingEnabled = true;
            this.cmbDepot.Location = new System.Drawing.Point(547, 72);
            this.cmbDepot.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbDepot.Name = "cmbDepot";
            this.cmbDepot.Size = new System.Drawing.Size(149, 28);
            this.cmbDepot.TabIndex = 1;
            this.cmbDepot.ValueMember = "Guid";
            this.cmbDepot.SelectedIndexChanged += new System.EventHandler(this.cmbDepot_SelectedIndexChanged);
            // 
            // DepotBindingSource
            // 
            this.DepotBindingSource.DataSource = typeof(EntityCache.Business.DepotBusiness);
            // 
            // lblEqual
            // 
            this.lblEqual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEqual.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblEqual.ForeColor = System.Drawing.Color.Blue;
            this.lblEqual.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEqual.Location = new System.Drawing.Point(254, 73);
            this.lblEqual.Name = "lblEqual";
            this.lblEqual.Size = new System.Drawing.Size(19, 24);
            this.lblEqual.TabIndex = 1081;
            this.lblEqual.Text = "=";
            this.lblEqual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblEqual.Visible = false;
            // 
            // txtQuantity2
            // 
            this.txtQuantity2.Location = new System.Drawing.Point(163, 73);
            this.txtQuantity2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtQuantity2.MaxLength = 15;
            this.txtQuantity2.Name = "txtQuantity2";
            this.txtQuantity2.Size = new System.Drawing.Size(87, 27);
            this.txtQuantity2.TabIndex = 4;
            this.txtQuantity2.Visible = false;
            this.txtQuantity2.TextChanged += new System.EventHandler(this.txtQuantity2_TextChanged);
            this.txtQuantity2.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtQuantity2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtQuantity2.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // cmbUnit
            // 
            this.cmbUnit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbUnit.DataSource = this.MultiUnitBindingSource;
            this.cmbUnit.DisplayMember = "Name";
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.FormattingEnabled = true;
            this.cmbUnit.Location = new System.Drawing.Point(276, 72);
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Size = new System.Drawing.Size(135, 28);
            this.cmbUnit.TabIndex = 3;
            this.cmbUnit.ValueMember = "Guid";
            this.cmbUnit.Visible = false;
            // 
            // MultiUnitBindingSource
            // 
            this.MultiUnitBindingSource.DataSource = typeof(EntityCache.Business.OrderDetailBusiness.DisplayMultiVahed);
            this.MultiUnitBindingSource.CurrentChanged += new System.EventHandler(this.MultiUnitBindingSource_CurrentChanged);
            // 
            // txtQuantity
            // 
            this.txtQuantity.Location = new System.Drawing.Point(417, 72);
            this.txtQuantity.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtQuantity.MaxLength = 15;
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(87, 27);
            this.txtQuantity.TabIndex = 2;
            this.txtQuantity.TextChanged += new System.EventHandler(this.txtQuantity_TextChanged);
            this.txtQuantity.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtQuantity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIdProduct_KeyDown);
            this.txtQuantity.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // lblUnit2
            // 
            this.lblUnit2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblUnit2.ForeColor = System.Drawing.Color.Blue;
            this.lblUnit2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblUnit2.Location = new System.Drawing.Point(47, 73);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(110, 24);
            this.lblUnit2.TabIndex = 1082;
            this.lblUnit2.Text = "----";
            this.lblUnit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUnit2.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(507, 76);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(40, 20);
            this.label3.TabIndex = 34;
            this.label3.Text = "مقدار:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PIC
            // 
            this.PIC.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PIC.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PIC.Location = new System.Drawing.Point(44, 136);
            this.PIC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PIC.Name = "PIC";
            this.PIC.Size = new System.Drawing.Size(113, 96);
            this.PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PIC.TabIndex = 1083;
            this.PIC.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(666, 105);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label4.Size = new System.Drawing.Size(77, 20);
            this.label4.TabIndex = 34;
            this.label4.Text = "موجودی فعلی:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAmount
            // 
            this.lblAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAmount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblAmount.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.lblAmount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAmount.Location = new System.Drawing.Point(286, 105);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(374, 20);
            this.lblAmount.TabIndex = 1084;
            this.lblAmount.Text = "----";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(698, 136);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label6.Size = new System.Drawing.Size(53, 20);
            this.label6.TabIndex = 34;
            this.label6.Text = "شرح کالا:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtServicePrdDescription
            // 
            this.txtServicePrdDescription.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtServicePrdDescription.Enabled = false;
            this.txtServicePrdDescription.ForeColor = System.Drawing.Color.Black;
            this.txtServicePrdDescription.Location = new System.Drawing.Point(163, 136);
            this.txtServicePrdDescription.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtServicePrdDescription.Multiline = true;
            this.txtServicePrdDescription.Name = "txtServicePrdDescription";
            this.txtServicePrdDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtServicePrdDescription.Size = new System.Drawing.Size(533, 96);
            this.txtServicePrdDescription.TabIndex = 1085;
            // 
            // ucGroupBox3
            // 
            this.ucGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox3.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox3.HeadHeight = 30;
            this.ucGroupBox3.IsShowHeader = false;
            this.ucGroupBox3.Location = new System.Drawing.Point(17, 251);
            this.ucGroupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox3.Name = "ucGroupBox3";
            this.ucGroupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox3.Size = new System.Drawing.Size(754, 140);
            this.ucGroupBox3.TabIndex = 1086;
            this.ucGroupBox3.Title = "مشخصات کالا";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(698, 268);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(59, 20);
            this.label7.TabIndex = 1087;
            this.label7.Text = "شرح سطر:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(41, 406);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(152, 30);
            this.btn_cancel.TabIndex = 7;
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
            this.btnOk.Location = new System.Drawing.Point(196, 406);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(247, 30);
            this.btnOk.TabIndex = 6;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 40;
            this.ucGroupBox4.IsShowHeader = false;
            this.ucGroupBox4.Location = new System.Drawing.Point(17, 395);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(754, 54);
            this.ucGroupBox4.TabIndex = 1091;
            this.ucGroupBox4.Title = "        عنوان";
            // 
            // txtDescription
            // 
            this.txtDescription.ContextGuid = null;
            this.txtDescription.Dest = null;
            this.txtDescription.DestType = PacketParser.Entities.TicketTargetEnum.None;
            this.txtDescription.Location = new System.Drawing.Point(44, 265);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Section = PacketParser.Entities.DescSection.DepotReceipt;
            this.txtDescription.Size = new System.Drawing.Size(652, 111);
            this.txtDescription.Src = null;
            this.txtDescription.SrcType = PacketParser.Entities.TicketTargetEnum.None;
            this.txtDescription.TabIndex = 5;
            this.txtDescription.Enter += new System.EventHandler(this.txtIdProduct_Enter);
            this.txtDescription.Leave += new System.EventHandler(this.txtIdProduct_Leave);
            // 
            // lblQt2
            // 
            this.lblQt2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblQt2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblQt2.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblQt2.ForeColor = System.Drawing.Color.Red;
            this.lblQt2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblQt2.Location = new System.Drawing.Point(41, 105);
            this.lblQt2.Name = "lblQt2";
            this.lblQt2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblQt2.Size = new System.Drawing.Size(239, 24);
            this.lblQt2.TabIndex = 1092;
            this.lblQt2.Text = "-----";
            this.lblQt2.Visible = false;
            // 
            // frmDepotReceiptDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 457);
            this.Controls.Add(this.lblQt2);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucGroupBox4);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ucGroupBox3);
            this.Controls.Add(this.txtServicePrdDescription);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.PIC);
            this.Controls.Add(this.lblEqual);
            this.Controls.Add(this.txtQuantity2);
            this.Controls.Add(this.cmbUnit);
            this.Controls.Add(this.txtQuantity);
            this.Controls.Add(this.lblUnit2);
            this.Controls.Add(this.cmbDepot);
            this.Controls.Add(this.txtProductName);
            this.Controls.Add(this.btnSearchTafsil);
            this.Controls.Add(this.txtIdProduct);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 503);
            this.MinimizeBox = false;
            this.Name = "frmDepotReceiptDetail";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDepotReceiptDetail_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDepotReceiptDetail_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DepotBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiUnitBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
