namespace AccountingUi.Products.Product.SubForms
{
    partial class frm07_ProductBarcodeInfo
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucProductBarcodeInfo1 = new AccountingUi.Products.Product.UC.UcProductBarcodeInfo();
            this.SuspendLayout();
            // 
            // ucProductBarcodeInfo1
            // 
            this.ucProductBarcodeInfo1.BackColor = System.Drawing.Color.Transparent;
            this.ucProductBarcodeInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProductBarcodeInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductBarcodeInfo1.Location = new System.Drawing.Point(0, 0);
            this.ucProductBarcodeInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductBarcodeInfo1.Name = "ucProductBarcodeInfo1";
            this.ucProductBarcodeInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductBarcodeInfo1.Size = new System.Drawing.Size(433, 208);
            this.ucProductBarcodeInfo1.TabIndex = 1;
            // 
            // frm07_ProductBarcodeInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(433, 208);
            this.Controls.Add(this.ucProductBarcodeInfo1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm07_ProductBarcodeInfo";
            this.Text = "frm07_ProductBarcodeInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm07_ProductBarcodeInfo_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private AccountingUi.Products.Product.UC.UcProductBarcodeInfo ucProductBarcodeInfo1;
    }
}
