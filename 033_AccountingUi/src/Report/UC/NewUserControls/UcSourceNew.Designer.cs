namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcSourceNew
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource SourceBindingSource;
        private System.Windows.Forms.Panel panel5;
        internal System.Windows.Forms.ComboBox cmbSection;
        UcFilterPanelNew UcPane1;
        internal System.Windows.Forms.TextBox txtHostRefrenceId;
        internal System.Windows.Forms.Label label9;
        internal System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SourceBindingSource = new System.Windows.Forms.BindingSource(components);
            panel5 = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            txtHostRefrenceId = new System.Windows.Forms.TextBox();
            cmbSection = new System.Windows.Forms.ComboBox();
            UcPane1 = new UcFilterPanelNew();
            ((System.ComponentModel.ISupportInitialize)SourceBindingSource).BeginInit();
            panel5.SuspendLayout();
            SuspendLayout();
            // 
            // SourceBindingSource
            // 
            SourceBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.SourceForDisplay);
            SourceBindingSource.CurrentChanged += CashierBindingSource_CurrentChanged;
            // 
            // panel5
            // 
            panel5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            panel5.Controls.Add(label1);
            panel5.Controls.Add(label9);
            panel5.Controls.Add(txtHostRefrenceId);
            panel5.Controls.Add(cmbSection);
            panel5.Location = new System.Drawing.Point(10, 36);
            panel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(478, 76);
            panel5.TabIndex = 28;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(426, 12);
            label1.Name = "label1";
            label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label1.Size = new System.Drawing.Size(43, 20);
            label1.TabIndex = 10;
            label1.Text = "[منبع]:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label9.AutoSize = true;
            label9.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label9.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label9.Location = new System.Drawing.Point(387, 45);
            label9.Name = "label9";
            label9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label9.Size = new System.Drawing.Size(82, 20);
            label9.TabIndex = 10;
            label9.Text = "[شماره ارجاع]:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHostRefrenceId
            // 
            txtHostRefrenceId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtHostRefrenceId.BackColor = System.Drawing.Color.White;
            txtHostRefrenceId.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtHostRefrenceId.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            txtHostRefrenceId.Location = new System.Drawing.Point(13, 42);
            txtHostRefrenceId.Name = "txtHostRefrenceId";
            txtHostRefrenceId.Size = new System.Drawing.Size(368, 27);
            txtHostRefrenceId.TabIndex = 9;
            txtHostRefrenceId.Enter += txtTimeBetween_Enter;
            txtHostRefrenceId.Leave += txtTimeBetween_Leave;
            // 
            // cmbSection
            // 
            cmbSection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbSection.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbSection.DataSource = SourceBindingSource;
            cmbSection.DisplayMember = "SourceString";
            cmbSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSection.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            cmbSection.FormattingEnabled = true;
            cmbSection.Location = new System.Drawing.Point(13, 9);
            cmbSection.Margin = new System.Windows.Forms.Padding(4, 8, 4, 8);
            cmbSection.Name = "cmbSection";
            cmbSection.Size = new System.Drawing.Size(368, 28);
            cmbSection.TabIndex = 2;
            cmbSection.ValueMember = "Source";
            // 
            // UcPane1
            // 
            UcPane1.BackColor = System.Drawing.Color.Transparent;
            UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            UcPane1.Expand = true;
            UcPane1.ExpandeHeight = 0;
            UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcPane1.Location = new System.Drawing.Point(0, 0);
            UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcPane1.ShowExpandIcon = true;
            UcPane1.Size = new System.Drawing.Size(502, 121);
            UcPane1.TabIndex = 29;
            UcPane1.Title1 = "[منبع]";
            UcPane1.Title2 = "عنوان 2";
            // 
            // UcSourceNew
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel5);
            Controls.Add(UcPane1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcSourceNew";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(502, 121);
            ((System.ComponentModel.ISupportInitialize)SourceBindingSource).EndInit();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
