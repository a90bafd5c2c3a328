/*
 * Menu handlers of the order list act on the orders selected in the grid. One removes template
 * orders from the current cashier's template list for the filtered document type and saves the
 * cashier settings. Another passes each selected order's Guid and type to
 * clsOrder.UpdateSanadAffectiveAsync. A third asks for a tax invoice subject and sends the
 * selected orders to the tax service. After the first two succeed, the shared _updateListToken is
 * replaced so that only the newest grid reload runs.
 */
using AccountingDAL;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache;
using EntityCache.Entity;
using Forms.Permission;
using FormCheck;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.CustomizeSettings;
using PacketParser.Settings.Accounting.UserSettings;
using PayamakUi.message.Global;
using Print.Setting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Accounting.Templates;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using static AccountingUi.report.FRMPrint;
using FormCustom.FormTools;
using EntityCache.Business.CurrenciesCoding;
using System.Threading;
using EntityCache.BusinessQuery;
using PayamakHesabdari;
using AccountingUi.factor;
using FormCustom.Extentions;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        /// <summary>
        /// Returns without a message when nothing is selected, when there is no current cashier,
        /// when no selected order has TemplateStatus set, or when the user declines the
        /// confirmation prompt.
        /// </summary>
        private async void mnuRemoveFromTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(SelectedItems?.Any() ?? false))
                    return;

                Business.Accounting.CashierBusiness Cashier = await Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, default, "");
                if (Cashier == null)
                    return; 

                // This is a deferred query over SelectedItems. Any, Count and the foreach loop
                // each enumerate it again.
                var selectedItems = SelectedItems
                    .Where(q => q.TemplateStatus)
                    .Select(q => q.Guid);

                if (selectedItems == null || !selectedItems.Any())
                    return;

                if (MessageBox.Show(this, Utilities.GetTranslate($"آیا مایل به حذف {selectedItems.Count()} فاکتور از لیست الگوها هستید؟"), Utilities.GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                foreach (var guid in selectedItems)
                {
                    // filter.FactorType picks one list for every guid: OrderSell, Buy, BackBuy,
                    // BackSell or PishFactor. If that list is null or empty, the whole handler
                    // ends, so nothing is saved and the grid is not reloaded.
                    switch (filter.FactorType)
                    {
                        case Document.OrderSell:
                            if (!(Cashier.Settings?.OrderSellTemplateGuidList?.Any() ?? false))
                                return;

                            Cashier.Settings.OrderSellTemplateGuidList.Remove(guid);
                            break;
                        case Document.Buy:
                            if (!(Cashier.Settings?.OrderBuyTemplateGuidList?.Any() ?? false))
                                return;

                            Cashier.Settings.OrderBuyTemplateGuidList.Remove(guid);
                            break;

                        case Document.BackBuy:
                            if (!(Cashier.Settings?.OrderBackBuyTemplateGuidList?.Any() ?? false))
                                return;

                            Cashier.Settings.OrderBackBuyTemplateGuidList.Remove(guid);
                            break;
                        case Document.BackSell:
                            if (!(Cashier.Settings?.OrderBackSellTemplateGuidList?.Any() ?? false))
                                return;
                            
                            Cashier.Settings.OrderBackSellTemplateGuidList.Remove(guid);
                            break;
                        case Document.PishFactor:

                            if (!(Cashier.Settings?.PishFatorTemplateGuidList?.Any() ?? false))
                                return;

                            Cashier.Settings.PishFatorTemplateGuidList.Remove(guid);
                            break;
                        // For any other document type no list changes, but the settings are still
                        // saved and the grid is still reloaded.
                        default:
                            break;
                    }
                }

                UserSettings userSettings = Cashier.Settings;
                // Removals so far exist only in memory on Cashier.Settings. This call writes them
                // back.
                await Cashier.SaveAsync(true, userSettings);

                // Cancelling the previous source stops any earlier reload. The new source also
                // cancels itself after 60000 ms, so UpdateListAsync gets at most one minute.
                _updateListToken?.Cancel();
                _updateListToken = new System.Threading.CancellationTokenSource(60000);
                var token = _updateListToken.Token;
                // UpdateListAsync(token) starts as soon as it is called. The Waiter shows the
                // loading message while that task runs.
                var Waiter = new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(token));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Pairs every selected order's Guid with its own FactorType, so orders of mixed types go
        /// in one call. Exceptions are logged and added to returned instead of being thrown.
        /// </summary>
        private async void mnuSanadAffective_Click(object sender, EventArgs e)
        {
            var returned = new ReturnedSaveFuncInfo();
            Waiter Waiter = null;
            try
            {
                if (SelectedItems?.Any() ?? false)
                {
                    Waiter = new Waiter(Utilities.GetTranslate("درحال اصلاح اسناد ..."), this);

                    var documents = new List<Tuple<Guid, Document>>();
                    foreach (var order in SelectedItems)
                        documents.Add(new Tuple<Guid, Document>(order.Guid, order.FactorType));

                    returned.AddReturnedValue(await clsOrder.UpdateSanadAffectiveAsync(ContextGuid, documents));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }

            // Disposed after the try/catch so the wait dialog closes after success and after an
            // exception. It stays null when nothing was selected.
            Waiter?.Dispose();

            // With no selection, returned holds no error, so the grid is still reloaded.
            if (returned.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(returned, "پیغام سیستم", "mnuSanadAffective_Click");
            else
            {
                _updateListToken?.Cancel();
                _updateListToken = new System.Threading.CancellationTokenSource(60000);
                var token = _updateListToken.Token;
                new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(token));
            }
        }
        /// <summary>
        /// Preselects the subject: Refund when the filter shows BackSell, otherwise Cancelation
        /// when filter is null or filter.Status is false, otherwise Normal. For example, Buy orders
        /// shown with Status false open the dialog on Cancelation.
        /// </summary>
        private async void mnuSendOrderToTaxService_Click(object sender, EventArgs e)
        {
            var returned = new ReturnedSaveFuncInfo();
            try
            {
                PacketParser.Entities.EnTaxInvoiceSubject subject = PacketParser.Entities.EnTaxInvoiceSubject.Normal;

                if (this.filter.FactorType == Document.BackSell)
                    subject = PacketParser.Entities.EnTaxInvoiceSubject.Refund;
                else if (!(filter?.Status ?? false))
                    subject = PacketParser.Entities.EnTaxInvoiceSubject.Cancelation;


                frmOrderSubject frmOrderSubject = new frmOrderSubject(this.ContextGuid, subject);
                var frmOrderSubjectDialogResult = await frmOrderSubject.ShowAsync(this);

                // Only OK sends anything. The subject chosen in the dialog replaces the
                // preselected one.
                if (frmOrderSubjectDialogResult == DialogResult.OK)
                {
                    subject = frmOrderSubject.Subject;
                    returned.AddReturnedValue(await clsOrder.SendOrdersToTaxServiceAsync(ContextGuid, SelectedItems, subject));
                    this.DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }

            // The result dialog appears only when returned.ShowAllMessage is true. Errors caught
            // above are added to returned and reach the user only through this check.
            if (returned.ShowAllMessage)
                await this.ShowReturnedSavedFuncInfoAsync(returned, "پیغام سیستم", "mnuSendOrderToTaxService_Click");
        }
    }
}
