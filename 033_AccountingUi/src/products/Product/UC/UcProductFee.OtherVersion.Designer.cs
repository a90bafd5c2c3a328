namespace AccountingUi.Products.Product.UC
{
    partial class UcProductFee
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.cmbProfitType = new System.Windows.Forms.ComboBox();
            this.ProfitTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbFeeType = new System.Windows.Forms.ComboBox();
            this.FeeTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbDecimal = new System.Windows.Forms.ComboBox();
            this.DecimalBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbCarat = new System.Windows.Forms.ComboBox();
            this.txtDecimalQuantity = new System.Windows.Forms.TextBox();
            this.txtProfit = new System.Windows.Forms.TextBox();
            this.txtFee = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblProfitTitle = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblFeeTitle = new System.Windows.Forms.Label();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProfitTypeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FeeTypeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecimalBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.BackColor = System.Drawing.Color.Transparent;
            this.pnlContent.Controls.Add(this.cmbProfitType);
            this.pnlContent.Controls.Add(this.cmbFeeType);
            this.pnlContent.Controls.Add(this.cmbDecimal);
            this.pnlContent.Controls.Add(this.cmbCarat);
            this.pnlContent.Controls.Add(this.txtDecimalQuantity);
            this.pnlContent.Controls.Add(this.txtProfit);
            this.pnlContent.Controls.Add(this.txtFee);
            this.pnlContent.Controls.Add(this.label7);
            this.pnlContent.Controls.Add(this.label6);
            this.pnlContent.Controls.Add(this.label4);
            this.pnlContent.Controls.Add(this.lblProfitTitle);
            this.pnlContent.Controls.Add(this.label5);
            this.pnlContent.Controls.Add(this.label2);
            this.pnlContent.Controls.Add(this.lblFeeTitle);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(511, 162);
            this.pnlContent.TabIndex = 0;
            // 
            // cmbProfitType
            // 
            this.cmbProfitType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbProfitType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbProfitType.DataSource = this.ProfitTypeBindingSource;
            this.cmbProfitType.DisplayMember = "TypeForDisplay";
            this.cmbProfitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProfitType.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbProfitType.ForeColor = System.Drawing.Color.Black;
            this.cmbProfitType.Location = new System.Drawing.Point(270, 83);
            this.cmbProfitType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbProfitType.Name = "cmbProfitType";
            this.cmbProfitType.Size = new System.Drawing.Size(119, 28);
            this.cmbProfitType.TabIndex = 4;
            this.cmbProfitType.ValueMember = "Type";
            this.cmbProfitType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            // 
            // ProfitTypeBindingSource
            // 
            this.ProfitTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Gold.FeeTypeForDisplay);
            this.ProfitTypeBindingSource.CurrentChanged += new System.EventHandler(this.ProfitTypeBindingSource_CurrentChanged);
            // 
            // cmbFeeType
            // 
            this.cmbFeeType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbFeeType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbFeeType.DataSource = this.FeeTypeBindingSource;
            this.cmbFeeType.DisplayMember = "TypeForDisplay";
            this.cmbFeeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFeeType.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbFeeType.ForeColor = System.Drawing.Color.Black;
            this.cmbFeeType.Location = new System.Drawing.Point(270, 45);
            this.cmbFeeType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbFeeType.Name = "cmbFeeType";
            this.cmbFeeType.Size = new System.Drawing.Size(119, 28);
            this.cmbFeeType.TabIndex = 2;
            this.cmbFeeType.ValueMember = "Type";
            this.cmbFeeType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            // 
            // FeeTypeBindingSource
            // 
            this.FeeTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Gold.FeeTypeForDisplay);
            this.FeeTypeBindingSource.CurrentChanged += new System.EventHandler(this.FeeTypeBindingSource_CurrentChanged);
            // 
            // cmbDecimal
            // 
            this.cmbDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDecimal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbDecimal.DataSource = this.DecimalBindingSource;
            this.cmbDecimal.DisplayMember = "NameForDisplay";
            this.cmbDecimal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDecimal.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbDecimal.ForeColor = System.Drawing.Color.Black;
            this.cmbDecimal.Location = new System.Drawing.Point(270, 8);
            this.cmbDecimal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbDecimal.Name = "cmbDecimal";
            this.cmbDecimal.Size = new System.Drawing.Size(119, 28);
            this.cmbDecimal.TabIndex = 0;
            this.cmbDecimal.ValueMember = "Guid";
            this.cmbDecimal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            // 
            // DecimalBindingSource
            // 
            this.DecimalBindingSource.DataSource = typeof(EntityCache.Business.Accounting.DecimalBusiness);
            this.DecimalBindingSource.CurrentChanged += new System.EventHandler(this.DecimalBindingSource_CurrentChanged);
            // 
            // cmbCarat
            // 
            this.cmbCarat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCarat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbCarat.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbCarat.ForeColor = System.Drawing.Color.Black;
            this.cmbCarat.Items.AddRange(new object[] {
            "18",
            "24",
            "14",
            "21",
            "22",
            "925",
            "750",
            "850",
            "900",
            "950",
            "958",
            "990"});
            this.cmbCarat.Location = new System.Drawing.Point(270, 122);
            this.cmbCarat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbCarat.Name = "cmbCarat";
            this.cmbCarat.Size = new System.Drawing.Size(119, 28);
            this.cmbCarat.TabIndex = 6;
            this.cmbCarat.SelectedValueChanged += new System.EventHandler(this.cmbCarat_SelectedValueChanged);
            this.cmbCarat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            // 
            // txtDecimalQuantity
            // 
            this.txtDecimalQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDecimalQuantity.CausesValidation = false;
            this.txtDecimalQuantity.Location = new System.Drawing.Point(15, 8);
            this.txtDecimalQuantity.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtDecimalQuantity.Name = "txtDecimalQuantity";
            this.txtDecimalQuantity.Size = new System.Drawing.Size(102, 27);
            this.txtDecimalQuantity.TabIndex = 1;
            this.txtDecimalQuantity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDecimalQuantity.Enter += new System.EventHandler(this.txtFeePercent_Enter);
            this.txtDecimalQuantity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            this.txtDecimalQuantity.Leave += new System.EventHandler(this.txtFeePercent_Leave);
            // 
            // txtProfit
            // 
            this.txtProfit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProfit.CausesValidation = false;
            this.txtProfit.Location = new System.Drawing.Point(15, 83);
            this.txtProfit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtProfit.Name = "txtProfit";
            this.txtProfit.Size = new System.Drawing.Size(102, 27);
            this.txtProfit.TabIndex = 5;
            this.txtProfit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtProfit.TextChanged += new System.EventHandler(this.txtFeePercent_TextChanged);
            this.txtProfit.Enter += new System.EventHandler(this.txtFeePercent_Enter);
            this.txtProfit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            this.txtProfit.Leave += new System.EventHandler(this.txtFeePercent_Leave);
            // 
            // txtFee
            // 
            this.txtFee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFee.CausesValidation = false;
            this.txtFee.Location = new System.Drawing.Point(15, 45);
            this.txtFee.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtFee.Name = "txtFee";
            this.txtFee.Size = new System.Drawing.Size(102, 27);
            this.txtFee.TabIndex = 3;
            this.txtFee.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtFee.TextChanged += new System.EventHandler(this.txtFeePercent_TextChanged);
            this.txtFee.Enter += new System.EventHandler(this.txtFeePercent_Enter);
            this.txtFee.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFeePercent_KeyDown);
            this.txtFee.Leave += new System.EventHandler(this.txtFeePercent_Leave);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(401, 86);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(107, 20);
            this.label7.TabIndex = 15;
            this.label7.Text = "[نحوه محاسبه سود]:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(157, 11);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label6.Size = new System.Drawing.Size(88, 20);
            this.label6.TabIndex = 15;
            this.label6.Text = "[مقدار ارز مبنا]:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(395, 48);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label4.Size = new System.Drawing.Size(113, 20);
            this.label4.TabIndex = 15;
            this.label4.Text = "[نحوه محاسبه اجرت]:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProfitTitle
            // 
            this.lblProfitTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProfitTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblProfitTitle.ForeColor = System.Drawing.Color.Black;
            this.lblProfitTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblProfitTitle.Location = new System.Drawing.Point(123, 86);
            this.lblProfitTitle.Name = "lblProfitTitle";
            this.lblProfitTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblProfitTitle.Size = new System.Drawing.Size(122, 20);
            this.lblProfitTitle.TabIndex = 15;
            this.lblProfitTitle.Text = "[درصد سود فروشنده]:";
            this.lblProfitTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(450, 11);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label5.Size = new System.Drawing.Size(58, 20);
            this.label5.TabIndex = 15;
            this.label5.Text = "[ارز مبنا]:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(465, 125);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(43, 20);
            this.label2.TabIndex = 15;
            this.label2.Text = "[عیار]:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFeeTitle
            // 
            this.lblFeeTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFeeTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblFeeTitle.ForeColor = System.Drawing.Color.Black;
            this.lblFeeTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFeeTitle.Location = new System.Drawing.Point(130, 48);
            this.lblFeeTitle.Name = "lblFeeTitle";
            this.lblFeeTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblFeeTitle.Size = new System.Drawing.Size(115, 20);
            this.lblFeeTitle.TabIndex = 15;
            this.lblFeeTitle.Text = "[درصد اجرت ساخت]:";
            this.lblFeeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcProductFee
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlContent);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcProductFee";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(511, 162);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProfitTypeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FeeTypeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecimalBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlContent;
        internal System.Windows.Forms.Label lblProfitTitle;
        internal System.Windows.Forms.Label lblFeeTitle;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label6;
        internal System.Windows.Forms.Label label5;
        private System.Windows.Forms.BindingSource DecimalBindingSource;
        private System.Windows.Forms.TextBox txtProfit;
        private System.Windows.Forms.TextBox txtFee;
        private System.Windows.Forms.ComboBox cmbCarat;
        private System.Windows.Forms.ComboBox cmbDecimal;
        private System.Windows.Forms.TextBox txtDecimalQuantity;
        private System.Windows.Forms.ComboBox cmbFeeType;
        internal System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbProfitType;
        internal System.Windows.Forms.Label label7;
        private System.Windows.Forms.BindingSource FeeTypeBindingSource;
        private System.Windows.Forms.BindingSource ProfitTypeBindingSource;
    }
}
