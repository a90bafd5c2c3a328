namespace AccountingUi.DiscountCoupon.Gift
{
    partial class frmGiftDetail
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.txtSelectGift = new System.Windows.Forms.TextBox();
            this.lblSelect = new System.Windows.Forms.Label();
            this.btnSelectGift = new FormCustom.UC.UcButtons();
            this.lblCount = new System.Windows.Forms.Label();
            this.nudNumber = new System.Windows.Forms.NumericUpDown();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSelectGift
            // 
            this.txtSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectGift.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.txtSelectGift.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtSelectGift.Location = new System.Drawing.Point(64, 56);
            this.txtSelectGift.Name = "txtSelectGift";
            this.txtSelectGift.ReadOnly = true;
            this.txtSelectGift.Size = new System.Drawing.Size(309, 26);
            this.txtSelectGift.TabIndex = 0;
            // 
            // lblSelect
            // 
            this.lblSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelect.AutoSize = true;
            this.lblSelect.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblSelect.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblSelect.Location = new System.Drawing.Point(380, 59);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(90, 18);
            this.lblSelect.TabIndex = 32;
            this.lblSelect.Text = "[انتخاب هدیه: ]";
            // 
            // btnSelectGift
            // 
            this.btnSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectGift.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectGift.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnSelectGift.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectGift.DisplayText = "...";
            this.btnSelectGift.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectGift.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectGift.IsShowMoreDetails = true;
            this.btnSelectGift.Location = new System.Drawing.Point(14, 56);
            this.btnSelectGift.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnSelectGift.Name = "btnSelectGift";
            this.btnSelectGift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectGift.Size = new System.Drawing.Size(42, 26);
            this.btnSelectGift.TabIndex = 0;
            this.btnSelectGift.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectGift.Type = FormCustom.UC.EnButtonType.Default;
            this.btnSelectGift.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectGift_OnClick);
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCount.AutoSize = true;
            this.lblCount.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblCount.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblCount.Location = new System.Drawing.Point(380, 90);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(85, 18);
            this.lblCount.TabIndex = 36;
            this.lblCount.Text = "[تعداد هدیه: ]";
            // 
            // nudNumber
            // 
            this.nudNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudNumber.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.nudNumber.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.nudNumber.Location = new System.Drawing.Point(64, 88);
            this.nudNumber.Maximum = new decimal(new int[] {
            1874919424,
            2328306,
            0,
            0});
            this.nudNumber.Name = "nudNumber";
            this.nudNumber.Size = new System.Drawing.Size(310, 26);
            this.nudNumber.TabIndex = 0;
            this.nudNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(498, 175);
            this.ucGroupBox1.TabIndex = 2;
            this.ucGroupBox1.Title = "[انتخاب هدیه]";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Default;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(14, 136);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(157, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Default;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Default;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(187, 136);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(179, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // frmGiftDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 175);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.nudNumber);
            this.Controls.Add(this.txtSelectGift);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.btnSelectGift);
            this.Controls.Add(this.ucGroupBox1);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.Name = "frmGiftDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[انتخاب هدیه]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGiftDetail_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmGiftDetail_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtSelectGift;
        private System.Windows.Forms.Label lblSelect;
        private FormCustom.UC.UcButtons btnSelectGift;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.NumericUpDown nudNumber;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
    }
}
