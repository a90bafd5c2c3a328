namespace FormCustom.LockService.Forms
{
    partial class frmLockSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLockSetting));
            btnCancel = new UC.UcButtons();
            btnOk = new UC.UcButtons();
            ucServiceManager1 = new ServiceManagement.UcServiceManager();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCancel.DisplayText = "[انصراف](Esc)";
            btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F);
            btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new System.Drawing.Point(9, 383);
            btnCancel.Margin = new System.Windows.Forms.Padding(0);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnCancel.Size = new System.Drawing.Size(135, 39);
            btnCancel.TabIndex = 3;
            btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            btnCancel.Type = FormCustom.UC.EnButtonType.Normal;
            btnCancel.OnClick += btnCancel_OnClick;
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnOk.BackColor = System.Drawing.Color.Transparent;
            btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            btnOk.DisplayText = "[تایید](F5)";
            btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F);
            btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new System.Drawing.Point(153, 383);
            btnOk.Margin = new System.Windows.Forms.Padding(0);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnOk.Size = new System.Drawing.Size(174, 39);
            btnOk.TabIndex = 2;
            btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            btnOk.Type = FormCustom.UC.EnButtonType.Bold;
            btnOk.OnClick += btnOk_OnClick;
            // 
            // ucServiceManager1
            // 
            ucServiceManager1.AutoScroll = true;
            ucServiceManager1.Config = null;
            ucServiceManager1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucServiceManager1.Location = new System.Drawing.Point(3, 3);
            ucServiceManager1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucServiceManager1.Name = "ucServiceManager1";
            ucServiceManager1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucServiceManager1.Size = new System.Drawing.Size(527, 357);
            ucServiceManager1.TabIndex = 4;
            // 
            // frmLockSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(533, 428);
            Controls.Add(ucServiceManager1);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(549, 467);
            MinimizeBox = false;
            Name = "frmLockSetting";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[تنظیمات قفل]";
            FormClosed += frmLockSetting_FormClosed;
            KeyDown += frmLockSetting_KeyDown;
            ResumeLayout(false);
        }

        #endregion
        private UC.UcButtons btnCancel;
        private UC.UcButtons btnOk;
        private FormCustom.ServiceManagement.UcServiceManager ucServiceManager1;
    }
}
