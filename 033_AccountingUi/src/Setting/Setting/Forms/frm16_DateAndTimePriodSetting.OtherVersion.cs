/*
 * Binds a settings page for accounting dates: the opening-document date, fiscal year start and
 * end, the allowed window for cheque and installment due dates, and a maximum day count for
 * receipt due dates. LoadDataAsync copies stored values into the controls, and FetchDataAsync
 * writes them back, saving the opening date through CLSSanad and the rest into LocalSetting. Both
 * use the base form's ContextGuid. Loading must wait for the window handle before it can marshal
 * onto the UI thread. Closing the form disposes it, and a private flag makes a repeat dispose a
 * no-op.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.ApllicationSettings.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm16_DateAndTimePriodSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set before base disposal, so any re-entry during Dispose returns early.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// True if either this form's flag or the Control's own state says disposed; loading checks
        /// it so no control is touched after teardown.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true), so a later call from the framework lands
                // here and returns.
                if (_isDisposed) return;

                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors during teardown are logged rather than thrown out of Dispose.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up if the form is disposed or the token is cancelled meanwhile.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Queues the assignments on the UI thread and returns at once, so the task can
                // complete before the controls are filled.
                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may close between queuing the delegate and
                    // running it.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        // The opening-document date comes from CLSSanad for this context; every
                        // other value is read from LocalSetting.
                        TXTEftetahie.MiladiDate = new CLSSanad(this.ContextGuid).GetEftetahieDate();
                        TXTStartDore.MiladiDate = LocalSetting.MaliYearSettings.MaliyearStart;
                        TXTEndDore.MiladiDate = LocalSetting.MaliYearSettings.MaliyearEnd;
                        txtDateAndTimePriodStart.MiladiDate = LocalSetting.DateAndTimePriod.ChequeAndInstallmentStartDate;
                        txtDateAndTimePriodEnd.MiladiDate = LocalSetting.DateAndTimePriod.ChequeAndInstallmentEndDate;
                        // NumericUpDown.Value throws ArgumentOutOfRangeException outside 0..10000
                        // (the designer Maximum); that is caught and logged below, after the five
                        // dates above are already set.
                        txtResidDateCount.Value = LocalSetting.DateAndTimePriod.ResidMaxDays;
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Awaited first; if saving the opening date throws, the catch skips every
                // LocalSetting write below.
                ReturnedSaveFuncInfo retSave = await new CLSSanad(ContextGuid).SetEftetahieDate(TXTEftetahie.MiladiDate);

                LocalSetting.MaliYearSettings.MaliyearStart = TXTStartDore.MiladiDate;
                LocalSetting.MaliYearSettings.MaliyearEnd = TXTEndDore.MiladiDate;
                LocalSetting.DateAndTimePriod.ChequeAndInstallmentStartDate = txtDateAndTimePriodStart.MiladiDate;
                LocalSetting.DateAndTimePriod.ChequeAndInstallmentEndDate = txtDateAndTimePriodEnd.MiladiDate;
                // The control shows no decimal places and tops out at 10000, so the cast to int
                // loses nothing.
                LocalSetting.DateAndTimePriod.ResidMaxDays = (int)txtResidDateCount.Value;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frm16_DateAndTimePriodSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wired to FormClosed in the designer; disposes the form as soon as it closes.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Only txtResidDateCount is wired to this handler, and a NumericUpDown is not a TextBox,
        /// so the second branch is the one that runs.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                    return;
                }

                NumericUpDown ntxt = sender as NumericUpDown;
                if (ntxt != null)
                {
                    ntxt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Mirror of the Enter handler, restoring the unfocused colour.
        /// </summary>
        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                    return;
                }

                NumericUpDown ntxt = sender as NumericUpDown;
                if (ntxt != null)
                {
                    ntxt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Shared by every input: Enter becomes Tab, so the key moves focus in TabIndex order, from
        /// the opening date (0) through to the day count (5).
        /// </summary>
        private void txtTitle1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Enter)
                {
                    return;
                }

                System.Windows.Forms.SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
