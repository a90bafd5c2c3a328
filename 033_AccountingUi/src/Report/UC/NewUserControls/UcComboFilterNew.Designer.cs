namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcComboFilterNew
    {
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Panel panel5;
        protected System.Windows.Forms.ComboBox cmbItems;
        protected UcFilterPanelNew UcPane1;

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
            panel5 = new System.Windows.Forms.Panel();
            cmbItems = new System.Windows.Forms.ComboBox();
            UcPane1 = new UcFilterPanelNew();
            panel5.SuspendLayout();
            SuspendLayout();
            // 
            // panel5
            // 
            panel5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel5.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            panel5.Controls.Add(cmbItems);
            panel5.Location = new System.Drawing.Point(10, 36);
            panel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(478, 46);
            panel5.TabIndex = 28;
            // 
            // cmbItems
            // 
            cmbItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbItems.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbItems.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            cmbItems.FormattingEnabled = true;
            cmbItems.Location = new System.Drawing.Point(13, 9);
            cmbItems.Margin = new System.Windows.Forms.Padding(4, 8, 4, 8);
            cmbItems.Name = "cmbItems";
            cmbItems.Size = new System.Drawing.Size(452, 28);
            cmbItems.TabIndex = 2;
            cmbItems.SelectedIndexChanged += cmbItems_SelectedIndexChanged;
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
            UcPane1.Title1 = "";
            UcPane1.Title2 = "عنوان 2";
            // 
            // UcComboFilterNew
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel5);
            Controls.Add(UcPane1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcComboFilterNew";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(502, 91);
            panel5.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
