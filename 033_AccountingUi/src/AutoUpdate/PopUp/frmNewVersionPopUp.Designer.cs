namespace AccountingUi.AutoUpdate.PopUp
{
    partial class frmNewVersionPopUp
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewVersionPopUp));
            this.picNotification = new System.Windows.Forms.PictureBox();
            this.timerPosition = new System.Windows.Forms.Timer(this.components);
            this.picClose = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnAutoUpdate = new FormCustom.UC.UcButtons();
            this.btnDownloadLink = new FormCustom.UC.UcButtons();
            this.chbDontShowAgain = new FormCustom.UC.UcCheckBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnShowOptions = new FormCustom.UC.UcButtons();
            this.lblUrl = new System.Windows.Forms.Label();
            this.picCopy = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).BeginInit();
            this.SuspendLayout();
            // 
            // picNotification
            // 
            this.picNotification.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picNotification.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.picNotification.Cursor = System.Windows.Forms.Cursors.Default;
            this.picNotification.Image = global::AccountingUi.Properties.Resources.BlueBells_1;
            this.picNotification.Location = new System.Drawing.Point(505, 40);
            this.picNotification.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picNotification.Name = "picNotification";
            this.picNotification.Size = new System.Drawing.Size(31, 32);
            this.picNotification.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picNotification.TabIndex = 144;
            this.picNotification.TabStop = false;
            // 
            // timerPosition
            // 
            this.timerPosition.Interval = 15;
            // 
            // picClose
            // 
            this.picClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picClose.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::AccountingUi.Properties.Resources.NP_close;
            this.picClose.Location = new System.Drawing.Point(538, 5);
            this.picClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(22, 24);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picClose.TabIndex = 144;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTitle.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTitle.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblTitle.Location = new System.Drawing.Point(29, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(469, 32);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = "---";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDescription.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblDescription.Location = new System.Drawing.Point(29, 75);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(447, 45);
            this.lblDescription.TabIndex = 7;
            this.lblDescription.Text = "---";
            // 
            // btnAutoUpdate
            // 
            this.btnAutoUpdate.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnAutoUpdate.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnAutoUpdate.DisplayText = "[بروزرسانی]";
            this.btnAutoUpdate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAutoUpdate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnAutoUpdate.IsShowMoreDetails = false;
            this.btnAutoUpdate.Location = new System.Drawing.Point(13, 152);
            this.btnAutoUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAutoUpdate.Name = "btnAutoUpdate";
            this.btnAutoUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAutoUpdate.Size = new System.Drawing.Size(271, 36);
            this.btnAutoUpdate.TabIndex = 0;
            this.btnAutoUpdate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAutoUpdate.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnAutoUpdate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAutoUpdate_OnClick);
            // 
            // btnDownloadLink
            // 
            this.btnDownloadLink.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnDownloadLink.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnDownloadLink.DisplayText = "[دریافت فایل به صورت مستقیم]";
            this.btnDownloadLink.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDownloadLink.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnDownloadLink.IsShowMoreDetails = false;
            this.btnDownloadLink.Location = new System.Drawing.Point(13, 189);
            this.btnDownloadLink.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDownloadLink.Name = "btnDownloadLink";
            this.btnDownloadLink.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnDownloadLink.Size = new System.Drawing.Size(271, 36);
            this.btnDownloadLink.TabIndex = 1;
            this.btnDownloadLink.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnDownloadLink.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnDownloadLink.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDownloadLink_OnClick);
            // 
            // chbDontShowAgain
            // 
            this.chbDontShowAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbDontShowAgain.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.chbDontShowAgain.Checked = false;
            this.chbDontShowAgain.Color = System.Drawing.Color.Transparent;
            this.chbDontShowAgain.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.chbDontShowAgain.Location = new System.Drawing.Point(316, 154);
            this.chbDontShowAgain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chbDontShowAgain.Name = "chbDontShowAgain";
            this.chbDontShowAgain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbDontShowAgain.Size = new System.Drawing.Size(244, 24);
            this.chbDontShowAgain.TabIndex = 3;
            this.chbDontShowAgain.Title = "[دیگر این پیغام را نمایش نده]";
            this.chbDontShowAgain.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.chbDontShowAgain.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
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
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(569, 268);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // btnShowOptions
            // 
            this.btnShowOptions.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnShowOptions.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnShowOptions.DisplayText = "[مشاهده لیست تغییرات]";
            this.btnShowOptions.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOptions.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnShowOptions.IsShowMoreDetails = false;
            this.btnShowOptions.Location = new System.Drawing.Point(13, 226);
            this.btnShowOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnShowOptions.Name = "btnShowOptions";
            this.btnShowOptions.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnShowOptions.Size = new System.Drawing.Size(271, 36);
            this.btnShowOptions.TabIndex = 2;
            this.btnShowOptions.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOptions.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnShowOptions.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnShowOptions_OnClick);
            // 
            // lblUrl
            // 
            this.lblUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUrl.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.lblUrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUrl.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblUrl.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblUrl.Location = new System.Drawing.Point(29, 122);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(465, 23);
            this.lblUrl.TabIndex = 1;
            this.lblUrl.Text = "---";
            this.lblUrl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblUrl.Click += new System.EventHandler(this.lblUrl_Click);
            this.lblUrl.MouseEnter += new System.EventHandler(this.lblUrl_MouseEnter);
            this.lblUrl.MouseLeave += new System.EventHandler(this.lblUrl_MouseLeave);
            // 
            // picCopy
            // 
            this.picCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picCopy.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.picCopy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCopy.Image = global::AccountingUi.Properties.Resources.copy_Blue;
            this.picCopy.Location = new System.Drawing.Point(501, 121);
            this.picCopy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.picCopy.Name = "picCopy";
            this.picCopy.Size = new System.Drawing.Size(22, 24);
            this.picCopy.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCopy.TabIndex = 144;
            this.picCopy.TabStop = false;
            this.picCopy.Click += new System.EventHandler(this.picCopy_Click);
            // 
            // frmNewVersionPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 268);
            this.Controls.Add(this.chbDontShowAgain);
            this.Controls.Add(this.btnAutoUpdate);
            this.Controls.Add(this.btnShowOptions);
            this.Controls.Add(this.btnDownloadLink);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picCopy);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picNotification);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewVersionPopUp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmNewVersionPopUp";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmNewVersionPopUp_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PictureBox picNotification;
        private System.Windows.Forms.Timer timerPosition;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        private FormCustom.UC.UcButtons btnAutoUpdate;
        private FormCustom.UC.UcCheckBox chbDontShowAgain;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcButtons btnShowOptions;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.PictureBox picCopy;
        private FormCustom.UC.UcButtons btnDownloadLink;
    }
}
