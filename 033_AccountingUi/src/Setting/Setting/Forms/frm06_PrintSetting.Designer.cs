namespace AccountingUi.Setting.Setting.Forms;

partial class frm06_PrintSetting
{
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
        this.panel3 = new System.Windows.Forms.Panel();
        this.txtReceptionCountPrint = new System.Windows.Forms.NumericUpDown();
        this.Label50 = new System.Windows.Forms.Label();
        this.txtOrderSellCountPrint = new System.Windows.Forms.NumericUpDown();
        this.Label51 = new System.Windows.Forms.Label();
        this.rbtnA5 = new System.Windows.Forms.RadioButton();
        this.rbtnA4 = new System.Windows.Forms.RadioButton();
        this.panel2 = new System.Windows.Forms.Panel();
        this.rbtn8cm = new System.Windows.Forms.RadioButton();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.rbtnPrintFormForMotefareghe = new System.Windows.Forms.RadioButton();
        this.PNLPrintAskWouldYouLikeToPrint = new System.Windows.Forms.Panel();
        this.rbtnPrintFormForAll = new System.Windows.Forms.RadioButton();
        this.chbPrintShowPreview = new FormCustom.UC.UcCheckBox();
        this.chbPrintDesign = new FormCustom.UC.UcCheckBox();
        this.chbAskWouldYouLikeToPrint = new FormCustom.UC.UcCheckBox();
        this.chbCheckAghsat = new FormCustom.UC.UcCheckBox();
        this.panel3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.txtReceptionCountPrint)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtOrderSellCountPrint)).BeginInit();
        this.panel2.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.PNLPrintAskWouldYouLikeToPrint.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel3
        // 
        this.panel3.Controls.Add(this.txtReceptionCountPrint);
        this.panel3.Controls.Add(this.Label50);
        this.panel3.Controls.Add(this.txtOrderSellCountPrint);
        this.panel3.Controls.Add(this.Label51);
        this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel3.Location = new System.Drawing.Point(3, 3);
        this.panel3.Name = "panel3";
        this.panel3.Size = new System.Drawing.Size(280, 86);
        this.panel3.TabIndex = 1;
        // 
        // txtReceptionCountPrint
        // 
        this.txtReceptionCountPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.txtReceptionCountPrint.Enabled = false;
        this.txtReceptionCountPrint.Location = new System.Drawing.Point(6, 42);
        this.txtReceptionCountPrint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtReceptionCountPrint.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
        this.txtReceptionCountPrint.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.txtReceptionCountPrint.Name = "txtReceptionCountPrint";
        this.txtReceptionCountPrint.Size = new System.Drawing.Size(44, 27);
        this.txtReceptionCountPrint.TabIndex = 34;
        this.txtReceptionCountPrint.Value = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // Label50
        // 
        this.Label50.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.Label50.AutoSize = true;
        this.Label50.BackColor = System.Drawing.Color.Transparent;
        this.Label50.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label50.Location = new System.Drawing.Point(58, 11);
        this.Label50.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label50.Name = "Label50";
        this.Label50.Size = new System.Drawing.Size(214, 20);
        this.Label50.TabIndex = 31;
        this.Label50.Text = "[تعداد نسخه ها جهت چاپ فاکتور فروش :]";
        this.Label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtOrderSellCountPrint
        // 
        this.txtOrderSellCountPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.txtOrderSellCountPrint.Location = new System.Drawing.Point(6, 9);
        this.txtOrderSellCountPrint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtOrderSellCountPrint.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        this.txtOrderSellCountPrint.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.txtOrderSellCountPrint.Name = "txtOrderSellCountPrint";
        this.txtOrderSellCountPrint.Size = new System.Drawing.Size(44, 27);
        this.txtOrderSellCountPrint.TabIndex = 33;
        this.txtOrderSellCountPrint.Value = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // Label51
        // 
        this.Label51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.Label51.AutoSize = true;
        this.Label51.BackColor = System.Drawing.Color.Transparent;
        this.Label51.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Label51.Location = new System.Drawing.Point(65, 44);
        this.Label51.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.Label51.Name = "Label51";
        this.Label51.Size = new System.Drawing.Size(207, 20);
        this.Label51.TabIndex = 32;
        this.Label51.Text = "[تعداد نسخه ها جهت چاپ سند دریافت :]";
        this.Label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // rbtnA5
        // 
        this.rbtnA5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnA5.AutoSize = true;
        this.rbtnA5.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnA5.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.rbtnA5.Location = new System.Drawing.Point(22, 32);
        this.rbtnA5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnA5.Name = "rbtnA5";
        this.rbtnA5.Size = new System.Drawing.Size(156, 24);
        this.rbtnA5.TabIndex = 6;
        this.rbtnA5.Text = "[کلیه پرینتر های سایز A5]";
        this.rbtnA5.UseVisualStyleBackColor = true;
        // 
        // rbtnA4
        // 
        this.rbtnA4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnA4.AutoSize = true;
        this.rbtnA4.Checked = true;
        this.rbtnA4.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnA4.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.rbtnA4.Location = new System.Drawing.Point(22, 9);
        this.rbtnA4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnA4.Name = "rbtnA4";
        this.rbtnA4.Size = new System.Drawing.Size(156, 24);
        this.rbtnA4.TabIndex = 4;
        this.rbtnA4.TabStop = true;
        this.rbtnA4.Text = "[کلیه پرینتر های سایز A4]";
        this.rbtnA4.UseVisualStyleBackColor = true;
        // 
        // panel2
        // 
        this.panel2.Controls.Add(this.rbtnA5);
        this.panel2.Controls.Add(this.rbtnA4);
        this.panel2.Controls.Add(this.rbtn8cm);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel2.Location = new System.Drawing.Point(289, 3);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(184, 86);
        this.panel2.TabIndex = 0;
        // 
        // rbtn8cm
        // 
        this.rbtn8cm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtn8cm.AutoSize = true;
        this.rbtn8cm.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtn8cm.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.rbtn8cm.Location = new System.Drawing.Point(6, 55);
        this.rbtn8cm.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtn8cm.Name = "rbtn8cm";
        this.rbtn8cm.Size = new System.Drawing.Size(172, 24);
        this.rbtn8cm.TabIndex = 5;
        this.rbtn8cm.Text = "[پرینتر حرارتی پهنای 8 سانت]";
        this.rbtn8cm.UseVisualStyleBackColor = true;
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.tableLayoutPanel1.ColumnCount = 2;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.95772F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.04228F));
        this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 0);
        this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 8);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 1;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 92F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(476, 92);
        this.tableLayoutPanel1.TabIndex = 41;
        // 
        // rbtnPrintFormForMotefareghe
        // 
        this.rbtnPrintFormForMotefareghe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnPrintFormForMotefareghe.AutoSize = true;
        this.rbtnPrintFormForMotefareghe.BackColor = System.Drawing.Color.Transparent;
        this.rbtnPrintFormForMotefareghe.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnPrintFormForMotefareghe.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.rbtnPrintFormForMotefareghe.Location = new System.Drawing.Point(108, 33);
        this.rbtnPrintFormForMotefareghe.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnPrintFormForMotefareghe.Name = "rbtnPrintFormForMotefareghe";
        this.rbtnPrintFormForMotefareghe.Size = new System.Drawing.Size(358, 24);
        this.rbtnPrintFormForMotefareghe.TabIndex = 20;
        this.rbtnPrintFormForMotefareghe.Text = "[نمایش صفحه تنظیمات پیش از چاپ سند (فقط برای مشتری متفرقه)]";
        this.rbtnPrintFormForMotefareghe.UseVisualStyleBackColor = false;
        // 
        // PNLPrintAskWouldYouLikeToPrint
        // 
        this.PNLPrintAskWouldYouLikeToPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.PNLPrintAskWouldYouLikeToPrint.BackColor = System.Drawing.Color.Transparent;
        this.PNLPrintAskWouldYouLikeToPrint.Controls.Add(this.rbtnPrintFormForMotefareghe);
        this.PNLPrintAskWouldYouLikeToPrint.Controls.Add(this.rbtnPrintFormForAll);
        this.PNLPrintAskWouldYouLikeToPrint.Location = new System.Drawing.Point(4, 211);
        this.PNLPrintAskWouldYouLikeToPrint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.PNLPrintAskWouldYouLikeToPrint.Name = "PNLPrintAskWouldYouLikeToPrint";
        this.PNLPrintAskWouldYouLikeToPrint.Size = new System.Drawing.Size(476, 70);
        this.PNLPrintAskWouldYouLikeToPrint.TabIndex = 39;
        // 
        // rbtnPrintFormForAll
        // 
        this.rbtnPrintFormForAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.rbtnPrintFormForAll.AutoSize = true;
        this.rbtnPrintFormForAll.BackColor = System.Drawing.Color.Transparent;
        this.rbtnPrintFormForAll.Checked = true;
        this.rbtnPrintFormForAll.Cursor = System.Windows.Forms.Cursors.Hand;
        this.rbtnPrintFormForAll.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.rbtnPrintFormForAll.Location = new System.Drawing.Point(135, 3);
        this.rbtnPrintFormForAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbtnPrintFormForAll.Name = "rbtnPrintFormForAll";
        this.rbtnPrintFormForAll.Size = new System.Drawing.Size(331, 24);
        this.rbtnPrintFormForAll.TabIndex = 19;
        this.rbtnPrintFormForAll.TabStop = true;
        this.rbtnPrintFormForAll.Text = "[نمایش صفحه تنظیمات پیش از چاپ سند (برای کلیه مشتریان)]";
        this.rbtnPrintFormForAll.UseVisualStyleBackColor = false;
        // 
        // chbPrintShowPreview
        // 
        this.chbPrintShowPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbPrintShowPreview.BackColor = System.Drawing.Color.Transparent;
        this.chbPrintShowPreview.Checked = false;
        this.chbPrintShowPreview.Color = System.Drawing.Color.Transparent;
        this.chbPrintShowPreview.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.chbPrintShowPreview.Location = new System.Drawing.Point(279, 105);
        this.chbPrintShowPreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.chbPrintShowPreview.Name = "chbPrintShowPreview";
        this.chbPrintShowPreview.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.chbPrintShowPreview.Size = new System.Drawing.Size(192, 24);
        this.chbPrintShowPreview.TabIndex = 1059;
        this.chbPrintShowPreview.Title = "[پیش نمایش  چاپ]";
        this.chbPrintShowPreview.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.chbPrintShowPreview.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        // 
        // chbPrintDesign
        // 
        this.chbPrintDesign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbPrintDesign.BackColor = System.Drawing.Color.Transparent;
        this.chbPrintDesign.Checked = false;
        this.chbPrintDesign.Color = System.Drawing.Color.Transparent;
        this.chbPrintDesign.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.chbPrintDesign.Location = new System.Drawing.Point(210, 131);
        this.chbPrintDesign.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.chbPrintDesign.Name = "chbPrintDesign";
        this.chbPrintDesign.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.chbPrintDesign.Size = new System.Drawing.Size(261, 24);
        this.chbPrintDesign.TabIndex = 1059;
        this.chbPrintDesign.Title = "[چاپ ها در حالت طراحی باز شوند]";
        this.chbPrintDesign.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.chbPrintDesign.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        // 
        // chbAskWouldYouLikeToPrint
        // 
        this.chbAskWouldYouLikeToPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbAskWouldYouLikeToPrint.BackColor = System.Drawing.Color.Transparent;
        this.chbAskWouldYouLikeToPrint.Checked = false;
        this.chbAskWouldYouLikeToPrint.Color = System.Drawing.Color.Transparent;
        this.chbAskWouldYouLikeToPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.chbAskWouldYouLikeToPrint.Location = new System.Drawing.Point(40, 157);
        this.chbAskWouldYouLikeToPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.chbAskWouldYouLikeToPrint.Name = "chbAskWouldYouLikeToPrint";
        this.chbAskWouldYouLikeToPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.chbAskWouldYouLikeToPrint.Size = new System.Drawing.Size(431, 24);
        this.chbAskWouldYouLikeToPrint.TabIndex = 1059;
        this.chbAskWouldYouLikeToPrint.Title = "[نمایش سوال \"مایل به چاپ سند هستید\" پس از صدور یا اصلاح سند]";
        this.chbAskWouldYouLikeToPrint.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.chbAskWouldYouLikeToPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        // 
        // chbCheckAghsat
        // 
        this.chbCheckAghsat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.chbCheckAghsat.BackColor = System.Drawing.Color.Transparent;
        this.chbCheckAghsat.Checked = false;
        this.chbCheckAghsat.Color = System.Drawing.Color.Transparent;
        this.chbCheckAghsat.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.chbCheckAghsat.Location = new System.Drawing.Point(27, 183);
        this.chbCheckAghsat.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.chbCheckAghsat.Name = "chbCheckAghsat";
        this.chbCheckAghsat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.chbCheckAghsat.Size = new System.Drawing.Size(444, 24);
        this.chbCheckAghsat.TabIndex = 1059;
        this.chbCheckAghsat.Title = "[ارسال چک ها و اقساط در راه مشتریان به چاپ فاکتور فروش]";
        this.chbCheckAghsat.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.chbCheckAghsat.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        // 
        // frm06_PrintSetting
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.ClientSize = new System.Drawing.Size(487, 286);
        this.Controls.Add(this.chbCheckAghsat);
        this.Controls.Add(this.chbAskWouldYouLikeToPrint);
        this.Controls.Add(this.chbPrintDesign);
        this.Controls.Add(this.chbPrintShowPreview);
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.PNLPrintAskWouldYouLikeToPrint);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "frm06_PrintSetting";
        this.Text = "frm06_PrintSetting";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm06_PrintSetting_FormClosed);
        this.panel3.ResumeLayout(false);
        this.panel3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.txtReceptionCountPrint)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtOrderSellCountPrint)).EndInit();
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.PNLPrintAskWouldYouLikeToPrint.ResumeLayout(false);
        this.PNLPrintAskWouldYouLikeToPrint.PerformLayout();
        this.ResumeLayout(false);
    }

    private System.Windows.Forms.Panel panel3;
    internal System.Windows.Forms.NumericUpDown txtReceptionCountPrint;
    internal System.Windows.Forms.Label Label50;
    internal System.Windows.Forms.NumericUpDown txtOrderSellCountPrint;
    internal System.Windows.Forms.Label Label51;
    internal System.Windows.Forms.RadioButton rbtnA5;
    internal System.Windows.Forms.RadioButton rbtnA4;
    private System.Windows.Forms.Panel panel2;
    internal System.Windows.Forms.RadioButton rbtn8cm;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    internal System.Windows.Forms.RadioButton rbtnPrintFormForMotefareghe;
    internal System.Windows.Forms.Panel PNLPrintAskWouldYouLikeToPrint;
    internal System.Windows.Forms.RadioButton rbtnPrintFormForAll;
    private FormCustom.UC.UcCheckBox chbPrintShowPreview;
    private FormCustom.UC.UcCheckBox chbPrintDesign;
    private FormCustom.UC.UcCheckBox chbAskWouldYouLikeToPrint;
    private FormCustom.UC.UcCheckBox chbCheckAghsat;
}
