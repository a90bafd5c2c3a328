namespace AccountingUi.Setting.Setting.Forms
{
    partial class frm27_CodingSetting
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TextBox TXT_SQLCN_OLD;
        internal System.Windows.Forms.Label Label220;
        internal System.Windows.Forms.NumericUpDown NDTafsil;
        internal System.Windows.Forms.NumericUpDown NDMoein;
        internal System.Windows.Forms.NumericUpDown NDKol;
        internal System.Windows.Forms.NumericUpDown NDGroupHesab;
        internal System.Windows.Forms.Label Label200;
        internal System.Windows.Forms.Label Label199;
        internal System.Windows.Forms.Label Label198;
        internal System.Windows.Forms.Label Label197;
        private FormCustom.UC.UcButtons btnSelectMaliYear;
        private FormCustom.UC.UcCheckBox CBMoeinNotGroupTafsil;
        private FormCustom.UC.UcCheckBox chbCustomerTax;
        private System.Windows.Forms.PictureBox picRemove;

        private void InitializeComponent()
        {
            this.TXT_SQLCN_OLD = new System.Windows.Forms.TextBox();
            this.Label220 = new System.Windows.Forms.Label();
            this.NDTafsil = new System.Windows.Forms.NumericUpDown();
            this.NDMoein = new System.Windows.Forms.NumericUpDown();
            this.NDKol = new System.Windows.Forms.NumericUpDown();
            this.NDGroupHesab = new System.Windows.Forms.NumericUpDown();
            this.Label200 = new System.Windows.Forms.Label();
            this.Label199 = new System.Windows.Forms.Label();
            this.Label198 = new System.Windows.Forms.Label();
            this.Label197 = new System.Windows.Forms.Label();
            this.btnSelectMaliYear = new FormCustom.UC.UcButtons();
            this.CBMoeinNotGroupTafsil = new FormCustom.UC.UcCheckBox();
            this.chbCustomerTax = new FormCustom.UC.UcCheckBox();
            this.picRemove = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.NDTafsil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDMoein)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDKol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDGroupHesab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemove)).BeginInit();
            this.SuspendLayout();
            // 
            // TXT_SQLCN_OLD
            // 
            this.TXT_SQLCN_OLD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXT_SQLCN_OLD.Enabled = false;
            this.TXT_SQLCN_OLD.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.TXT_SQLCN_OLD.Location = new System.Drawing.Point(82, 16);
            this.TXT_SQLCN_OLD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXT_SQLCN_OLD.MaxLength = 14;
            this.TXT_SQLCN_OLD.Name = "TXT_SQLCN_OLD";
            this.TXT_SQLCN_OLD.Size = new System.Drawing.Size(662, 27);
            this.TXT_SQLCN_OLD.TabIndex = 6;
            this.TXT_SQLCN_OLD.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.TXT_SQLCN_OLD.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // Label220
            // 
            this.Label220.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label220.AutoSize = true;
            this.Label220.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label220.Location = new System.Drawing.Point(743, 19);
            this.Label220.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label220.Name = "Label220";
            this.Label220.Size = new System.Drawing.Size(159, 20);
            this.Label220.TabIndex = 8;
            this.Label220.Text = "[بانک اطلاعاتی دوره مالی قبل :]";
            this.Label220.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NDTafsil
            // 
            this.NDTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NDTafsil.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.NDTafsil.Location = new System.Drawing.Point(332, 84);
            this.NDTafsil.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.NDTafsil.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.NDTafsil.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.NDTafsil.Name = "NDTafsil";
            this.NDTafsil.Size = new System.Drawing.Size(63, 27);
            this.NDTafsil.TabIndex = 3;
            this.NDTafsil.Value = new decimal(new int[] { 6, 0, 0, 0 });
            this.NDTafsil.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.NDTafsil.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // NDMoein
            // 
            this.NDMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NDMoein.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.NDMoein.Location = new System.Drawing.Point(652, 84);
            this.NDMoein.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.NDMoein.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.NDMoein.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NDMoein.Name = "NDMoein";
            this.NDMoein.Size = new System.Drawing.Size(63, 27);
            this.NDMoein.TabIndex = 2;
            this.NDMoein.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.NDMoein.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.NDMoein.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // NDKol
            // 
            this.NDKol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NDKol.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.NDKol.Location = new System.Drawing.Point(332, 54);
            this.NDKol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.NDKol.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.NDKol.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NDKol.Name = "NDKol";
            this.NDKol.Size = new System.Drawing.Size(63, 27);
            this.NDKol.TabIndex = 1;
            this.NDKol.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.NDKol.ValueChanged += new System.EventHandler(this.NDKol_ValueChanged);
            this.NDKol.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.NDKol.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // NDGroupHesab
            // 
            this.NDGroupHesab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NDGroupHesab.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.NDGroupHesab.Location = new System.Drawing.Point(652, 54);
            this.NDGroupHesab.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.NDGroupHesab.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
            this.NDGroupHesab.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NDGroupHesab.Name = "NDGroupHesab";
            this.NDGroupHesab.Size = new System.Drawing.Size(63, 27);
            this.NDGroupHesab.TabIndex = 0;
            this.NDGroupHesab.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.NDGroupHesab.ValueChanged += new System.EventHandler(this.NDGroupHesab_ValueChanged);
            this.NDGroupHesab.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.NDGroupHesab.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // Label200
            // 
            this.Label200.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label200.AutoSize = true;
            this.Label200.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label200.Location = new System.Drawing.Point(411, 86);
            this.Label200.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label200.Name = "Label200";
            this.Label200.Size = new System.Drawing.Size(174, 20);
            this.Label200.TabIndex = 11;
            this.Label200.Text = "[طول کدینگ حساب های تفصیلی :]";
            this.Label200.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label199
            // 
            this.Label199.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label199.AutoSize = true;
            this.Label199.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label199.Location = new System.Drawing.Point(717, 86);
            this.Label199.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label199.Name = "Label199";
            this.Label199.Size = new System.Drawing.Size(185, 20);
            this.Label199.TabIndex = 10;
            this.Label199.Text = "[طول کدینگ حساب های دفتر معین:]";
            this.Label199.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label198
            // 
            this.Label198.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label198.AutoSize = true;
            this.Label198.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label198.Location = new System.Drawing.Point(407, 56);
            this.Label198.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label198.Name = "Label198";
            this.Label198.Size = new System.Drawing.Size(178, 20);
            this.Label198.TabIndex = 12;
            this.Label198.Text = "[طول کدینگ حساب های دفتر کل :]";
            this.Label198.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label197
            // 
            this.Label197.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label197.AutoSize = true;
            this.Label197.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label197.Location = new System.Drawing.Point(750, 56);
            this.Label197.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label197.Name = "Label197";
            this.Label197.Size = new System.Drawing.Size(152, 20);
            this.Label197.TabIndex = 9;
            this.Label197.Text = "[طول کدینگ گروه حساب ها :]";
            this.Label197.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSelectMaliYear
            // 
            this.btnSelectMaliYear.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectMaliYear.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelectMaliYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectMaliYear.DisplayText = "...";
            this.btnSelectMaliYear.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectMaliYear.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectMaliYear.IsShowMoreDetails = true;
            this.btnSelectMaliYear.Location = new System.Drawing.Point(42, 16);
            this.btnSelectMaliYear.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelectMaliYear.Name = "btnSelectMaliYear";
            this.btnSelectMaliYear.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectMaliYear.Size = new System.Drawing.Size(35, 27);
            this.btnSelectMaliYear.TabIndex = 7;
            this.btnSelectMaliYear.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnSelectMaliYear.Type = FormCustom.UC.EnButtonType.Default;
            this.btnSelectMaliYear.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectMaliYear_OnClick);
            // 
            // CBMoeinNotGroupTafsil
            // 
            this.CBMoeinNotGroupTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CBMoeinNotGroupTafsil.BackColor = System.Drawing.Color.Transparent;
            this.CBMoeinNotGroupTafsil.Checked = false;
            this.CBMoeinNotGroupTafsil.Color = System.Drawing.Color.Transparent;
            this.CBMoeinNotGroupTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CBMoeinNotGroupTafsil.Location = new System.Drawing.Point(374, 117);
            this.CBMoeinNotGroupTafsil.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CBMoeinNotGroupTafsil.Name = "CBMoeinNotGroupTafsil";
            this.CBMoeinNotGroupTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBMoeinNotGroupTafsil.Size = new System.Drawing.Size(524, 24);
            this.CBMoeinNotGroupTafsil.TabIndex = 4;
            this.CBMoeinNotGroupTafsil.Title = "[حساب های معین که فاقد گروه تفصیلی هستند به تمامی گروه های تفصیلی ارتباط داشته باشند.]";
            this.CBMoeinNotGroupTafsil.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CBMoeinNotGroupTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // chbCustomerTax
            // 
            this.chbCustomerTax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbCustomerTax.BackColor = System.Drawing.Color.Transparent;
            this.chbCustomerTax.Checked = false;
            this.chbCustomerTax.Color = System.Drawing.Color.Transparent;
            this.chbCustomerTax.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbCustomerTax.Location = new System.Drawing.Point(374, 145);
            this.chbCustomerTax.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.chbCustomerTax.Name = "chbCustomerTax";
            this.chbCustomerTax.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbCustomerTax.Size = new System.Drawing.Size(524, 24);
            this.chbCustomerTax.TabIndex = 5;
            this.chbCustomerTax.Title = "[به صورت پیش فرض، تمامی اشخاص مشمول دریافت مالیات هستند]";
            this.chbCustomerTax.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.chbCustomerTax.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // picRemove
            // 
            this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemove.Image = global::AccountingUi.Properties.Resources.NP_close;
            this.picRemove.Location = new System.Drawing.Point(3, 16);
            this.picRemove.Name = "picRemove";
            this.picRemove.Size = new System.Drawing.Size(34, 27);
            this.picRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picRemove.TabIndex = 1119;
            this.picRemove.TabStop = false;
            this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
            // 
            // frm27_CodingSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(915, 179);
            this.Controls.Add(this.picRemove);
            this.Controls.Add(this.chbCustomerTax);
            this.Controls.Add(this.CBMoeinNotGroupTafsil);
            this.Controls.Add(this.NDTafsil);
            this.Controls.Add(this.Label200);
            this.Controls.Add(this.btnSelectMaliYear);
            this.Controls.Add(this.NDMoein);
            this.Controls.Add(this.NDKol);
            this.Controls.Add(this.Label199);
            this.Controls.Add(this.NDGroupHesab);
            this.Controls.Add(this.Label198);
            this.Controls.Add(this.Label197);
            this.Controls.Add(this.TXT_SQLCN_OLD);
            this.Controls.Add(this.Label220);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm27_CodingSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frm18_CustomersSetting";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.NDTafsil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDMoein)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDKol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NDGroupHesab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemove)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
