/*
 * Shows a dialog where the user enters a bank's real balance as an amount plus a side chosen in
 * cmbBankType, and compares it with the latest running balance of that bank. The constructor
 * stores the inputs and starts SetDataAsync on a thread-pool task. That task loads the bank and
 * its turnover, waits for the window handle, then fills the controls on the UI thread. Each edit
 * to the amount or the side calls SetRemain to show the difference. Confirming writes the signed
 * RealAccount and closes with OK, so callers read it after the dialog returns.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.General.Business;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Serilog;
using static PacketParser.Utilities;
using FormCustom.Cache;
using FormCustom.CallCenter;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities.Filters;

namespace AccountingUi.Khazane
{
    public partial class frmHavaleRealAmount : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Set once by Dispose, so the background load and the posted UI callback can stop once the
        /// form is torn down.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Signed real balance: it comes in through the constructor and is overwritten on confirm.
        /// Combo index 0 means negative, index 1 positive and index 2 zero.
        /// </summary>
        public decimal RealAccount { get; private set; } = 0;
        /// <summary>
        /// Stays 0 until SetDataAsync finishes, so any SetRemain run before that compares against
        /// zero.
        /// </summary>
        public decimal AccountInGardesh { get; private set; } = 0;
        public Guid BankGuid { get; private set; } = Guid.Empty;
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public DateTime DateM { get; private set; }


        private async Task SetDataAsync()
        {
            try
            {
                // This source cancels itself after 60000 ms. The token only bounds the handle wait
                // and the posted callback; it is not passed to the data calls.
                var token = new CancellationTokenSource(60000).Token;

                var bank = await BankBusiness.GetAsync(ContextGuid, BankGuid, default, "");

                // Asks for this bank's turnover up to DateM under a single moein code.
                var gardeshTafsiliFilter = new GardeshTafsiliFilter()
                {
                    Date2 = DateM,
                    TafsilGuid = BankGuid,
                    MoeinGuids = new() { ParentDefaults.MoeinCoding.CLSMoein4 },
                };

                var returned = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, gardeshTafsiliFilter, system, "", default, 30000);
                // Takes the row with the latest Date and uses its Rem. A null result or no rows
                // both give 0.
                AccountInGardesh = returned?.value?.OrderByDescending(q => q.Date).FirstOrDefault()?.Rem ?? 0;

                //لازم میشود که مقاییر کنترل ها نمایش داده بشوند   
                while (!this.IsHandleCreated)
                {
                    //اگر هنوز هندل و یا یک چیز دیگر ساخته نشده
                    //بگذار کمی مکث کنه
                    await Task.Delay(100);

                    // BeginInvoke needs a created handle, so this polls every 100 ms. It gives up
                    // if the form is disposed or 60 seconds have passed.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // This method runs on a thread-pool thread from Task.Run, so the control updates
                // are posted to the UI thread.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        lblBankName.Text = bank?.Name;
                        // The box holds a magnitude and the combo holds the side. For example,
                        // RealAccount -300 gives 300 in the box and index 0.
                        if (RealAccount == 0)
                        {
                            txtRealAccount.Value = RealAccount;
                            cmbBankType.SelectedIndex = 2;
                        }
                        else if (RealAccount > 0)
                        {
                            txtRealAccount.Value = RealAccount;
                            cmbBankType.SelectedIndex = 1;
                        }
                        else if (RealAccount < 0)
                        {
                            txtRealAccount.Value = RealAccount  * -1;
                            cmbBankType.SelectedIndex = 0;
                        }

                        // The running balance is shown as a magnitude. Positive labels "بس",
                        // negative labels "بد", and zero leaves the label empty.
                        txtAccountInGardesh.Value = Math.Abs(AccountInGardesh);
                        if (AccountInGardesh > 0)
                          lblBankTashkhis.Text = GetTranslate("بس");
                        else if (AccountInGardesh < 0)
                          lblBankTashkhis.Text = GetTranslate("بد");
                      else 
                          lblBankTashkhis.Text = "";
                    }
                    catch (Exception ex)
                    {
                      Log.Error(ex,"");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        /// <summary>
        /// Turns the box value and the chosen side into a signed number: index 0 negates it, index
        /// 2 forces 0, any other index keeps it. The result is then subtracted from
        /// AccountInGardesh.
        /// </summary>
        private void SetRemain()
        { 
            try
            {
                var realRem = 0m;
                //بد
                if (cmbBankType.SelectedIndex == 0)
                {
                    realRem = (-txtRealAccount.Value);
                }

                else if (cmbBankType.SelectedIndex == 2)
                {
                    realRem = 0;
                }

                //بس
                else
                {
                    realRem = (txtRealAccount.Value);
                }

                // Example: AccountInGardesh 500, index 0 and a box value of 200 give realRem -200.
                // Remain is then 700, shown as "700 بس"; a negative remain is shown as a positive
                // number with "بد".
                var remain = AccountInGardesh - realRem; 
                if (remain > 0)
                {
                    lblRemain.Text = GetTranslate(string.Format("{0:N0} بس", remain));
                }
                else if (remain < 0)
                {
                    lblRemain.Text = GetTranslate(string.Format("{0:N0} بد", remain * -1));
                }
                else
                {
                    lblRemain.Text = GetTranslate("بی حساب");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

        }

        /// <summary>
        /// The guard makes repeat calls no-ops, since FormClosed already calls Dispose(true) before
        /// any later disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                if (disposing)
                    components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        /// <summary>
        /// Fields are set before the load starts because SetDataAsync reads BankGuid, DateM and
        /// RealAccount.
        /// </summary>
        public frmHavaleRealAmount(string contextGuid, Guid bankGuid, decimal realAccount, DateTime dateM) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                RealAccount = realAccount;
                BankGuid = bankGuid;
                DateM = dateM;
                // Fire-and-forget; SetDataAsync logs its own exceptions.
                _ = Task.Run(SetDataAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }


        }

        private void frmHavaleRealAmount_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        BTNClose.PerformClick();
                        break; 
                    case Keys.F5:
                        BTNInsert.PerformClick();
                        break;
                    // Space copies the running balance into the real amount with the matching
                    // side, so SetRemain then shows "بی حساب".
                    case Keys.Space:
                    {
                        if (AccountInGardesh == 0)
                        {
                            txtRealAccount.Value = AccountInGardesh;
                            cmbBankType.SelectedIndex = 2;
                        }
                        else if (AccountInGardesh > 0)
                        {
                            txtRealAccount.Value = AccountInGardesh;
                            cmbBankType.SelectedIndex = 1;
                        }
                        else if (AccountInGardesh < 0)
                        {
                            txtRealAccount.Value = AccountInGardesh * -1;
                            cmbBankType.SelectedIndex = 0;
                        }

                        break;
                    }

                }
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }


        }
        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }

        }

        /// <summary>
        /// Converts the box value back to a signed RealAccount using the same index rule as
        /// SetRemain.
        /// </summary>
        private void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                //بد
                if (cmbBankType.SelectedIndex == 0)
                {
                    RealAccount = (-txtRealAccount.Value);
                }

                //بس
                else if (cmbBankType.SelectedIndex == 1)
                {
                    RealAccount = (txtRealAccount.Value);
                }

                //بی حساب
                else if (cmbBankType.SelectedIndex == 2)
                {
                    // The "بی حساب" side accepts only a zero amount. Otherwise an error is shown
                    // and the dialog stays open without setting DialogResult.
                    if (txtRealAccount.Value != 0)
                    {
                        this.ShowError(GetTranslate(@"لطفا بدهکار و یا بستانکار بودن حساب را مشخص نمایید"), "خطا");
                        return;
                    }

                    RealAccount = 0;
                }


                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }

        }

        /// <summary>
        /// Disposes right away on close, which also sets _isDisposed for any pending background
        /// work.
        /// </summary>
        private void frmHavaleRealAmount_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// TextChanged and ValueChanged both recompute, so one edit may run SetRemain twice with
        /// the same result.
        /// </summary>
        private void txtRealAccount_TextChanged(object sender, EventArgs e)
        {
            SetRemain();
        }

        /// <summary>
        /// A change of side alone changes realRem's sign, so the remain is recomputed.
        /// </summary>
        private void cmbBankType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRemain();
        }

        private void txtRealAccount_ValueChanged(object sender, EventArgs e)
        {
            SetRemain();
        }
    }
}
