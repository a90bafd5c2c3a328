/*
 * Three context-menu handlers act on the orders selected in the list. After a successful action,
 * each handler cancels any list refresh still pending and starts a new one under a 60-second
 * timeout, shown behind a waiting indicator. One handler updates the Kardex effect of all selected
 * orders in a single business call. Another appends orders not yet flagged as templates to the
 * current cashier's template list for the active document type, then saves the cashier settings.
 * The first and last handlers collect outcomes in a ReturnedSaveFuncInfo and report them once in
 * their finally block, while the template handler only logs failures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.SanadStatusReport;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using SmartAssembly.Attributes;
using Document = PacketParser.Entities.Document;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        /// <summary>
        /// Sends every selected order as a Guid and document-type pair in one call. With no
        /// selection nothing is sent, Result stays free of errors, and the list is still refreshed.
        /// </summary>
        private async void mnuKardexAffective_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo Result = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            Waiter WC = null;
            try
            {
                if (SelectedItems != null && SelectedItems.Any())
                {
                    WC = new Waiter(PacketParser.Utilities.GetTranslate("درحال اصلاح اسناد ..."), this);
                    var a = SelectedItems.Select(q => new Tuple<Guid, Document>(q.Guid, q.FactorType)).ToList();
                    var z = await OrderBusiness.UpdateKardexAffectiveAsync(ContextGuid, a, system);
                    Result.AddReturnedValue(z);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and also added to Result, so the finally block reports
                // it to the user.
                Log.Error(ex, "");
                Result.AddReturnedValue(ex);
            }
            finally
            {
                // WC is null when nothing was selected, so the null-conditional is needed.
                // Disposing it closes the progress indicator before any message is shown.
                WC?.Dispose();
                if (Result.HasError)
                    await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FRMOrderMain>(this, Result,
                        "پیغام سیستم");
                else
                {
                    // The previous source is cancelled first, which signals its token to a refresh
                    // started earlier. The new source cancels itself after 60000 ms.
                    _updateListToken?.Cancel();
                    _updateListToken = new CancellationTokenSource(60000);
                    var c = _updateListToken.Token;
                    // The refresh task is handed to a Waiter and not awaited, so the handler
                    // returns while the list reloads.
                    _=new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(c));
                }
            }
        }

        /// <summary>
        /// Does nothing without a selection, without a current cashier, or when every selected
        /// order already has TemplateStatus set. Exceptions are logged with no message to the user.
        /// </summary>
        private async void mnuAddToTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItems?.Any() == true)
                {
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    if (cashier != null)
                    {
                        // The query is deferred, so it is evaluated both by Any and by AddRange.
                        var Orders = SelectedItems.Where(q => !q.TemplateStatus)?.Select(q => q.Guid);
                        if (Orders != null && Orders.Any())
                        {
                            // Picks the template list from the list filter's document type, not
                            // from each order's own type. Other document types change nothing, yet
                            // the settings are still saved and the list refreshed.
                            switch (filter.FactorType)
                            {
                                case Document.Sell:
                                    // A null or empty list is replaced by a new one before
                                    // appending. AddRange does not check for Guids already in the
                                    // list.
                                    if (cashier.Settings?.OrderSellTemplateGuidList?.Any() != true)
                                        cashier.Settings.OrderSellTemplateGuidList = new List<Guid>();
                                    cashier.Settings.OrderSellTemplateGuidList.AddRange(Orders);
                                    break;
                                case Document.Pay:
                                    if (cashier.Settings?.OrderBuyTemplateGuidList?.Any() != true)
                                        cashier.Settings.OrderBuyTemplateGuidList = new List<Guid>();
                                    cashier.Settings.OrderBuyTemplateGuidList.AddRange(Orders);
                                    break;
                                case Document.ReturnBuy:
                                    if (cashier.Settings?.OrderBackBuyTemplateGuidList?.Any() != true)
                                        cashier.Settings.OrderBackBuyTemplateGuidList = new List<Guid>();
                                    cashier.Settings.OrderBackBuyTemplateGuidList.AddRange(Orders);
                                    break;
                                case Document.SellBack:
                                    if (cashier.Settings?.OrderBackSellTemplateGuidList?.Any() != true)
                                        cashier.Settings.OrderBackSellTemplateGuidList = new List<Guid>();
                                    cashier.Settings.OrderBackSellTemplateGuidList.AddRange(Orders);
                                    break;
                                case Document.PreInvoice:
                                    if (cashier.Settings?.PishFatorTemplateGuidList?.Any() != true)
                                        cashier.Settings.PishFatorTemplateGuidList = new List<Guid>();
                                    cashier.Settings.PishFatorTemplateGuidList.AddRange(Orders);
                                    break;
                            }
                            var v = cashier.Settings;
                            // The whole settings object is saved with the cashier, so the list
                            // changed above is persisted in one call.
                            await cashier.SaveAsync(true, v);

                            _updateListToken?.Cancel();
                            _updateListToken = new CancellationTokenSource(60000);
                            var p = _updateListToken.Token;
                            _=new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(p));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void mnuChangeSanadStatus_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo Result = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            Waiter WC = null;
            // Is marks the cases where the finally block must stay silent: no selection, for which
            // a message was already shown, or a dialog closed without a chosen status.
            bool Is = false;
            try
            {
                if (SelectedItems?.Any() != true)
                {
                    Is = true;
                    AggregatorExtention.ShowMessage(this, PacketParser.Utilities.GetTranslate("هیچ فاکتوری انتخاب نشده است"),
                        "پیغام سیستم");
                }
                else
                {
                    var frm = new frmChangeSanadStatusReport(ContextGuid, filter.FactorType);
                    if (frm.ShowDialog(this) == DialogResult.OK && frm.StatusId != null)
                    {
                        // The chosen status is held in SanadStatusId while the orders are saved
                        // and reset to 0 once the loop ends.
                        SanadStatusId = frm.StatusId.Value;
                        WC = new Waiter(
                            PacketParser.Utilities.GetTranslate("درحال تغییر وضعیت اسناد ..."), this);
                        foreach (var item in SelectedItems)
                        {
                            // Each order is reloaded by Guid and type and saved on its own, and
                            // orders not found are skipped. A save that returns an error does not
                            // stop the loop, but an exception ends it and leaves the remaining
                            // orders unchanged.
                            var row = await OrderBusiness.GetAsync(ContextGuid, item.Guid, item.FactorType);
                            if (row != null)
                            {
                                row.StatusId = (short) SanadStatusId;
                                Result.AddReturnedValue(
                                    await row.SaveAsync(EnSystem.Accounting)
                                );
                            }
                        }

                        SanadStatusId = 0;
                    }
                    else
                        Is = true;
                }
            }
            catch (Exception ex)
            {
                // This exception is logged and added to Result.
                Log.Error(ex, "");
                Result.AddReturnedValue(ex);
            }
            finally
            {
                WC?.Dispose();

                if (!Is)
                {
                    if (Result.HasError)
                        await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FRMOrderMain>(this, Result,
                            "پیغام سیستم");
                    else
                    {
                        // The count shown is SelectedItems.Count, which includes orders that were
                        // not found and so were not saved.
                        AggregatorExtention.ShowMessage(this,
                            PacketParser.Utilities.GetTranslate(string.Format("تغییر وضعیت {0} فاکتور با موفقیت انجام شد",
                                SelectedItems.Count)), "پیغام سیستم");
                        _updateListToken?.Cancel();
                        _updateListToken = new CancellationTokenSource(60000);
                        var c = _updateListToken.Token;
                        _=new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(c));
                    }
                }
            }
        }
    }
}
