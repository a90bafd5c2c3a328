/*
 * Lets the user edit account-code settings: four code lengths, two flags, the previous-period
 * database value and how new account codes are suggested. LoadDataAsync waits for the window
 * handle, then queues one UI-thread delegate that copies LocalSetting into the controls.
 * FetchDataAsync copies the controls back into LocalSetting. SetLenght keeps the Kol and Moein
 * minimums tied to the levels above them, and runs whenever the Group or Kol value changes.
 * Closing the form disposes it at once, and _isDisposed keeps later Dispose calls from repeating
 * the work.
 */
#region

using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Properties;
using FormCustom;
using FormCustom.BackUp;
using FormCustom.BackUp.Forms;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using ContentAlignment = System.Drawing.ContentAlignment;

#endregion

namespace AccountingUi.Setting.Setting.Forms
{
    /// <summary>
    /// LocalSetting and ContextGuid come from frmSettingBaseForm, and this class fills in its
    /// LoadDataAsync and FetchDataAsync overrides.
    /// </summary>
    public class frm27_CodingSetting : frmSettingBaseForm
    {
        #region [FIELD]

        /// <summary>
        /// Set once the first Dispose call starts, so IsDisposed reports true before base disposal
        /// finishes.
        /// </summary>
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disabled in the designer, so its text changes only through the select dialog, the remove
        /// picture or LoadDataAsync.
        /// </summary>
        internal TextBox TXT_SQLCN_OLD;
        internal Label Label220;
        internal NumericUpDown NDTafsil;
        /// <summary>
        /// Designer range is 1 to 7. At runtime its Minimum is raised to NDKol.Value + 2.
        /// </summary>
        internal NumericUpDown NDMoein;
        /// <summary>
        /// Designer range is 1 to 4. At runtime its Minimum is raised to NDGroupHesab.Value + 1.
        /// </summary>
        internal NumericUpDown NDKol;
        /// <summary>
        /// Designer range is 1 to 2. Its ValueChanged handler drives SetLenght.
        /// </summary>
        internal NumericUpDown NDGroupHesab;
        internal Label Label200;
        internal Label Label199;
        internal Label Label198;
        internal Label Label197;
        private UcButtons btnSelectMaliYear;
        private UcCheckBox CBMoeinNotGroupTafsil;
        private UcCheckBox chbCustomerTax;
        private PictureBox picRemove;
        /// <summary>
        /// Both radio buttons are added to the form directly, so checking one unchecks the other.
        /// This one starts checked.
        /// </summary>
        private RadioButton rbSuggestGapCode;
        private RadioButton rbSuggestMaxCode;

        #endregion [FIELD]

        #region [PROPERTY]

        /// <summary>
        ///     (ثبت نگه داشتن وضعیت در دسترس بودن شئ)
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion [PROPERTY]

        #region [DISPOSE]

