namespace AccountingUi.Customers.Customers.BankInfo
{
    partial class UcCustomerBankInfo
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.txtHesabNumber = new System.Windows.Forms.TextBox();
            this.Label51 = new System.Windows.Forms.Label();
            this.txtOwnerName = new System.Windows.Forms.TextBox();
            this.Label52 = new System.Windows.Forms.Label();
            this.txtOwnerNationalCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblBankName = new System.Windows.Forms.Label();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picBankLogo = new System.Windows.Forms.PictureBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.picSms = new System.Windows.Forms.PictureBox();
            this.ucShabaNumber1 = new FormCustom.UC.UcShabaNumber();
            this.ucCardNumber1 = new FormCustom.UC.UcCardNumber();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSms)).BeginInit();
            this.SuspendLayout();
            // 
            // txtHesabNumber
            // 
            this.txtHesabNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHesabNumber.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtHesabNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtHesabNumber.Location = new System.Drawing.Point(35, 100);
            this.txtHesabNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtHesabNumber.Name = "txtHesabNumber";
            this.txtHesabNumber.Size = new System.Drawing.Size(276, 27);
            this.txtHesabNumber.TabIndex = 12;
            this.txtHesabNumber.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtHesabNumber.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // Label51
            // 
            this.Label51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label51.AutoSize = true;
            this.Label51.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label51.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label51.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label51.Location = new System.Drawing.Point(335, 133);
            this.Label51.Name = "Label51";
            this.Label51.Size = new System.Drawing.Size(104, 20);
            this.Label51.TabIndex = 139;
            this.Label51.Text = "[نام صاحب حساب:]";
            this.Label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOwnerName
            // 
            this.txtOwnerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOwnerName.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtOwnerName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtOwnerName.Location = new System.Drawing.Point(35, 130);
            this.txtOwnerName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtOwnerName.Name = "txtOwnerName";
            this.txtOwnerName.Size = new System.Drawing.Size(276, 27);
            this.txtOwnerName.TabIndex = 13;
            this.txtOwnerName.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtOwnerName.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // Label52
            // 
            this.Label52.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label52.AutoSize = true;
            this.Label52.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label52.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.Label52.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.Label52.Location = new System.Drawing.Point(354, 103);
            this.Label52.Name = "Label52";
            this.Label52.Size = new System.Drawing.Size(85, 20);
            this.Label52.TabIndex = 138;
            this.Label52.Text = "[شماره حساب:]";
            this.Label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOwnerNationalCode
            // 
            this.txtOwnerNationalCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOwnerNationalCode.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtOwnerNationalCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtOwnerNationalCode.Location = new System.Drawing.Point(35, 160);
            this.txtOwnerNationalCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtOwnerNationalCode.Name = "txtOwnerNationalCode";
            this.txtOwnerNationalCode.Size = new System.Drawing.Size(276, 27);
            this.txtOwnerNationalCode.TabIndex = 14;
            this.txtOwnerNationalCode.Enter += new System.EventHandler(this.txtShaba1_Enter);
            this.txtOwnerNationalCode.Leave += new System.EventHandler(this.txtShaba1_Leave);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label1.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label1.Location = new System.Drawing.Point(317, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 20);
            this.label1.TabIndex = 145;
            this.label1.Text = "[کد ملی صاحب حساب:]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBankName
            // 
            this.lblBankName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblBankName.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblBankName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblBankName.Location = new System.Drawing.Point(58, 4);
            this.lblBankName.Name = "lblBankName";
            this.lblBankName.Size = new System.Drawing.Size(254, 33);
            this.lblBankName.TabIndex = 138;
            this.lblBankName.Text = "----";
            this.lblBankName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBankName.Click += new System.EventHandler(this.lblBankName_Click);
            this.lblBankName.MouseEnter += new System.EventHandler(this.lblBankName_MouseEnter);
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
            // picSms
            // 
            this.picSms.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picSms.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSms.Image = global::AccountingUi.Properties.Resources.sms;
            this.picSms.Location = new System.Drawing.Point(33, 3);
            this.picSms.Name = "picSms";
            this.picSms.Size = new System.Drawing.Size(19, 15);
            this.picSms.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSms.TabIndex = 147;
            this.picSms.TabStop = false;
            this.picSms.Click += new System.EventHandler(this.picShare_Click);
            // 
            // ucShabaNumber1
            // 
            this.ucShabaNumber1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucShabaNumber1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucShabaNumber1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucShabaNumber1.Location = new System.Drawing.Point(7, 37);
            this.ucShabaNumber1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucShabaNumber1.Name = "ucShabaNumber1";
            this.ucShabaNumber1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucShabaNumber1.Size = new System.Drawing.Size(433, 31);
            this.ucShabaNumber1.TabIndex = 148;
            // 
            // ucCardNumber1
            // 
            this.ucCardNumber1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucCardNumber1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ucCardNumber1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCardNumber1.Location = new System.Drawing.Point(33, 67);
            this.ucCardNumber1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCardNumber1.Name = "ucCardNumber1";
            this.ucCardNumber1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCardNumber1.Size = new System.Drawing.Size(411, 31);
            this.ucCardNumber1.TabIndex = 149;
            // 
            // UcCustomerBankInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ucCardNumber1);
            this.Controls.Add(this.ucShabaNumber1);
            this.Controls.Add(this.picBankLogo);
            this.Controls.Add(this.picSms);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtOwnerNationalCode);
            this.Controls.Add(this.txtHesabNumber);
            this.Controls.Add(this.Label51);
            this.Controls.Add(this.txtOwnerName);
            this.Controls.Add(this.lblBankName);
            this.Controls.Add(this.Label52);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCustomerBankInfo";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(447, 196);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSms)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal System.Windows.Forms.TextBox txtHesabNumber;
        internal System.Windows.Forms.Label Label51;
        internal System.Windows.Forms.TextBox txtOwnerName;
        internal System.Windows.Forms.Label Label52;
        internal System.Windows.Forms.TextBox txtOwnerNationalCode;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label lblBankName;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picBankLogo;
        private System.Windows.Forms.PictureBox picSms;
        private FormCustom.UC.UcShabaNumber ucShabaNumber1;
        private FormCustom.UC.UcCardNumber ucCardNumber1;
    }
}
