namespace AccountingUi.Setting.Setting.Forms
{
    partial class frm28_ChequeRemindingSetting
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.PNLCheckBediheTalab = new System.Windows.Forms.Panel();
            this.Label76 = new System.Windows.Forms.Label();
            this.Label77 = new System.Windows.Forms.Label();
            this.CBCheckBedehiTalabDontDisplayIfEmpty = new FormCustom.UC.UcCheckBox();
            this.CheckBedehiTalabCount = new System.Windows.Forms.NumericUpDown();
            this.CBCheckBedehiTalabStartEnable = new FormCustom.UC.UcCheckBox();
            this.CheckBediheTalabShow = new FormCustom.UC.UcCheckBox();
            this.CHVagozar = new FormCustom.UC.UcCheckBox();
            this.CHAghsat_Round = new FormCustom.UC.UcCheckBox();
            this.CHAghsat_Reception = new FormCustom.UC.UcCheckBox();
            this.CHAghsat_Sanad = new FormCustom.UC.UcCheckBox();
            this.PNLCheckBediheTalab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CheckBedehiTalabCount)).BeginInit();
            this.SuspendLayout();
            // 
            // PNLCheckBediheTalab
            // 
            this.PNLCheckBediheTalab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNLCheckBediheTalab.Controls.Add(this.Label76);
            this.PNLCheckBediheTalab.Controls.Add(this.Label77);
            this.PNLCheckBediheTalab.Controls.Add(this.CBCheckBedehiTalabDontDisplayIfEmpty);
            this.PNLCheckBediheTalab.Controls.Add(this.CheckBedehiTalabCount);
            this.PNLCheckBediheTalab.Controls.Add(this.CBCheckBedehiTalabStartEnable);
            this.PNLCheckBediheTalab.Location = new System.Drawing.Point(19, 40);
            this.PNLCheckBediheTalab.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.PNLCheckBediheTalab.Name = "PNLCheckBediheTalab";
            this.PNLCheckBediheTalab.Size = new System.Drawing.Size(587, 102);
            this.PNLCheckBediheTalab.TabIndex = 40;
            // 
            // Label76
            // 
            this.Label76.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label76.AutoSize = true;
            this.Label76.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label76.Location = new System.Drawing.Point(362, 9);
            this.Label76.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label76.Name = "Label76";
            this.Label76.Size = new System.Drawing.Size(63, 20);
            this.Label76.TabIndex = 2;
            this.Label76.Text = "[روز دیگر]";
            // 
            // Label77
            // 
            this.Label77.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label77.AutoSize = true;
            this.Label77.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Label77.Location = new System.Drawing.Point(492, 9);
            this.Label77.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label77.Name = "Label77";
            this.Label77.Size = new System.Drawing.Size(93, 20);
            this.Label77.TabIndex = 1;
            this.Label77.Text = "[یادآوری چکها تا ]";
            // 
            // CBCheckBedehiTalabDontDisplayIfEmpty
            // 
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CBCheckBedehiTalabDontDisplayIfEmpty.BackColor = System.Drawing.Color.Transparent;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Checked = false;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Color = System.Drawing.Color.Transparent;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CBCheckBedehiTalabDontDisplayIfEmpty.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Location = new System.Drawing.Point(29, 67);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Name = "CBCheckBedehiTalabDontDisplayIfEmpty";
            this.CBCheckBedehiTalabDontDisplayIfEmpty.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Size = new System.Drawing.Size(554, 24);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TabIndex = 1119;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Title = "[عدم نمایش صفحه یادآوری اقساط و اسناد دریافتنی/پرداختنی در صورتی که هیچ چکی موجود] [نباشد]";
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // CheckBedehiTalabCount
            // 
            this.CheckBedehiTalabCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBedehiTalabCount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBedehiTalabCount.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CheckBedehiTalabCount.Location = new System.Drawing.Point(429, 7);
            this.CheckBedehiTalabCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.CheckBedehiTalabCount.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.CheckBedehiTalabCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.CheckBedehiTalabCount.Name = "CheckBedehiTalabCount";
            this.CheckBedehiTalabCount.Size = new System.Drawing.Size(63, 27);
            this.CheckBedehiTalabCount.TabIndex = 0;
            this.CheckBedehiTalabCount.Value = new decimal(new int[] { 7, 0, 0, 0 });
            this.CheckBedehiTalabCount.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.CheckBedehiTalabCount.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // CBCheckBedehiTalabStartEnable
            // 
            this.CBCheckBedehiTalabStartEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CBCheckBedehiTalabStartEnable.BackColor = System.Drawing.Color.Transparent;
            this.CBCheckBedehiTalabStartEnable.Checked = false;
            this.CBCheckBedehiTalabStartEnable.Color = System.Drawing.Color.Transparent;
            this.CBCheckBedehiTalabStartEnable.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CBCheckBedehiTalabStartEnable.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabStartEnable.Location = new System.Drawing.Point(365, 39);
            this.CBCheckBedehiTalabStartEnable.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CBCheckBedehiTalabStartEnable.Name = "CBCheckBedehiTalabStartEnable";
            this.CBCheckBedehiTalabStartEnable.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBCheckBedehiTalabStartEnable.Size = new System.Drawing.Size(218, 24);
            this.CBCheckBedehiTalabStartEnable.TabIndex = 1119;
            this.CBCheckBedehiTalabStartEnable.Title = "[جستجو از تاریخ فعال باشد ]";
            this.CBCheckBedehiTalabStartEnable.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabStartEnable.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // CheckBediheTalabShow
            // 
            this.CheckBediheTalabShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBediheTalabShow.BackColor = System.Drawing.Color.Transparent;
            this.CheckBediheTalabShow.Checked = false;
            this.CheckBediheTalabShow.Color = System.Drawing.Color.Transparent;
            this.CheckBediheTalabShow.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CheckBediheTalabShow.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CheckBediheTalabShow.Location = new System.Drawing.Point(79, 11);
            this.CheckBediheTalabShow.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CheckBediheTalabShow.Name = "CheckBediheTalabShow";
            this.CheckBediheTalabShow.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CheckBediheTalabShow.Size = new System.Drawing.Size(524, 24);
            this.CheckBediheTalabShow.TabIndex = 1119;
            this.CheckBediheTalabShow.Title = "[نمایش صفحه یاد آوری چکهای روز در حین ورود به نرم افزار]";
            this.CheckBediheTalabShow.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CheckBediheTalabShow.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CheckBediheTalabShow.OnCheckedChanged += new System.EventHandler(this.CheckBediheTalabShow_OnCheckedChanged);
            // 
            // CHVagozar
            // 
            this.CHVagozar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHVagozar.BackColor = System.Drawing.Color.Transparent;
            this.CHVagozar.Checked = false;
            this.CHVagozar.Color = System.Drawing.Color.Transparent;
            this.CHVagozar.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CHVagozar.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHVagozar.Location = new System.Drawing.Point(83, 152);
            this.CHVagozar.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CHVagozar.Name = "CHVagozar";
            this.CHVagozar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CHVagozar.Size = new System.Drawing.Size(524, 24);
            this.CHVagozar.TabIndex = 1119;
            this.CHVagozar.Title = "[چاپ فرم واگذاری چک به حساب بانک پس از انجام عملیات واگذار کردن]";
            this.CHVagozar.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHVagozar.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Round
            // 
            this.CHAghsat_Round.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHAghsat_Round.BackColor = System.Drawing.Color.Transparent;
            this.CHAghsat_Round.Checked = false;
            this.CHAghsat_Round.Color = System.Drawing.Color.Transparent;
            this.CHAghsat_Round.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Round.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Round.Location = new System.Drawing.Point(83, 180);
            this.CHAghsat_Round.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CHAghsat_Round.Name = "CHAghsat_Round";
            this.CHAghsat_Round.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CHAghsat_Round.Size = new System.Drawing.Size(524, 24);
            this.CHAghsat_Round.TabIndex = 1119;
            this.CHAghsat_Round.Title = "[رند کردن مبلغ اقساط در صدور گروهی اقساط دریافتنی]";
            this.CHAghsat_Round.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Round.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Reception
            // 
            this.CHAghsat_Reception.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHAghsat_Reception.BackColor = System.Drawing.Color.Transparent;
            this.CHAghsat_Reception.Checked = false;
            this.CHAghsat_Reception.Color = System.Drawing.Color.Transparent;
            this.CHAghsat_Reception.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Reception.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Reception.Location = new System.Drawing.Point(83, 208);
            this.CHAghsat_Reception.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CHAghsat_Reception.Name = "CHAghsat_Reception";
            this.CHAghsat_Reception.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CHAghsat_Reception.Size = new System.Drawing.Size(524, 24);
            this.CHAghsat_Reception.TabIndex = 1119;
            this.CHAghsat_Reception.Title = "[امکان اعلام پرداخت اقساط پس از صدور سند دریافت برای اشخاصی که قسط معوقه دارند ]";
            this.CHAghsat_Reception.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Reception.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Sanad
            // 
            this.CHAghsat_Sanad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHAghsat_Sanad.BackColor = System.Drawing.Color.Transparent;
            this.CHAghsat_Sanad.Checked = false;
            this.CHAghsat_Sanad.Color = System.Drawing.Color.Transparent;
            this.CHAghsat_Sanad.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Sanad.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Sanad.Location = new System.Drawing.Point(83, 236);
            this.CHAghsat_Sanad.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CHAghsat_Sanad.Name = "CHAghsat_Sanad";
            this.CHAghsat_Sanad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CHAghsat_Sanad.Size = new System.Drawing.Size(524, 24);
            this.CHAghsat_Sanad.TabIndex = 1119;
            this.CHAghsat_Sanad.Title = "[امکان اعلام پرداخت اقساط پس از صدور سند حسابداری برای اشخاصی که قسط معوقه دارند]";
            this.CHAghsat_Sanad.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CHAghsat_Sanad.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            // 
            // frm28_ChequeRemindingSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(614, 261);
            this.Controls.Add(this.CHAghsat_Sanad);
            this.Controls.Add(this.CHAghsat_Round);
            this.Controls.Add(this.CHAghsat_Reception);
            this.Controls.Add(this.CHVagozar);
            this.Controls.Add(this.CheckBediheTalabShow);
            this.Controls.Add(this.PNLCheckBediheTalab);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm28_ChequeRemindingSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frm18_CustomersSetting";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            this.PNLCheckBediheTalab.ResumeLayout(false);
            this.PNLCheckBediheTalab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CheckBedehiTalabCount)).EndInit();
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.Panel PNLCheckBediheTalab;
        internal System.Windows.Forms.Label Label76;
        internal System.Windows.Forms.Label Label77;
        internal System.Windows.Forms.NumericUpDown CheckBedehiTalabCount;
        private FormCustom.UC.UcCheckBox CBCheckBedehiTalabStartEnable;
        private FormCustom.UC.UcCheckBox CheckBediheTalabShow;
        private FormCustom.UC.UcCheckBox CBCheckBedehiTalabDontDisplayIfEmpty;
        private FormCustom.UC.UcCheckBox CHVagozar;
        private FormCustom.UC.UcCheckBox CHAghsat_Round;
        private FormCustom.UC.UcCheckBox CHAghsat_Reception;
        private FormCustom.UC.UcCheckBox CHAghsat_Sanad;
    }
}
