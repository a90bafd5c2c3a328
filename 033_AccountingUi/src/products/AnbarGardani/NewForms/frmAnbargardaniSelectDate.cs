/*
 * Shows a small dialog with five NumericUpDown spinners for year, month, day, hour and minute,
 * filled at startup from the current time. Every spinner's ValueChanged handler rebuilds the
 * DateSh text. The confirm button converts DateSh with Calendar.ShamsiToMiladi into DateM, sets
 * DialogResult to OK and closes. Cancel closes with DialogResult.Cancel. Callers read DateSh and
 * DateM once the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Setting.Key.Key;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Products.AnbarGardani.NewForms
{
    public class frmAnbargardaniSelectDate : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call and combined with the base flag by IsDisposed.
        /// </summary>
        bool _isDisposed;
        public string DateSh { get; private set; }
        public DateTime DateM { get; private set; }
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeated Dispose returns here, so components and the base form are released at
                // most once.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frmAnbargardaniSelectDate(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent because the spinners must exist first. Each Value
                // assignment can raise ValueChanged and rebuild DateSh. A value outside a
                // spinner's Minimum–Maximum range (year 1370–2500) throws, and the catch below
                // logs it.
                var currentCalture = Calendar.MiladiToCalture(DateTime.Now);
                txtYear.Value = Calendar.GetYearOfDateSh(currentCalture);
                txtMonth.Value = Calendar.GetMonthOfDate(currentCalture);
                txtDay.Value = Calendar.GetDayOfDateSh(currentCalture);
                // Hour and minute come straight from DateTime.Now; only the date part goes through
                // the calendar conversion.
                txtHour.Value = DateTime.Now.Hour;
                txtMinute.Value = DateTime.Now.Minute;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// All five spinners share this Enter handler. Selecting the whole text lets a typed number
        /// replace the old one.
        /// </summary>
        private void txtYear_Enter(object sender, EventArgs e)
        {
            try
            {
                NumericUpDown txt = sender as NumericUpDown;
                if (txt == null) return;
                txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                txt.Select(0, txt.Text.Length);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The shared Leave handler resets the background changed in txtYear_Enter.
        /// </summary>
        private void txtYear_Leave(object sender, EventArgs e)
        {
            try
            {
                NumericUpDown txt = sender as NumericUpDown;
                if (txt == null) return;
                txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtYear_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Values are not zero-padded, so year 1402, month 5, day 9, 8:07 gives "1402/5/9
                // 8:7", the text passed to Calendar.ShamsiToMiladi.
                DateSh = $"{(int)txtYear.Value}/{(int)txtMonth.Value}/{(int)txtDay.Value} {(int)txtHour.Value}:{(int)txtMinute.Value}";
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                // If the conversion throws, DialogResult is never set, the dialog stays open, and
                // the error is only logged.
                var date = Calendar.ShamsiToMiladi(DateSh);
                // Rebuilt from the parts so seconds are always zero.
                DateM = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        private void btnClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Enter moves focus to the next control in TabIndex order: day, month, year, minute, hour.
        /// F5 and Escape reuse the button click handlers.
        /// </summary>
        private async void frmAnbargardaniSelectDate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        SendKeys.Send("{Tab}");
                        break;
                    case Keys.F5:
                        BTNInsert.PerformClick();
                        break;
                    case Keys.Escape:
                        btnClose.PerformClick();
                        break;
                    default:
                        // A new KeyManagment is built for every unhandled key, bound to this
                        // form's ContextGuid.
                        var keyManagment = new KeyManagment(ContextGuid, this);
                        await keyManagment.PressAsync(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each spinner gets the same Enter, Leave and ValueChanged handlers, so any change
        /// refreshes DateSh.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new UcGroupBox();
            this.txtYear = new NumericUpDown();
            this.txtHour = new NumericUpDown();
            this.Label22 = new Label();
            this.txtDay = new NumericUpDown();
            this.txtMinute = new NumericUpDown();
            this.txtMonth = new NumericUpDown();
            this.lblDateTitle = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnClose = new UcButtons();
            this.BTNInsert = new UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.txtYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonth)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(365, 289);
            this.ucGroupBox1.TabIndex = 11;
            this.ucGroupBox1.Title = "[عنوان]";
            // 
            // txtYear
            // 
            this.txtYear.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtYear.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtYear.Location = new Point(78, 76);
            this.txtYear.Maximum = new decimal(new int[] { 2500, 0, 0, 0 });
            this.txtYear.Minimum = new decimal(new int[] { 1370, 0, 0, 0 });
            this.txtYear.Name = "txtYear";
            this.txtYear.Size = new Size(76, 36);
            this.txtYear.TabIndex = 2;
            this.txtYear.Value = new decimal(new int[] { 1387, 0, 0, 0 });
            this.txtYear.ValueChanged += new EventHandler(this.txtYear_ValueChanged);
            this.txtYear.Enter += new EventHandler(this.txtYear_Enter);
            this.txtYear.Leave += new EventHandler(this.txtYear_Leave);
            // 
            // txtHour
            // 
            this.txtHour.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtHour.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtHour.Location = new Point(121, 128);
            this.txtHour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.txtHour.Name = "txtHour";
            this.txtHour.Size = new Size(45, 36);
            this.txtHour.TabIndex = 4;
            this.txtHour.Value = new decimal(new int[] { 23, 0, 0, 0 });
            this.txtHour.ValueChanged += new EventHandler(this.txtYear_ValueChanged);
            this.txtHour.Enter += new EventHandler(this.txtYear_Enter);
            this.txtHour.Leave += new EventHandler(this.txtYear_Leave);
            // 
            // Label22
            // 
            this.Label22.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label22.AutoSize = true;
            this.Label22.BackColor = Color.FromArgb(249, 250, 255);
            this.Label22.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label22.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label22.Location = new Point(172, 130);
            this.Label22.Name = "Label22";
            this.Label22.Size = new Size(18, 29);
            this.Label22.TabIndex = 7;
            this.Label22.Text = ":";
            this.Label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDay
            // 
            this.txtDay.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtDay.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtDay.Location = new Point(236, 76);
            this.txtDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.txtDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtDay.Name = "txtDay";
            this.txtDay.Size = new Size(47, 36);
            this.txtDay.TabIndex = 0;
            this.txtDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtDay.ValueChanged += new EventHandler(this.txtYear_ValueChanged);
            this.txtDay.Enter += new EventHandler(this.txtYear_Enter);
            this.txtDay.Leave += new EventHandler(this.txtYear_Leave);
            // 
            // txtMinute
            // 
            this.txtMinute.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtMinute.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtMinute.Location = new Point(190, 128);
            this.txtMinute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.txtMinute.Name = "txtMinute";
            this.txtMinute.Size = new Size(45, 36);
            this.txtMinute.TabIndex = 3;
            this.txtMinute.Value = new decimal(new int[] { 59, 0, 0, 0 });
            this.txtMinute.ValueChanged += new EventHandler(this.txtYear_ValueChanged);
            this.txtMinute.Enter += new EventHandler(this.txtYear_Enter);
            this.txtMinute.Leave += new EventHandler(this.txtYear_Leave);
            // 
            // txtMonth
            // 
            this.txtMonth.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtMonth.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtMonth.Location = new Point(173, 76);
            this.txtMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.txtMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonth.Name = "txtMonth";
            this.txtMonth.Size = new Size(43, 36);
            this.txtMonth.TabIndex = 1;
            this.txtMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtMonth.ValueChanged += new EventHandler(this.txtYear_ValueChanged);
            this.txtMonth.Enter += new EventHandler(this.txtYear_Enter);
            this.txtMonth.Leave += new EventHandler(this.txtYear_Leave);
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblDateTitle.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblDateTitle.ForeColor = Color.Red;
            this.lblDateTitle.ImeMode = ImeMode.NoControl;
            this.lblDateTitle.Location = new Point(30, 20);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new Size(302, 29);
            this.lblDateTitle.TabIndex = 8;
            this.lblDateTitle.Text = "[لطفا تاریخ سند انبارگردانی را وارد نمایید]";
            this.lblDateTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.FromArgb(249, 250, 255);
            this.label1.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.label1.Location = new Point(154, 78);
            this.label1.Name = "label1";
            this.label1.Size = new Size(22, 29);
            this.label1.TabIndex = 6;
            this.label1.Text = "/";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(249, 250, 255);
            this.label2.Font = new Font("B Yekan", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.label2.Location = new Point(218, 78);
            this.label2.Name = "label2";
            this.label2.Size = new Size(22, 29);
            this.label2.TabIndex = 5;
            this.label2.Text = "/";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.FromArgb(249, 250, 255);
            this.btnClose.CornerType = default(EnButtonCornerType);
            this.btnClose.DisplayText = "[انصراف](Esc)";
            this.btnClose.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnClose.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnClose.IsShowMoreDetails = false;
            this.btnClose.Location = new Point(13, 254);
            this.btnClose.Margin = new Padding(4, 5, 4, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.RightToLeft = RightToLeft.Yes;
            this.btnClose.Size = new Size(339, 28);
            this.btnClose.TabIndex = 10;
            this.btnClose.TitleFont = new Font("B Yekan", 9.75F);
            this.btnClose.Type = default(EnButtonType);
            this.btnClose.OnClick += new UcButtons.OnClickEventHandler(this.btnClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = Color.FromArgb(249, 250, 255);
            this.BTNInsert.CornerType = default(EnButtonCornerType);
            this.BTNInsert.DisplayText = "[تایید](F5)";
            this.BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new Point(13, 203);
            this.BTNInsert.Margin = new Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = RightToLeft.Yes;
            this.BTNInsert.Size = new Size(339, 48);
            this.BTNInsert.TabIndex = 9;
            this.BTNInsert.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = EnButtonType.Primary;
            this.BTNInsert.OnClick += new UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // frmAnbargardaniSelectDate
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(365, 289);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.txtDay);
            this.Controls.Add(this.txtMonth);
            this.Controls.Add(this.lblDateTitle);
            this.Controls.Add(this.txtYear);
            this.Controls.Add(this.txtHour);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Label22);
            this.Controls.Add(this.txtMinute);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAnbargardaniSelectDate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[انتخاب تاریخ]";
            this.KeyDown += new KeyEventHandler(this.frmAnbargardaniSelectDate_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.txtYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMonth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private UcGroupBox ucGroupBox1;
        internal NumericUpDown txtYear;
        internal NumericUpDown txtHour;
        internal Label Label22;
        internal NumericUpDown txtDay;
        internal NumericUpDown txtMinute;
        internal NumericUpDown txtMonth;
        internal Label lblDateTitle;
        internal Label label1;
        internal Label label2;
        private UcButtons btnClose;
        private UcButtons BTNInsert;
    }
}
