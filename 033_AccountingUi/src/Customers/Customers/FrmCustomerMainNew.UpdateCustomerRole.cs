/*
 * Lets the user pick a role in a role dialog and assigns it to the customers checked in the list
 * through CusBusiness.UpdateRoleGuidAsync, falling back to the current selected item when none are
 * checked. Every error and exception goes into one ReturnedSaveFuncInfo. The finally block either
 * shows those errors or, on success, cancels any running load and reloads the data.
 */
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using WeltaTix;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerMainNew : AccountingBaseForm
    {
        private async void mnuUpdateCustomerRole_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedData = new ReturnedSaveFuncInfo();
            Waiter waiter = new Waiter("درحال تغییر وضعیت نقش اشخاص", this);
            try
            {
                try
                {
                    var frmCustomerRoleMain = new AccountingUi.Customers.Role.frmCustomerRoleMain(ContextGuid, true);
                    DialogResult dialogResult = await frmCustomerRoleMain.ShowAsync(this);
                    if (dialogResult != DialogResult.OK)
                    {
                        returnedData.AddError("عملیات لغو شد");
                    }
                    else
                    {
                        // A null form and an empty selected Guid are both treated as an invalid
                        // role.
                        if ((frmCustomerRoleMain?.SelectedGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            returnedData.AddError("نقش انتخاب شده معتبر نمی باشد");
                        }
                        else
                        {
                            // Checked rows take priority. When no rows are checked and
                            // SelectedItem is null, the update receives an empty list.
                            List<CusCompactBusiness> selected = _listCusCompact?.Where(p => p.IsChecked)?.ToList() ?? new List<CusCompactBusiness>();
                            if (selected is null || !selected.Any())
                            {
                                if (SelectedItem is not null) selected.Add(SelectedItem.CusComapct);
                            }
                            returnedData.AddReturnedValue(await CusBusiness.UpdateRoleGuidAsync(ContextGuid, selected.Select(q => q.Guid).ToList(), frmCustomerRoleMain.SelectedGuid));
                            frmCustomerRoleMain = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and added to returnedData, so the finally block
                    // reports it instead of letting it escape this async void handler.
                    Serilog.Log.Error(ex, "");
                    returnedData.AddReturnedValue(ex);
                }
            }
            finally
            {
                waiter?.Dispose();

                if (returnedData.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedData);
                }
                else
                {
                    this.ShowMessage("عملیات با موفقیت انجام شد");
                    // Cancelling the previous token stops an earlier load before a new one starts.
                    // The new token times out after 60 * 1000 = 60,000 ms.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new(60 * 1000);
                    var token = _loadDataToken.Token;
                    // The reload runs on the thread pool, and the Waiter is given that task and
                    // not kept.
                    _ = new Waiter("در حال بارگذاری اطلاعات...", this, Task.Run(async () => await LoadDataAsync(token)));
                }
            }
        }
    }
}
