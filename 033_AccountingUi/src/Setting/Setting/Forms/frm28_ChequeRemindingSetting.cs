/*
 * Binds the cheque-reminder and installment options in the cashier's user settings to the form's
 * controls. LoadDataAsync waits for the window handle, then copies each `CashierSetting.Checks`
 * value into its control on the UI thread. FetchDataAsync copies the control values back into the
 * same object. The show-reminder checkbox decides whether the panel holding the days count, the
 * date-search option and the hide-if-empty option is enabled. Dispose is guarded by a flag, and
 * closing the form disposes it.
 */
using AccountingDal.Settings.ApllicationSettings;
using PacketParser;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm28_ChequeRemindingSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls return early and IsDisposed reports true
        /// even before the base state changes.
        /// </summary>
        private bool _isDisposed;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Each check before and after an await lets a closed form or a cancelled load stop
                // without touching controls.
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a created handle, so this polls every 100 ms until the handle
                // exists, rechecking disposal and cancellation after each wait.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // Marshals the control updates onto the UI thread; the method can return before
                // the lambda runs, and an exception rethrown inside it surfaces on the UI thread
                // rather than to the awaiting caller.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        CBCheckBedehiTalabStartEnable.Checked = CashierSetting.Checks.CheckBedehiTalabStartEnable;
                        CheckBediheTalabShow.Checked = CashierSetting.Checks.DisplayONLoad;
                        // DaysCount must fall within the control's range of 1 to 999, or assigning
                        // Value throws; the form's default is 7.
                        CheckBedehiTalabCount.Value = CashierSetting.Checks.DaysCount;
                        CBCheckBedehiTalabDontDisplayIfEmpty.Checked = CashierSetting.Checks.DontDisplayIfEmpty;
                        CHVagozar.Checked = CashierSetting.Checks.PrintVagozari;
                        CHAghsat_Round.Checked = CashierSetting.Checks.AghsatM_Round;
                        CHAghsat_Reception.Checked = CashierSetting.Checks.AghsatM_Reception;
                        CHAghsat_Sanad.Checked = CashierSetting.Checks.AghsatM_Sanad;
                        // Sets the panel state directly from the loaded value instead of depending
                        // on the checked-changed event.
                        PNLCheckBediheTalab.Enabled = CheckBediheTalabShow.Checked;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                        throw;
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                CashierSetting.Checks.CheckBedehiTalabStartEnable = CBCheckBedehiTalabStartEnable.Checked;
                // The decimal goes through its string form, so a Value of 7 becomes "7" and then
                // the int 7.
                CashierSetting.Checks.DaysCount = Utilities.ParseToInt(CheckBedehiTalabCount.Value.ToString(), 0);
                CashierSetting.Checks.DisplayONLoad = CheckBediheTalabShow.Checked;
                CashierSetting.Checks.DontDisplayIfEmpty = CBCheckBedehiTalabDontDisplayIfEmpty.Checked;
                CashierSetting.Checks.PrintVagozari = CHVagozar.Checked;
                CashierSetting.Checks.AghsatM_Round = CHAghsat_Round.Checked;
                CashierSetting.Checks.AghsatM_Reception = CHAghsat_Reception.Checked;
                CashierSetting.Checks.AghsatM_Sanad = CHAghsat_Sanad.Checked;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the returned task still completes
                // successfully.
                Log.Error(ex,"");
            }

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // `components` is never assigned in InitializeComponent, so the null-conditional
                // call is what avoids a null reference.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");

            }
        }


        public frm28_ChequeRemindingSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the `_isDisposed` flag makes any later Dispose
            // call a no-op.
            Dispose(true);
        }

        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                {
                    // In this form only the days-count NumericUpDown is wired to this handler, so
                    // the NumericUpDown branch is the one that runs.
                    if (sender is TextBox txt)
                    {
                        txt.BackColor = APPSettings.TXTBackColorFocusedV6;
                        return;
                    }

                    if (sender is NumericUpDown num)
                    {
                        num.BackColor = APPSettings.TXTBackColorFocusedV6;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = APPSettings.TXTColorLosetFocuse;
                    return;
                }

                if (sender is NumericUpDown num)
                {
                    num.BackColor = APPSettings.TXTColorLosetFocuse;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void CheckBediheTalabShow_OnCheckedChanged(object sender, EventArgs e)
        {
            PNLCheckBediheTalab.Enabled = CheckBediheTalabShow.Checked;
        }
    }
}
