/*
 * Three event handlers of a customer list form: adding a customer, changing the search option, and
 * sending an SMS to chosen customers. The first two reload the grid the same way. Each cancels the
 * current `_loadDataToken`, creates a new one that times out after 60 seconds, and runs
 * `LoadDataAsync` on the thread pool under a `Waiter`. The search option is stored in the shared
 * `_filter`. The SMS handler reads the checked rows from `_listCusCompact`.
 */
using AccountingUi.EntitiesForDisplay;
using AccountingUi.FormCustomReceivable.FilterNotificationCustomer;
using AccountingUi.Printer;
using BackUp;
using Dapper;
using DevComponents.DotNetBar.SuperGrid;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.ComboBox;
using FormCustom.Waiting;
using GlobalExceptionHandler;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Customer;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakUi.Commands;
using PayamakUi.Forms;
using PayamakUi.Forms.Accounting;
using PayamakUi.Forms.NotificationSettings;
using PayamakUi.Views.Settings;
using PosPc.Forms.Create;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PosPc.Forms.Networks;


namespace AccountingUi.Customers.Customers
{
    public  partial class FrmCustomerMainNew : AccountingBaseForm
    {
        /// <summary>
        /// Opens the new-customer dialog with a customer preset to the group picked in the group
        /// grid. After OK, it reloads the list, shows the new name in the search box and selects
        /// the new customer by `Guid`.
        /// </summary>
        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                using (var monitor = new JaegerMonitor())
                {
                    var cus = new CusBusiness(ContextGuid);
                    cus.GroupGuid = UcCustomer_Group_Grid1.SelectedGroupGuid;
                    if (!string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        // The search text becomes the new customer's `Family` only when the bound
                        // list is null or empty (the search found nothing) and the local setting
                        // allows it.
                        if (this._cutomerForBind == null ||
                            !this._cutomerForBind.Any())
                        {
                            var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                            if (setting.Customers.SuggestFamilyWhenNotFound)
                            {
                                cus.Family = ucSearchBox1.Text;
                            }
                        }
                    }

                    frmCustomerNewMaster frmCustomerNewMaster = new frmCustomerNewMaster(this.ContextGuid, cus);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (await frmCustomerNewMaster.ShowAsync(this) == DialogResult.OK)
                    {
                        // Cancelling the previous source first stops an older `LoadDataAsync` from
                        // running on alongside the new one. 60000 ms makes the new token cancel
                        // itself after one minute.
                        this._loadDataToken?.Cancel();
                        this._loadDataToken = new CancellationTokenSource(60000);
                        var token = this._loadDataToken.Token;
                        // The `Waiter` shows a translated loading message over this form while the
                        // `Task.Run` load is in progress.
                        var waiter = new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."),
                            this, Task.Run(() => LoadDataAsync(token)));
                        // The name falls back to an empty string when the dialog's `Str` or its
                        // `FullName` is null.
                        ucSearchBox1.Text = frmCustomerNewMaster?.Str?.FullName ?? "";
                    }

                    DGrid.Focus();
                    SelectCustomerGuid(frmCustomerNewMaster.Str.Guid);
                }
            }
            catch (Exception ex)
            {
                // The handler is `async void`, so an exception not caught here would escape to the
                // UI synchronization context.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The combo's index is cast straight to `CustomerSearchOption`, so the combo's item order
        /// must match the enum. An index of -1 (nothing selected) becomes 0. `_filter` is created
        /// on first use.
        /// </summary>
        private async void CmbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                using (var monitor = new JaegerMonitor())
                {
                    if (_filter == null)
                        _filter = new CustomerCompactFilter();
                    _filter.SearchOption = (CustomerSearchOption)(cmbSearchOption.SelectedIndex != -1
                        ? cmbSearchOption.SelectedIndex
                        : 0);
                    // The choice is saved only while the combo has focus, that is, when the user
                    // changed it, and not when code set the index.
                    if (cmbSearchOption.Focused)
                    {
                        await this.SaveSearchOptionAsync(default);
                    }

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = this._loadDataToken.Token;

                    var waiter = new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."),
                        this, Task.Run(() => LoadDataAsync(token)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Checked customers are used first. If none are checked, the selected row is used instead.
        /// Their mobile numbers go to the send form.
        /// </summary>
        private  async void CMSSendMessage_Click(object sender, EventArgs e)
        {
            Waiter waiting = null;
            try
            {
                waiting = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش شماره ها ..."), this);

                // The null-conditionals yield an empty list when `_listCusCompact` is null, so the
                // fallback below still applies.
                var customers = this._listCusCompact?.Where(p => p.IsChecked)?.ToList() ?? new List<CusCompactBusiness>();
                if (customers == null || customers.Count() == 0)
                {
                    customers = new List<CusCompactBusiness>() { this.SelectedItem.CusComapct };
                }
                if (customers == null || customers.Count() == 0)
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("شخصی جهت ارسال پیامک انتخاب نشده است"));
                    return;
                }
                var res = await TafsilNumberBusiness.GetAllAsync(this.ContextGuid, customers?.Select(p => p.Guid)
                    ?.ToList());
                // Only entries flagged `Mobile` are kept, formatted with `NumberForDisplay`,
                // de-duplicated and comma-joined. For example, two customers sharing one mobile
                // give that number once.
                string mobiles = string.Join(",", res.Where(p => p.Mobile).Select(p => p.NumberForDisplay()).Distinct());
                var Frm = new PayamakUi.Forms.FRMOprate.FRMSend(this.ContextGuid);
                Frm.Message = "";
                Frm.Mobiles = mobiles;
                FormCustom.Utilities.CheckVisibility(this);
                await Frm.ShowAsync(this);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Disposing in `finally` closes the waiting message on the early return and on
                // exceptions too.
                waiting?.Dispose();
            }
        }
    }
}
