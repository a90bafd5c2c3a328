namespace AccountingUi.Attachment
{
    partial class frmAttachmentDetail
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAttachmentDetail));
            this.pnlContant = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.btnExit = new FormCustom.UC.UcButtons();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.SuspendLayout();
            // 
            // pnlContant
            // 
            this.pnlContant.Location = new System.Drawing.Point(12, 12);
            this.pnlContant.Name = "pnlContant";
            this.pnlContant.Size = new System.Drawing.Size(311, 378);
            this.pnlContant.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnOk.DisplayText = "[تایید (F5)]";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(12, 472);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(311, 37);
            this.btnOk.TabIndex = 0;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Ok;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnExit.DisplayText = "[انصراف (Esc)]";
            this.btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new System.Drawing.Point(12, 519);
            this.btnExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnExit.Size = new System.Drawing.Size(311, 37);
            this.btnExit.TabIndex = 3;
            this.btnExit.TitleFont = new System.Drawing.Font("B Yekan", 10F);
            this.btnExit.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btnExit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.Location = new System.Drawing.Point(225, 404);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 26);
            this.label1.TabIndex = 4;
            this.label1.Text = "[مبلغ پیوست شده:]";
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrice.BackColor = System.Drawing.Color.White;
            this.txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPrice.CurrencyFormat = "N0";
            this.txtPrice.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold);
            this.txtPrice.ForeColor = System.Drawing.Color.Black;
            this.txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = true;
            this.txtPrice.HandleKeydown = false;
            this.txtPrice.Location = new System.Drawing.Point(12, 397);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new System.Drawing.Size(207, 34);
            this.txtPrice.TabIndex = 5;
            this.txtPrice.Text = "0";
            this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 10000;
            this.txtPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // frmAttachmentDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 561);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pnlContant);
            this.Controls.Add(this.btnExit);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAttachmentDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[مشخصات برگه پیوست شده]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAttachmentDetail_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAttachmentDetail_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel pnlContant;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcButtons btnExit;
        private System.Windows.Forms.Label label1;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
    }
}
