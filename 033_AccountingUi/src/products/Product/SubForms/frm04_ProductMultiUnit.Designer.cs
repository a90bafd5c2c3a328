namespace AccountingUi.Products.Product.SubForms
{
    partial class frm04_ProductMultiUnit
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.ucMultiUnit1 = new AccountingUi.Products.Product.UC.UcMultiUnit();
            this.SuspendLayout();
            // 
            // ucMultiUnit1
            // 
            this.ucMultiUnit1.BackColor = System.Drawing.Color.Transparent;
            this.ucMultiUnit1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMultiUnit1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucMultiUnit1.Location = new System.Drawing.Point(0, 0);
            this.ucMultiUnit1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucMultiUnit1.Name = "ucMultiUnit1";
            this.ucMultiUnit1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMultiUnit1.Size = new System.Drawing.Size(514, 501);
            this.ucMultiUnit1.TabIndex = 1;
            // 
            // frm04_ProductMultiUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(514, 501);
            this.Controls.Add(this.ucMultiUnit1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm04_ProductMultiUnit";
            this.Text = "frm04_ProductMultiUnit";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm04_ProductMultiUnit_FormClosed);
            this.ResumeLayout(false);
        }

        private AccountingUi.Products.Product.UC.UcMultiUnit ucMultiUnit1;
    }
}
