/*
 * Shows and edits the cheque reminder and instalment options held in CashierSetting.Checks.
 * LoadDataAsync waits for the window handle, then copies each setting into its checkbox or number
 * box on the UI thread, and FetchDataAsync copies the same controls back into that object. The
 * panel holding the day count and its two options is enabled only while the show-on-startup box is
 * checked, both after loading and on every toggle. Closing the form disposes it, and a flag stops
 * a second dispose from running again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;


namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm28_ChequeRemindingSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose, so a later call, such as one after the FormClosed handler
        /// has already disposed, returns early.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property, so checks made through this class report true as soon as
        /// Dispose has begun.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;


        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // InitializeComponent never assigns components, so the null check keeps this line
                // from throwing.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                // اطمینان از ایجاد handle برای کنترل‌ها
                while (!IsHandleCreated)
                {
                    // BeginInvoke needs a window handle, so this polls every 100 ms and stops if
                    // the form is disposed or the token is cancelled meanwhile.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Invoke برای اجرا روی ترد UI
                BeginInvoke(new Action(() =>
                {
                    // The lambda runs later on the UI thread, so the state is checked again.
                    // LoadDataAsync has already returned by then, because BeginInvoke does not
                    // wait.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // مقدار دهی اولیه
                        CBCheckBedehiTalabStartEnable.Checked = CashierSetting.Checks.CheckBedehiTalabStartEnable;
                        CheckBediheTalabShow.Checked = CashierSetting.Checks.DisplayONLoad;
                        // Value only accepts 1 to 999. A stored DaysCount outside that range
                        // throws, the exception is logged below, and the controls after this line
                        // keep their designer defaults.
                        CheckBedehiTalabCount.Value = CashierSetting.Checks.DaysCount;
                        CBCheckBedehiTalabDontDisplayIfEmpty.Checked = CashierSetting.Checks.DontDisplayIfEmpty;
                        CHVagozar.Checked = CashierSetting.Checks.PrintVagozari;
                        CHAghsat_Round.Checked = CashierSetting.Checks.AghsatM_Round;
                        CHAghsat_Reception.Checked = CashierSetting.Checks.AghsatM_Reception;
                        CHAghsat_Sanad.Checked = CashierSetting.Checks.AghsatM_Sanad;

                        // Matches the panel to the loaded checkbox, as the toggle handler does.
                        PNLCheckBediheTalab.Enabled = CheckBediheTalabShow.Checked;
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


        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                CashierSetting.Checks.CheckBedehiTalabStartEnable = CBCheckBedehiTalabStartEnable.Checked;
                // Value is a whole decimal such as 7, turned into the string "7" and parsed, with
                // 0 given as the fallback.
                CashierSetting.Checks.DaysCount = Utilities.ParseToInt(CheckBedehiTalabCount.Value.ToString(), 0);
                CashierSetting.Checks.DisplayONLoad = CheckBediheTalabShow.Checked;
                CashierSetting.Checks.DontDisplayIfEmpty = CBCheckBedehiTalabDontDisplayIfEmpty.Checked;
                CashierSetting.Checks.PrintVagozari = CHVagozar.Checked;
                CashierSetting.Checks.AghsatM_Round = CHAghsat_Round.Checked;
                CashierSetting.Checks.AghsatM_Reception = CHAghsat_Reception.Checked;
                CashierSetting.Checks.AghsatM_Sanad = CHAghsat_Sanad.Checked;

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            // The work is synchronous, and errors are only logged, so the caller always receives a
            // completed task.
            return Task.CompletedTask;
        }

        public frm28_ChequeRemindingSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // After this, IsDisposed is true, so a LoadDataAsync still polling or queued returns
            // without touching the controls.
            Dispose(true);
        }

        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                // Attached to the day-count NumericUpDown. TextBox is tested first, and any other
                // sender type is left unchanged.
                var control = sender as TextBox;
                if (control != null)
                {
                    control.BackColor = APPSettings.TXTBackColorFocusedV6;
                }
                else
                {
                    var control2 = sender as NumericUpDown;
                    if (control2 != null)
                    {
                        control2.BackColor = APPSettings.TXTBackColorFocusedV6;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                var control = sender as TextBox;
                if (control != null)
                {
                    // Restores the unfocused colour, using the same type tests as the Enter
                    // handler.
                    control.BackColor = APPSettings.TXTColorLosetFocuse;
                }
                else
                {
                    var control2 = sender as NumericUpDown;
                    if (control2 != null)
                    {
                        control2.BackColor = APPSettings.TXTColorLosetFocuse;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void CheckBediheTalabShow_OnCheckedChanged(object sender, EventArgs e)
        {
            // The day count and its options can only be edited while the startup reminder is on.
            PNLCheckBediheTalab.Enabled = CheckBediheTalabShow.Checked;
        }
    }
}
