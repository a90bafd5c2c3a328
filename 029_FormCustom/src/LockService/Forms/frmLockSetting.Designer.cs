namespace FormCustom.LockService.Forms
{
    partial class frmLockSetting
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLockSetting));
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.ucServiceManager1 = new FormCustom.ServiceManagement.UcServiceManager();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(9, 383);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(135, 39);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(153, 383);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(174, 39);
            this.btnOk.TabIndex = 2;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Bold;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucServiceManager1
            // 
            this.ucServiceManager1.AutoScroll = true;
            this.ucServiceManager1.Config = null;
            this.ucServiceManager1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucServiceManager1.Location = new System.Drawing.Point(3, 3);
            this.ucServiceManager1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucServiceManager1.Name = "ucServiceManager1";
            this.ucServiceManager1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucServiceManager1.Size = new System.Drawing.Size(527, 357);
            this.ucServiceManager1.TabIndex = 4;
            // 
            // frmLockSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 428);
            this.Controls.Add(this.ucServiceManager1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(549, 467);
            this.MinimizeBox = false;
            this.Name = "frmLockSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[تنظیمات قفل]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLockSetting_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmLockSetting_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.ServiceManagement.UcServiceManager ucServiceManager1;
    }
}
