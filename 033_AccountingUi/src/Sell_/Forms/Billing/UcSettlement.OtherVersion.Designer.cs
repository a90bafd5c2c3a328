namespace AccountingUi.Sell_.Forms.Billing
{
    partial class UcSettlement
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.cmbTafsil = new System.Windows.Forms.ComboBox();
            this.TafsilBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblText = new System.Windows.Forms.Label();
            this.picPoss = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoss)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(221)))), ((int)(((byte)(251)))));
            this.txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPrice.CausesValidation = false;
            this.txtPrice.CurrencyFormat = "";
            this.txtPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = false;
            this.txtPrice.HandleKeydown = true;
            this.txtPrice.Location = new System.Drawing.Point(173, 3);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new System.Drawing.Size(108, 27);
            this.txtPrice.TabIndex = 1092;
            this.txtPrice.Text = "0";
            this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 2000;
            this.txtPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            this.txtPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPrice_KeyDown);
            // 
            // cmbTafsil
            // 
            this.cmbTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbTafsil.DataSource = this.TafsilBindingSource;
            this.cmbTafsil.DisplayMember = "Name";
            this.cmbTafsil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.cmbTafsil.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.cmbTafsil.FormattingEnabled = true;
            this.cmbTafsil.Location = new System.Drawing.Point(39, 3);
            this.cmbTafsil.Name = "cmbTafsil";
            this.cmbTafsil.Size = new System.Drawing.Size(128, 28);
            this.cmbTafsil.TabIndex = 1091;
            this.cmbTafsil.ValueMember = "Guid";
            // 
            // TafsilBindingSource
            // 
            this.TafsilBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilBusiness);
            this.TafsilBindingSource.CurrentChanged += new System.EventHandler(this.TafsilBindingSource_CurrentChanged);
            // 
            // lblText
            // 
            this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblText.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblText.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblText.Location = new System.Drawing.Point(282, 6);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(77, 20);
            this.lblText.TabIndex = 1090;
            this.lblText.Text = "---";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picPoss
            // 
            this.picPoss.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPoss.Image = global::AccountingUi.Properties.Resources.POS1;
            this.picPoss.Location = new System.Drawing.Point(3, 3);
            this.picPoss.Name = "picPoss";
            this.picPoss.Size = new System.Drawing.Size(30, 27);
            this.picPoss.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPoss.TabIndex = 1093;
            this.picPoss.TabStop = false;
            this.picPoss.Visible = false;
            this.picPoss.Click += new System.EventHandler(this.picPoss_Click);
            // 
            // UcSettlement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picPoss);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.cmbTafsil);
            this.Controls.Add(this.lblText);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSettlement";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(357, 33);
            ((System.ComponentModel.ISupportInitialize)(this.TafsilBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoss)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
        private System.Windows.Forms.ComboBox cmbTafsil;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.BindingSource TafsilBindingSource;
        private System.Windows.Forms.PictureBox picPoss;
    }
}
