namespace FormCustom.UC.Dashboard
{
    partial class UcCustomerSummary
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new DevComponents.DotNetBar.PanelEx();
            this.lblCreditSum = new System.Windows.Forms.Label();
            this.lblCreditCount = new System.Windows.Forms.Label();
            this.lblBiHesabCount = new System.Windows.Forms.Label();
            this.lblDebitSum = new System.Windows.Forms.Label();
            this.lblDebitCount = new System.Windows.Forms.Label();
            this.lblAllCount = new System.Windows.Forms.Label();
            this.lblCreditTitle = new System.Windows.Forms.Label();
            this.lblNoneCountTitle = new System.Windows.Forms.Label();
            this.lblDebitTitle = new System.Windows.Forms.Label();
            this.lblAllTitle = new System.Windows.Forms.Label();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.lblCreditSum);
            this.pnlHeader.Controls.Add(this.lblCreditCount);
            this.pnlHeader.Controls.Add(this.lblBiHesabCount);
            this.pnlHeader.Controls.Add(this.lblDebitSum);
            this.pnlHeader.Controls.Add(this.lblDebitCount);
            this.pnlHeader.Controls.Add(this.lblAllCount);
            this.pnlHeader.Controls.Add(this.lblCreditTitle);
            this.pnlHeader.Controls.Add(this.lblNoneCountTitle);
            this.pnlHeader.Controls.Add(this.lblDebitTitle);
            this.pnlHeader.Controls.Add(this.lblAllTitle);
            this.pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(188, 185);
            this.pnlHeader.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.BorderWidth = 0;
            this.pnlHeader.Style.CornerDiameter = 10;
            this.pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlHeader.TabIndex = 143;
            // 
            // lblCreditSum
            // 
            this.lblCreditSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreditSum.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblCreditSum.ForeColor = System.Drawing.Color.FromArgb(252, 85, 141);
            this.lblCreditSum.Location = new System.Drawing.Point(0, 156);
            this.lblCreditSum.Name = "lblCreditSum";
            this.lblCreditSum.Size = new System.Drawing.Size(185, 25);
            this.lblCreditSum.TabIndex = 5;
            this.lblCreditSum.Text = "0";
            this.lblCreditSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCreditCount
            // 
            this.lblCreditCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreditCount.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblCreditCount.ForeColor = System.Drawing.Color.FromArgb(252, 85, 141);
            this.lblCreditCount.Location = new System.Drawing.Point(0, 128);
            this.lblCreditCount.Name = "lblCreditCount";
            this.lblCreditCount.Size = new System.Drawing.Size(119, 25);
            this.lblCreditCount.TabIndex = 0;
            this.lblCreditCount.Text = "0";
            this.lblCreditCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiHesabCount
            // 
            this.lblBiHesabCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBiHesabCount.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblBiHesabCount.ForeColor = System.Drawing.Color.FromArgb(37, 195, 164);
            this.lblBiHesabCount.Location = new System.Drawing.Point(3, 39);
            this.lblBiHesabCount.Name = "lblBiHesabCount";
            this.lblBiHesabCount.Size = new System.Drawing.Size(108, 25);
            this.lblBiHesabCount.TabIndex = 0;
            this.lblBiHesabCount.Text = "0";
            this.lblBiHesabCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDebitSum
            // 
            this.lblDebitSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDebitSum.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDebitSum.ForeColor = System.Drawing.Color.FromArgb(155, 90, 255);
            this.lblDebitSum.Location = new System.Drawing.Point(3, 99);
            this.lblDebitSum.Name = "lblDebitSum";
            this.lblDebitSum.Size = new System.Drawing.Size(185, 25);
            this.lblDebitSum.TabIndex = 0;
            this.lblDebitSum.Text = "0";
            this.lblDebitSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDebitCount
            // 
            this.lblDebitCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDebitCount.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDebitCount.ForeColor = System.Drawing.Color.FromArgb(155, 90, 255);
            this.lblDebitCount.Location = new System.Drawing.Point(3, 72);
            this.lblDebitCount.Name = "lblDebitCount";
            this.lblDebitCount.Size = new System.Drawing.Size(120, 25);
            this.lblDebitCount.TabIndex = 0;
            this.lblDebitCount.Text = "0";
            this.lblDebitCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAllCount
            // 
            this.lblAllCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAllCount.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblAllCount.ForeColor = System.Drawing.Color.FromArgb(66, 82, 219);
            this.lblAllCount.Location = new System.Drawing.Point(3, 7);
            this.lblAllCount.Name = "lblAllCount";
            this.lblAllCount.Size = new System.Drawing.Size(105, 25);
            this.lblAllCount.TabIndex = 0;
            this.lblAllCount.Text = "0";
            this.lblAllCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCreditTitle
            // 
            this.lblCreditTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCreditTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCreditTitle.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblCreditTitle.ForeColor = System.Drawing.Color.FromArgb(252, 85, 141);
            this.lblCreditTitle.Location = new System.Drawing.Point(119, 124);
            this.lblCreditTitle.Name = "lblCreditTitle";
            this.lblCreditTitle.Size = new System.Drawing.Size(66, 32);
            this.lblCreditTitle.TabIndex = 0;
            this.lblCreditTitle.Text = "بستانکار";
            this.lblCreditTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCreditTitle.Click += new System.EventHandler(this.lblCreditTitle_Click);
            // 
            // lblNoneCountTitle
            // 
            this.lblNoneCountTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoneCountTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblNoneCountTitle.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblNoneCountTitle.ForeColor = System.Drawing.Color.FromArgb(37, 195, 164);
            this.lblNoneCountTitle.Location = new System.Drawing.Point(106, 34);
            this.lblNoneCountTitle.Name = "lblNoneCountTitle";
            this.lblNoneCountTitle.Size = new System.Drawing.Size(77, 32);
            this.lblNoneCountTitle.TabIndex = 0;
            this.lblNoneCountTitle.Text = "بی حساب";
            this.lblNoneCountTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNoneCountTitle.Click += new System.EventHandler(this.lblNoneCountTitle_Click);
            // 
            // lblDebitTitle
            // 
            this.lblDebitTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDebitTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDebitTitle.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDebitTitle.ForeColor = System.Drawing.Color.FromArgb(155, 90, 255);
            this.lblDebitTitle.Location = new System.Drawing.Point(119, 67);
            this.lblDebitTitle.Name = "lblDebitTitle";
            this.lblDebitTitle.Size = new System.Drawing.Size(64, 32);
            this.lblDebitTitle.TabIndex = 0;
            this.lblDebitTitle.Text = "بدهکار";
            this.lblDebitTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDebitTitle.Click += new System.EventHandler(this.lblDebitTitle_Click);
            // 
            // lblAllTitle
            // 
            this.lblAllTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAllTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAllTitle.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblAllTitle.ForeColor = System.Drawing.Color.FromArgb(66, 82, 219);
            this.lblAllTitle.Location = new System.Drawing.Point(106, 2);
            this.lblAllTitle.Name = "lblAllTitle";
            this.lblAllTitle.Size = new System.Drawing.Size(79, 32);
            this.lblAllTitle.TabIndex = 0;
            this.lblAllTitle.Text = "کل اشخاص";
            this.lblAllTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAllTitle.Click += new System.EventHandler(this.lblAllTitle_Click);
            // 
            // UcCustomerSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCustomerSummary";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(188, 185);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private System.Windows.Forms.Label lblCreditSum;
        private System.Windows.Forms.Label lblCreditCount;
        private System.Windows.Forms.Label lblBiHesabCount;
        private System.Windows.Forms.Label lblDebitSum;
        private System.Windows.Forms.Label lblDebitCount;
        private System.Windows.Forms.Label lblAllCount;
        private System.Windows.Forms.Label lblCreditTitle;
        private System.Windows.Forms.Label lblNoneCountTitle;
        private System.Windows.Forms.Label lblDebitTitle;
        private System.Windows.Forms.Label lblAllTitle;
    }
}
