namespace AccountingUi.Setting.Setting.Forms
{
    partial class frm16_DateAndTimePriodSetting
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.txtResidDateCount = new System.Windows.Forms.NumericUpDown();
            this.label419 = new System.Windows.Forms.Label();
            this.TXTEndDore = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.txtDateAndTimePriodEnd = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.txtDateAndTimePriodStart = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTStartDore = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTEftetahie = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Label214 = new System.Windows.Forms.Label();
            this.label420 = new System.Windows.Forms.Label();
            this.Label124 = new System.Windows.Forms.Label();
            this.label418 = new System.Windows.Forms.Label();
            this.label417 = new System.Windows.Forms.Label();
            this.Label90 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtResidDateCount)).BeginInit();
            this.SuspendLayout();
            // 
            // txtResidDateCount
            // 
            this.txtResidDateCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtResidDateCount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtResidDateCount.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtResidDateCount.Location = new System.Drawing.Point(214, 126);
            this.txtResidDateCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtResidDateCount.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.txtResidDateCount.Name = "txtResidDateCount";
            this.txtResidDateCount.Size = new System.Drawing.Size(75, 27);
            this.txtResidDateCount.TabIndex = 5;
            this.txtResidDateCount.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.txtResidDateCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            this.txtResidDateCount.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // label419
            // 
            this.label419.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label419.AutoSize = true;
            this.label419.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label419.Location = new System.Drawing.Point(292, 130);
            this.label419.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label419.Name = "label419";
            this.label419.Size = new System.Drawing.Size(254, 20);
            this.label419.TabIndex = 1019;
            this.label419.Text = "[حداکثر بازه مجاز جهت سررسید رسید تحویل کالا]:";
            // 
            // TXTEndDore
            // 
            this.TXTEndDore.AllowNull = false;
            this.TXTEndDore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTEndDore.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTEndDore.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEndDore.EnterToTab = false;
            this.TXTEndDore.EscToClose = true;
            this.TXTEndDore.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.TXTEndDore.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.TXTEndDore.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTEndDore.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTEndDore.FocusTextSelect = true;
            this.TXTEndDore.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.TXTEndDore.Location = new System.Drawing.Point(285, 40);
            this.TXTEndDore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTEndDore.MessageEmptyShowDialog = false;
            this.TXTEndDore.MessegeEmpty = "";
            this.TXTEndDore.MessegeEmptyInFormRight = true;
            this.TXTEndDore.MessegeEmptyShowInForm = false;
            this.TXTEndDore.MiladiDate = new System.DateTime(2026, 3, 30, 2, 2, 47, 811);
            this.TXTEndDore.Name = "TXTEndDore";
            this.TXTEndDore.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTEndDore.ShowNameOfDayOnToolTip = true;
            this.TXTEndDore.ShowToolTipText = true;
            this.TXTEndDore.Size = new System.Drawing.Size(126, 20);
            this.TXTEndDore.TabIndex = 2;
            this.TXTEndDore.Text = "3/29/2026 ";
            this.TXTEndDore.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTEndDore.TootTipDelay = 500;
            this.TXTEndDore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // txtDateAndTimePriodEnd
            // 
            this.txtDateAndTimePriodEnd.AllowNull = false;
            this.txtDateAndTimePriodEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateAndTimePriodEnd.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDateAndTimePriodEnd.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateAndTimePriodEnd.EnterToTab = false;
            this.txtDateAndTimePriodEnd.EscToClose = true;
            this.txtDateAndTimePriodEnd.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.txtDateAndTimePriodEnd.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.txtDateAndTimePriodEnd.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtDateAndTimePriodEnd.FocusForeColor = System.Drawing.Color.Blue;
            this.txtDateAndTimePriodEnd.FocusTextSelect = true;
            this.txtDateAndTimePriodEnd.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtDateAndTimePriodEnd.Location = new System.Drawing.Point(9, 94);
            this.txtDateAndTimePriodEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateAndTimePriodEnd.MessageEmptyShowDialog = false;
            this.txtDateAndTimePriodEnd.MessegeEmpty = "";
            this.txtDateAndTimePriodEnd.MessegeEmptyInFormRight = true;
            this.txtDateAndTimePriodEnd.MessegeEmptyShowInForm = false;
            this.txtDateAndTimePriodEnd.MiladiDate = new System.DateTime(2026, 3, 30, 3, 7, 22, 827);
            this.txtDateAndTimePriodEnd.Name = "txtDateAndTimePriodEnd";
            this.txtDateAndTimePriodEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDateAndTimePriodEnd.ShowNameOfDayOnToolTip = true;
            this.txtDateAndTimePriodEnd.ShowToolTipText = true;
            this.txtDateAndTimePriodEnd.Size = new System.Drawing.Size(126, 20);
            this.txtDateAndTimePriodEnd.TabIndex = 4;
            this.txtDateAndTimePriodEnd.Text = "3/29/2026 ";
            this.txtDateAndTimePriodEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDateAndTimePriodEnd.TootTipDelay = 500;
            this.txtDateAndTimePriodEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // txtDateAndTimePriodStart
            // 
            this.txtDateAndTimePriodStart.AllowNull = false;
            this.txtDateAndTimePriodStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateAndTimePriodStart.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDateAndTimePriodStart.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtDateAndTimePriodStart.EnterToTab = false;
            this.txtDateAndTimePriodStart.EscToClose = true;
            this.txtDateAndTimePriodStart.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.txtDateAndTimePriodStart.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.txtDateAndTimePriodStart.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.txtDateAndTimePriodStart.FocusForeColor = System.Drawing.Color.Blue;
            this.txtDateAndTimePriodStart.FocusTextSelect = true;
            this.txtDateAndTimePriodStart.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtDateAndTimePriodStart.Location = new System.Drawing.Point(9, 66);
            this.txtDateAndTimePriodStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateAndTimePriodStart.MessageEmptyShowDialog = false;
            this.txtDateAndTimePriodStart.MessegeEmpty = "";
            this.txtDateAndTimePriodStart.MessegeEmptyInFormRight = true;
            this.txtDateAndTimePriodStart.MessegeEmptyShowInForm = false;
            this.txtDateAndTimePriodStart.MiladiDate = new System.DateTime(2026, 3, 30, 14, 35, 2, 827);
            this.txtDateAndTimePriodStart.Name = "txtDateAndTimePriodStart";
            this.txtDateAndTimePriodStart.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDateAndTimePriodStart.ShowNameOfDayOnToolTip = true;
            this.txtDateAndTimePriodStart.ShowToolTipText = true;
            this.txtDateAndTimePriodStart.Size = new System.Drawing.Size(126, 20);
            this.txtDateAndTimePriodStart.TabIndex = 3;
            this.txtDateAndTimePriodStart.Text = "3/29/2026 ";
            this.txtDateAndTimePriodStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDateAndTimePriodStart.TootTipDelay = 500;
            this.txtDateAndTimePriodStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // TXTStartDore
            // 
            this.TXTStartDore.AllowNull = false;
            this.TXTStartDore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTStartDore.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTStartDore.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDore.EnterToTab = false;
            this.TXTStartDore.EscToClose = true;
            this.TXTStartDore.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.TXTStartDore.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.TXTStartDore.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTStartDore.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTStartDore.FocusTextSelect = true;
            this.TXTStartDore.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.TXTStartDore.Location = new System.Drawing.Point(9, 9);
            this.TXTStartDore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTStartDore.MessageEmptyShowDialog = false;
            this.TXTStartDore.MessegeEmpty = "";
            this.TXTStartDore.MessegeEmptyInFormRight = true;
            this.TXTStartDore.MessegeEmptyShowInForm = false;
            this.TXTStartDore.MiladiDate = new System.DateTime(2026, 3, 30, 2, 2, 49, 827);
            this.TXTStartDore.Name = "TXTStartDore";
            this.TXTStartDore.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTStartDore.ShowNameOfDayOnToolTip = true;
            this.TXTStartDore.ShowToolTipText = true;
            this.TXTStartDore.Size = new System.Drawing.Size(126, 20);
            this.TXTStartDore.TabIndex = 1;
            this.TXTStartDore.Text = "3/29/2026 ";
            this.TXTStartDore.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTStartDore.TootTipDelay = 500;
            this.TXTStartDore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // TXTEftetahie
            // 
            this.TXTEftetahie.AllowNull = false;
            this.TXTEftetahie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTEftetahie.BackColor = System.Drawing.SystemColors.Window;
            this.TXTEftetahie.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTEftetahie.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTEftetahie.EnterToTab = false;
            this.TXTEftetahie.EscToClose = true;
            this.TXTEftetahie.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.ShortDate;
            this.TXTEftetahie.FocusBackColor = System.Drawing.Color.FromArgb(210, 221, 251);
            this.TXTEftetahie.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTEftetahie.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTEftetahie.FocusTextSelect = true;
            this.TXTEftetahie.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTEftetahie.ForeColor = System.Drawing.Color.Blue;
            this.TXTEftetahie.Location = new System.Drawing.Point(285, 12);
            this.TXTEftetahie.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TXTEftetahie.MessageEmptyShowDialog = false;
            this.TXTEftetahie.MessegeEmpty = "";
            this.TXTEftetahie.MessegeEmptyInFormRight = true;
            this.TXTEftetahie.MessegeEmptyShowInForm = false;
            this.TXTEftetahie.MiladiDate = new System.DateTime(2026, 3, 30, 2, 2, 51, 827);
            this.TXTEftetahie.Name = "TXTEftetahie";
            this.TXTEftetahie.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTEftetahie.ShowNameOfDayOnToolTip = true;
            this.TXTEftetahie.ShowToolTipText = true;
            this.TXTEftetahie.Size = new System.Drawing.Size(126, 20);
            this.TXTEftetahie.TabIndex = 0;
            this.TXTEftetahie.Text = "3/29/2026 ";
            this.TXTEftetahie.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTEftetahie.TootTipDelay = 500;
            this.TXTEftetahie.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle1_KeyDown);
            // 
            // Label214
            // 
            this.Label214.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label214.AutoSize = true;
            this.Label214.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label214.Location = new System.Drawing.Point(423, 40);
            this.Label214.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label214.Name = "Label214";
            this.Label214.Size = new System.Drawing.Size(120, 20);
            this.Label214.TabIndex = 1013;
            this.Label214.Text = "[تاریخ پایان دوره مالی]:";
            this.Label214.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label420
            // 
            this.label420.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label420.AutoSize = true;
            this.label420.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label420.Location = new System.Drawing.Point(80, 130);
            this.label420.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label420.Name = "label420";
            this.label420.Size = new System.Drawing.Size(126, 20);
            this.label420.TabIndex = 1011;
            this.label420.Text = "[روز پس از تاریخ جاری]";
            this.label420.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label124
            // 
            this.Label124.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label124.AutoSize = true;
            this.Label124.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label124.Location = new System.Drawing.Point(142, 9);
            this.Label124.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label124.Name = "Label124";
            this.Label124.Size = new System.Drawing.Size(126, 20);
            this.Label124.TabIndex = 1012;
            this.Label124.Text = "[تاریخ شروع دوره مالی]:";
            this.Label124.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label418
            // 
            this.label418.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label418.AutoSize = true;
            this.label418.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label418.Location = new System.Drawing.Point(179, 98);
            this.label418.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label418.Name = "label418";
            this.label418.Size = new System.Drawing.Size(368, 20);
            this.label418.TabIndex = 1008;
            this.label418.Text = "[بازه تاریخی مجاز جهت پایان سررسید اسناد و اقساط دریافتنی و پرداختنی]:";
            this.label418.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label417
            // 
            this.label417.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label417.AutoSize = true;
            this.label417.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.label417.Location = new System.Drawing.Point(181, 68);
            this.label417.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label417.Name = "label417";
            this.label417.Size = new System.Drawing.Size(365, 20);
            this.label417.TabIndex = 1009;
            this.label417.Text = "[بازه تاریخی مجاز جهت آغاز سررسید اسناد و اقساط دریافتنی و پرداختنی]:";
            this.label417.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label90
            // 
            this.Label90.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label90.AutoSize = true;
            this.Label90.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label90.Location = new System.Drawing.Point(428, 9);
            this.Label90.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label90.Name = "Label90";
            this.Label90.Size = new System.Drawing.Size(115, 20);
            this.Label90.TabIndex = 1010;
            this.Label90.Text = "[تاریخ سند افتتاحیه]:";
            this.Label90.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frm16_DateAndTimePriodSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(558, 159);
            this.Controls.Add(this.txtResidDateCount);
            this.Controls.Add(this.label419);
            this.Controls.Add(this.TXTEndDore);
            this.Controls.Add(this.txtDateAndTimePriodEnd);
            this.Controls.Add(this.txtDateAndTimePriodStart);
            this.Controls.Add(this.TXTStartDore);
            this.Controls.Add(this.TXTEftetahie);
            this.Controls.Add(this.Label214);
            this.Controls.Add(this.label420);
            this.Controls.Add(this.Label124);
            this.Controls.Add(this.label418);
            this.Controls.Add(this.label417);
            this.Controls.Add(this.Label90);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm16_DateAndTimePriodSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frm16_DateAndTimePriodSetting";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.txtResidDateCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.NumericUpDown txtResidDateCount;
        internal System.Windows.Forms.Label label419;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTEndDore;
        internal FormCustom.CurrencyTextBox.DateBoxFa txtDateAndTimePriodEnd;
        internal FormCustom.CurrencyTextBox.DateBoxFa txtDateAndTimePriodStart;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTStartDore;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTEftetahie;
        internal System.Windows.Forms.Label Label214;
        internal System.Windows.Forms.Label label420;
        internal System.Windows.Forms.Label Label124;
        internal System.Windows.Forms.Label label418;
        internal System.Windows.Forms.Label label417;
        internal System.Windows.Forms.Label Label90;
    }
}
