/*
 * Context-menu handlers for the order list act on the grid's selected orders. One removes selected
 * template orders from the current cashier's per-document-type template lists and saves the
 * cashier settings. Another sends the selected orders' GUID and type pairs to OrderBusiness to
 * update their accounting-document effect. A third sends the selected orders to the tax service
 * under a subject the user confirms in a dialog. The first two finish by cancelling any pending
 * list refresh and starting a new one through the shared _updateListToken field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        public async void mnuRemoveFromTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or null selection leaves the handler before any lookup, prompt or save.
                if (SelectedItems?.Any() != true)
                {
                    return;
                }

                // Template lists live in the settings of the cashier for ContextGuid, so without a
                // current cashier there is nothing to edit.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (cashier == null)
                {
                    return;
                }

                // Only rows flagged as templates are counted. The query is lazy, so Any, Count and
                // the loop below each enumerate SelectedItems again.
                var templateGuidCollection =
                    SelectedItems.Where(q => q.TemplateStatus).Select(q => q.Guid);
                // The prompt shows the count of template rows. Any answer other than Yes, or a
                // selection with no template rows, ends the handler without saving.
                if (templateGuidCollection == null ||
                    !templateGuidCollection.Any() ||
                    MessageBox.Show(this, Utilities.GetTranslate(
                            $"آیا مایل به حذف {templateGuidCollection.Count()} فاکتور از لیست الگوها هستید؟"),
                        Utilities.GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                foreach (var guid in templateGuidCollection)
                {
                    // The list edited is picked by the filter's document type, not by each row's
                    // own type. A filter type with no case removes nothing, but the settings are
                    // still saved.
                    switch (filter.FactorType)
                    {
                        case Document.OrderSell:
                            // If the matching list is null or empty, the whole handler returns
                            // here, so SaveAsync and the refresh below are skipped.
                            if (cashier.Settings?.OrderSellTemplateGuidList?.Any() != true)
                            {
                                return;
                            }

                            cashier.Settings.OrderSellTemplateGuidList.Remove(guid);
                            break;
                        case Document.OrderBuy:
                            if (cashier.Settings?.OrderBuyTemplateGuidList?.Any() != true)
                            {
                                return;
                            }

                            cashier.Settings.OrderBuyTemplateGuidList.Remove(guid);
                            break;
                        case Document.OrderBackBuy:
                            if (cashier.Settings?.OrderBackBuyTemplateGuidList?.Any() != true)
                            {
                                return;
                            }

                            cashier.Settings.OrderBackBuyTemplateGuidList.Remove(guid);
                            break;
                        case Document.OrderBackSell:
                            if (cashier.Settings?.OrderBackSellTemplateGuidList?.Any() != true)
                            {
                                return;
                            }

                            cashier.Settings.OrderBackSellTemplateGuidList.Remove(guid);
                            break;
                        case Document.PishFactor:
                            if (cashier.Settings?.PishFatorTemplateGuidList?.Any() != true)
                            {
                                return;
                            }

                            cashier.Settings.PishFatorTemplateGuidList.Remove(guid);
                            break;
                    }
                }

                var settings = cashier.Settings;
                // The settings are saved once, after every selected GUID has been removed from the
                // in-memory list.
                await cashier.SaveAsync(settings: settings);
                // Cancelling the previous token stops an earlier refresh. The new source cancels
                // itself after 60000 ms, so a reload that hangs is stopped after 60 seconds.
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(60000);
                var ct = _updateListToken.Token;
                new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"),
                    this, UpdateListAsync(ct));
            }
            catch (Exception exception)
            {
                // Failures are only logged; the user gets no message from this handler.
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Collects every selected order, whatever its template flag, and asks OrderBusiness to
        /// update its accounting-document effect.
        /// </summary>
        private async void mnuSanadAffective_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedValue = new();
            Waiter wait = null;

            try
            {
                if (SelectedItems?.Any() != true)
                {
                    return;
                }

                // The waiter is created only after the selection check, which is why the finally
                // block disposes it with a null check.
                wait = new Waiter(Utilities.GetTranslate("درحال اصلاح اسناد ..."), this);
                var data = new List<Tuple<Guid, Document>>();
                foreach (var item in SelectedItems)
                {
                    // Each pair uses the row's own FactorType, so a mixed selection keeps each
                    // order's type.
                    data.Add(new Tuple<Guid, Document>(item.Guid, item.FactorType));
                }

                returnedValue.AddReturnedValue(
                    await OrderBusiness.UpdateSanadAffectiveAsync(this.ContextGuid, data, system),
                    ReturnedState.NotProvided);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception goes into returnedValue so that the error branch below shows it
                // instead of reloading the list.
                returnedValue.AddReturnedValue(ex, "");
            }
            finally
            {
                // The waiter is closed before results are shown or the list reloads, so the two
                // waiters never overlap.
                wait?.Dispose();
            }

            if (returnedValue.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(returnedValue);
            }
            else
            {
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(60000);
                var ct = _updateListToken.Token;
                new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"),
                    this,
                    UpdateListAsync(ct));
            }
        }

        private async void mnuSendOrderToTaxService_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedValue = new();

            try
            {
                // OrderBackSell always defaults to BackSell. Other types default to Delete
                // unless filter.Status is true.
                var subject = EnTaxInvoiceSubject.Sell;
                if (filter.FactorType == Document.OrderBackSell)
                {
                    subject = EnTaxInvoiceSubject.BackSell;
                }
                else
                {
                    if (filter?.Status != true)
                    {
                        subject = EnTaxInvoiceSubject.Delete;
                    }
                }

                // The dialog starts with the default subject. The value read back from it after OK
                // replaces that default.
                frmOrderSubject subjectForm = new(ContextGuid, subject);
                // Closing the dialog with anything but OK returns before any send and shows no
                // message.
                if (await subjectForm.ShowAsync(this) != DialogResult.OK)
                {
                    return;
                }

                subject = subjectForm.Subject;
                // The base tax order id and billing date come from the dialog together with the
                // subject, and all selected items are sent in one call.
                returnedValue.AddReturnedValue(
                    await OrderBusiness.SendOrdersToTaxServiceAsync(ContextGuid,
                        SelectedItems,
                        subject,
                        subjectForm.BaseTaxOrderId,
                        subjectForm.TaxBillingDate));
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnedValue.AddReturnedValue(exception, "");
            }

            // Messages are shown only when ShowAllMessage is set, so a result that does not set it
            // ends silently.
            if (returnedValue.ShowAllMessage)
            {
                await this.ShowReturnedSavedFuncInfoAsync(returnedValue);
            }
        }
    }
}