        /// <summary>
        ///     (آزاد کردن منابع)
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Exceptions from disposal are logged and not rethrown, so the FormClosed path never
            // throws out of Dispose.
            try
            {
                // Guards against repeated disposal, since the FormClosed handler also calls
                // Dispose(true).
                if (_isDisposed) return;
                // Set before base.Dispose runs, so a re-entrant call during base disposal returns
                // early and IsDisposed already reads true.
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(Dispose), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 31);
            }
        }

        #endregion [DISPOSE]

        #region [FORM LOAD]

        /// <summary>
        ///     بارگذاری غیرهمگام فرم با پشتیبانی لغو عملیات
        /// </summary>
        /// <param name="token">توکن لغو عملیات</param>
        /// <returns>Task</returns>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            // Covers only the wait and the queuing. The queued delegate runs later on the UI
            // thread, so its exceptions are caught by its own inner try.
            try
            {
                // The loop is only a retry point for the handle wait. The break below ends it
                // after a single queue, so the settings are applied at most once per call.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    // منتظر می‌مانیم تا فرم واقعاً آمادگی لازم را پیدا کند
                    // بهبود ایمنی با بررسی دسترسی‌پذیری دستگیره
                    while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated) await Task.Delay(100);

                    // آماده‌سازی فرم  
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // Control values are set on the UI thread through BeginInvoke, which needs a
                    // created handle. That is why the loop above waits for IsHandleCreated.
                    BeginInvoke(new Action(() =>
                    {
                        // The form can be disposed or the token cancelled between queuing this
                        // delegate and running it, so both are checked again here.
                        if (IsDisposed || token.IsCancellationRequested)
                            return; // بررسی نهایی قبل از دسترسی  

                        try
                        {
                            // Each assignment must fall within the control's Minimum and Maximum.
                            // Otherwise it throws, and the rest of this block is skipped and
                            // logged.
                            NDGroupHesab.Value = LocalSetting?.Sanads?.GroupLen ?? 0;
                            // If the new value differs from the current one, ValueChanged runs
                            // SetLenght before the next line. Changing the Group value can raise
                            // NDKol.Minimum the same way. So a stored MoeinLen below the newly
                            // raised Moein minimum throws here.
                            NDKol.Value = LocalSetting?.Sanads?.KolLen ?? 0;
                            NDMoein.Value = LocalSetting?.Sanads?.MoeinLen ?? 0;
                            NDTafsil.Value = LocalSetting?.Sanads?.TafsilLen ?? 0;
                            CBMoeinNotGroupTafsil.Checked = LocalSetting.Sanads.MoeinNotGroupTafsil;
                            TXT_SQLCN_OLD.Text = LocalSetting.MaliYearSettings.MaliyearSqlcnOld;
                            // Falls back to false when LocalSetting or Sells is null, which
                            // matches the designer's unchecked default.
                            chbCustomerTax.Checked = LocalSetting?.Sells?.CustomerTaxEnable ?? false;
                            // If SuggestionType is neither GapCode nor MaxCode, the radio buttons
                            // keep their designer default, which has GapCode checked.
                            if (LocalSetting.Customers.SuggestionType == EnSuggestionType.FillGaps)
                                rbSuggestGapCode.Checked = true;
                            else if (LocalSetting.Customers.SuggestionType == EnSuggestionType.NextBiggest)
                                rbSuggestMaxCode.Checked = true;

                            // Runs after all four lengths are assigned, so the minimums come from
                            // the loaded values. ValueChanged has already called it once for each
                            // change made above.
                            SetLenght();
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception tmpe)
                        {
                            WebErrorLog.Instance.StartLog(tmpe, "", nameof(LoadDataAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 61);
                        }
                    }));

                    // Leaves the loop right after queuing and does not wait for the delegate. The
                    // returned task can therefore complete before the controls are filled.
                    break;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(LoadDataAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 65);
            }
        }

        /// <summary>
        /// Keeps each account-code level longer than the one above it by raising the lower
        /// control's Minimum from the upper control's current value. WinForms pulls a Value below
        /// the new Minimum up to it, so this can change NDKol and NDMoein as a side effect.
        /// </summary>
        private void SetLenght()
        {
            // The designer ranges keep each new Minimum within its Maximum. A Group value of at
            // most 2 gives a Kol minimum of at most 3, below the Kol maximum of 4. A Kol value of
            // at most 4 gives a Moein minimum of at most 6, below the Moein maximum of 7. NDTafsil
            // is not tied to the other levels and keeps its designer range of 3 to 12.
            try
            {
                // The Kol length is at least one digit longer than the Group length, for example a
                // Group length of 2 makes the Kol minimum 3.
                NDKol.Minimum = NDGroupHesab.Value + 1;
                // The Moein length is at least two digits longer than the Kol length, for example
                // a Kol length of 3 makes the Moein minimum 5.
                NDMoein.Minimum = NDKol.Value + 2;
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(SetLenght), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 74);
            }
        }

        #endregion [FORM LOAD]

        #region [FETCH DATA]

        /// <summary>
        ///     دریافت داده غیرهمگام
        /// </summary>
        /// <param name="token">توکن لغو عملیات</param>
        /// <returns>Task</returns>
        public override Task FetchDataAsync(CancellationToken token)
        {
            // Reads the controls directly without BeginInvoke, unlike LoadDataAsync, which queues
            // its control access to the UI thread.
            try
            {
                // Copies the controls back into LocalSetting. NumericUpDown values are whole
                // numbers within small designer ranges, so each one fits in a short.
                LocalSetting.Sanads.GroupLen = (short)NDGroupHesab.Value;
                // GroupLen is cast directly, while this value and the next two are turned into
                // text and passed to ParseToShort with 0 as its second argument. A value of 3
                // becomes the text "3".
                LocalSetting.Sanads.KolLen = PacketParser.Utilities.ParseToShort(NDKol.Value.ToString(), 0);
                LocalSetting.Sanads.MoeinLen = PacketParser.Utilities.ParseToShort(NDMoein.Value.ToString(), 0);
                LocalSetting.Sanads.TafsilLen = PacketParser.Utilities.ParseToShort(NDTafsil.Value.ToString(), 0);
                LocalSetting.Sanads.MoeinNotGroupTafsil = CBMoeinNotGroupTafsil.Checked;
                // Trimmed so that surrounding whitespace is not stored with the previous-year
                // database value.
                LocalSetting.MaliYearSettings.MaliyearSqlcnOld = TXT_SQLCN_OLD.Text.Trim();
                // Each flag and the text are copied unconditionally, so an empty text box stores
                // an empty string.
                LocalSetting.Sells.CustomerTaxEnable = chbCustomerTax.Checked;
                // If neither radio button is checked, the stored SuggestionType is left as it was.
                if (rbSuggestGapCode.Checked)
                    LocalSetting.Customers.SuggestionType = EnSuggestionType.FillGaps;
                else if (rbSuggestMaxCode.Checked) LocalSetting.Customers.SuggestionType = EnSuggestionType.NextBiggest;
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(FetchDataAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 90);
            }

            // The work runs synchronously, so an already completed task is returned. Exceptions
            // are logged rather than faulting the task.
            return Task.CompletedTask;
        }

        #endregion [FETCH DATA]


        /// <summary>
        /// Hands the context and both settings to the base form, then builds the controls. The
        /// values are not filled until LoadDataAsync runs.
        /// </summary>
        public frm27_CodingSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(
            contextGuid, setting, cashierSetting)
        {
            // The designer assigns each NumericUpDown.Value before attaching ValueChanged, so
            // construction never calls SetLenght. The designer minimums stay in force until the
            // first change.
            InitializeComponent();
        }

        #region [Event Method]

        /// <summary>
        /// Attached to FormClosed in the designer, so the form is disposed as soon as it closes.
        /// Any later Dispose call returns early through _isDisposed.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion [Event Method]


        #region [Event Handler]

        /// <summary>
        /// Shared by the TextBox and every NumericUpDown. It colours whichever control type raised
        /// the event and ignores any other sender.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                // The as-cast yields null for any other sender type, so the handler then tries
                // NumericUpDown and otherwise does nothing.
                var txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = APPSettings.TXTBackColorFocusedV6;
                }
                else
                {
                    var NUD = sender as NumericUpDown;
                    if (NUD != null) NUD.BackColor = APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(txtTimeBetween_Enter), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 104);
            }
        }

        /// <summary>
        /// Clears the stored previous-year database value. The text box is disabled, so this and
        /// the select button are the only ways to change it.
        /// </summary>
        private void picRemove_Click(object sender, EventArgs e)
        {
            // FetchDataAsync later stores this empty text as the previous-period value.
            TXT_SQLCN_OLD.Text = "";
        }

        /// <summary>
        /// Attached through the UcButtons OnClick event rather than the standard Click event.
        /// </summary>
        private void btnSelectMaliYear_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the current value. The field is overwritten only when the
                // dialog returns OK, so cancelling keeps the old value.
                var fServer = new FrmSetConnectionString(ContextGuid, ENSource.Accounting, TXT_SQLCN_OLD.Text);

                this.CheckVisibility();
                // ShowDialog(this) makes this form the dialog's owner and blocks until the dialog
                // closes. ConnectionString is read only on OK.
                if (fServer.ShowDialog(this) == DialogResult.OK) TXT_SQLCN_OLD.Text = fServer.ConnectionString;
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(btnSelectMaliYear_OnClick), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 116);
            }
        }

        /// <summary>
        /// Counterpart of the Enter handler that restores the unfocused colour for the same control
        /// types.
        /// </summary>
        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = APPSettings.TXTColorLosetFocuse;
                }
                else
                {
                    var NUD = sender as NumericUpDown;
                    // Only the TextBox and the four NumericUpDown controls are wired to this
                    // handler and to its Enter counterpart.
                    if (NUD != null) NUD.BackColor = APPSettings.TXTColorLosetFocuse;
                }
            }
            catch (Exception tmpe)
            {
                WebErrorLog.Instance.StartLog(tmpe, "", nameof(txtTimeBetween_Leave), "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Setting\\Setting\\Forms\\frm27_CodingSetting.cs", 125);
            }
        }


        /// <summary>
        /// Changing either upper level re-derives the minimums of the levels below it.
        /// </summary>
        private void NDKol_ValueChanged(object sender, EventArgs e)
        {
            SetLenght();
        }

        /// <summary>
        /// Raising NDKol.Minimum here can pull NDKol.Value up. That fires NDKol_ValueChanged, which
        /// calls SetLenght again inside this call.
        /// </summary>
        private void NDGroupHesab_ValueChanged(object sender, EventArgs e)
        {
            SetLenght();
        }

        #endregion [Event Handler]

        #region [DESIGNER]

        /// <summary>
        /// BeginInit and EndInit bracket the NumericUpDown setup, so Minimum, Maximum and Value are
        /// checked together at EndInit rather than in the order they are assigned.
        /// </summary>
        private void InitializeComponent()
        {
            TXT_SQLCN_OLD = new TextBox();
            Label220 = new Label();
            NDTafsil = new NumericUpDown();
            NDMoein = new NumericUpDown();
            NDKol = new NumericUpDown();
            NDGroupHesab = new NumericUpDown();
            Label200 = new Label();
            Label199 = new Label();
            Label198 = new Label();
            Label197 = new Label();
            btnSelectMaliYear = new UcButtons();
            CBMoeinNotGroupTafsil = new UcCheckBox();
            chbCustomerTax = new UcCheckBox();
            picRemove = new PictureBox();
            rbSuggestGapCode = new RadioButton();
            rbSuggestMaxCode = new RadioButton();
            ((System.ComponentModel.ISupportInitialize)NDTafsil).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NDMoein).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NDKol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NDGroupHesab).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picRemove).BeginInit();
            SuspendLayout();
            // 
            // TXT_SQLCN_OLD
            // 
            TXT_SQLCN_OLD.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXT_SQLCN_OLD.Enabled = false;
            TXT_SQLCN_OLD.ForeColor = Color.FromArgb(64, 64, 64);
            TXT_SQLCN_OLD.Location = new Point(82, 16);
            TXT_SQLCN_OLD.Margin = new Padding(4, 3, 4, 3);
            TXT_SQLCN_OLD.MaxLength = 14;
            TXT_SQLCN_OLD.Name = "TXT_SQLCN_OLD";
            TXT_SQLCN_OLD.Size = new Size(662, 27);
            TXT_SQLCN_OLD.TabIndex = 6;
            TXT_SQLCN_OLD.Enter += txtTimeBetween_Enter;
            TXT_SQLCN_OLD.Leave += txtTimeBetween_Leave;
            // 
            // Label220
            // 
            Label220.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label220.AutoSize = true;
            Label220.ForeColor = Color.FromArgb(64, 64, 64);
            Label220.Location = new Point(743, 19);
            Label220.Margin = new Padding(4, 0, 4, 0);
            Label220.Name = "Label220";
            Label220.Size = new Size(156, 20);
            Label220.TabIndex = 8;
            Label220.Text = "[بانک اطلاعاتی دوره مالی قبل]:";
            Label220.TextAlign = ContentAlignment.MiddleRight;
            // 
            // NDTafsil
            // 
            NDTafsil.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NDTafsil.Cursor = Cursors.Hand;
            NDTafsil.ForeColor = Color.FromArgb(64, 64, 64);
            NDTafsil.Location = new Point(332, 84);
            NDTafsil.Margin = new Padding(4, 3, 4, 3);
            NDTafsil.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            NDTafsil.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            NDTafsil.Name = "NDTafsil";
            NDTafsil.Size = new Size(63, 27);
            NDTafsil.TabIndex = 3;
            NDTafsil.Value = new decimal(new int[] { 6, 0, 0, 0 });
            NDTafsil.Enter += txtTimeBetween_Enter;
            NDTafsil.Leave += txtTimeBetween_Leave;
            // 
            // NDMoein
            // 
            NDMoein.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NDMoein.Cursor = Cursors.Hand;
            NDMoein.ForeColor = Color.FromArgb(64, 64, 64);
            NDMoein.Location = new Point(652, 84);
            NDMoein.Margin = new Padding(4, 3, 4, 3);
            NDMoein.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            NDMoein.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            NDMoein.Name = "NDMoein";
            NDMoein.Size = new Size(63, 27);
            NDMoein.TabIndex = 2;
            NDMoein.Value = new decimal(new int[] { 5, 0, 0, 0 });
            NDMoein.Enter += txtTimeBetween_Enter;
            NDMoein.Leave += txtTimeBetween_Leave;
            // 
            // NDKol
            // 
            NDKol.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NDKol.Cursor = Cursors.Hand;
            NDKol.ForeColor = Color.FromArgb(64, 64, 64);
            NDKol.Location = new Point(332, 54);
            NDKol.Margin = new Padding(4, 3, 4, 3);
            NDKol.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            NDKol.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            NDKol.Name = "NDKol";
            NDKol.Size = new Size(63, 27);
            NDKol.TabIndex = 1;
            NDKol.Value = new decimal(new int[] { 3, 0, 0, 0 });
            NDKol.ValueChanged += NDKol_ValueChanged;
            NDKol.Enter += txtTimeBetween_Enter;
            NDKol.Leave += txtTimeBetween_Leave;
            // 
            // NDGroupHesab
            // 
            NDGroupHesab.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NDGroupHesab.Cursor = Cursors.Hand;
            NDGroupHesab.ForeColor = Color.FromArgb(64, 64, 64);
            NDGroupHesab.Location = new Point(652, 54);
            NDGroupHesab.Margin = new Padding(4, 3, 4, 3);
            NDGroupHesab.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
            NDGroupHesab.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            NDGroupHesab.Name = "NDGroupHesab";
            NDGroupHesab.Size = new Size(63, 27);
            NDGroupHesab.TabIndex = 0;
            NDGroupHesab.Value = new decimal(new int[] { 2, 0, 0, 0 });
            NDGroupHesab.ValueChanged += NDGroupHesab_ValueChanged;
            NDGroupHesab.Enter += txtTimeBetween_Enter;
            NDGroupHesab.Leave += txtTimeBetween_Leave;
            // 
            // Label200
            // 
            Label200.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label200.AutoSize = true;
            Label200.ForeColor = Color.FromArgb(64, 64, 64);
            Label200.Location = new Point(411, 86);
            Label200.Margin = new Padding(4, 0, 4, 0);
            Label200.Name = "Label200";
            Label200.Size = new Size(171, 20);
            Label200.TabIndex = 11;
            Label200.Text = "[طول کدینگ حساب های تفصیلی]:";
            Label200.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label199
            // 
            Label199.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label199.AutoSize = true;
            Label199.ForeColor = Color.FromArgb(64, 64, 64);
            Label199.Location = new Point(717, 86);
            Label199.Margin = new Padding(4, 0, 4, 0);
            Label199.Name = "Label199";
            Label199.Size = new Size(185, 20);
            Label199.TabIndex = 10;
            Label199.Text = "[طول کدینگ حساب های دفتر معین]:";
            Label199.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label198
            // 
            Label198.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label198.AutoSize = true;
            Label198.ForeColor = Color.FromArgb(64, 64, 64);
            Label198.Location = new Point(407, 56);
            Label198.Margin = new Padding(4, 0, 4, 0);
            Label198.Name = "Label198";
            Label198.Size = new Size(175, 20);
            Label198.TabIndex = 12;
            Label198.Text = "[طول کدینگ حساب های دفتر کل]:";
            Label198.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label197
            // 
            Label197.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label197.AutoSize = true;
            Label197.ForeColor = Color.FromArgb(64, 64, 64);
            Label197.Location = new Point(750, 56);
            Label197.Margin = new Padding(4, 0, 4, 0);
            Label197.Name = "Label197";
            Label197.Size = new Size(149, 20);
            Label197.TabIndex = 9;
            Label197.Text = "[طول کدینگ گروه حساب ها]:";
            Label197.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnSelectMaliYear
            // 
            btnSelectMaliYear.BackColor = Color.Transparent;
            btnSelectMaliYear.CornerType = EnButtonCornerType.Round;
            btnSelectMaliYear.Cursor = Cursors.Hand;
            btnSelectMaliYear.DisplayText = "...";
            btnSelectMaliYear.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnSelectMaliYear.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSelectMaliYear.Id = 0;
            btnSelectMaliYear.IsShowMoreDetails = true;
            btnSelectMaliYear.Location = new Point(42, 16);
            btnSelectMaliYear.Margin = new Padding(4, 5, 4, 5);
            btnSelectMaliYear.Name = "btnSelectMaliYear";
            btnSelectMaliYear.RightToLeft = RightToLeft.Yes;
            btnSelectMaliYear.Size = new Size(35, 27);
            btnSelectMaliYear.TabIndex = 7;
            btnSelectMaliYear.TitleFont = new Font("B Yekan", 9.75F);
            btnSelectMaliYear.Type = EnButtonType.Normal;
            btnSelectMaliYear.OnClick += new UcButtons.OnClickEventHandler(btnSelectMaliYear_OnClick);
            // 
            // CBMoeinNotGroupTafsil
            // 
            CBMoeinNotGroupTafsil.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CBMoeinNotGroupTafsil.BackColor = Color.Transparent;
            CBMoeinNotGroupTafsil.Checked = false;
            CBMoeinNotGroupTafsil.Color = Color.Transparent;
            CBMoeinNotGroupTafsil.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            CBMoeinNotGroupTafsil.ForeColor = Color.FromArgb(64, 64, 64);
            CBMoeinNotGroupTafsil.Location = new Point(373, 117);
            CBMoeinNotGroupTafsil.Margin = new Padding(4, 2, 4, 2);
            CBMoeinNotGroupTafsil.Name = "CBMoeinNotGroupTafsil";
            CBMoeinNotGroupTafsil.RightToLeft = RightToLeft.Yes;
            CBMoeinNotGroupTafsil.Size = new Size(524, 24);
            CBMoeinNotGroupTafsil.TabIndex = 4;
            CBMoeinNotGroupTafsil.Title = "[حساب های معین که فاقد گروه تفصیلی هستند به تمامی گروه های تفصیلی ارتباط داشته باشند.]";
            CBMoeinNotGroupTafsil.TitleColor = Color.FromArgb(64, 64, 64);
            CBMoeinNotGroupTafsil.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            // 
            // chbCustomerTax
            // 
            chbCustomerTax.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chbCustomerTax.BackColor = Color.Transparent;
            chbCustomerTax.Checked = false;
            chbCustomerTax.Color = Color.Transparent;
            chbCustomerTax.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbCustomerTax.ForeColor = Color.FromArgb(64, 64, 64);
            chbCustomerTax.Location = new Point(373, 145);
            chbCustomerTax.Margin = new Padding(4, 2, 4, 2);
            chbCustomerTax.Name = "chbCustomerTax";
            chbCustomerTax.RightToLeft = RightToLeft.Yes;
            chbCustomerTax.Size = new Size(524, 24);
            chbCustomerTax.TabIndex = 5;
            chbCustomerTax.Title = "[به صورت پیش فرض، تمامی اشخاص مشمول دریافت مالیات هستند]";
            chbCustomerTax.TitleColor = Color.FromArgb(64, 64, 64);
            chbCustomerTax.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            // 
            // picRemove
            // 
            picRemove.Cursor = Cursors.Hand;
            picRemove.Image = Resources.NP_close;
            picRemove.Location = new Point(3, 16);
            picRemove.Name = "picRemove";
            picRemove.Size = new Size(34, 27);
            picRemove.SizeMode = PictureBoxSizeMode.Zoom;
            picRemove.TabIndex = 1119;
            picRemove.TabStop = false;
            picRemove.Click += picRemove_Click;
            // 
            // rbSuggestGapCode
            // 
            rbSuggestGapCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbSuggestGapCode.AutoSize = true;
            rbSuggestGapCode.Checked = true;
            rbSuggestGapCode.Location = new Point(429, 214);
            rbSuggestGapCode.Margin = new Padding(4, 3, 4, 3);
            rbSuggestGapCode.Name = "rbSuggestGapCode";
            rbSuggestGapCode.Size = new Size(465, 24);
            rbSuggestGapCode.TabIndex = 1135;
            rbSuggestGapCode.TabStop = true;
            rbSuggestGapCode.Text = "[هنگام تعریف حساب جدید، کد پیشنهادی بر اساس کدهای خالی بین کدهای موجود گروه باشد]";
            rbSuggestGapCode.UseVisualStyleBackColor = true;
            // 
            // rbSuggestMaxCode
            // 
            rbSuggestMaxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbSuggestMaxCode.AutoSize = true;
            rbSuggestMaxCode.Location = new Point(477, 184);
            rbSuggestMaxCode.Margin = new Padding(4, 3, 4, 3);
            rbSuggestMaxCode.Name = "rbSuggestMaxCode";
            rbSuggestMaxCode.Size = new Size(417, 24);
            rbSuggestMaxCode.TabIndex = 1134;
            rbSuggestMaxCode.Text = "[هنگام تعریف حساب جدید، کد پیشنهادی بر اساس بزرگترین کد موجود گروه باشد]";
            rbSuggestMaxCode.UseVisualStyleBackColor = true;
            // 
            // frm27_CodingSetting
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(249, 250, 255);
            ClientSize = new Size(915, 248);
            Controls.Add(rbSuggestGapCode);
            Controls.Add(rbSuggestMaxCode);
            Controls.Add(picRemove);
            Controls.Add(chbCustomerTax);
            Controls.Add(CBMoeinNotGroupTafsil);
            Controls.Add(NDTafsil);
            Controls.Add(Label200);
            Controls.Add(btnSelectMaliYear);
            Controls.Add(NDMoein);
            Controls.Add(NDKol);
            Controls.Add(Label199);
            Controls.Add(NDGroupHesab);
            Controls.Add(Label198);
            Controls.Add(Label197);
            Controls.Add(TXT_SQLCN_OLD);
            Controls.Add(Label220);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 5, 4, 5);
            Name = "frm27_CodingSetting";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "frm18_CustomersSetting";
            FormClosed += frm09_KioskSetting_FormClosed;
            ((System.ComponentModel.ISupportInitialize)NDTafsil).EndInit();
            ((System.ComponentModel.ISupportInitialize)NDMoein).EndInit();
            ((System.ComponentModel.ISupportInitialize)NDKol).EndInit();
            ((System.ComponentModel.ISupportInitialize)NDGroupHesab).EndInit();
            ((System.ComponentModel.ISupportInitialize)picRemove).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion [DESIGNER]
    }
}
