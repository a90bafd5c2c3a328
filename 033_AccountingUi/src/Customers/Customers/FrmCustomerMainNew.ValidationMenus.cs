using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Customer;
using Serilog;
using static PacketParser.Utilities;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerMainNew : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// This runs as an async void handler, so every step that can throw is inside the try
        /// below. The option is saved only when the combo box has focus, which means a user changed
        /// it; a change made in code skips the save.
        /// </summary>
#if false // another version: it also loads lookups and quotas that no part holds (the main piece has the handler)
        private async void CmbStrPosition_SelectedIndexChanged(object? sender, EventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    this._filter ??= new CustomerCompactFilter();
                    // The combo box index is cast straight to SearchLocation, so the item order
                    // must match the enum values. When nothing is selected (-1), it falls back to
                    // 0.
                    _filter.SearchLocation = (SearchLocation)(cmbSearchLocation.SelectedIndex != -1
                        ? cmbSearchLocation.SelectedIndex
                        : 0);
                    if (cmbSearchLocation.Focused)
                    {
                        await SaveSearchOptionAsync();
                    }

                    // Cancelling the previous source stops a load still in progress, so only the
                    // latest request fills the list. The new source cancels on its own after 60000
                    // ms, which is 60 seconds.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;

                    new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."),
                        this,
                        Task.Run(async () =>
                        {
                            await LoadCustomerAsync(token);
                            await InitializeCustomerAreaAsync();
                            await InitializeCustomerCityTownAsync();
                            await LoadOrganPositionAsync();
                            await LoadCustomerWorkAsync();
                            await LoadCustomerIntroductionMethodAsync();
                            await QuotaProvider.LoadQuotaAllAsync(ContextGuid,
                                new CancellationToken());
                        }));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
#endif

        /// <summary>
        /// Sets bounced-cheque validation to the state picked in the dialog. The target customers
        /// are the checked rows, or the selected row when none are checked.
        /// </summary>
        private async void mnuChequeBargashtiValidation_Click(object? sender, EventArgs e)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            var waiter = new Waiter(GetTranslate("درحال تغییر وضعیت اعتبار سنجی چک برگشتی"),
                this);

            try
            {
                var frmReturnedState = new frmReturnedState(ContextGuid);
                var frmShowResult = await frmReturnedState.ShowAsync(this);

                // A cancelled dialog is recorded as an error. The return still runs the finally
                // block, which then shows the cancel message and skips the reload.
                if (frmShowResult != DialogResult.OK)
                {
                    returnedSaveFuncInfo.AddError(GetTranslate("عملیات لغو شد"),
                        "");
                    return;
                }

                var listSource = _listCusCompact
                    ?.Where(p => p.IsChecked)
                    ?.ToList();
                // A null customer list becomes an empty list, so the checks below never see null.
                listSource ??= [];

                // The selected row is used only when no row is checked. If there is no selection
                // either, an empty list is sent.
                if (!listSource.Any())
                {
                    if (SelectedItem != null)
                    {
                        listSource.Add(SelectedItem.CusComapct);
                    }
                }

                returnedSaveFuncInfo.AddReturnedValue(await CusBusiness.ChangeChequeBargashtiValidationAsync(
                    ContextGuid,
                    listSource.Select(q => q.Guid).ToList(),
                    frmReturnedState.State,
                    new CancellationToken(),
                    ""));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnedSaveFuncInfo.AddReturnedValue(exception,
                    "");
            }
            finally
            {
                // The waiter is closed before any message box is shown.
                waiter?.Dispose();

                if (returnedSaveFuncInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo,
                        "پیغام سیستم");
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("عملیات با موفقیت انجام شد"), "پیغام سیستم");
                    // After a success, only the customer list is reloaded, using the same
                    // cancel-and-replace token as a search change.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;

                    new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."),
                        this,
                        Task.Run(async () => { await LoadCustomerAsync(token); }));
                }
            }
        }

        /// <summary>
        /// Same flow as the bounced-cheque handler, applied to late-sales-invoice validation.
        /// </summary>
        private async void mnuOrderTimeValidation_Click(object? sender, EventArgs e)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            var waiter = new Waiter(GetTranslate("درحال تغییر وضعیت اعتبار سنجی تخطی زمانی فاکتور فروش"),
                this);

            try
            {
                var frmReturnedState = new frmReturnedState(ContextGuid);
                var frmShowResult = await frmReturnedState.ShowAsync(this);

                if (frmShowResult != DialogResult.OK)
                {
                    returnedSaveFuncInfo.AddError(GetTranslate("عملیات لغو شد"),
                        "");
                    return;
                }

                var listSource = _listCusCompact
                    ?.Where(p => p.IsChecked)
                    ?.ToList();
                listSource ??= [];

                if (!listSource.Any())
                {
                    if (SelectedItem != null)
                    {
                        listSource.Add(SelectedItem.CusComapct);
                    }
                }

                returnedSaveFuncInfo.AddReturnedValue(await CusBusiness.ChangeOrderTasvieTimeValidationAsync(
                    ContextGuid,
                    listSource.Select(q => q.Guid).ToList(),
                    frmReturnedState.State,
                    new CancellationToken(),
                    ""));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnedSaveFuncInfo.AddReturnedValue(exception,
                    "");
            }
            finally
            {
                waiter?.Dispose();

                if (returnedSaveFuncInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo,
                        "پیغام سیستم");
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("عملیات با موفقیت انجام شد"), "پیغام سیستم");
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;

                    new Waiter(GetTranslate("در حال بارگذاری اطلاعات..."),
                        this,
                        Task.Run(async () => { await LoadCustomerAsync(token); }));
                }
            }
        }
    }
}
