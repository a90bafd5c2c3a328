namespace AccountingUi.Products.Product.SubForms
{
    partial class frm08_ProductOnlineShopInfo
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucProductShopInfo1 = new AccountingUi.Products.Product.UC.UcProductShopInfo();
            this.SuspendLayout();
            // 
            // ucProductShopInfo1
            // 
            this.ucProductShopInfo1.BackColor = System.Drawing.Color.Transparent;
            this.ucProductShopInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProductShopInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucProductShopInfo1.Location = new System.Drawing.Point(0, 0);
            this.ucProductShopInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucProductShopInfo1.Name = "ucProductShopInfo1";
            this.ucProductShopInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucProductShopInfo1.Size = new System.Drawing.Size(512, 498);
            this.ucProductShopInfo1.TabIndex = 1;
            // 
            // frm08_ProductOnlineShopInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(512, 498);
            this.Controls.Add(this.ucProductShopInfo1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm08_ProductOnlineShopInfo";
            this.Text = "frm08_ProductOnlineShopInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm08_ProductOnlineShopInfo_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private AccountingUi.Products.Product.UC.UcProductShopInfo ucProductShopInfo1;
    }
}
