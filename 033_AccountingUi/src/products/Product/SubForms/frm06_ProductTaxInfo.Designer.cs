namespace AccountingUi.Products.Product.SubForms
{
    partial class frm06_ProductTaxInfo
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucProductTaxInfo1 = new AccountingUi.Products.Product.UC.UcProductTaxInfo();
            this.SuspendLayout();
            // 
            // ucProductTaxInfo1
            // 
            this.ucProductTaxInfo1.BackColor = System.Drawing.Color.Transparent;
            this.ucProductTaxInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProductTaxInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductTaxInfo1.Location = new System.Drawing.Point(0, 0);
            this.ucProductTaxInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductTaxInfo1.Name = "ucProductTaxInfo1";
            this.ucProductTaxInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductTaxInfo1.Size = new System.Drawing.Size(494, 320);
            this.ucProductTaxInfo1.TabIndex = 107;
            // 
            // frm06_ProductTaxInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(494, 320);
            this.Controls.Add(this.ucProductTaxInfo1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm06_ProductTaxInfo";
            this.Text = "frm06_ProductTaxInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm06_ProductTaxInfo_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private AccountingUi.Products.Product.UC.UcProductTaxInfo ucProductTaxInfo1;
    }
}
