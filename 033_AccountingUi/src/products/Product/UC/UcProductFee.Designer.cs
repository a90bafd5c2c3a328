using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Products.Product.UC
{
    partial class UcProductFee
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            components = new System.ComponentModel.Container();
            pnlContent = new Panel();
            cmbProfitType = new ComboBox();
            ProfitTypeBindingSource = new BindingSource(components);
            cmbFeeType = new ComboBox();
            FeeTypeBindingSource = new BindingSource(components);
            cmbDecimal = new ComboBox();
            DecimalBindingSource = new BindingSource(components);
            cmbCarat = new ComboBox();
            txtDecimalQuantity = new TextBox();
            txtProfit = new TextBox();
            txtFee = new TextBox();
            label7 = new Label();
            label6 = new Label();
            label4 = new Label();
            lblProfitTitle = new Label();
            label5 = new Label();
            label2 = new Label();
            lblFeeTitle = new Label();
            pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ProfitTypeBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)FeeTypeBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DecimalBindingSource).BeginInit();
            SuspendLayout();
            // 
            // pnlContent
            // 
            pnlContent.BackColor = Color.Transparent;
            pnlContent.Controls.Add(cmbProfitType);
            pnlContent.Controls.Add(cmbFeeType);
            pnlContent.Controls.Add(cmbDecimal);
            pnlContent.Controls.Add(cmbCarat);
            pnlContent.Controls.Add(txtDecimalQuantity);
            pnlContent.Controls.Add(txtProfit);
            pnlContent.Controls.Add(txtFee);
            pnlContent.Controls.Add(label7);
            pnlContent.Controls.Add(label6);
            pnlContent.Controls.Add(label4);
            pnlContent.Controls.Add(lblProfitTitle);
            pnlContent.Controls.Add(label5);
            pnlContent.Controls.Add(label2);
            pnlContent.Controls.Add(lblFeeTitle);
            pnlContent.Dock = DockStyle.Fill;
            pnlContent.Location = new Point(0, 0);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new Size(511, 162);
            pnlContent.TabIndex = 0;
            // 
            // cmbProfitType
            // 
            cmbProfitType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbProfitType.Cursor = Cursors.Hand;
            cmbProfitType.DataSource = ProfitTypeBindingSource;
            cmbProfitType.DisplayMember = "TypeForDisplay";
            cmbProfitType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProfitType.Font = new Font("B Yekan", 9.75F);
            cmbProfitType.ForeColor = Color.Black;
            cmbProfitType.Location = new Point(270, 83);
            cmbProfitType.Margin = new Padding(3, 4, 3, 4);
            cmbProfitType.Name = "cmbProfitType";
            cmbProfitType.Size = new Size(119, 28);
            cmbProfitType.TabIndex = 4;
            cmbProfitType.ValueMember = "Type";
            cmbProfitType.KeyDown += txtFeePercent_KeyDown;
            // 
            // ProfitTypeBindingSource
            // 
            ProfitTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Gold.FeeTypeForDisplay);
            ProfitTypeBindingSource.CurrentChanged += ProfitTypeBindingSource_CurrentChanged;
            // 
            // cmbFeeType
            // 
            cmbFeeType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbFeeType.Cursor = Cursors.Hand;
            cmbFeeType.DataSource = FeeTypeBindingSource;
            cmbFeeType.DisplayMember = "TypeForDisplay";
            cmbFeeType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFeeType.Font = new Font("B Yekan", 9.75F);
            cmbFeeType.ForeColor = Color.Black;
            cmbFeeType.Location = new Point(270, 45);
            cmbFeeType.Margin = new Padding(3, 4, 3, 4);
            cmbFeeType.Name = "cmbFeeType";
            cmbFeeType.Size = new Size(119, 28);
            cmbFeeType.TabIndex = 2;
            cmbFeeType.ValueMember = "Type";
            cmbFeeType.KeyDown += txtFeePercent_KeyDown;
            // 
            // FeeTypeBindingSource
            // 
            FeeTypeBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.Gold.FeeTypeForDisplay);
            FeeTypeBindingSource.CurrentChanged += FeeTypeBindingSource_CurrentChanged;
            // 
            // cmbDecimal
            // 
            cmbDecimal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbDecimal.Cursor = Cursors.Hand;
            cmbDecimal.DataSource = DecimalBindingSource;
            cmbDecimal.DisplayMember = "NameForDisplay";
            cmbDecimal.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDecimal.Font = new Font("B Yekan", 9.75F);
            cmbDecimal.ForeColor = Color.Black;
            cmbDecimal.Location = new Point(270, 8);
            cmbDecimal.Margin = new Padding(3, 4, 3, 4);
            cmbDecimal.Name = "cmbDecimal";
            cmbDecimal.Size = new Size(119, 28);
            cmbDecimal.TabIndex = 0;
            cmbDecimal.ValueMember = "Guid";
            cmbDecimal.KeyDown += txtFeePercent_KeyDown;
            // 
            // DecimalBindingSource
            // 
            DecimalBindingSource.DataSource = typeof(EntityCache.Business.Accounting.DecimalBusiness);
            DecimalBindingSource.CurrentChanged += DecimalBindingSource_CurrentChanged;
            // 
            // cmbCarat
            // 
            cmbCarat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbCarat.Cursor = Cursors.Hand;
            cmbCarat.Font = new Font("B Yekan", 9.75F);
            cmbCarat.ForeColor = Color.Black;
            cmbCarat.Items.AddRange(new object[] { "18", "24", "14", "21", "22", "925", "750", "850", "900", "950", "958", "990" });
            cmbCarat.Location = new Point(270, 122);
            cmbCarat.Margin = new Padding(3, 4, 3, 4);
            cmbCarat.Name = "cmbCarat";
            cmbCarat.Size = new Size(119, 28);
            cmbCarat.TabIndex = 6;
            cmbCarat.SelectedValueChanged += cmbCarat_SelectedValueChanged;
            cmbCarat.KeyDown += txtFeePercent_KeyDown;
            // 
            // txtDecimalQuantity
            // 
            txtDecimalQuantity.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDecimalQuantity.CausesValidation = false;
            txtDecimalQuantity.Location = new Point(15, 8);
            txtDecimalQuantity.Margin = new Padding(3, 5, 3, 5);
            txtDecimalQuantity.Name = "txtDecimalQuantity";
            txtDecimalQuantity.Size = new Size(102, 27);
            txtDecimalQuantity.TabIndex = 1;
            txtDecimalQuantity.TextAlign = HorizontalAlignment.Center;
            txtDecimalQuantity.Enter += txtFeePercent_Enter;
            txtDecimalQuantity.KeyDown += txtFeePercent_KeyDown;
            txtDecimalQuantity.Leave += txtFeePercent_Leave;
            // 
            // txtProfit
            // 
            txtProfit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtProfit.CausesValidation = false;
            txtProfit.Location = new Point(15, 83);
            txtProfit.Margin = new Padding(3, 5, 3, 5);
            txtProfit.Name = "txtProfit";
            txtProfit.Size = new Size(102, 27);
            txtProfit.TabIndex = 5;
            txtProfit.TextAlign = HorizontalAlignment.Center;
            txtProfit.TextChanged += txtFeePercent_TextChanged;
            txtProfit.Enter += txtFeePercent_Enter;
            txtProfit.KeyDown += txtFeePercent_KeyDown;
            txtProfit.Leave += txtFeePercent_Leave;
            // 
            // txtFee
            // 
            txtFee.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtFee.CausesValidation = false;
            txtFee.Location = new Point(15, 45);
            txtFee.Margin = new Padding(3, 5, 3, 5);
            txtFee.Name = "txtFee";
            txtFee.Size = new Size(102, 27);
            txtFee.TabIndex = 3;
            txtFee.TextAlign = HorizontalAlignment.Center;
            txtFee.TextChanged += txtFeePercent_TextChanged;
            txtFee.Enter += txtFeePercent_Enter;
            txtFee.KeyDown += txtFeePercent_KeyDown;
            txtFee.Leave += txtFeePercent_Leave;
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label7.AutoSize = true;
            label7.BackColor = Color.Transparent;
            label7.ForeColor = Color.Black;
            label7.ImeMode = ImeMode.NoControl;
            label7.Location = new Point(401, 86);
            label7.Name = "label7";
            label7.RightToLeft = RightToLeft.Yes;
            label7.Size = new Size(107, 20);
            label7.TabIndex = 15;
            label7.Text = "[نحوه محاسبه سود:]";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = Color.Transparent;
            label6.ForeColor = Color.Black;
            label6.ImeMode = ImeMode.NoControl;
            label6.Location = new Point(157, 11);
            label6.Name = "label6";
            label6.RightToLeft = RightToLeft.Yes;
            label6.Size = new Size(88, 20);
            label6.TabIndex = 15;
            label6.Text = "[مقدار ارز مبنا:]";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.ForeColor = Color.Black;
            label4.ImeMode = ImeMode.NoControl;
            label4.Location = new Point(395, 48);
            label4.Name = "label4";
            label4.RightToLeft = RightToLeft.Yes;
            label4.Size = new Size(113, 20);
            label4.TabIndex = 15;
            label4.Text = "[نحوه محاسبه اجرت:]";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblProfitTitle
            // 
            lblProfitTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblProfitTitle.BackColor = Color.Transparent;
            lblProfitTitle.ForeColor = Color.Black;
            lblProfitTitle.ImeMode = ImeMode.NoControl;
            lblProfitTitle.Location = new Point(123, 86);
            lblProfitTitle.Name = "lblProfitTitle";
            lblProfitTitle.RightToLeft = RightToLeft.Yes;
            lblProfitTitle.Size = new Size(122, 20);
            lblProfitTitle.TabIndex = 15;
            lblProfitTitle.Text = "[درصد سود فروشنده:]";
            lblProfitTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label5.AutoSize = true;
            label5.BackColor = Color.Transparent;
            label5.ForeColor = Color.Black;
            label5.ImeMode = ImeMode.NoControl;
            label5.Location = new Point(450, 11);
            label5.Name = "label5";
            label5.RightToLeft = RightToLeft.Yes;
            label5.Size = new Size(58, 20);
            label5.TabIndex = 15;
            label5.Text = "[ارز مبنا:]";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.ForeColor = Color.Black;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new Point(465, 125);
            label2.Name = "label2";
            label2.RightToLeft = RightToLeft.Yes;
            label2.Size = new Size(43, 20);
            label2.TabIndex = 15;
            label2.Text = "[عیار:]";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblFeeTitle
            // 
            lblFeeTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblFeeTitle.BackColor = Color.Transparent;
            lblFeeTitle.ForeColor = Color.Black;
            lblFeeTitle.ImeMode = ImeMode.NoControl;
            lblFeeTitle.Location = new Point(130, 48);
            lblFeeTitle.Name = "lblFeeTitle";
            lblFeeTitle.RightToLeft = RightToLeft.Yes;
            lblFeeTitle.Size = new Size(115, 20);
            lblFeeTitle.TabIndex = 15;
            lblFeeTitle.Text = "[درصد اجرت ساخت:]";
            lblFeeTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcProductFee
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(pnlContent);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcProductFee";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(511, 162);
            pnlContent.ResumeLayout(false);
            pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ProfitTypeBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)FeeTypeBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)DecimalBindingSource).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Panel pnlContent;
        internal Label lblProfitTitle;
        internal Label lblFeeTitle;
        internal Label label2;
        internal Label label6;
        internal Label label5;
        private BindingSource DecimalBindingSource;
        private TextBox txtProfit;
        private TextBox txtFee;
        private ComboBox cmbCarat;
        private ComboBox cmbDecimal;
        private TextBox txtDecimalQuantity;
        private ComboBox cmbFeeType;
        internal Label label4;
        private ComboBox cmbProfitType;
        internal Label label7;
        private BindingSource FeeTypeBindingSource;
        private BindingSource ProfitTypeBindingSource;
    }
}
