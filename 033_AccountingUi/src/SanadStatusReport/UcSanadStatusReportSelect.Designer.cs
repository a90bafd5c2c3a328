namespace AccountingUi.SanadStatusReport
{
    partial class UcSanadStatusReportSelect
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbSanadType = new System.Windows.Forms.ComboBox();
            this.SanadStatusReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnStartNode = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSanadType
            // 
            this.cmbSanadType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSanadType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbSanadType.DataSource = this.SanadStatusReportBindingSource;
            this.cmbSanadType.DisplayMember = "Name";
            this.cmbSanadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSanadType.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.cmbSanadType.FormattingEnabled = true;
            this.cmbSanadType.Location = new System.Drawing.Point(39, 2);
            this.cmbSanadType.Name = "cmbSanadType";
            this.cmbSanadType.Size = new System.Drawing.Size(106, 28);
            this.cmbSanadType.TabIndex = 150;
            this.cmbSanadType.ValueMember = "Id";
            // 
            // SanadStatusReportBindingSource
            // 
            this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
            this.SanadStatusReportBindingSource.CurrentChanged += new System.EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
            // 
            // btnStartNode
            // 
            this.btnStartNode.BackColor = System.Drawing.Color.Transparent;
            this.btnStartNode.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnStartNode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStartNode.DisplayText = "...";
            this.btnStartNode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnStartNode.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnStartNode.IsShowMoreDetails = true;
            this.btnStartNode.Location = new System.Drawing.Point(3, 3);
            this.btnStartNode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnStartNode.Name = "btnStartNode";
            this.btnStartNode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnStartNode.Size = new System.Drawing.Size(29, 26);
            this.btnStartNode.TabIndex = 151;
            this.btnStartNode.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnStartNode.Type = FormCustom.UC.EnButtonType.Default;
            this.btnStartNode.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnStartNode_OnClick);
            // 
            // UcSanadStatusReportSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnStartNode);
            this.Controls.Add(this.cmbSanadType);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSanadStatusReportSelect";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(147, 32);
            ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.ComboBox cmbSanadType;
        private System.Windows.Forms.BindingSource SanadStatusReportBindingSource;
        private FormCustom.UC.UcButtons btnStartNode;
    }
}
