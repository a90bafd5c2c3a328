/*
 * Context-menu actions for the order list, each working on the rows in SelectedItems. One action
 * adds selected orders to the current cashier's template lists, one sets a status chosen in a
 * dialog on each selected order, and one sends the selected orders to
 * clsOrder.UpdateKardexAffectiveAsync. When an action ends without error, it cancels any pending
 * list refresh held in _updateListToken. It then starts a new UpdateListAsync under a 60-second
 * token, shown through a Waiter. The status and kardex actions collect results and exceptions in a
 * ReturnedSaveFuncInfo and show it instead of reloading when it holds an error.
 */
using Accounting.Business.ProductPurchase;
using Accounting.DAL.Customer;
using Accounting.DAL.Factor;
using Accounting.DAL.Sanad;
using AccountingUi.factor;
using AccountingUi.SanadStatusReport;
using AccountingUi.ToPos;
using Calling;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Attributes;
using FormCustom.Waiting;
using JALLEDEX;
using LK.Infrastructure.Resources;
using LK.PresentationHost.ViewModel;
using WeltaTix.Abstraction.Models;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Cache;
using PacketParser.Cache.TableCountingCache;
using PacketParser.DatabaseCommand;
using PacketParser.DatabaseLayer;
using PacketParser.DatabaseLayer.Interfaces;
using PacketParser.DTO.WebSite;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.Params;
using PacketParser.Settings.Accounting.WebsitePublish;
using Pos2Pc;
using Serilog;
using SMSExtentionDll;
using Softgroup.NPACC.AccountingCore.Template.Consts;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ParameterType = PacketParser.Entities.ParameterType;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain
    {
        /// <summary>
        /// Nothing happens when there is no selection, no current cashier, or every selected item
        /// already has TemplateStatus set. For a factor type the switch does not list, no Guid is
        /// appended, but the settings are still saved and the list reloaded. Exceptions are only
        /// logged, with no message to the user.
        /// </summary>
        private async void mnuAddToTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItems?.Any() == true)
                {
                    var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    if (currentCashier != null)
                    {
                        // The query is deferred, so it is evaluated once by Any and again by
                        // AddRange. AddRange does not check whether a Guid is already in the
                        // target list.
                        var templateGuidList = SelectedItems.Where(q => !q.TemplateStatus).Select(q => q.Guid);
                        if (templateGuidList != null && templateGuidList.Any())
                        {
                            switch (filter.FactorType)
                            {
                                case Document.OrderSellTemplate:
                                    // The test is true for both a null list and an empty one, so
                                    // an empty list is replaced by a new one. If Settings itself
                                    // is null, the assignment throws, and the catch below only
                                    // logs it.
                                    if (currentCashier.Settings?.OrderSellTemplateGuidList?.Any() != true)
                                        currentCashier.Settings.OrderSellTemplateGuidList =
                                            new List<Guid>();

                                    currentCashier.Settings.OrderSellTemplateGuidList.AddRange(templateGuidList);
                                    break;

                                case Document.OrderBuyTemplate:
                                    if (currentCashier.Settings?.OrderBuyTemplateGuidList?.Any() != true)
                                        currentCashier.Settings.OrderBuyTemplateGuidList =
                                            new List<Guid>();

                                    currentCashier.Settings.OrderBuyTemplateGuidList.AddRange(templateGuidList);
                                    break;

                                case Document.OrderBackBuyTemplate:
                                    if (currentCashier.Settings?.OrderBackBuyTemplateGuidList?.Any() != true)
                                        currentCashier.Settings.OrderBackBuyTemplateGuidList =
                                            new List<Guid>();

                                   currentCashier.Settings.OrderBackBuyTemplateGuidList.AddRange(templateGuidList);
                                    break;

                                case Document.OrderBackSellTemplate:
                                    if (currentCashier.Settings?.OrderBackSellTemplateGuidList?.Any() != true)
                                        currentCashier.Settings.OrderBackSellTemplateGuidList =
                                            new List<Guid>();

                                      currentCashier.Settings.OrderBackSellTemplateGuidList.AddRange(templateGuidList);
                                    break;

                                case Document.PishFatorTemplate:
                                    if (currentCashier.Settings?.PishFatorTemplateGuidList?.Any() != true)
                                        currentCashier.Settings.PishFatorTemplateGuidList =
                                            new List<Guid>();

                                        currentCashier.Settings.PishFatorTemplateGuidList.AddRange(templateGuidList);
                                    break;
                            }

                            // The whole settings object is saved, so every template list on the
                            // cashier is written back, not only the one changed above.
                            var settings = currentCashier.Settings;
                            await currentCashier.SaveAsync(
                                settings: settings);

                            // Cancelling the previous source stops an earlier reload that is still
                            // running, so only the latest one fills the list. The new source
                            // cancels itself after 60000 ms.
                            _updateListToken?.Cancel();
                            _updateListToken = new CancellationTokenSource(60000);
                            CancellationToken cancellationToken = _updateListToken.Token;
                            // The Waiter is kept only in a discarded variable. It shows the
                            // loading text while the UpdateListAsync task it is given runs.
                            var unused = new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this,
                                UpdateListAsync(cancellationToken));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The exit flag marks the early returns, for an empty selection or a cancelled dialog. The
        /// finally block still runs after them, but the flag makes it skip both the result message
        /// and the reload.
        /// </summary>
        private async void mnuChangeSanadStatus_Click(object sender, EventArgs e)
        {
            Waiter waiter = null;

            ReturnedSaveFuncInfo returnedVal = new ReturnedSaveFuncInfo();
            bool exit = false;
            try
            {
                if (SelectedItems?.Any() != true)
                {
                    exit = true;
                    this.ShowMessage(Utilities.GetTranslate("هیچ فاکتوری انتخاب نشده است"));
                    return;
                }

                var frmChangeSanadStatusReport = new frmChangeSanadStatusReport(ContextGuid, filter.FactorType);

                // The dialog must close with OK and also supply a StatusId. Otherwise nothing is
                // changed.
                if (frmChangeSanadStatusReport.ShowDialog(this) != DialogResult.OK ||
                    !frmChangeSanadStatusReport.StatusId.HasValue)
                {
                    exit = true;
                    return;
                }

                // SanadStatusId is a form field. It holds the chosen status only while the loop
                // runs and is reset to 0 afterwards. An exception inside the loop skips that
                // reset.
                SanadStatusId = frmChangeSanadStatusReport.StatusId.Value;

                // This Waiter gets no task. It stays visible until it is disposed in the finally
                // block.
                waiter = new Waiter(Utilities.GetTranslate("درحال تغییر وضعیت اسناد ..."), this, null);

                // Orders are loaded and saved one at a time. An order that cannot be loaded by its
                // Guid and FactorType is skipped silently. An exception stops the loop, leaving
                // the earlier saves in place.
                foreach (var item in SelectedItems)
                {
                    var sanad = await OrderBusiness.GetAsync(ContextGuid, item.Guid, item.FactorType);
                    if (sanad == null)
                        continue;

                    // The status id is narrowed to short to match StatusId. For example, a chosen
                    // id of 3 is stored as 3.
                    sanad.StatusId = (short)SanadStatusId;
                    returnedVal.AddReturnedValue(await sanad.SaveAsync(), ReturnedState.Normal);
                }

                SanadStatusId = 0;
            }
            catch (Exception ex)
            {
                // Exceptions here are logged and added to returnedVal, so a failure part-way
                // through is reported instead of the success message and reload.
                Log.Error(ex, "");
                returnedVal.AddReturnedValue(ex);
            }
            finally
            {
                waiter?.Dispose();
                if (!exit)
                {
                    if (returnedVal.HasError == true)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(returnedVal);
                    }
                    else
                    {
                        // The count is SelectedItems.Count, so it also includes any orders skipped
                        // because they could not be loaded.
                        this.ShowMessage(Utilities.GetTranslate($"تغییر وضعیت {SelectedItems.Count} فاکتور با موفقیت انجام شد"));

                        _updateListToken?.Cancel();
                        _updateListToken = new CancellationTokenSource(60000);
                        CancellationToken cancellationToken = _updateListToken.Token;
                        var unused = new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this,
                            UpdateListAsync(cancellationToken));
                    }
                }
            }
        }

        /// <summary>
        /// Every selected order is sent in one batch call rather than saved one by one. With an
        /// empty selection the method returns early. The finally block still runs, finds no error,
        /// and starts a list reload.
        /// </summary>
        private async void mnuKardexAffective_Click(object sender, EventArgs e)
        {
            Waiter waiter = null;
            ReturnedSaveFuncInfo returnedVal = new ReturnedSaveFuncInfo();

            try
            {
                if (SelectedItems?.Any() != true)
                    return;

                waiter = new Waiter(Utilities.GetTranslate("درحال اصلاح اسناد ..."), this, null);
                List<Tuple<Guid, Document>> documentList = new List<Tuple<Guid, Document>>();

                foreach (var item in SelectedItems)
                {
                    // Each pair carries the order Guid and its own FactorType, so orders of
                    // different document types can share one call.
                    documentList.Add(new Tuple<Guid, Document>(item.Guid, item.FactorType));
                }

                // The batch result is added with ReturnedState.Normal. Any error it reports makes
                // HasError true and blocks the reload below.
                returnedVal.AddReturnedValue(
                    await clsOrder.UpdateKardexAffectiveAsync(ContextGuid,
                        documentList), ReturnedState.Normal);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedVal.AddReturnedValue(ex);
            }
            finally
            {
                waiter?.Dispose();

                // This branch runs on every exit path, including the early return. Errors are
                // shown to the user instead of refreshing the list.
                if (returnedVal.HasError == true)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedVal);
                }
                else
                {
                    _updateListToken?.Cancel();
                    _updateListToken = new CancellationTokenSource(60000);
                    CancellationToken cancellationToken = _updateListToken.Token;
                    var unused = new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this,
                        UpdateListAsync(cancellationToken));
                }
            }
        }
    }
}
