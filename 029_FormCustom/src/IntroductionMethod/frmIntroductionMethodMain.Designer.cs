namespace FormCustom.IntroductionMethod
{
    partial class frmIntroductionMethodMain
    {
        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.PanelEx pnlPublicInfoMaster;
        internal System.Windows.Forms.TextBox txtName;
        internal System.Windows.Forms.Label Label1;
        private UC.UcButtons btnSabt;
        private UC.UcButtons btn_cancel;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIntroductionMethodMain));
            pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
            txtName = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            btnSabt = new UC.UcButtons();
            btn_cancel = new UC.UcButtons();
            pnlPublicInfoMaster.SuspendLayout();
            SuspendLayout();
            // 
            // pnlPublicInfoMaster
            // 
            pnlPublicInfoMaster.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
            pnlPublicInfoMaster.Controls.Add(txtName);
            pnlPublicInfoMaster.Controls.Add(Label1);
            pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
            pnlPublicInfoMaster.Location = new System.Drawing.Point(4, 11);
            pnlPublicInfoMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            pnlPublicInfoMaster.Size = new System.Drawing.Size(360, 48);
            pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            pnlPublicInfoMaster.Style.BorderWidth = 2;
            pnlPublicInfoMaster.Style.CornerDiameter = 10;
            pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            pnlPublicInfoMaster.TabIndex = 152;
            // 
            // txtName
            // 
            txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            txtName.Location = new System.Drawing.Point(19, 12);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(241, 27);
            txtName.TabIndex = 59;
            // 
            // Label1
            // 
            Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            Label1.Location = new System.Drawing.Point(265, 15);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(81, 20);
            Label1.TabIndex = 63;
            Label1.Text = "عنوان وضعیت:";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSabt
            // 
            btnSabt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnSabt.BackColor = System.Drawing.Color.Transparent;
            btnSabt.CornerType = UC.EnButtonCornerType.Round;
            btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            btnSabt.DisplayText = "تایید (F5)";
            btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnSabt.IsShowMoreDetails = false;
            btnSabt.Location = new System.Drawing.Point(21, 64);
            btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnSabt.Name = "btnSabt";
            btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnSabt.Size = new System.Drawing.Size(241, 30);
            btnSabt.TabIndex = 155;
            btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnSabt.Type = UC.EnButtonType.Bold;
            btnSabt.OnClick += btnSabt_OnClick;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn_cancel.BackColor = System.Drawing.Color.Transparent;
            btn_cancel.CornerType = UC.EnButtonCornerType.Round;
            btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btn_cancel.DisplayText = "انصراف (Esc)";
            btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btn_cancel.IsShowMoreDetails = false;
            btn_cancel.Location = new System.Drawing.Point(21, 97);
            btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btn_cancel.Size = new System.Drawing.Size(241, 30);
            btn_cancel.TabIndex = 156;
            btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btn_cancel.Type = UC.EnButtonType.Normal;
            btn_cancel.OnClick += btn_cancel_OnClick;
            // 
            // frmIntroductionMethodMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(368, 133);
            Controls.Add(btnSabt);
            Controls.Add(btn_cancel);
            Controls.Add(pnlPublicInfoMaster);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmIntroductionMethodMain";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[مدیریت نحوه آشنایی]";
            FormClosed += frmIntroductionMethodMain_FormClosed;
            KeyDown += frmIntroductionMethodMain_KeyDown;
            pnlPublicInfoMaster.ResumeLayout(false);
            pnlPublicInfoMaster.PerformLayout();
            ResumeLayout(false);
        }
    }
}
