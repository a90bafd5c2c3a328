namespace AccountingUi.Khazane
{
    partial class frmKhazaneChangeDate
    {
        private bool _isDisposed;
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.lblMasterDate = new System.Windows.Forms.Label();
            this.lblDetailDate = new System.Windows.Forms.Label();
            this.lblDetailTitle = new System.Windows.Forms.Label();
            this.lblDateTitle = new System.Windows.Forms.Label();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.btnDetailDate = new FormCustom.UC.UcButtons();
            this.btnMasterDate = new FormCustom.UC.UcButtons();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.lblMasterDate);
            this.panelEx3.Controls.Add(this.lblDetailDate);
            this.panelEx3.Controls.Add(this.lblDetailTitle);
            this.panelEx3.Controls.Add(this.lblDateTitle);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(3, 4);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(347, 75);
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 10;
            // 
            // lblMasterDate
            // 
            this.lblMasterDate.BackColor = System.Drawing.Color.Transparent;
            this.lblMasterDate.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblMasterDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMasterDate.Location = new System.Drawing.Point(8, 3);
            this.lblMasterDate.Name = "lblMasterDate";
            this.lblMasterDate.Size = new System.Drawing.Size(205, 31);
            this.lblMasterDate.TabIndex = 51;
            this.lblMasterDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDetailDate
            // 
            this.lblDetailDate.BackColor = System.Drawing.Color.Transparent;
            this.lblDetailDate.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDetailDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDetailDate.Location = new System.Drawing.Point(8, 38);
            this.lblDetailDate.Name = "lblDetailDate";
            this.lblDetailDate.Size = new System.Drawing.Size(205, 28);
            this.lblDetailDate.TabIndex = 51;
            this.lblDetailDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDetailTitle
            // 
            this.lblDetailTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblDetailTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblDetailTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDetailTitle.Location = new System.Drawing.Point(215, 41);
            this.lblDetailTitle.Name = "lblDetailTitle";
            this.lblDetailTitle.Size = new System.Drawing.Size(121, 25);
            this.lblDetailTitle.TabIndex = 51;
            this.lblDetailTitle.Text = "[مبلغ تراکنش:]";
            this.lblDetailTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblDateTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDateTitle.Location = new System.Drawing.Point(265, 11);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new System.Drawing.Size(71, 23);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ برگه:]";
            this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "[انصراف (Esc)]";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(3, 149);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(347, 30);
            this.btn_cancel.TabIndex = 13;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // btnDetailDate
            // 
            this.btnDetailDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDetailDate.BackColor = System.Drawing.Color.Transparent;
            this.btnDetailDate.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnDetailDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDetailDate.DisplayText = "[تایید کارمزد محاسبه شده (F6)]";
            this.btnDetailDate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDetailDate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnDetailDate.IsShowMoreDetails = false;
            this.btnDetailDate.Location = new System.Drawing.Point(3, 118);
            this.btnDetailDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDetailDate.Name = "btnDetailDate";
            this.btnDetailDate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDetailDate.Size = new System.Drawing.Size(347, 28);
            this.btnDetailDate.TabIndex = 11;
            this.btnDetailDate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDetailDate.Type = FormCustom.UC.EnButtonType.OK;
            this.btnDetailDate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDetailDate_OnClick);
            // 
            // btnMasterDate
            // 
            this.btnMasterDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMasterDate.BackColor = System.Drawing.Color.Transparent;
            this.btnMasterDate.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnMasterDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMasterDate.DisplayText = "[تایید تاریخ برگه (F5)]";
            this.btnMasterDate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnMasterDate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnMasterDate.IsShowMoreDetails = false;
            this.btnMasterDate.Location = new System.Drawing.Point(3, 86);
            this.btnMasterDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnMasterDate.Name = "btnMasterDate";
            this.btnMasterDate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnMasterDate.Size = new System.Drawing.Size(347, 29);
            this.btnMasterDate.TabIndex = 12;
            this.btnMasterDate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnMasterDate.Type = FormCustom.UC.EnButtonType.OK;
            this.btnMasterDate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnMasterDate_OnClick);
            // 
            // frmKhazaneChangeDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 181);
            this.Controls.Add(this.panelEx3);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnDetailDate);
            this.Controls.Add(this.btnMasterDate);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKhazaneChangeDate";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKhazaneChangeDate_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKhazaneChangeDate_KeyDown);
            this.panelEx3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal System.Windows.Forms.Label lblMasterDate;
        internal System.Windows.Forms.Label lblDetailDate;
        internal System.Windows.Forms.Label lblDetailTitle;
        internal System.Windows.Forms.Label lblDateTitle;
        private FormCustom.UC.UcButtons btn_cancel;
        private FormCustom.UC.UcButtons btnDetailDate;
        private FormCustom.UC.UcButtons btnMasterDate;
    }
}
