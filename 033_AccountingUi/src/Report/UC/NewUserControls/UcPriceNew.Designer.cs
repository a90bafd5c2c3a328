using FormCustom.CurrencyTextBox;

namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcPriceNew
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.cmbPriceType = new System.Windows.Forms.ComboBox();
            this.UcPane1 = new AccountingUi.Report.UC.NewUserControls.UcFilterPanelNew();
            this.pnlPriceTo = new System.Windows.Forms.Panel();
            this.txtPriceTo = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.txtPriceFrom = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.pnlPriceTo.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbPriceType
            // 
            this.cmbPriceType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPriceType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPriceType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.cmbPriceType.FormattingEnabled = true;
            this.cmbPriceType.Items.AddRange(new object[] {
            "مساوی",
            "بزرگتر از",
            "کوچکتر از",
            "مابین"});
            this.cmbPriceType.Location = new System.Drawing.Point(402, 35);
            this.cmbPriceType.Name = "cmbPriceType";
            this.cmbPriceType.Size = new System.Drawing.Size(121, 28);
            this.cmbPriceType.TabIndex = 1;
            this.cmbPriceType.SelectedIndexChanged += new System.EventHandler(this.CMBNumber_SelectedIndexChanged);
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
            this.UcPane1.Title1 = "[مبلغ]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // pnlPriceTo
            // 
            this.pnlPriceTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.pnlPriceTo.Controls.Add(this.txtPriceTo);
            this.pnlPriceTo.Controls.Add(this.lblTo);
            this.pnlPriceTo.Location = new System.Drawing.Point(48, 35);
            this.pnlPriceTo.Name = "pnlPriceTo";
            this.pnlPriceTo.Size = new System.Drawing.Size(200, 28);
            this.pnlPriceTo.TabIndex = 11;
            // 
            // txtPriceTo
            // 
            this.txtPriceTo.AllowEmpty = true;
            this.txtPriceTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPriceTo.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.txtPriceTo.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPriceTo.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPriceTo.CausesValidation = false;
            this.txtPriceTo.CurrencyFormat = "";
            this.txtPriceTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtPriceTo.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPriceTo.GetColoresFromSettingDLL = false;
            this.txtPriceTo.HandleKeydown = true;
            this.txtPriceTo.Location = new System.Drawing.Point(44, 1);
            this.txtPriceTo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPriceTo.MaxLength = 19;
            this.txtPriceTo.Name = "txtPriceTo";
            this.txtPriceTo.SendShiftTabAfterDown = true;
            this.txtPriceTo.SendShiftTabAfterEnter = true;
            this.txtPriceTo.SendTabAfterEnter = true;
            this.txtPriceTo.SendTabAfterUP = true;
            this.txtPriceTo.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.More;
            this.txtPriceTo.ShowToolTipText = true;
            this.txtPriceTo.Size = new System.Drawing.Size(111, 27);
            this.txtPriceTo.TabIndex = 12;
            this.txtPriceTo.Text = "0";
            this.txtPriceTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPriceTo.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPriceTo.ToolTipPostFix = "";
            this.txtPriceTo.TootTipDelay = 2000;
            this.txtPriceTo.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtPriceTo.TextChanged += new System.EventHandler(this.txtPriceFrom_TextChanged);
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
            // txtPriceFrom
            // 
            this.txtPriceFrom.AllowEmpty = true;
            this.txtPriceFrom.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.txtPriceFrom.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPriceFrom.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPriceFrom.CausesValidation = false;
            this.txtPriceFrom.CurrencyFormat = "";
            this.txtPriceFrom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.txtPriceFrom.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPriceFrom.GetColoresFromSettingDLL = false;
            this.txtPriceFrom.HandleKeydown = true;
            this.txtPriceFrom.Location = new System.Drawing.Point(248, 36);
            this.txtPriceFrom.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPriceFrom.MaxLength = 19;
            this.txtPriceFrom.Name = "txtPriceFrom";
            this.txtPriceFrom.SendShiftTabAfterDown = true;
            this.txtPriceFrom.SendShiftTabAfterEnter = true;
            this.txtPriceFrom.SendTabAfterEnter = true;
            this.txtPriceFrom.SendTabAfterUP = true;
            this.txtPriceFrom.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.More;
            this.txtPriceFrom.ShowToolTipText = true;
            this.txtPriceFrom.Size = new System.Drawing.Size(111, 27);
            this.txtPriceFrom.TabIndex = 12;
            this.txtPriceFrom.Text = "0";
            this.txtPriceFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPriceFrom.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPriceFrom.ToolTipPostFix = "";
            this.txtPriceFrom.TootTipDelay = 2000;
            this.txtPriceFrom.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtPriceFrom.TextChanged += new System.EventHandler(this.txtPriceFrom_TextChanged);
            // 
            // UcPriceNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtPriceFrom);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.pnlPriceTo);
            this.Controls.Add(this.cmbPriceType);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcPriceNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(539, 72);
            this.pnlPriceTo.ResumeLayout(false);
            this.pnlPriceTo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
	
        }

        #endregion

        private UcFilterPanelNew UcPane1;
        internal System.Windows.Forms.ComboBox cmbPriceType;
        internal System.Windows.Forms.Panel pnlPriceTo;
        internal System.Windows.Forms.Label lblTo;
        internal System.Windows.Forms.Label lblFrom;
        private TextBoxFa txtPriceTo;
        private TextBoxFa txtPriceFrom;
    }
}
