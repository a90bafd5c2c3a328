/*
 * Edits the accounting coding lengths (group, Kol, Moein and Tafsil), one Moein/Tafsil flag, the
 * previous fiscal-year connection string and the default customer-tax flag. LoadDataAsync waits
 * for the window handle, then copies values from LocalSetting into the controls on the UI thread.
 * FetchDataAsync copies the controls back into LocalSetting. SetLenght keeps the length minimums
 * chained and runs again whenever the group or Kol value changes. Closing the form disposes it,
 * and a flag stops the disposal from running twice.
 */
using PacketParser;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm27_CodingSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that later calls return early. Needed because FormClosed calls Dispose
        /// explicitly, and the framework may call it again.
        /// </summary>
        private bool _isDisposed = false;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // The delay ignores the token, so cancellation is seen as an early return after
                // each wait rather than as an exception.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100, CancellationToken.None);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Queues the assignments onto the UI thread, and the method returns before they
                // run. An exception rethrown inside the lambda is raised on the UI thread, not
                // caught by the outer catch.
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the form can close or the token can be cancelled
                    // between queuing and running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        NDGroupHesab.Value = LocalSetting?.Sanads?.GroupLen ?? 0;
                        NDKol.Value = LocalSetting?.Sanads?.KolLen ?? 0;
                        NDMoein.Value = LocalSetting?.Sanads?.MoeinLen ?? 0;
                        NDTafsil.Value = LocalSetting?.Sanads?.TafsilLen ?? 0;
                        CBMoeinNotGroupTafsil.Checked = LocalSetting.Sanads.MoeinNotGroupTafsil;
                        TXT_SQLCN_OLD.Text = LocalSetting.MaliYearSettings.MaliyearSqlcnOld;
                        chbCustomerTax.Checked = LocalSetting?.Sells?.CustomerTaxEnable??false;
                        // Applies the minimum chain once more after all values are loaded, because
                        // loading group and Kol has already fired their ValueChanged handlers.
                        SetLenght();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each level must exceed the one before: Kol needs at least group + 1 and Moein at least
        /// Kol + 2. For example, group 2 gives Kol a minimum of 3, and Kol 3 gives Moein a minimum
        /// of 5. Raising Minimum above the current Value also raises Value, which can fire
        /// NDKol_ValueChanged and recurse once.
        /// </summary>
        private void SetLenght()
        {
            try
            {
                NDKol.Minimum = NDGroupHesab.Value + 1;
                NDMoein.Minimum = NDKol.Value + 2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs synchronously and always returns a completed task. A failure is logged and not
        /// rethrown, so the values written before the failing line stay written.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                LocalSetting.Sanads.GroupLen = (short)NDGroupHesab.Value;
                LocalSetting.Sanads.KolLen = (short)Utilities.ParseToShort(NDKol.Value.ToString());
                LocalSetting.Sanads.MoeinLen = (short)Utilities.ParseToShort(NDMoein.Value.ToString());
                LocalSetting.Sanads.TafsilLen = (short)Utilities.ParseToShort(NDTafsil.Value.ToString());
                LocalSetting.Sanads.MoeinNotGroupTafsil = CBMoeinNotGroupTafsil.Checked;
                // Trimmed so surrounding spaces are not stored with the connection string.
                LocalSetting.MaliYearSettings.MaliyearSqlcnOld = TXT_SQLCN_OLD.Text.Trim();
                LocalSetting.Sells.CustomerTaxEnable = chbCustomerTax.Checked;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frm27_CodingSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it at once, so it cannot be shown again afterwards.
            Dispose(true);
        }

        /// <summary>
        /// Shared by the text box and the numeric controls to mark the focused field;
        /// txtTimeBetween_Leave restores the colour.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = APPSettings.TXTBackColorFocusedV6;
                }
                else if (sender is NumericUpDown txtt)
                {
                    txtt.BackColor = APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picRemove_Click(object sender, EventArgs e)
        {
            // Clearing the text means the next FetchDataAsync stores an empty connection string.
            TXT_SQLCN_OLD.Text = "";
        }

        private void btnSelectMaliYear_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the current string, and only an OK result replaces the
                // text.
                var frm = new FormCustom.BackUp.Forms.FrmSetConnectionString(ContextGuid, ENSource.Accounting, TXT_SQLCN_OLD.Text);
                FormCustom.Utilities.CheckVisibility(this, "btnSelectMaliYear_OnClick");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    TXT_SQLCN_OLD.Text = frm.ConnectionString;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = APPSettings.TXTColorLosetFocuse;
                }
                else if (sender is NumericUpDown txtt)
                {
                    txtt.BackColor = APPSettings.TXTColorLosetFocuse;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void NDKol_ValueChanged(object sender, EventArgs e)
        {
            // A new Kol value moves the Moein minimum.
            SetLenght();
        }

        private void NDGroupHesab_ValueChanged(object sender, EventArgs e)
        {
            // A new group value moves the Kol minimum, which may in turn move Moein.
            SetLenght();
        }
    }
}
