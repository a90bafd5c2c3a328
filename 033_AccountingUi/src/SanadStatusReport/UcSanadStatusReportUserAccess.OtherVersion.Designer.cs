namespace AccountingUi.SanadStatusReport
{
    partial class UcSanadStatusReportUserAccess
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTitle = new System.Windows.Forms.Label();
            this.cmbSanadType = new System.Windows.Forms.ComboBox();
            this.SanadStatusReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblTitle.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.lblTitle.Location = new System.Drawing.Point(265, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(126, 32);
            this.lblTitle.TabIndex = 75;
            this.lblTitle.Text = "---";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSanadType
            // 
            this.cmbSanadType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbSanadType.DataSource = this.SanadStatusReportBindingSource;
            this.cmbSanadType.DisplayMember = "Name";
            this.cmbSanadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSanadType.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbSanadType.FormattingEnabled = true;
            this.cmbSanadType.Location = new System.Drawing.Point(14, 3);
            this.cmbSanadType.Name = "cmbSanadType";
            this.cmbSanadType.Size = new System.Drawing.Size(248, 28);
            this.cmbSanadType.TabIndex = 150;
            this.cmbSanadType.ValueMember = "Id";
            // 
            // SanadStatusReportBindingSource
            // 
            this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
            this.SanadStatusReportBindingSource.CurrentChanged += new System.EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
            // 
            // UcSanadStatusReportUserAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Controls.Add(this.cmbSanadType);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSanadStatusReportSelect";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(391, 32);
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.Label lblTitle;
        internal System.Windows.Forms.ComboBox cmbSanadType;
        private System.Windows.Forms.BindingSource SanadStatusReportBindingSource;
    }
}
