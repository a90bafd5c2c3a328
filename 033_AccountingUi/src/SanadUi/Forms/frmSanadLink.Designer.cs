namespace AccountingUi.SanadUi.Forms
{
    partial class frmSanadLink
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSanadLink));
            this.btnLinkReceipt = new FormCustom.UC.UcButtons();
            this.btnLinkHavale = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // btnLinkReceipt
            // 
            this.btnLinkReceipt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLinkReceipt.BackColor = System.Drawing.Color.Transparent;
            this.btnLinkReceipt.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnLinkReceipt.DisplayText = "پیوست رسید ورود کالا به انبار به سند";
            this.btnLinkReceipt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkReceipt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnLinkReceipt.IsShowMoreDetails = false;
            this.btnLinkReceipt.Location = new System.Drawing.Point(13, 14);
            this.btnLinkReceipt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnLinkReceipt.Name = "btnLinkReceipt";
            this.btnLinkReceipt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnLinkReceipt.Size = new System.Drawing.Size(285, 46);
            this.btnLinkReceipt.TabIndex = 0;
            this.btnLinkReceipt.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnLinkReceipt.Type = default(FormCustom.UC.EnButtonType);
            this.btnLinkReceipt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnLinkReceipt_OnClick);
            // 
            // btnLinkHavale
            // 
            this.btnLinkHavale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLinkHavale.BackColor = System.Drawing.Color.Transparent;
            this.btnLinkHavale.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnLinkHavale.DisplayText = "پیوست حواله خروج کالا از انبار به سند";
            this.btnLinkHavale.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkHavale.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnLinkHavale.IsShowMoreDetails = false;
            this.btnLinkHavale.Location = new System.Drawing.Point(13, 62);
            this.btnLinkHavale.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnLinkHavale.Name = "btnLinkHavale";
            this.btnLinkHavale.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnLinkHavale.Size = new System.Drawing.Size(285, 46);
            this.btnLinkHavale.TabIndex = 1;
            this.btnLinkHavale.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkHavale.Type = default(FormCustom.UC.EnButtonType);
            this.btnLinkHavale.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnLinkHavale_OnClick);
            // 
            // frmSanadLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 257);
            this.Controls.Add(this.btnLinkHavale);
            this.Controls.Add(this.btnLinkReceipt);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(327, 296);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(327, 296);
            this.Name = "frmSanadLink";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "پیوست سند";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadLink_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadLink_KeyDown);
            this.ResumeLayout(false);
        }

        private FormCustom.UC.UcButtons btnLinkReceipt;
        private FormCustom.UC.UcButtons btnLinkHavale;
    }
}
