namespace AccountingUi.DepotReceipt
{
    partial class frmDepotReceiptFilter
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepotReceiptFilter));
            this.grpTafsil = new FormCustom.UC.UcGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtTafsil = new System.Windows.Forms.TextBox();
            this.lblTafsil = new System.Windows.Forms.Label();
            this.picDeleteTafsil = new System.Windows.Forms.PictureBox();
            this.btnSearchTafsil = new FormCustom.UC.UcButtons();
            this.ucGroupBox4 = new FormCustom.UC.UcGroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbtnIsNotTemp = new System.Windows.Forms.RadioButton();
            this.rbtnIsTemp = new System.Windows.Forms.RadioButton();
            this.rbtnAllTemp = new System.Windows.Forms.RadioButton();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.ucDateNew1 = new AccountingUi.Report.UC.NewUserControls.UcDateNew();
            this.ucCashierNew1 = new AccountingUi.Report.UC.NewUserControls.UcCashierNew();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteTafsil)).BeginInit();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTafsil
            // 
            this.grpTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpTafsil.BackColor = System.Drawing.Color.Transparent;
            this.grpTafsil.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grpTafsil.HeadHeight = 30;
            this.grpTafsil.IsShowHeader = true;
            this.grpTafsil.Location = new System.Drawing.Point(3, 235);
            this.grpTafsil.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.grpTafsil.Name = "grpTafsil";
            this.grpTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.grpTafsil.Size = new System.Drawing.Size(571, 91);
            this.grpTafsil.TabIndex = 25;
            this.grpTafsil.Title = "---";
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.panel1.Controls.Add(this.txtTafsil);
            this.panel1.Controls.Add(this.lblTafsil);
            this.panel1.Controls.Add(this.picDeleteTafsil);
            this.panel1.Controls.Add(this.btnSearchTafsil);
            this.panel1.Location = new System.Drawing.Point(13, 269);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(549, 47);
            this.panel1.TabIndex = 26;
            // 
            // txtTafsil
            // 
            this.txtTafsil.Enabled = false;
            this.txtTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtTafsil.Location = new System.Drawing.Point(108, 10);
            this.txtTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtTafsil.Name = "txtTafsil";
            this.txtTafsil.Size = new System.Drawing.Size(360, 27);
            this.txtTafsil.TabIndex = 1078;
            // 
            // lblTafsil
            // 
            this.lblTafsil.AutoSize = true;
            this.lblTafsil.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.lblTafsil.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.lblTafsil.Location = new System.Drawing.Point(477, 13);
            this.lblTafsil.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblTafsil.Name = "lblTafsil";
            this.lblTafsil.Size = new System.Drawing.Size(74, 20);
            this.lblTafsil.TabIndex = 1076;
            this.lblTafsil.Text = "[طرف حساب]";
            this.lblTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picDeleteTafsil
            // 
            this.picDeleteTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDeleteTafsil.Image = global::AccountingUi.Properties.Resources.delete1;
            this.picDeleteTafsil.Location = new System.Drawing.Point(16, 11);
            this.picDeleteTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.picDeleteTafsil.Name = "picDeleteTafsil";
            this.picDeleteTafsil.Size = new System.Drawing.Size(40, 25);
            this.picDeleteTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDeleteTafsil.TabIndex = 1079;
            this.picDeleteTafsil.TabStop = false;
            this.picDeleteTafsil.Click += new System.EventHandler(this.picDeleteTafsil_Click);
            // 
            // btnSearchTafsil
            // 
            this.btnSearchTafsil.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchTafsil.CornerType = FormCustom.UC.EnButtonCornerType.Flat;
            this.btnSearchTafsil.DisplayText = "...";
            this.btnSearchTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearchTafsil.IsShowMoreDetails = true;
            this.btnSearchTafsil.Location = new System.Drawing.Point(60, 11);
            this.btnSearchTafsil.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.btnSearchTafsil.Name = "btnSearchTafsil";
            this.btnSearchTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearchTafsil.Size = new System.Drawing.Size(39, 25);
            this.btnSearchTafsil.TabIndex = 1077;
            this.btnSearchTafsil.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearchTafsil.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnSearchTafsil.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearchTafsil_OnClick);
            // 
            // ucGroupBox4
            // 
            this.ucGroupBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox4.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox4.HeadHeight = 30;
            this.ucGroupBox4.IsShowHeader = true;
            this.ucGroupBox4.Location = new System.Drawing.Point(3, 156);
            this.ucGroupBox4.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.ucGroupBox4.Name = "ucGroupBox4";
            this.ucGroupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox4.Size = new System.Drawing.Size(571, 78);
            this.ucGroupBox4.TabIndex = 25;
            this.ucGroupBox4.Title = "وضعیت";
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.panel4.Controls.Add(this.rbtnIsNotTemp);
            this.panel4.Controls.Add(this.rbtnIsTemp);
            this.panel4.Controls.Add(this.rbtnAllTemp);
            this.panel4.Location = new System.Drawing.Point(11, 190);
            this.panel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(551, 33);
            this.panel4.TabIndex = 26;
            // 
            // rbtnIsNotTemp
            // 
            this.rbtnIsNotTemp.AutoSize = true;
            this.rbtnIsNotTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnIsNotTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnIsNotTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnIsNotTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnIsNotTemp.Location = new System.Drawing.Point(9, 4);
            this.rbtnIsNotTemp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbtnIsNotTemp.Name = "rbtnIsNotTemp";
            this.rbtnIsNotTemp.Size = new System.Drawing.Size(145, 24);
            this.rbtnIsNotTemp.TabIndex = 4;
            this.rbtnIsNotTemp.Text = "[اسناد موثر در کاردکس]";
            this.rbtnIsNotTemp.UseVisualStyleBackColor = false;
            // 
            // rbtnIsTemp
            // 
            this.rbtnIsTemp.AutoSize = true;
            this.rbtnIsTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnIsTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnIsTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnIsTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnIsTemp.Location = new System.Drawing.Point(218, 4);
            this.rbtnIsTemp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbtnIsTemp.Name = "rbtnIsTemp";
            this.rbtnIsTemp.Size = new System.Drawing.Size(161, 24);
            this.rbtnIsTemp.TabIndex = 4;
            this.rbtnIsTemp.Text = "[اسناد بی تاثیر در کاردکس]";
            this.rbtnIsTemp.UseVisualStyleBackColor = false;
            // 
            // rbtnAllTemp
            // 
            this.rbtnAllTemp.AutoSize = true;
            this.rbtnAllTemp.BackColor = System.Drawing.Color.Transparent;
            this.rbtnAllTemp.Checked = true;
            this.rbtnAllTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnAllTemp.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.rbtnAllTemp.ForeColor = System.Drawing.Color.Black;
            this.rbtnAllTemp.Location = new System.Drawing.Point(463, 4);
            this.rbtnAllTemp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbtnAllTemp.Name = "rbtnAllTemp";
            this.rbtnAllTemp.Size = new System.Drawing.Size(86, 24);
            this.rbtnAllTemp.TabIndex = 4;
            this.rbtnAllTemp.TabStop = true;
            this.rbtnAllTemp.Text = "[همه اسناد]";
            this.rbtnAllTemp.UseVisualStyleBackColor = false;
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 40;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new System.Drawing.Point(3, 420);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(571, 52);
            this.ucGroupBox2.TabIndex = 1092;
            this.ucGroupBox2.Title = "        عنوان";
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(20, 428);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(119, 35);
            this.btn_cancel.TabIndex = 1094;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "[تایید (F5)]";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(149, 428);
            this.btnOk.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(258, 35);
            this.btnOk.TabIndex = 1093;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucDateNew1
            // 
            this.ucDateNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucDateNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDateNew1.Location = new System.Drawing.Point(3, 1);
            this.ucDateNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucDateNew1.Name = "ucDateNew1";
            this.ucDateNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDateNew1.Size = new System.Drawing.Size(571, 153);
            this.ucDateNew1.TabIndex = 1095;
            // 
            // ucCashierNew1
            // 
            this.ucCashierNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucCashierNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCashierNew1.Location = new System.Drawing.Point(3, 326);
            this.ucCashierNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCashierNew1.Name = "ucCashierNew1";
            this.ucCashierNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCashierNew1.Size = new System.Drawing.Size(571, 91);
            this.ucCashierNew1.TabIndex = 1096;
            // 
            // frmDepotReceiptFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 474);
            this.Controls.Add(this.ucCashierNew1);
            this.Controls.Add(this.ucDateNew1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.grpTafsil);
            this.Controls.Add(this.ucGroupBox4);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDepotReceiptFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDepotReceiptFilter_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDepotReceiptFilter_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteTafsil)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private FormCustom.UC.UcGroupBox grpTafsil;
        private System.Windows.Forms.Panel panel1;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton rbtnIsNotTemp;
        private System.Windows.Forms.RadioButton rbtnIsTemp;
        private System.Windows.Forms.RadioButton rbtnAllTemp;
        internal System.Windows.Forms.TextBox txtTafsil;
        internal System.Windows.Forms.Label lblTafsil;
        internal System.Windows.Forms.PictureBox picDeleteTafsil;
        private FormCustom.UC.UcButtons btnSearchTafsil;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private FormCustom.UC.UcButtons btn_cancel;
        private FormCustom.UC.UcButtons btnOk;
        private AccountingUi.Report.UC.NewUserControls.UcDateNew ucDateNew1;
        private AccountingUi.Report.UC.NewUserControls.UcCashierNew ucCashierNew1;
    }
}
