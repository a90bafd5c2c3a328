using FormCustom.UC;

namespace AccountingUi.DiscountCoupon.Coupon
{
    partial class frmCouponPrintBarcode
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCouponPrintBarcode));
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.lblTaxServiceBillType = new System.Windows.Forms.Label();
            this.rbtn24 = new System.Windows.Forms.RadioButton();
            this.txtCount = new System.Windows.Forms.NumericUpDown();
            this.rbtn30 = new System.Windows.Forms.RadioButton();
            this.rbtn65 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtCount)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "[تایید (F5)]";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(28, 178);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(317, 30);
            this.btnSabt.TabIndex = 10;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.OkIcon;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(28, 211);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(317, 30);
            this.btn_cancel.TabIndex = 11;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 30;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(7, 5);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(364, 167);
            this.ucGroupBox2.TabIndex = 8;
            this.ucGroupBox2.Title = "[چاپ بارکد کوپن تخفیف]";
            // 
            // lblTaxServiceBillType
            // 
            this.lblTaxServiceBillType.AutoSize = true;
            this.lblTaxServiceBillType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.lblTaxServiceBillType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTaxServiceBillType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.lblTaxServiceBillType.Location = new System.Drawing.Point(311, 43);
            this.lblTaxServiceBillType.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTaxServiceBillType.Name = "lblTaxServiceBillType";
            this.lblTaxServiceBillType.Size = new System.Drawing.Size(49, 20);
            this.lblTaxServiceBillType.TabIndex = 1061;
            this.lblTaxServiceBillType.Text = "[تعداد:]";
            // 
            // rbtn24
            // 
            this.rbtn24.AutoSize = true;
            this.rbtn24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtn24.Checked = true;
            this.rbtn24.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn24.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtn24.Location = new System.Drawing.Point(242, 76);
            this.rbtn24.Name = "rbtn24";
            this.rbtn24.Size = new System.Drawing.Size(104, 24);
            this.rbtn24.TabIndex = 1062;
            this.rbtn24.TabStop = true;
            this.rbtn24.Text = "[چاپ بارکد 24]";
            this.rbtn24.UseVisualStyleBackColor = false;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(178, 41);
            this.txtCount.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(120, 27);
            this.txtCount.TabIndex = 1063;
            // 
            // rbtn30
            // 
            this.rbtn30.AutoSize = true;
            this.rbtn30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtn30.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn30.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtn30.Location = new System.Drawing.Point(242, 106);
            this.rbtn30.Name = "rbtn30";
            this.rbtn30.Size = new System.Drawing.Size(104, 24);
            this.rbtn30.TabIndex = 1062;
            this.rbtn30.Text = "[چاپ بارکد 30]";
            this.rbtn30.UseVisualStyleBackColor = false;
            // 
            // rbtn65
            // 
            this.rbtn65.AutoSize = true;
            this.rbtn65.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtn65.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtn65.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.rbtn65.Location = new System.Drawing.Point(242, 136);
            this.rbtn65.Name = "rbtn65";
            this.rbtn65.Size = new System.Drawing.Size(104, 24);
            this.rbtn65.TabIndex = 1062;
            this.rbtn65.Text = "[چاپ بارکد 65]";
            this.rbtn65.UseVisualStyleBackColor = false;
            // 
            // frmCouponPrintBarcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(374, 249);
            this.Controls.Add(this.txtCount);
            this.Controls.Add(this.rbtn65);
            this.Controls.Add(this.rbtn30);
            this.Controls.Add(this.rbtn24);
            this.Controls.Add(this.lblTaxServiceBillType);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnSabt);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCouponPrintBarcode";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[چاپ بارکد کوپن تخفیف]";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOrderExcessService_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.txtCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        private UcGroupBox ucGroupBox2;
        private System.Windows.Forms.Label lblTaxServiceBillType;
        private System.Windows.Forms.RadioButton rbtn24;
        private System.Windows.Forms.NumericUpDown txtCount;
        private System.Windows.Forms.RadioButton rbtn30;
        private System.Windows.Forms.RadioButton rbtn65;
    }
}
