namespace AccountingUi.Customers.Customers.BankInfo
{
    partial class UcCustomerBankInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Label46 = new System.Windows.Forms.Label();
            this.txtShaba1 = new System.Windows.Forms.TextBox();
            this.Label45 = new System.Windows.Forms.Label();
            this.txtHesabNumber = new System.Windows.Forms.TextBox();
            this.Label51 = new System.Windows.Forms.Label();
            this.txtOwnerName = new System.Windows.Forms.TextBox();
            this.Label52 = new System.Windows.Forms.Label();
            this.txtCard4 = new System.Windows.Forms.TextBox();
            this.txtOwnerNationalCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCard3 = new System.Windows.Forms.TextBox();
            this.txtCard2 = new System.Windows.Forms.TextBox();
            this.txtCard1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblBankName = new System.Windows.Forms.Label();
            this.txtShaba2 = new System.Windows.Forms.TextBox();
            this.txtShaba3 = new System.Windows.Forms.TextBox();
            this.txtShaba4 = new System.Windows.Forms.TextBox();
            this.txtShaba5 = new System.Windows.Forms.TextBox();
            this.txtShaba6 = new System.Windows.Forms.TextBox();
            this.txtShaba7 = new System.Windows.Forms.TextBox();
            this.txtShaba8 = new System.Windows.Forms.TextBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picCopyShaba = new System.Windows.Forms.PictureBox();
            this.picCopyCardNumber = new System.Windows.Forms.PictureBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.picBankLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyShaba)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyCardNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // Label46
            // 
            this.Label46.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label46.AutoSize = true;
            this.Label46.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label46.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label46.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label46.Location = new System.Drawing.Point(374, 43);
            this.Label46.Name = "Label46";
            this.Label46.Size = new System.Drawing.Size(71, 18);
            this.Label46.TabIndex = 143;
            this.Label46.Text = "[شماره شبا:]";
            this.Label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtShaba1
            // 
            this.txtShaba1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba1.Location = new System.Drawing.Point(37, 40);
            this.txtShaba1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba1.MaxLength = 2;
            this.txtShaba1.Name = "txtShaba1";
            this.txtShaba1.Size = new System.Drawing.Size(25, 26);
            this.txtShaba1.TabIndex = 0;
            this.txtShaba1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba1.TextChanged += new System.EventHandler(this.txtShaba1_TextChanged);
            this.txtShaba1.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba1.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // Label45
            // 
            this.Label45.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label45.AutoSize = true;
            this.Label45.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label45.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label45.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label45.Location = new System.Drawing.Point(363, 73);
            this.Label45.Name = "Label45";
            this.Label45.Size = new System.Drawing.Size(82, 18);
            this.Label45.TabIndex = 142;
            this.Label45.Text = "[شماره کارت:]";
            this.Label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHesabNumber
            // 
            this.txtHesabNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHesabNumber.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtHesabNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtHesabNumber.Location = new System.Drawing.Point(37, 100);
            this.txtHesabNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtHesabNumber.Name = "txtHesabNumber";
            this.txtHesabNumber.Size = new System.Drawing.Size(275, 26);
            this.txtHesabNumber.TabIndex = 12;
            this.txtHesabNumber.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtHesabNumber.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // Label51
            // 
            this.Label51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label51.AutoSize = true;
            this.Label51.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label51.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label51.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label51.Location = new System.Drawing.Point(338, 133);
            this.Label51.Name = "Label51";
            this.Label51.Size = new System.Drawing.Size(107, 18);
            this.Label51.TabIndex = 139;
            this.Label51.Text = "[نام صاحب حساب:]";
            this.Label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOwnerName
            // 
            this.txtOwnerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOwnerName.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtOwnerName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtOwnerName.Location = new System.Drawing.Point(37, 130);
            this.txtOwnerName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtOwnerName.Name = "txtOwnerName";
            this.txtOwnerName.Size = new System.Drawing.Size(275, 26);
            this.txtOwnerName.TabIndex = 13;
            this.txtOwnerName.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtOwnerName.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // Label52
            // 
            this.Label52.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label52.AutoSize = true;
            this.Label52.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label52.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label52.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label52.Location = new System.Drawing.Point(359, 103);
            this.Label52.Name = "Label52";
            this.Label52.Size = new System.Drawing.Size(86, 18);
            this.Label52.TabIndex = 138;
            this.Label52.Text = "[شماره حساب:]";
            this.Label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCard4
            // 
            this.txtCard4.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtCard4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtCard4.Location = new System.Drawing.Point(259, 70);
            this.txtCard4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtCard4.MaxLength = 4;
            this.txtCard4.Name = "txtCard4";
            this.txtCard4.Size = new System.Drawing.Size(53, 26);
            this.txtCard4.TabIndex = 11;
            this.txtCard4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCard4.TextChanged += new System.EventHandler(this.txtCard1_TextChanged);
            this.txtCard4.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtCard4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCard1_KeyDown);
            this.txtCard4.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtOwnerNationalCode
            // 
            this.txtOwnerNationalCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOwnerNationalCode.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtOwnerNationalCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtOwnerNationalCode.Location = new System.Drawing.Point(37, 160);
            this.txtOwnerNationalCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtOwnerNationalCode.Name = "txtOwnerNationalCode";
            this.txtOwnerNationalCode.Size = new System.Drawing.Size(275, 26);
            this.txtOwnerNationalCode.TabIndex = 14;
            this.txtOwnerNationalCode.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtOwnerNationalCode.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label1.Location = new System.Drawing.Point(314, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 18);
            this.label1.TabIndex = 145;
            this.label1.Text = "[کد ملی صاحب حساب:]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 18);
            this.label2.TabIndex = 146;
            this.label2.Text = "IR";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCard3
            // 
            this.txtCard3.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtCard3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtCard3.Location = new System.Drawing.Point(186, 70);
            this.txtCard3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtCard3.MaxLength = 4;
            this.txtCard3.Name = "txtCard3";
            this.txtCard3.Size = new System.Drawing.Size(53, 26);
            this.txtCard3.TabIndex = 10;
            this.txtCard3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCard3.TextChanged += new System.EventHandler(this.txtCard1_TextChanged);
            this.txtCard3.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtCard3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCard1_KeyDown);
            this.txtCard3.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtCard2
            // 
            this.txtCard2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtCard2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtCard2.Location = new System.Drawing.Point(111, 70);
            this.txtCard2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtCard2.MaxLength = 4;
            this.txtCard2.Name = "txtCard2";
            this.txtCard2.Size = new System.Drawing.Size(53, 26);
            this.txtCard2.TabIndex = 9;
            this.txtCard2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCard2.TextChanged += new System.EventHandler(this.txtCard1_TextChanged);
            this.txtCard2.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtCard2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCard1_KeyDown);
            this.txtCard2.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtCard1
            // 
            this.txtCard1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtCard1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtCard1.Location = new System.Drawing.Point(36, 70);
            this.txtCard1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtCard1.MaxLength = 4;
            this.txtCard1.Name = "txtCard1";
            this.txtCard1.Size = new System.Drawing.Size(53, 26);
            this.txtCard1.TabIndex = 8;
            this.txtCard1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCard1.TextChanged += new System.EventHandler(this.txtCard1_TextChanged);
            this.txtCard1.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtCard1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCard1_KeyDown);
            this.txtCard1.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label3.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label3.Location = new System.Drawing.Point(94, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 18);
            this.label3.TabIndex = 146;
            this.label3.Text = "-";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label4.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label4.Location = new System.Drawing.Point(169, 74);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(13, 18);
            this.label4.TabIndex = 146;
            this.label4.Text = "-";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label5.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label5.Location = new System.Drawing.Point(243, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(13, 18);
            this.label5.TabIndex = 146;
            this.label5.Text = "-";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBankName
            // 
            this.lblBankName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblBankName.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblBankName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblBankName.Location = new System.Drawing.Point(37, 4);
            this.lblBankName.Name = "lblBankName";
            this.lblBankName.Size = new System.Drawing.Size(275, 33);
            this.lblBankName.TabIndex = 138;
            this.lblBankName.Text = "----";
            this.lblBankName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBankName.Click += new System.EventHandler(this.lblBankName_Click);
            this.lblBankName.MouseEnter += new System.EventHandler(this.lblBankName_MouseEnter);
            // 
            // txtShaba2
            // 
            this.txtShaba2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba2.Location = new System.Drawing.Point(65, 40);
            this.txtShaba2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba2.MaxLength = 3;
            this.txtShaba2.Name = "txtShaba2";
            this.txtShaba2.Size = new System.Drawing.Size(30, 26);
            this.txtShaba2.TabIndex = 1;
            this.txtShaba2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba2.TextChanged += new System.EventHandler(this.txtShaba2_TextChanged);
            this.txtShaba2.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba2.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba3
            // 
            this.txtShaba3.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba3.Location = new System.Drawing.Point(98, 40);
            this.txtShaba3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba3.MaxLength = 1;
            this.txtShaba3.Name = "txtShaba3";
            this.txtShaba3.Size = new System.Drawing.Size(15, 26);
            this.txtShaba3.TabIndex = 2;
            this.txtShaba3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba3.TextChanged += new System.EventHandler(this.txtShaba3_TextChanged);
            this.txtShaba3.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba3.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba4
            // 
            this.txtShaba4.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba4.Location = new System.Drawing.Point(116, 40);
            this.txtShaba4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba4.MaxLength = 4;
            this.txtShaba4.Name = "txtShaba4";
            this.txtShaba4.Size = new System.Drawing.Size(40, 26);
            this.txtShaba4.TabIndex = 3;
            this.txtShaba4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba4.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba4.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba4.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba5
            // 
            this.txtShaba5.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba5.Location = new System.Drawing.Point(159, 40);
            this.txtShaba5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba5.MaxLength = 4;
            this.txtShaba5.Name = "txtShaba5";
            this.txtShaba5.Size = new System.Drawing.Size(40, 26);
            this.txtShaba5.TabIndex = 4;
            this.txtShaba5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba5.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba5.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba5.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba6
            // 
            this.txtShaba6.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba6.Location = new System.Drawing.Point(202, 40);
            this.txtShaba6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba6.MaxLength = 4;
            this.txtShaba6.Name = "txtShaba6";
            this.txtShaba6.Size = new System.Drawing.Size(40, 26);
            this.txtShaba6.TabIndex = 5;
            this.txtShaba6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba6.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba6.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba6.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba7
            // 
            this.txtShaba7.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba7.Location = new System.Drawing.Point(245, 40);
            this.txtShaba7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba7.MaxLength = 4;
            this.txtShaba7.Name = "txtShaba7";
            this.txtShaba7.Size = new System.Drawing.Size(40, 26);
            this.txtShaba7.TabIndex = 6;
            this.txtShaba7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba7.TextChanged += new System.EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba7.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba7.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba7.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba8
            // 
            this.txtShaba8.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtShaba8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtShaba8.Location = new System.Drawing.Point(287, 40);
            this.txtShaba8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtShaba8.MaxLength = 2;
            this.txtShaba8.Name = "txtShaba8";
            this.txtShaba8.Size = new System.Drawing.Size(25, 26);
            this.txtShaba8.TabIndex = 7;
            this.txtShaba8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtShaba8.TextChanged += new System.EventHandler(this.txtShaba8_TextChanged);
            this.txtShaba8.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtShaba8.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba8.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // picClose
            // 
            this.picClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::AccountingUi.Properties.Resources._19382678031536572522_321;
            this.picClose.Location = new System.Drawing.Point(11, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picClose.TabIndex = 147;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picCopyShaba
            // 
            this.picCopyShaba.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picCopyShaba.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCopyShaba.Image = global::AccountingUi.Properties.Resources.CopyDisable;
            this.picCopyShaba.Location = new System.Drawing.Point(319, 42);
            this.picCopyShaba.Name = "picCopyShaba";
            this.picCopyShaba.Size = new System.Drawing.Size(23, 21);
            this.picCopyShaba.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCopyShaba.TabIndex = 147;
            this.picCopyShaba.TabStop = false;
            this.picCopyShaba.Click += new System.EventHandler(this.picCopyShaba_Click);
            // 
            // picCopyCardNumber
            // 
            this.picCopyCardNumber.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picCopyCardNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCopyCardNumber.Image = global::AccountingUi.Properties.Resources.CopyDisable;
            this.picCopyCardNumber.Location = new System.Drawing.Point(319, 72);
            this.picCopyCardNumber.Name = "picCopyCardNumber";
            this.picCopyCardNumber.Size = new System.Drawing.Size(23, 21);
            this.picCopyCardNumber.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCopyCardNumber.TabIndex = 147;
            this.picCopyCardNumber.TabStop = false;
            this.picCopyCardNumber.Click += new System.EventHandler(this.picCopyCardNumber_Click);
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
            this.ucGroupBox1.Size = new System.Drawing.Size(447, 196);
            this.ucGroupBox1.TabIndex = 15;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // picBankLogo
            // 
            this.picBankLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBankLogo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picBankLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBankLogo.Location = new System.Drawing.Point(402, 4);
            this.picBankLogo.Name = "picBankLogo";
            this.picBankLogo.Size = new System.Drawing.Size(40, 32);
            this.picBankLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBankLogo.TabIndex = 147;
            this.picBankLogo.TabStop = false;
            this.picBankLogo.Click += new System.EventHandler(this.picCopyShaba_Click);
            // 
            // UcCustomerBankInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.picCopyCardNumber);
            this.Controls.Add(this.picBankLogo);
            this.Controls.Add(this.picCopyShaba);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtOwnerNationalCode);
            this.Controls.Add(this.Label46);
            this.Controls.Add(this.txtShaba3);
            this.Controls.Add(this.txtShaba2);
            this.Controls.Add(this.txtShaba8);
            this.Controls.Add(this.txtShaba1);
            this.Controls.Add(this.Label45);
            this.Controls.Add(this.txtHesabNumber);
            this.Controls.Add(this.Label51);
            this.Controls.Add(this.txtOwnerName);
            this.Controls.Add(this.lblBankName);
            this.Controls.Add(this.Label52);
            this.Controls.Add(this.txtShaba7);
            this.Controls.Add(this.txtShaba6);
            this.Controls.Add(this.txtShaba5);
            this.Controls.Add(this.txtShaba4);
            this.Controls.Add(this.txtCard1);
            this.Controls.Add(this.txtCard2);
            this.Controls.Add(this.txtCard3);
            this.Controls.Add(this.txtCard4);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCustomerBankInfo";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(447, 196);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyShaba)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopyCardNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal System.Windows.Forms.Label Label46;
        internal System.Windows.Forms.TextBox txtShaba1;
        internal System.Windows.Forms.Label Label45;
        internal System.Windows.Forms.TextBox txtHesabNumber;
        internal System.Windows.Forms.Label Label51;
        internal System.Windows.Forms.TextBox txtOwnerName;
        internal System.Windows.Forms.Label Label52;
        internal System.Windows.Forms.TextBox txtCard4;
        internal System.Windows.Forms.TextBox txtOwnerNationalCode;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox txtCard3;
        internal System.Windows.Forms.TextBox txtCard2;
        internal System.Windows.Forms.TextBox txtCard1;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label lblBankName;
        internal System.Windows.Forms.TextBox txtShaba2;
        internal System.Windows.Forms.TextBox txtShaba3;
        internal System.Windows.Forms.TextBox txtShaba4;
        internal System.Windows.Forms.TextBox txtShaba5;
        internal System.Windows.Forms.TextBox txtShaba6;
        internal System.Windows.Forms.TextBox txtShaba7;
        internal System.Windows.Forms.TextBox txtShaba8;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picCopyShaba;
        private System.Windows.Forms.PictureBox picCopyCardNumber;
        private System.Windows.Forms.PictureBox picBankLogo;
    }
}
