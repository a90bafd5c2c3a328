namespace AccountingUi.Kiosk.DarkMode.UC
{
    partial class UcKiosk_Footer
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
            this.pnlRule = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlRule
            // 
            this.pnlRule.BackColor = System.Drawing.Color.FromArgb(253, 171, 6);
            this.pnlRule.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlRule.Name = "pnlRule";
            this.pnlRule.Size = new System.Drawing.Size(581, 4);
            this.pnlRule.TabIndex = 0;
            // 
            // UcKiosk_Footer
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlRule);
            this.Name = "UcKiosk_Footer";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(581, 34);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlRule;
    }
}
