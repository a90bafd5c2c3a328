using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    partial class frm28_ChequeRemindingSetting
    {
        private System.ComponentModel.IContainer components;
        internal Panel PNLCheckBediheTalab;
        internal Label Label76;
        internal Label Label77;
        internal NumericUpDown CheckBedehiTalabCount;
        private FormCustom.UC.UcCheckBox CBCheckBedehiTalabStartEnable;
        private FormCustom.UC.UcCheckBox CheckBediheTalabShow;
        private FormCustom.UC.UcCheckBox CBCheckBedehiTalabDontDisplayIfEmpty;
        private FormCustom.UC.UcCheckBox CHVagozar;
        private FormCustom.UC.UcCheckBox CHAghsat_Round;
        private FormCustom.UC.UcCheckBox CHAghsat_Reception;
        private FormCustom.UC.UcCheckBox CHAghsat_Sanad;

        private void InitializeComponent()
        {
            this.PNLCheckBediheTalab = new Panel();
            this.Label76 = new Label();
            this.Label77 = new Label();
            this.CBCheckBedehiTalabDontDisplayIfEmpty = new FormCustom.UC.UcCheckBox();
            this.CheckBedehiTalabCount = new NumericUpDown();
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
            this.PNLCheckBediheTalab.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PNLCheckBediheTalab.Controls.Add(this.Label76);
            this.PNLCheckBediheTalab.Controls.Add(this.Label77);
            this.PNLCheckBediheTalab.Controls.Add(this.CBCheckBedehiTalabDontDisplayIfEmpty);
            this.PNLCheckBediheTalab.Controls.Add(this.CheckBedehiTalabCount);
            this.PNLCheckBediheTalab.Controls.Add(this.CBCheckBedehiTalabStartEnable);
            this.PNLCheckBediheTalab.Location = new Point(19, 40);
            this.PNLCheckBediheTalab.Margin = new Padding(4, 3, 4, 3);
            this.PNLCheckBediheTalab.Name = "PNLCheckBediheTalab";
            this.PNLCheckBediheTalab.Size = new Size(587, 102);
            this.PNLCheckBediheTalab.TabIndex = 40;
            // 
            // Label76
            // 
            this.Label76.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label76.AutoSize = true;
            this.Label76.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label76.Location = new Point(327, 11);
            this.Label76.Margin = new Padding(4, 0, 4, 0);
            this.Label76.Name = "Label76";
            this.Label76.Size = new Size(63, 20);
            this.Label76.TabIndex = 2;
            this.Label76.Text = "[روز دیگر]";
            // 
            // Label77
            // 
            this.Label77.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label77.AutoSize = true;
            this.Label77.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label77.Location = new Point(468, 11);
            this.Label77.Margin = new Padding(4, 0, 4, 0);
            this.Label77.Name = "Label77";
            this.Label77.Size = new Size(93, 20);
            this.Label77.TabIndex = 1;
            this.Label77.Text = "[یادآوری چکها تا ]";
            // 
            // CBCheckBedehiTalabDontDisplayIfEmpty
            // 
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.BackColor = Color.Transparent;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Checked = false;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Color = Color.Transparent;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Location = new Point(3, 67);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Margin = new Padding(4, 2, 4, 2);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Name = "CBCheckBedehiTalabDontDisplayIfEmpty";
            this.CBCheckBedehiTalabDontDisplayIfEmpty.RightToLeft = RightToLeft.Yes;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Size = new Size(554, 24);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TabIndex = 1119;
            this.CBCheckBedehiTalabDontDisplayIfEmpty.Title = "[عدم نمایش صفحه یادآوری اقساط و اسناد دریافتنی/پرداختنی در صورتی که هیچ چکی موجود نباشد]";
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabDontDisplayIfEmpty.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CheckBedehiTalabCount
            // 
            this.CheckBedehiTalabCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CheckBedehiTalabCount.ForeColor = Color.FromArgb(64, 64, 64);
            this.CheckBedehiTalabCount.Location = new Point(398, 7);
            this.CheckBedehiTalabCount.Margin = new Padding(4, 3, 4, 3);
            this.CheckBedehiTalabCount.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.CheckBedehiTalabCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.CheckBedehiTalabCount.Name = "CheckBedehiTalabCount";
            this.CheckBedehiTalabCount.Size = new Size(63, 27);
            this.CheckBedehiTalabCount.TabIndex = 0;
            this.CheckBedehiTalabCount.Value = new decimal(new int[] { 7, 0, 0, 0 });
            this.CheckBedehiTalabCount.Enter += new System.EventHandler(this.txtTimeBetween_Enter);
            this.CheckBedehiTalabCount.Leave += new System.EventHandler(this.txtTimeBetween_Leave);
            // 
            // CBCheckBedehiTalabStartEnable
            // 
            this.CBCheckBedehiTalabStartEnable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CBCheckBedehiTalabStartEnable.BackColor = Color.Transparent;
            this.CBCheckBedehiTalabStartEnable.Checked = false;
            this.CBCheckBedehiTalabStartEnable.Color = Color.Transparent;
            this.CBCheckBedehiTalabStartEnable.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CBCheckBedehiTalabStartEnable.Location = new Point(338, 39);
            this.CBCheckBedehiTalabStartEnable.Margin = new Padding(4, 2, 4, 2);
            this.CBCheckBedehiTalabStartEnable.Name = "CBCheckBedehiTalabStartEnable";
            this.CBCheckBedehiTalabStartEnable.RightToLeft = RightToLeft.Yes;
            this.CBCheckBedehiTalabStartEnable.Size = new Size(218, 24);
            this.CBCheckBedehiTalabStartEnable.TabIndex = 1119;
            this.CBCheckBedehiTalabStartEnable.Title = "[جستجو از تاریخ فعال باشد ]";
            this.CBCheckBedehiTalabStartEnable.TitleColor = Color.FromArgb(64, 64, 64);
            this.CBCheckBedehiTalabStartEnable.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CheckBediheTalabShow
            // 
            this.CheckBediheTalabShow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CheckBediheTalabShow.BackColor = Color.Transparent;
            this.CheckBediheTalabShow.Checked = false;
            this.CheckBediheTalabShow.Color = Color.Transparent;
            this.CheckBediheTalabShow.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CheckBediheTalabShow.Location = new Point(76, 11);
            this.CheckBediheTalabShow.Margin = new Padding(4, 2, 4, 2);
            this.CheckBediheTalabShow.Name = "CheckBediheTalabShow";
            this.CheckBediheTalabShow.RightToLeft = RightToLeft.Yes;
            this.CheckBediheTalabShow.Size = new Size(524, 24);
            this.CheckBediheTalabShow.TabIndex = 1119;
            this.CheckBediheTalabShow.Title = "[نمایش صفحه یاد آوری چکهای روز در حین ورود به نرم افزار]";
            this.CheckBediheTalabShow.TitleColor = Color.FromArgb(64, 64, 64);
            this.CheckBediheTalabShow.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CheckBediheTalabShow.OnCheckedChanged += new System.EventHandler(this.CheckBediheTalabShow_OnCheckedChanged);
            // 
            // CHVagozar
            // 
            this.CHVagozar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHVagozar.BackColor = Color.Transparent;
            this.CHVagozar.Checked = false;
            this.CHVagozar.Color = Color.Transparent;
            this.CHVagozar.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHVagozar.Location = new Point(76, 147);
            this.CHVagozar.Margin = new Padding(4, 2, 4, 2);
            this.CHVagozar.Name = "CHVagozar";
            this.CHVagozar.RightToLeft = RightToLeft.Yes;
            this.CHVagozar.Size = new Size(524, 24);
            this.CHVagozar.TabIndex = 1119;
            this.CHVagozar.Title = "[چاپ فرم واگذاری چک به حساب بانک پس از انجام عملیات واگذار کردن]";
            this.CHVagozar.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHVagozar.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Round
            // 
            this.CHAghsat_Round.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHAghsat_Round.BackColor = Color.Transparent;
            this.CHAghsat_Round.Checked = false;
            this.CHAghsat_Round.Color = Color.Transparent;
            this.CHAghsat_Round.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Round.Location = new Point(76, 175);
            this.CHAghsat_Round.Margin = new Padding(4, 2, 4, 2);
            this.CHAghsat_Round.Name = "CHAghsat_Round";
            this.CHAghsat_Round.RightToLeft = RightToLeft.Yes;
            this.CHAghsat_Round.Size = new Size(524, 24);
            this.CHAghsat_Round.TabIndex = 1119;
            this.CHAghsat_Round.Title = "[رند کردن مبلغ اقساط در صدور گروهی اقساط دریافتنی]";
            this.CHAghsat_Round.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHAghsat_Round.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Reception
            // 
            this.CHAghsat_Reception.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHAghsat_Reception.BackColor = Color.Transparent;
            this.CHAghsat_Reception.Checked = false;
            this.CHAghsat_Reception.Color = Color.Transparent;
            this.CHAghsat_Reception.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Reception.Location = new Point(76, 203);
            this.CHAghsat_Reception.Margin = new Padding(4, 2, 4, 2);
            this.CHAghsat_Reception.Name = "CHAghsat_Reception";
            this.CHAghsat_Reception.RightToLeft = RightToLeft.Yes;
            this.CHAghsat_Reception.Size = new Size(524, 24);
            this.CHAghsat_Reception.TabIndex = 1119;
            this.CHAghsat_Reception.Title = "[امکان اعلام پرداخت اقساط پس از صدور سند دریافت برای اشخاصی که قسط معوقه دارند ]";
            this.CHAghsat_Reception.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHAghsat_Reception.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // CHAghsat_Sanad
            // 
            this.CHAghsat_Sanad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CHAghsat_Sanad.BackColor = Color.Transparent;
            this.CHAghsat_Sanad.Checked = false;
            this.CHAghsat_Sanad.Color = Color.Transparent;
            this.CHAghsat_Sanad.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHAghsat_Sanad.Location = new Point(76, 231);
            this.CHAghsat_Sanad.Margin = new Padding(4, 2, 4, 2);
            this.CHAghsat_Sanad.Name = "CHAghsat_Sanad";
            this.CHAghsat_Sanad.RightToLeft = RightToLeft.Yes;
            this.CHAghsat_Sanad.Size = new Size(524, 24);
            this.CHAghsat_Sanad.TabIndex = 1119;
            this.CHAghsat_Sanad.Title = "[امکان اعلام پرداخت اقساط پس از صدور سند حسابداری برای اشخاصی که قسط معوقه دارند]";
            this.CHAghsat_Sanad.TitleColor = Color.FromArgb(64, 64, 64);
            this.CHAghsat_Sanad.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // frm28_ChequeRemindingSetting
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(614, 261);
            this.Controls.Add(this.CHAghsat_Sanad);
            this.Controls.Add(this.CHAghsat_Round);
            this.Controls.Add(this.CHAghsat_Reception);
            this.Controls.Add(this.CHVagozar);
            this.Controls.Add(this.CheckBediheTalabShow);
            this.Controls.Add(this.PNLCheckBediheTalab);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frm28_ChequeRemindingSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frm18_CustomersSetting";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
            this.PNLCheckBediheTalab.ResumeLayout(false);
            this.PNLCheckBediheTalab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CheckBedehiTalabCount)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
