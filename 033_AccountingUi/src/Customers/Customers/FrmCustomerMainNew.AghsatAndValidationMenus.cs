/*
 * Menu handlers for the customer list: one opens an installment dialog for the selected customer's
 * balance, and two change a validation flag on customers. After any of them runs, the list is
 * reloaded in the background. Each reload first cancels the previous reload through the shared
 * _loadDataToken, so only the newest load keeps running. The two validation handlers share the
 * same flow: ask for a state, choose the customers, call the business method, then either report
 * the errors or show a success message and reload.
 */
using AccountingUi.Aghsat;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;
namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerMainNew : AccountingBaseForm
    {
        /// <summary>
        /// Picks an installment dialog by the sign of the selected customer's Account balance. The
        /// list is reloaded after the dialog closes, whatever its result.
        /// </summary>
        private async void mnuAccountToAghsat_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                if (SelectedItem.Account < 0)
                {
                    // A negative balance goes to the group dialog as a positive amount. For
                    // example, an Account of -500 is passed as 500.
                    _ = await new FRMAghsatMGroup(ContextGuid, -SelectedItem.Account, SelectedGuid, GetTranslate("تقسیط مانده حساب"), 1, DateTime.Now, Access).ShowAsync(this);
                }
                else if (SelectedItem.Account > 0)
                {
                    // A positive balance is prefilled as a new installment record priced at the
                    // full balance. The record is dated now, owned by the current cashier and tied
                    // to the selected customer. An Account of exactly zero opens neither dialog
                    // but still reloads the list.
                    var _aghsatSH = new AghsatShBusiness(ContextGuid)
                    {
                        ChangeStatus = EntityChangeSt.AddNew,
                        ContextGuid = ContextGuid,
                        DateM = DateTime.Now,
                        DateSarResid = DateTime.Now,
                        Description = GetTranslate("تقسیط مانده حساب"),
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                        TafsilGuid = SelectedItem.Guid,
                        PardakhtGuid = null,
                        Price = SelectedItem.Account,
                        Status = true
                    };
                    // FullName stays null if no customer-system record is found for the
                    // TafsilGuid.
                    _aghsatSH.FullName = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, _aghsatSH.TafsilGuid, ""))?.Name;

                    _ = await new FRMAghsateSH(ContextGuid, _aghsatSH, Access).ShowAsync(this);
                }
                // Cancelling before replacing the source stops an earlier reload still in flight
                // from racing this one.
                _loadDataToken?.Cancel();
                // The source cancels itself after 60 * 1000 milliseconds, so one reload is given
                // at most one minute.
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;
                _ = new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(async () =>
                {
                    await LoadDataAsync(token, LoadDataToken);
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Changes the returned-cheque validation state for the checked customers, or for the
        /// selected one. The order mirrors mnuOrderTimeValidation_Click; only the business call
        /// differs.
        /// </summary>
        private async void mnuChequeBargashtiValidation_Click(object sender, EventArgs e)
        {
            var funReturn = new ReturnedSaveFuncInfo();
            // A Waiter created without a task is disposed in the finally block, so it closes
            // before any result message is shown.
            Waiter _wait = new Waiter(GetTranslate("درحال تغییر وضعیت اعتبار سنجی چک برگشتی"), this, null);
            try
            {
                var frm = new frmReturnedState(ContextGuid);
                // A cancelled state dialog is recorded as an error, so it is reported like a
                // failure and no reload happens.
                if (await frm.ShowAsync(this) != DialogResult.OK)
                {
                    funReturn.AddError(GetTranslate("عملیات لغو شد"), "");
                }
                else
                {
                    // Checked rows take priority. Only when none are checked is the single
                    // SelectedItem used. If there is neither, an empty Guid list is sent.
                    var tmp = _listCusCompact?.Where(p => p.IsChecked).ToList();
                    if (tmp == null)
                        tmp = new List<CusCompactBusiness>();

                    if (tmp is null || !tmp.Any())
                    {
                        if (SelectedItem != null)
                        {
                            tmp.Add(SelectedItem.CusComapct);
                        }
                    }

                    // frm.State is read only after the dialog returned OK.
                    funReturn.AddReturnedValue(await CusBusiness.ChangeChequeBargashtiValidationAsync(ContextGuid, tmp.Select(q => q.Guid).ToList(),
                        frm.State));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is also stored in funReturn, so it is shown to the user rather
                // than only logged.
                funReturn.AddReturnedValue(ex);
            }
            finally
            {
                _wait?.Dispose();
            }

            if (funReturn.HasError)
            {
                _ = await this.ShowReturnedSavedFuncInfoAsync(funReturn);
            }
            else
            {
                this.ShowMessage(GetTranslate("عملیات با موفقیت انجام شد"));
                // The reload runs only on success, with the same cancel-then-replace step as the
                // installment handler.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;
                _ = new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(async () =>
                {
                    await LoadDataAsync(token, LoadDataToken);
                }));
            }
        }
        /// <summary>
        /// Same flow as mnuChequeBargashtiValidation_Click, but it changes the sales-invoice
        /// time-violation validation through ChangeOrderTimeValidationAsync.
        /// </summary>
        private async void mnuOrderTimeValidation_Click(object sender, EventArgs e)
        {
            var funReturn = new ReturnedSaveFuncInfo();
            Waiter _wait = new Waiter(GetTranslate("درحال تغییر وضعیت اعتبار سنجی تخطی زمانی فاکتور فروش"), this, null);
            try
            {
                var frm = new frmReturnedState(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK)
                {
                    funReturn.AddError(GetTranslate("عملیات لغو شد"), "");
                }
                else
                {
                    var tmp = _listCusCompact?.Where(p => p.IsChecked).ToList();
                    if (tmp == null)
                        tmp = new List<CusCompactBusiness>();

                    if (tmp is null || !tmp.Any())
                    {
                        if (SelectedItem != null)
                        {
                            tmp.Add(SelectedItem.CusComapct);
                        }
                    }

                    // The Guids come from the CusComapct entries gathered above.
                    funReturn.AddReturnedValue(await CusBusiness.ChangeOrderTimeValidationAsync(ContextGuid, tmp.Select(q => q.Guid).ToList(),
                        frm.State));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                funReturn.AddReturnedValue(ex);
            }
            finally
            {
                _wait?.Dispose();
            }

            if (funReturn.HasError)
            {
                _ = await this.ShowReturnedSavedFuncInfoAsync(funReturn);
            }
            else
            {
                this.ShowMessage(GetTranslate("عملیات با موفقیت انجام شد"));
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = _loadDataToken.Token;
                _ = new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(async () =>
                {
                    await LoadDataAsync(token, LoadDataToken);
                }));
            }
        }
    }
}
