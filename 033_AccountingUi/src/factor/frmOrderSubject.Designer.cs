namespace AccountingUi.factor
{
    partial class frmOrderSubject
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOrderSubject));
            rbtnSell = new System.Windows.Forms.RadioButton();
            rbtnEdit = new System.Windows.Forms.RadioButton();
            rbtnDelete = new System.Windows.Forms.RadioButton();
            rbtnBackSell = new System.Windows.Forms.RadioButton();
            btn_sabt = new FormCustom.UC.UcButtons();
            btn_cancel = new FormCustom.UC.UcButtons();
            label1 = new System.Windows.Forms.Label();
            label2 = new DevComponents.DotNetBar.Controls.Line();
            label3 = new System.Windows.Forms.Label();
            txtBaseTaxOrderId = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            txtBillingDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            txtBillingHour = new System.Windows.Forms.NumericUpDown();
            txtBillingMin = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            pnlBillingDate = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)txtBillingHour).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBillingMin).BeginInit();
            pnlBillingDate.SuspendLayout();
            SuspendLayout();
            // 
            // rbtnSell
            // 
            rbtnSell.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnSell.AutoSize = true;
            rbtnSell.BackColor = System.Drawing.Color.Transparent;
            rbtnSell.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnSell.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnSell.ForeColor = System.Drawing.Color.Black;
            rbtnSell.Location = new System.Drawing.Point(258, 68);
            rbtnSell.Name = "rbtnSell";
            rbtnSell.Size = new System.Drawing.Size(157, 24);
            rbtnSell.TabIndex = 15;
            rbtnSell.TabStop = true;
            rbtnSell.Text = "[صورتحساب اصلی فروش]";
            rbtnSell.UseVisualStyleBackColor = false;
            rbtnSell.CheckedChanged += rbtnSell_CheckedChanged;
            // 
            // rbtnEdit
            // 
            rbtnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnEdit.AutoSize = true;
            rbtnEdit.BackColor = System.Drawing.Color.Transparent;
            rbtnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnEdit.Enabled = false;
            rbtnEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnEdit.ForeColor = System.Drawing.Color.Black;
            rbtnEdit.Location = new System.Drawing.Point(227, 106);
            rbtnEdit.Name = "rbtnEdit";
            rbtnEdit.Size = new System.Drawing.Size(188, 24);
            rbtnEdit.TabIndex = 15;
            rbtnEdit.TabStop = true;
            rbtnEdit.Text = "[صورتحساب الکترونیکی اصلاحی]";
            rbtnEdit.UseVisualStyleBackColor = false;
            rbtnEdit.CheckedChanged += rbtnSell_CheckedChanged;
            // 
            // rbtnDelete
            // 
            rbtnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnDelete.AutoSize = true;
            rbtnDelete.BackColor = System.Drawing.Color.Transparent;
            rbtnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnDelete.ForeColor = System.Drawing.Color.Black;
            rbtnDelete.Location = new System.Drawing.Point(235, 144);
            rbtnDelete.Name = "rbtnDelete";
            rbtnDelete.Size = new System.Drawing.Size(180, 24);
            rbtnDelete.TabIndex = 15;
            rbtnDelete.TabStop = true;
            rbtnDelete.Text = "[صورتحساب الکترونیکی ابطالی]";
            rbtnDelete.UseVisualStyleBackColor = false;
            rbtnDelete.CheckedChanged += rbtnSell_CheckedChanged;
            // 
            // rbtnBackSell
            // 
            rbtnBackSell.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            rbtnBackSell.AutoSize = true;
            rbtnBackSell.BackColor = System.Drawing.Color.Transparent;
            rbtnBackSell.Cursor = System.Windows.Forms.Cursors.Hand;
            rbtnBackSell.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            rbtnBackSell.ForeColor = System.Drawing.Color.Black;
            rbtnBackSell.Location = new System.Drawing.Point(128, 182);
            rbtnBackSell.Name = "rbtnBackSell";
            rbtnBackSell.Size = new System.Drawing.Size(287, 24);
            rbtnBackSell.TabIndex = 15;
            rbtnBackSell.TabStop = true;
            rbtnBackSell.Text = "[صورتحساب الکترونیکی برگشت از فروش (مرجوعی)]";
            rbtnBackSell.UseVisualStyleBackColor = false;
            rbtnBackSell.CheckedChanged += rbtnSell_CheckedChanged;
            // 
            // btn_sabt
            // 
            btn_sabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_sabt.BackColor = System.Drawing.Color.Transparent;
            btn_sabt.CornerType = FormCustom.UC.EnButtonCornerType.general;
            btn_sabt.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_sabt.DisplayText = "[تایید (F5)]";
            btn_sabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_sabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btn_sabt.IsShowMoreDetails = false;
            btn_sabt.Location = new System.Drawing.Point(180, 393);
            btn_sabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_sabt.Name = "btn_sabt";
            btn_sabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_sabt.Size = new System.Drawing.Size(167, 30);
            btn_sabt.TabIndex = 23;
            btn_sabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_sabt.Type = FormCustom.UC.EnButtonType.success;
            btn_sabt.OnClick += btn_sabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.general;
            btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_cancel.DisplayText = "[انصراف (Esc)]";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(16, 393);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(156, 30);
            btn_cancel.TabIndex = 24;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btn_cancel.Type = FormCustom.UC.EnButtonType.cancel;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("B Titr", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            label1.Location = new System.Drawing.Point(65, 11);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(342, 37);
            label1.TabIndex = 25;
            label1.Text = "[لطفا موضوع صورت حساب را انتخاب نمایید]";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("B Titr", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            label2.Location = new System.Drawing.Point(15, 208);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(414, 16);
            label2.TabIndex = 25;
            label2.Text = "[لطفا موضوع صورت حساب را انتخاب نمایید]";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label3.Location = new System.Drawing.Point(239, 229);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(180, 20);
            label3.TabIndex = 25;
            label3.Text = "[شناسه یکتای صورت حساب مرجع:]";
            // 
            // txtBaseTaxOrderId
            // 
            txtBaseTaxOrderId.Enabled = false;
            txtBaseTaxOrderId.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtBaseTaxOrderId.Location = new System.Drawing.Point(16, 256);
            txtBaseTaxOrderId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtBaseTaxOrderId.Name = "txtBaseTaxOrderId";
            txtBaseTaxOrderId.Size = new System.Drawing.Size(399, 27);
            txtBaseTaxOrderId.TabIndex = 26;
            txtBaseTaxOrderId.Enter += txtBaseTaxOrderId_Enter;
            txtBaseTaxOrderId.Leave += txtBaseTaxOrderId_Leave;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label4.Location = new System.Drawing.Point(272, 290);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(147, 20);
            label4.TabIndex = 25;
            label4.Text = "[تاریخ صدور صورت حساب:]";
            // 
            // txtBillingDate
            // 
            txtBillingDate.AllowNull = false;
            txtBillingDate.BackColor = System.Drawing.Color.White;
            txtBillingDate.BackcolorTooltip = System.Drawing.Color.Empty;
            txtBillingDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtBillingDate.EnterToTab = false;
            txtBillingDate.EscToClose = true;
            txtBillingDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.withoutTimeWithoutDayName;
            txtBillingDate.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            txtBillingDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            txtBillingDate.FocusForeColor = System.Drawing.Color.Blue;
            txtBillingDate.FocusTextSelect = true;
            txtBillingDate.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtBillingDate.Location = new System.Drawing.Point(15, 4);
            txtBillingDate.MessageEmptyShowDialog = false;
            txtBillingDate.MessegeEmpty = "";
            txtBillingDate.MessegeEmptyInFormRight = true;
            txtBillingDate.MessegeEmptyShowInForm = false;
            txtBillingDate.MiladiDate = new System.DateTime(2024, 7, 4, 0, 41, 15, 427);
            txtBillingDate.Name = "txtBillingDate";
            txtBillingDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtBillingDate.ShowNameOfDayOnToolTip = true;
            txtBillingDate.ShowToolTipText = true;
            txtBillingDate.Size = new System.Drawing.Size(106, 26);
            txtBillingDate.TabIndex = 159;
            txtBillingDate.Text = "7/3/2024 1";
            txtBillingDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtBillingDate.TootTipDelay = 0;
            // 
            // txtBillingHour
            // 
            txtBillingHour.Location = new System.Drawing.Point(127, 4);
            txtBillingHour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            txtBillingHour.Name = "txtBillingHour";
            txtBillingHour.Size = new System.Drawing.Size(54, 27);
            txtBillingHour.TabIndex = 160;
            txtBillingHour.Enter += txtBillingMin_Enter;
            txtBillingHour.Leave += txtBillingMin_Leave;
            // 
            // txtBillingMin
            // 
            txtBillingMin.Location = new System.Drawing.Point(189, 4);
            txtBillingMin.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            txtBillingMin.Name = "txtBillingMin";
            txtBillingMin.Size = new System.Drawing.Size(54, 27);
            txtBillingMin.TabIndex = 160;
            txtBillingMin.Enter += txtBillingMin_Enter;
            txtBillingMin.Leave += txtBillingMin_Leave;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label5.Location = new System.Drawing.Point(179, 8);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(13, 20);
            label5.TabIndex = 25;
            label5.Text = ":";
            // 
            // pnlBillingDate
            // 
            pnlBillingDate.Controls.Add(txtBillingHour);
            pnlBillingDate.Controls.Add(txtBillingMin);
            pnlBillingDate.Controls.Add(label5);
            pnlBillingDate.Controls.Add(txtBillingDate);
            pnlBillingDate.Location = new System.Drawing.Point(1, 284);
            pnlBillingDate.Name = "pnlBillingDate";
            pnlBillingDate.Size = new System.Drawing.Size(265, 37);
            pnlBillingDate.TabIndex = 161;
            // 
            // frmOrderSubject
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(442, 437);
            Controls.Add(pnlBillingDate);
            Controls.Add(txtBaseTaxOrderId);
            Controls.Add(label2);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label1);
            Controls.Add(btn_sabt);
            Controls.Add(btn_cancel);
            Controls.Add(rbtnSell);
            Controls.Add(rbtnEdit);
            Controls.Add(rbtnBackSell);
            Controls.Add(rbtnDelete);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmOrderSubject";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[موضوع صورت حساب]";
            FormClosed += frmOrderSubject_FormClosed;
            KeyDown += frmOrderSubject_KeyDown;
            ((System.ComponentModel.ISupportInitialize)txtBillingHour).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBillingMin).EndInit();
            pnlBillingDate.ResumeLayout(false);
            pnlBillingDate.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton rbtnSell;
        private System.Windows.Forms.RadioButton rbtnEdit;
        private System.Windows.Forms.RadioButton rbtnDelete;
        private System.Windows.Forms.RadioButton rbtnBackSell;
        private FormCustom.UC.UcButtons btn_sabt;
        private FormCustom.UC.UcButtons btn_cancel;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.Controls.Line label2;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox txtBaseTaxOrderId;
        private System.Windows.Forms.Label label4;
        private FormCustom.CurrencyTextBox.DateBoxFa txtBillingDate;
        private System.Windows.Forms.NumericUpDown txtBillingHour;
        private System.Windows.Forms.NumericUpDown txtBillingMin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel pnlBillingDate;
    }
}
