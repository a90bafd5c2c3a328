namespace AccountingUi.Report.UC.NewUserControls {
    partial class UcCount {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.UcPane1 = new UcFilterPanelNew();
            this.pnlCountTo = new System.Windows.Forms.Panel();
            this.txtCountTo = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.txtCountFrom = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.pnlCountTo.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbType
            // 
            this.cmbType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Items.AddRange(new object[] {
            "مساوی",
            "بزرگتر از",
            "کوچکتر از",
            "مابین"});
            this.cmbType.Location = new System.Drawing.Point(402, 35);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(121, 28);
            this.cmbType.TabIndex = 1;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.CMBNumber_SelectedIndexChanged);
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.ShowExpandIcon = true;
            this.UcPane1.Size = new System.Drawing.Size(539, 72);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.Title1 = "---";
            this.UcPane1.Title2 = "---";
            // 
            // pnlCountTo
            // 
            this.pnlCountTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.pnlCountTo.Controls.Add(this.txtCountTo);
            this.pnlCountTo.Controls.Add(this.lblTo);
            this.pnlCountTo.Location = new System.Drawing.Point(48, 35);
            this.pnlCountTo.Name = "pnlCountTo";
            this.pnlCountTo.Size = new System.Drawing.Size(200, 28);
            this.pnlCountTo.TabIndex = 11;
            // 
            // txtCountTo
            // 
            this.txtCountTo.AllowEmpty = true;
            this.txtCountTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCountTo.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.txtCountTo.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtCountTo.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtCountTo.CausesValidation = false;
            this.txtCountTo.CurrencyFormat = "";
            this.txtCountTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtCountTo.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtCountTo.GetColoresFromSettingDLL = false;
            this.txtCountTo.HandleKeydown = true;
            this.txtCountTo.Location = new System.Drawing.Point(44, 1);
            this.txtCountTo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtCountTo.MaxLength = 19;
            this.txtCountTo.Name = "txtCountTo";
            this.txtCountTo.SendShiftTabAfterDown = true;
            this.txtCountTo.SendShiftTabAfterEnter = true;
            this.txtCountTo.SendTabAfterEnter = true;
            this.txtCountTo.SendTabAfterUP = true;
            this.txtCountTo.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.None;
            this.txtCountTo.ShowToolTipText = true;
            this.txtCountTo.Size = new System.Drawing.Size(111, 27);
            this.txtCountTo.TabIndex = 12;
            this.txtCountTo.Text = "0";
            this.txtCountTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCountTo.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtCountTo.ToolTipPostFix = "";
            this.txtCountTo.TootTipDelay = 2000;
            this.txtCountTo.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtCountTo.TextChanged += new System.EventHandler(this.txtPriceFrom_TextChanged);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.lblTo.Location = new System.Drawing.Point(164, 3);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(30, 20);
            this.lblTo.TabIndex = 10;
            this.lblTo.Text = "[تا]:";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblFrom.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblFrom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.lblFrom.Location = new System.Drawing.Point(357, 38);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(33, 20);
            this.lblFrom.TabIndex = 8;
            this.lblFrom.Text = "[از]:";
            // 
            // txtCountFrom
            // 
            this.txtCountFrom.AllowEmpty = true;
            this.txtCountFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCountFrom.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.txtCountFrom.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtCountFrom.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtCountFrom.CausesValidation = false;
            this.txtCountFrom.CurrencyFormat = "";
            this.txtCountFrom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtCountFrom.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtCountFrom.GetColoresFromSettingDLL = false;
            this.txtCountFrom.HandleKeydown = true;
            this.txtCountFrom.Location = new System.Drawing.Point(248, 36);
            this.txtCountFrom.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtCountFrom.MaxLength = 19;
            this.txtCountFrom.Name = "txtCountFrom";
            this.txtCountFrom.SendShiftTabAfterDown = true;
            this.txtCountFrom.SendShiftTabAfterEnter = true;
            this.txtCountFrom.SendTabAfterEnter = true;
            this.txtCountFrom.SendTabAfterUP = true;
            this.txtCountFrom.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.None;
            this.txtCountFrom.ShowToolTipText = true;
            this.txtCountFrom.Size = new System.Drawing.Size(111, 27);
            this.txtCountFrom.TabIndex = 12;
            this.txtCountFrom.Text = "0";
            this.txtCountFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCountFrom.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtCountFrom.ToolTipPostFix = "";
            this.txtCountFrom.TootTipDelay = 2000;
            this.txtCountFrom.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtCountFrom.TextChanged += new System.EventHandler(this.txtPriceFrom_TextChanged);
            // 
            // UcCount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtCountFrom);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.pnlCountTo);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCount";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(539, 72);
            this.pnlCountTo.ResumeLayout(false);
            this.pnlCountTo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private UcFilterPanelNew UcPane1;
        internal System.Windows.Forms.ComboBox cmbType;
        internal System.Windows.Forms.Panel pnlCountTo;
        internal System.Windows.Forms.Label lblTo;
        internal System.Windows.Forms.Label lblFrom;
        private FormCustom.CurrencyTextBox.TextBoxFa txtCountTo;
        private FormCustom.CurrencyTextBox.TextBoxFa txtCountFrom;
    }
}
