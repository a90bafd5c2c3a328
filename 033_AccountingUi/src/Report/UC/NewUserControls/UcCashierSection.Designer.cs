namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcCashierSection
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource SectionBindingSource;
        private System.Windows.Forms.Panel panel5;
        internal System.Windows.Forms.ComboBox cmbSection;
        UcFilterPanelNew UcPane1;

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
            SectionBindingSource = new System.Windows.Forms.BindingSource(components);
            panel5 = new System.Windows.Forms.Panel();
            cmbSection = new System.Windows.Forms.ComboBox();
            UcPane1 = new UcFilterPanelNew();
            ((System.ComponentModel.ISupportInitialize)SectionBindingSource).BeginInit();
            panel5.SuspendLayout();
            SuspendLayout();
            // 
            // SectionBindingSource
            // 
            SectionBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.LogSectionForDisplay);
            SectionBindingSource.CurrentChanged += CashierBindingSource_CurrentChanged;
            // 
            // panel5
            // 
            panel5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            panel5.Controls.Add(cmbSection);
            panel5.Location = new System.Drawing.Point(10, 36);
            panel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(478, 46);
            panel5.TabIndex = 28;
            // 
            // cmbSection
            // 
            cmbSection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbSection.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbSection.DataSource = SectionBindingSource;
            cmbSection.DisplayMember = "SectionForDisplay";
            cmbSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSection.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            cmbSection.FormattingEnabled = true;
            cmbSection.Location = new System.Drawing.Point(13, 9);
            cmbSection.Margin = new System.Windows.Forms.Padding(4, 8, 4, 8);
            cmbSection.Name = "cmbSection";
            cmbSection.Size = new System.Drawing.Size(452, 28);
            cmbSection.TabIndex = 2;
            cmbSection.ValueMember = "Section";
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
            UcPane1.Size = new System.Drawing.Size(502, 91);
            UcPane1.TabIndex = 29;
            UcPane1.Title1 = "[بخش]";
            UcPane1.Title2 = "عنوان 2";
            // 
            // UcCashierSection
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel5);
            Controls.Add(UcPane1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcCashierSection";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(502, 91);
            ((System.ComponentModel.ISupportInitialize)SectionBindingSource).EndInit();
            panel5.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
