namespace AccountingUi.Kiosk.DarkMode.UC
{
    partial class UcKiosk_CompanyInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblCompanyTitle = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCompanyTitle
            // 
            this.lblCompanyTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCompanyTitle.Font = new System.Drawing.Font("PeydaWeb ExtBd", 14F, System.Drawing.FontStyle.Bold);
            this.lblCompanyTitle.ForeColor = System.Drawing.Color.White;
            this.lblCompanyTitle.Name = "lblCompanyTitle";
            this.lblCompanyTitle.TabIndex = 1;
            this.lblCompanyTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.Dock = System.Windows.Forms.DockStyle.Right;
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(47, 47);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            // 
            // UcKiosk_CompanyInfo
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblCompanyTitle);
            this.Controls.Add(this.picLogo);
            this.Name = "UcKiosk_CompanyInfo";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(455, 47);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblCompanyTitle;
        private System.Windows.Forms.PictureBox picLogo;
    }
}
