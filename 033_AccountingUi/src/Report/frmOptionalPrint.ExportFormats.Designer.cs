namespace AccountingUi.Report
{
    partial class frmOptionalPrint
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptionalPrint));
            this.RBtn8cm = new System.Windows.Forms.RadioButton();
            this.RBtnA5 = new System.Windows.Forms.RadioButton();
            this.RbtnA4 = new System.Windows.Forms.RadioButton();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.panelEx3 = new System.Windows.Forms.Panel();
            this.rbtnPrintSelected = new System.Windows.Forms.RadioButton();
            this.rbtnPrintNotSelected = new System.Windows.Forms.RadioButton();
            this.rbtnPrintAll = new System.Windows.Forms.RadioButton();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnPrintPreview = new FormCustom.UC.UcButtons();
            this.btnDesign = new FormCustom.UC.UcButtons();
            this.btnPrint = new FormCustom.UC.UcButtons();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.picJpeg = new System.Windows.Forms.PictureBox();
            this.picPdf = new System.Windows.Forms.PictureBox();
            this.picXlsx = new System.Windows.Forms.PictureBox();
            this.picCsv = new System.Windows.Forms.PictureBox();
            this.panelEx3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picJpeg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPdf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picXlsx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCsv)).BeginInit();
            this.SuspendLayout();
            // 
            // RBtn8cm
            // 
            this.RBtn8cm.AutoSize = true;
            this.RBtn8cm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.RBtn8cm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBtn8cm.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBtn8cm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.RBtn8cm.Location = new System.Drawing.Point(70, 7);
            this.RBtn8cm.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RBtn8cm.Name = "RBtn8cm";
            this.RBtn8cm.Size = new System.Drawing.Size(53, 24);
            this.RBtn8cm.TabIndex = 7;
            this.RBtn8cm.Text = "8cm";
            this.RBtn8cm.UseVisualStyleBackColor = false;
            // 
            // RBtnA5
            // 
            this.RBtnA5.AutoSize = true;
            this.RBtnA5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.RBtnA5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RBtnA5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBtnA5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.RBtnA5.Location = new System.Drawing.Point(163, 7);
            this.RBtnA5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RBtnA5.Name = "RBtnA5";
            this.RBtnA5.Size = new System.Drawing.Size(44, 24);
            this.RBtnA5.TabIndex = 8;
            this.RBtnA5.Text = "A5";
            this.RBtnA5.UseVisualStyleBackColor = false;
            // 
            // RbtnA4
            // 
            this.RbtnA4.AutoSize = true;
            this.RbtnA4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.RbtnA4.Checked = true;
            this.RbtnA4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RbtnA4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RbtnA4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.RbtnA4.Location = new System.Drawing.Point(241, 7);
            this.RbtnA4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.RbtnA4.Name = "RbtnA4";
            this.RbtnA4.Size = new System.Drawing.Size(44, 24);
            this.RbtnA4.TabIndex = 6;
            this.RbtnA4.TabStop = true;
            this.RbtnA4.Text = "A4";
            this.RbtnA4.UseVisualStyleBackColor = false;
            // 
            // LabelX1
            // 
            this.LabelX1.AutoSize = true;
            this.LabelX1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.LabelX1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.LabelX1.Location = new System.Drawing.Point(317, 9);
            this.LabelX1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(64, 20);
            this.LabelX1.TabIndex = 5;
            this.LabelX1.Text = "[نوع کاغذ]:";
            // 
            // panelEx3
            // 
            this.panelEx3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.panelEx3.Controls.Add(this.rbtnPrintSelected);
            this.panelEx3.Controls.Add(this.rbtnPrintNotSelected);
            this.panelEx3.Controls.Add(this.rbtnPrintAll);
            this.panelEx3.Location = new System.Drawing.Point(11, 32);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(287, 105);
            this.panelEx3.TabIndex = 12;
            // 
            // rbtnPrintSelected
            // 
            this.rbtnPrintSelected.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnPrintSelected.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPrintSelected.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnPrintSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnPrintSelected.Location = new System.Drawing.Point(4, 5);
            this.rbtnPrintSelected.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnPrintSelected.Name = "rbtnPrintSelected";
            this.rbtnPrintSelected.Size = new System.Drawing.Size(272, 24);
            this.rbtnPrintSelected.TabIndex = 3;
            this.rbtnPrintSelected.Text = "[چاپ داده های انتخاب شده]";
            this.rbtnPrintSelected.UseVisualStyleBackColor = false;
            // 
            // rbtnPrintNotSelected
            // 
            this.rbtnPrintNotSelected.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnPrintNotSelected.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPrintNotSelected.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnPrintNotSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnPrintNotSelected.Location = new System.Drawing.Point(4, 36);
            this.rbtnPrintNotSelected.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnPrintNotSelected.Name = "rbtnPrintNotSelected";
            this.rbtnPrintNotSelected.Size = new System.Drawing.Size(272, 24);
            this.rbtnPrintNotSelected.TabIndex = 3;
            this.rbtnPrintNotSelected.Text = "[چاپ داده های انتخاب نشده]";
            this.rbtnPrintNotSelected.UseVisualStyleBackColor = false;
            // 
            // rbtnPrintAll
            // 
            this.rbtnPrintAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnPrintAll.Checked = true;
            this.rbtnPrintAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPrintAll.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnPrintAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtnPrintAll.Location = new System.Drawing.Point(4, 66);
            this.rbtnPrintAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnPrintAll.Name = "rbtnPrintAll";
            this.rbtnPrintAll.Size = new System.Drawing.Size(272, 24);
            this.rbtnPrintAll.TabIndex = 3;
            this.rbtnPrintAll.TabStop = true;
            this.rbtnPrintAll.Text = "[چاپ همه داده ها]";
            this.rbtnPrintAll.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(401, 322);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrintPreview.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnPrintPreview.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnPrintPreview.DisplayText = "[پیش نمایش چاپ]";
            this.btnPrintPreview.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintPreview.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintPreview.Id = 0;
            this.btnPrintPreview.IsShowMoreDetails = false;
            this.btnPrintPreview.Location = new System.Drawing.Point(9, 186);
            this.btnPrintPreview.Margin = new System.Windows.Forms.Padding(5);
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrintPreview.Size = new System.Drawing.Size(287, 30);
            this.btnPrintPreview.TabIndex = 16;
            this.btnPrintPreview.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintPreview.Type = FormCustom.UC.EnButtonType.Default;
            this.btnPrintPreview.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrintPreview_OnClick);
            // 
            // btnDesign
            // 
            this.btnDesign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDesign.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnDesign.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnDesign.DisplayText = "[طراحی چاپ]";
            this.btnDesign.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDesign.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnDesign.Id = 0;
            this.btnDesign.IsShowMoreDetails = false;
            this.btnDesign.Location = new System.Drawing.Point(9, 217);
            this.btnDesign.Margin = new System.Windows.Forms.Padding(5);
            this.btnDesign.Name = "btnDesign";
            this.btnDesign.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDesign.Size = new System.Drawing.Size(287, 30);
            this.btnDesign.TabIndex = 16;
            this.btnDesign.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDesign.Type = FormCustom.UC.EnButtonType.Default;
            this.btnDesign.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDesign_OnClick);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnPrint.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnPrint.DisplayText = "[چاپ مستقیم]";
            this.btnPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrint.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrint.Id = 0;
            this.btnPrint.IsShowMoreDetails = false;
            this.btnPrint.Location = new System.Drawing.Point(9, 248);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrint.Size = new System.Drawing.Size(287, 30);
            this.btnPrint.TabIndex = 16;
            this.btnPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrint.Type = FormCustom.UC.EnButtonType.Default;
            this.btnPrint.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrint_OnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnCancel.DisplayText = "[انصراف]";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.Id = 0;
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(9, 279);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(287, 30);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Default;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // picJpeg
            // 
            this.picJpeg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picJpeg.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picJpeg.Image = global::AccountingUi.Properties.Resources.jpg1;
            this.picJpeg.Location = new System.Drawing.Point(11, 143);
            this.picJpeg.Name = "picJpeg";
            this.picJpeg.Size = new System.Drawing.Size(40, 39);
            this.picJpeg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picJpeg.TabIndex = 53;
            this.picJpeg.TabStop = false;
            this.picJpeg.Click += new System.EventHandler(this.picJpeg_Click);
            // 
            // picPdf
            // 
            this.picPdf.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picPdf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPdf.Image = global::AccountingUi.Properties.Resources.pdf1;
            this.picPdf.Location = new System.Drawing.Point(43, 143);
            this.picPdf.Name = "picPdf";
            this.picPdf.Size = new System.Drawing.Size(40, 39);
            this.picPdf.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPdf.TabIndex = 51;
            this.picPdf.TabStop = false;
            this.picPdf.Click += new System.EventHandler(this.picPdf_Click);
            // 
            // picXlsx
            // 
            this.picXlsx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picXlsx.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picXlsx.Image = global::AccountingUi.Properties.Resources.xlsx;
            this.picXlsx.Location = new System.Drawing.Point(77, 143);
            this.picXlsx.Name = "picXlsx";
            this.picXlsx.Size = new System.Drawing.Size(40, 39);
            this.picXlsx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picXlsx.TabIndex = 54;
            this.picXlsx.TabStop = false;
            this.picXlsx.Click += new System.EventHandler(this.picXlsx_Click);
            // 
            // picCsv
            // 
            this.picCsv.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.picCsv.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCsv.Image = global::AccountingUi.Properties.Resources.csv1;
            this.picCsv.Location = new System.Drawing.Point(112, 143);
            this.picCsv.Name = "picCsv";
            this.picCsv.Size = new System.Drawing.Size(40, 39);
            this.picCsv.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCsv.TabIndex = 52;
            this.picCsv.TabStop = false;
            this.picCsv.Click += new System.EventHandler(this.picCsv_Click);
            // 
            // frmOptionalPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 322);
            this.Controls.Add(this.picJpeg);
            this.Controls.Add(this.picPdf);
            this.Controls.Add(this.picXlsx);
            this.Controls.Add(this.picCsv);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnDesign);
            this.Controls.Add(this.btnPrintPreview);
            this.Controls.Add(this.panelEx3);
            this.Controls.Add(this.RBtn8cm);
            this.Controls.Add(this.RBtnA5);
            this.Controls.Add(this.RbtnA4);
            this.Controls.Add(this.LabelX1);
            this.Controls.Add(this.ucGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptionalPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[چاپ]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOptionalPrint_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOptionalPrint_KeyDown);
            this.panelEx3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picJpeg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPdf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picXlsx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCsv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal System.Windows.Forms.RadioButton RBtn8cm;
        internal System.Windows.Forms.RadioButton RBtnA5;
        internal System.Windows.Forms.RadioButton RbtnA4;
        internal System.Windows.Forms.Label LabelX1;
        internal System.Windows.Forms.Panel panelEx3;
        internal System.Windows.Forms.RadioButton rbtnPrintSelected;
        internal System.Windows.Forms.RadioButton rbtnPrintNotSelected;
        internal System.Windows.Forms.RadioButton rbtnPrintAll;
        private FormCustom.UC.UcButtons btnPrintPreview;
        private FormCustom.UC.UcButtons btnDesign;
        private FormCustom.UC.UcButtons btnPrint;
        private FormCustom.UC.UcButtons btnCancel;
        internal System.Windows.Forms.PictureBox picJpeg;
        internal System.Windows.Forms.PictureBox picPdf;
        internal System.Windows.Forms.PictureBox picXlsx;
        internal System.Windows.Forms.PictureBox picCsv;
    }
}
