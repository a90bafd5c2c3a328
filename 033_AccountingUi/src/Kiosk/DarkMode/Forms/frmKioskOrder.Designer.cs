namespace AccountingUi.Kiosk.DarkMode.Forms
{
    partial class frmKioskOrder
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucCompanyInfo = new AccountingUi.Kiosk.DarkMode.UC.UcKiosk_CompanyInfo();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlProducts = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlLines = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSum = new System.Windows.Forms.Label();
            this.pnlPay = new DevComponents.DotNetBar.PanelEx();
            this.lblPay = new System.Windows.Forms.Label();
            this.pnlBack = new DevComponents.DotNetBar.PanelEx();
            this.lblBack = new System.Windows.Forms.Label();
            this.ucKiosk_Footer1 = new AccountingUi.Kiosk.DarkMode.UC.UcKiosk_Footer();
            this.pnlPay.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucCompanyInfo
            // 
            this.ucCompanyInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ucCompanyInfo.Location = new System.Drawing.Point(63, 14);
            this.ucCompanyInfo.Name = "ucCompanyInfo";
            this.ucCompanyInfo.Size = new System.Drawing.Size(455, 47);
            this.ucCompanyInfo.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("PeydaWeb ExtBd", 24F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(253, 171, 6);
            this.lblTitle.Location = new System.Drawing.Point(0, 66);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(581, 56);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlProducts
            // 
            this.pnlProducts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProducts.AutoScroll = true;
            this.pnlProducts.BackColor = System.Drawing.Color.Transparent;
            this.pnlProducts.Location = new System.Drawing.Point(296, 130);
            this.pnlProducts.Name = "pnlProducts";
            this.pnlProducts.Size = new System.Drawing.Size(275, 420);
            this.pnlProducts.TabIndex = 2;
            // 
            // pnlLines
            // 
            this.pnlLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLines.AutoScroll = true;
            this.pnlLines.BackColor = System.Drawing.Color.Transparent;
            this.pnlLines.Location = new System.Drawing.Point(10, 130);
            this.pnlLines.Name = "pnlLines";
            this.pnlLines.Size = new System.Drawing.Size(275, 420);
            this.pnlLines.TabIndex = 3;
            // 
            // lblSum
            // 
            this.lblSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSum.BackColor = System.Drawing.Color.Transparent;
            this.lblSum.Font = new System.Drawing.Font("PeydaWeb ExtBd", 20F, System.Drawing.FontStyle.Bold);
            this.lblSum.ForeColor = System.Drawing.Color.White;
            this.lblSum.Location = new System.Drawing.Point(0, 556);
            this.lblSum.Name = "lblSum";
            this.lblSum.Size = new System.Drawing.Size(581, 40);
            this.lblSum.TabIndex = 4;
            this.lblSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlPay
            // 
            this.pnlPay.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pnlPay.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlPay.Controls.Add(this.lblPay);
            this.pnlPay.Location = new System.Drawing.Point(300, 600);
            this.pnlPay.Name = "pnlPay";
            this.pnlPay.Size = new System.Drawing.Size(240, 56);
            this.pnlPay.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlPay.Style.BackColor2.Color = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlPay.Style.CornerDiameter = 15;
            this.pnlPay.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlPay.TabIndex = 5;
            // 
            // lblPay
            // 
            this.lblPay.BackColor = System.Drawing.Color.Transparent;
            this.lblPay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPay.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblPay.ForeColor = System.Drawing.Color.Black;
            this.lblPay.Name = "lblPay";
            this.lblPay.Text = "[پرداخت]";
            this.lblPay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPay.Click += new System.EventHandler(this.lblPay_Click);
            // 
            // pnlBack
            // 
            this.pnlBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pnlBack.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlBack.Controls.Add(this.lblBack);
            this.pnlBack.Location = new System.Drawing.Point(40, 600);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(240, 56);
            this.pnlBack.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlBack.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlBack.Style.CornerDiameter = 15;
            this.pnlBack.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlBack.TabIndex = 6;
            // 
            // lblBack
            // 
            this.lblBack.BackColor = System.Drawing.Color.Transparent;
            this.lblBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBack.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.lblBack.ForeColor = System.Drawing.Color.Black;
            this.lblBack.Name = "lblBack";
            this.lblBack.Text = "[بازگشت]";
            this.lblBack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBack.Click += new System.EventHandler(this.lblBack_Click);
            // 
            // ucKiosk_Footer1
            // 
            this.ucKiosk_Footer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucKiosk_Footer1.Name = "ucKiosk_Footer1";
            this.ucKiosk_Footer1.Size = new System.Drawing.Size(581, 34);
            this.ucKiosk_Footer1.TabIndex = 7;
            // 
            // frmKioskOrder
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(581, 692);
            this.Controls.Add(this.ucCompanyInfo);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlProducts);
            this.Controls.Add(this.pnlLines);
            this.Controls.Add(this.lblSum);
            this.Controls.Add(this.pnlPay);
            this.Controls.Add(this.pnlBack);
            this.Controls.Add(this.ucKiosk_Footer1);
            this.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmKioskOrder";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmKioskOrder_Load);
            this.pnlPay.ResumeLayout(false);
            this.pnlBack.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private AccountingUi.Kiosk.DarkMode.UC.UcKiosk_CompanyInfo ucCompanyInfo;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.FlowLayoutPanel pnlProducts;
        private System.Windows.Forms.FlowLayoutPanel pnlLines;
        private System.Windows.Forms.Label lblSum;
        private DevComponents.DotNetBar.PanelEx pnlPay;
        private System.Windows.Forms.Label lblPay;
        private DevComponents.DotNetBar.PanelEx pnlBack;
        private System.Windows.Forms.Label lblBack;
        private AccountingUi.Kiosk.DarkMode.UC.UcKiosk_Footer ucKiosk_Footer1;
    }
}
