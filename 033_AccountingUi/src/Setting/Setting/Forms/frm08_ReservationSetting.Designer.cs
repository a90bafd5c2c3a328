namespace AccountingUi.Setting.Setting.Forms;

partial class frm08_ReservationSetting
{
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.cmbSanadType = new System.Windows.Forms.ComboBox();
        this.SanadStatusReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.label411 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).BeginInit();
        this.SuspendLayout();
        // 
        // cmbSanadType
        // 
        this.cmbSanadType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.cmbSanadType.Cursor = System.Windows.Forms.Cursors.Hand;
        this.cmbSanadType.DataSource = this.SanadStatusReportBindingSource;
        this.cmbSanadType.DisplayMember = "Name";
        this.cmbSanadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbSanadType.Font = new System.Drawing.Font("B Yekan", 9.75F);
        this.cmbSanadType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.cmbSanadType.FormattingEnabled = true;
        this.cmbSanadType.Location = new System.Drawing.Point(21, 10);
        this.cmbSanadType.Name = "cmbSanadType";
        this.cmbSanadType.Size = new System.Drawing.Size(240, 28);
        this.cmbSanadType.TabIndex = 152;
        this.cmbSanadType.ValueMember = "Id";
        // 
        // SanadStatusReportBindingSource
        // 
        this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
        // 
        // label411
        // 
        this.label411.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label411.AutoSize = true;
        this.label411.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.label411.Location = new System.Drawing.Point(266, 14);
        this.label411.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label411.Name = "label411";
        this.label411.Size = new System.Drawing.Size(189, 20);
        this.label411.TabIndex = 1062;
        this.label411.Text = "[وضعیت فاکتورها بعد از تسویه میز]:";
        this.label411.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // frm08_ReservationSetting
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
        this.ClientSize = new System.Drawing.Size(457, 47);
        this.Controls.Add(this.label411);
        this.Controls.Add(this.cmbSanadType);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "frm08_ReservationSetting";
        this.Text = "frm07_ChequePrint";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm07_ChequePrint_FormClosed);
        ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    internal System.Windows.Forms.ComboBox cmbSanadType;
    private System.Windows.Forms.BindingSource SanadStatusReportBindingSource;
    internal System.Windows.Forms.Label label411;
}
