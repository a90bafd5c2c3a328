/*
 * Supports a factor (invoice) form: it records item prices as the products' last buy prices,
 * reloads every control from the current `_order`, prepares scale-related services on clear, and
 * opens a turnover report for the order's tafsil account. `ReloadForm` does its awaited data
 * lookups first, then sends one UI-thread pass through `BeginInvoke` and waits for it on a
 * `TaskCompletionSource`. The methods share form state: `_order`, the `Access` array, and flags
 * such as `_needRefresh`, `_isDataChanged`, `_refreshing`, `isFormLoad` and
 * `IsFormContentsChanged`, which `ReloadForm` and `ClearDataAsync` both set in their `finally`
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Collections;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Extensions;
using FormCustom.LookupWindow;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Client;
using EntityCache.Business.Core;
using EntityCache.Business.Pos;
using EntityCache.Business.Products;
using EntityCache.Business.Source;
using PacketParser.SystemDemands;
using ServisCheck;
using PacketParser;
using PacketParser.Comparators;
using PrintV6;
using PrintV6.Module;
using PacketParser.Services.Response;
using PacketParser.Serialization;
using PayamakUi;
using PayamakUi.Bomises;
using PayamakUi.Extentions;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        private async Task<ReturnedSaveFuncInfo> ChangeLastBuyAsync(CancellationToken token)
        {
            // Collects the result of each per-product update, so one failed product is recorded
            // without stopping the rest.
            var returnedValue = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                // Updates run only when the `ViewPRDForm` setting is on and the document is a
                // plain `Document.Factor`; for any other type the result comes back empty.
                if ((setting.Factors.ViewPRDForm) && (_order.FactorType == Document.Factor))
                {
                    // `ToList` takes a snapshot of the valid items, so the loop is not disturbed
                    // if the order's list changes during the awaited updates.
                    foreach (var detail in _order?.ListValidKala?.ToList())
                    {
                        if (token.IsCancellationRequested)
                        {
                            // Products updated before cancellation keep their new last-buy price;
                            // the caller gets the partial result with a cancellation error added.
                            return returnedValue.AddErrorTokenIsCancelled();
                        }

                        // The detail's own `Price` becomes the product's last buy price. For
                        // example, an item of product P sold at 12,000 sets P's last buy to
                        // 12,000.
                        returnedValue.AddReturnedValue(await ProductPriceRelationBusiness.UpdateLastBuyAsync(ContextGuid, detail.ProductGuid, detail.Price, token));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored in the result as well as logged, so the caller sees the
                // failure instead of an exception.
                returnedValue.AddReturnedValue(ex);
            }

            return returnedValue;
        }

        private async Task ReloadForm(CancellationToken token, bool isFormChanged = false)
        {
            // `line` marks progress through the method. The catch block logs it as
            // `#Line_<value>`, so a logged failure shows which step it got past last.
            int line = 0;
            try
            {
                // Completed inside the UI-thread lambda below, so this method can wait for the
                // marshalled pass to finish.
                var invokeFinished = new TaskCompletionSource<bool>();
                line = 10000;
                if (IsDisposed||token.IsCancellationRequested)
                    return;

                line = 10001;
                List<TafsilNumberBusiness>? numbers = null;
                line = 10002;
                CusCompactBusiness? cusInfo = null;
                line = 10003;
                // With no order, `cusInfo` and therefore `numbers` stay null, and the UI pass
                // later falls back to the order's stored customer name and code.
                if (_order != null)
                {
                    line = 10004;
                    cusInfo = await _order.GetCusInfoAsync(system);
                }

                line = 1;
                if (cusInfo != null)
                {
                    numbers = await cusInfo.TafsilNumbers();
                }

                line = 2;
                SanadPrintBusiness? lastSanadPrintInfo = await SanadPrintBusiness.GetAsync(ContextGuid, _order!.Guid, _order!.FactorType);

                var tafsil = await _order.GetTafsilAsync(EnSystem.MainSystem);
                line = 4;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                line = 5;
                decimal beforeAccount = await _order.GetBeforeAccountAsync(system, token);
                line = 6;
                decimal afterAccount = await _order.GetAfterAccountAsync(system);
                line = 7;
                // Balance summed for the order's tafsil account, or for `Guid.Empty` when no
                // tafsil is found; it is shown later in `lblMojodi` and used in the after-balance
                // figure.
                decimal account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, tafsil?.Guid ?? Guid.Empty, true);
                // If the order has no moein or no tafsil, `isFormChanged` is forced to false, and
                // that is the value the `finally` block writes to `IsFormContentsChanged`.
                if (_order.MoeinGuid != Guid.Empty)
                {
                    ucTafsilSelecteor.SetMoeinGuid(_order.MoeinGuid);
                }
                else
                {
                    isFormChanged = false;
                }

                if (_order.TafsilGuid != Guid.Empty)
                {
                    ucTafsilSelecteor.SetTafsilGuid(_order.TafsilGuid);
                }
                else
                {
                    isFormChanged = false;
                }

                // Polls every 100 ms until the window handle exists, because `BeginInvoke` needs a
                // handle. If the form is disposed or the token is cancelled first, the loop ends
                // without touching the UI.
                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (IsHandleCreated == false)
                    {
                        await Task.Delay(100);
                        continue;
                    }

                    this.BeginInvoke(new Action(() =>
                    {
                      try
                      {
                        grdInput.DataSource = null;
                        // Layout is suspended for the whole pass. It is resumed either after
                        // `SetResult` or in the catch block when the exception reaches the task.
                        FormUtilities.SuspendLayout(this, true);
                        (saleInputPorts.SellIN as SaleInputModifiers)?.ResetItem();
                        ucDateFaktorInput.SetDate("تاریخ", "ساعت", _order.FactorDate);
                        ucDateFaktorInput.Enabled = Access[0].CanModifyDate;
                        txtFactorNO.Text = _order.FactorNumber.ToString();
                        ucMoeinSelecter.SetMoeinGuid(_order.MoeinGuid);
                        ucTafsilSelecteor.SetTafsilGuid(_order.TafsilGuid);

                        #region Currency Items

                        ucCurrency.ClearRates();
                        // Events are switched off while the main and base currency are both set to
                        // the order's main currency, so currency change handlers do not run during
                        // the reload.
                        FormUtilities.DisableEvents(ucCurrency);
                        ucCurrency.SetMainCurrency(_order.CurrencyMainGuid);
                        ucCurrency.SetBaseCurrency(_order.CurrencyMainGuid);
                        FormUtilities.EnableEvents(ucCurrency);
                        FormUtilities.DisableEvents(grdCurrencyItems);
                        // Currency rows are loaded only when the factor is not itself a currency
                        // factor and multi-currency is allowed; otherwise the grid is left
                        // disabled.
                        if (!IsFactorCurrency() && IsMultiCurrencyAllowed)
                        {
                            grdCurrencyItems.Enabled = true;
                            foreach (var item in _order.ListCurrencyItems)
                            {
                                if (item.CurrencyGuid.IsReal())
                                {
                                    grdCurrencyItems.RefreshData();
                                    // Each real currency item fills the current row: amount, guid,
                                    // one rate cell per currency (the column named by its
                                    // `TypeName`) and `Column1` = number. Then a new row is added
                                    // for the next item.
                                    int rowIndex = grdCurrencyItems.Rows.Index;
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Amount", rowIndex, item.Amount);
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Guid", rowIndex, item.CurrencyGuid);
                                    foreach (AccCurrencyBusiness itemCurrency in item.ListCurrencies)
                                    {
                                        FormUtilities.SetCellValue(grdCurrencyItems, itemCurrency.TypeName, rowIndex, itemCurrency.Rate);
                                    }
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Column1", rowIndex, item.Number);
                                    grdCurrencyItems.Rows.AddNew();
                                }
                            }

                            grdCurrencyItems.RefreshData();
                            // Virtual items get the same columns except the rates, and are flagged
                            // with `IsVirtual` = true.
                            foreach (var item in _order.VirtualCurrencyItems)
                            {
                                if (item.Id.IsReal())
                                {
                                    grdCurrencyItems.RefreshData();
                                    int rowIndex2 = grdCurrencyItems.Rows.Index;
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Amount", rowIndex2, item.Amount);
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Guid", rowIndex2, item.Guid);
                                    FormUtilities.SetCellValue(grdCurrencyItems, "Column1", rowIndex2, item.Number);
                                    FormUtilities.SetCellValue(grdCurrencyItems, "IsVirtual", rowIndex2, true);
                                    grdCurrencyItems.Rows.AddNew();
                                }
                            }
                        }
                        else
                        {
                            grdCurrencyItems.Enabled = false;
                        }

                        FormUtilities.EnableEvents(grdCurrencyItems);

                        #endregion  

                        lblCompanyId.Text = "شناسه شرکت: " + _order.SellerIdentity;
                        lblSecondCompanyId.Text = "شناسه شرکت: " + _order.AgentIdentity;
                        ucToCounterSelecter.SetGuid(_order.ToCounterGuid);

                        ucAgentSelecter1.SetPersonGuid(_order.AgentCounterGuid);
                        ucAgent2Selecter1.SetPersonGuid(_order.Agent2CounterGuid);
                        ucSeller.SetPersonGuid(_order.SellerCounterGuid);
                        ucCustomer.SetPersonGuid(_order.CustomerCounterGuid);

                        chEnableAccountSincSaveOrder.Checked = _order.EnableAccountSincSaveOrder;
                        chAccountAutoReturn.Checked = _order.AccountAutoReturn;
                        
                        ucAccountSelecter.SetMode(_order.WarehouseAccountMode);
                        ucAccountSelecter.SetWarehouseGuid(_order.BranchGuid);

                        // Text boxes are written only while the form is not disposing and
                        // `isDisposed` is false; each label is checked for its own disposal.
                        if (Disposing == false && isDisposed == false)
                            txtCounterNumber.Text = _order.CounterNumber;
                        if (Disposing == false && isDisposed == false)
                            txtLoading.Text = _order.LoadingPlace;
                        if (lblTotal.IsDisposed == false)
                            lblTotal.Text = _order.TotalPrice.ToString("N0", Thread.CurrentThread.CurrentCulture);
                        if (Disposing == false && isDisposed == false)
                            txtVisitorDescription.Text = _order.VisitorDescription;
                        if (lblMinPrice.IsDisposed == false)
                            this.lblMinPrice.Text = _order.MinPrice.ToString("N0", Thread.CurrentThread.CurrentCulture);

                        if (Disposing == false && isDisposed == false)
                            txtDescription.Text = _order.Description;
                        if (Disposing == false && isDisposed == false)
                            txtComment.Text = _order.Comment;
                        if (Disposing == false && isDisposed == false)
                            txtDailyComment.Text = _order.DailyComment;
                        saleInputPorts.SellIN?.Active();

                        if (grdInput.DataSource == null)
                        {
                            grdInput.DataSource = _order.DataSource;
                        }

                        if (Disposing == false && isDisposed == false)
                            txtBarcode.Text = _order.Barcode;
                        FormUtilities.SafeSetCellValue(grdInput, "AccMoein", ucMoeinSelecter.Code, 0);
                        // `_needRefresh` is true only while the customer search and code boxes are
                        // written, so any handler that reads it during those assignments sees
                        // true.
                        _needRefresh = true;
                        if (cusInfo != null)
                        {
                            // Customer data from `cusInfo` overwrites the order's customer only
                            // when `ContextGuid` is not real and either the order has no real
                            // customer or `cusInfo` has a non-empty customer guid.
                            if (ContextGuid.IsNotReal() && (_order.CustomerCounterGuid.IsReal() == false || cusInfo.CustomerGuid != Guid.Empty))
                            {
                                _order.CustomerCounterGuid = cusInfo.CustomerGuid;
                                txtSearch.Text = cusInfo.Name;
                                txtCusCode.Text = cusInfo.Code;
                            }
                            else
                            {
                                txtSearch.Text = _order.CustomerName;
                                txtCusCode.Text = _order.CustomerCode;
                            }
                        }
                        else
                        {
                            txtSearch.Text = _order.CustomerName;
                            txtCusCode.Text = _order.CustomerCode;
                        }

                        _needRefresh = false;
                        // The per-field permissions at indices 10–20 are applied only when
                        // `Access` has at least 22 entries; with fewer, these controls keep their
                        // current enabled state.
                        if (Access.Length >= 22)
                        {
                            ucCustomer.Enabled = Access[10].CanModifyItem;
                            ucSeller.Enabled = Access[11].CanModifyItem;
                            ucAgentSelecter1.Enabled = Access[12].CanModifyItem;
                            ucAgent2Selecter1.Enabled = Access[13].CanModifyItem;
                            txtCusCode.Enabled = Access[14].CanModifyItem;
                            txtCounterNumber.Enabled = Access[15].CanModifyItem;
                            txtLoading.Enabled = Access[16].CanModifyItem;
                            txtComment.Enabled = Access[17].CanModifyItem;
                            txtDailyComment.Enabled = Access[18].CanModifyItem;
                            txtDescription.Enabled = Access[19].CanModifyItem;
                            txtGuaranteeCheck.Enabled = Access[20].CanModifyItem;
                        }

                        chDiscountTotal.Checked = _order.DiscountTotal;
                        lblSellReturnAnser.Text = _order.FactorAnserDescription;
                        if (lblSellReturnAnser.Text == "")
                            lblSellReturnAnser.Text = "در دست بررسی";
                        // Printing is blocked once a non-order document has been printed three or
                        // more times. For example, a factor with `PrintCount` 3 gets a disabled
                        // print button, while a `Document.Order` never does.
                        if (_order.FactorType != Document.Order && _order.PrintCount >= 3)
                        {
                            btnPrint.Enabled = false;
                        }

                        ucAccomplishId.SetGuid(_order.AccomplishId);
                        ucAccomplishId.ActionGuid = _order.AccomplishId;
                        ucTreasury.SetTreasuryGuid(_order.TreasuryGuid);
                        // For a new document whose customer has credit, the treasury selector is
                        // locked.
                        if (thisItem.IsNew && cusInfo != null)
                        {
                            if (cusInfo.HasCredit)
                            {
                                ucTreasury.Enabled = false;
                            }
                        }

                        ucCashierSelect.SetCashierGuid(_order.CashierGuid);
                        // Shows the text of the first tafsil number that matches the order's
                        // visitor number; the combo stays empty when there is no match or no
                        // numbers were loaded.
                        cmbVisitOrder.Text = numbers?.FirstOrDefault(n => n.Number == _order.VisitorNumber)?.Text;
                        chkChashierIsMaster.Checked = (_order.CashierGuid == ucCashierSelect.ContextGuid);

                        if (cusInfo != null)
                        {
                            var cashier = cusInfo.CashierSummery(_order.FactorType, out _);
                            // The cashier limit label is shown only for a positive limit, and its
                            // text gives that amount.
                            LBLCashierLimited.Visibility = cashier > 0;
                            if (cashier > 0)
                            {
                                LBLCashierLimited.Text = Utilities.GetTranslate("این مشتری تا سقف مبلغ روبرو اجازه خرید از دفتر نقدی valmevan را دارد:") + Environment.NewLine + cashier.ToString("N0");
                            }
                        }

                        lblMojodi.Text = account.ToString("N0");
                        lblBeforeBallance.Text = beforeAccount.ToString("N0");
                        // The after balance is account + before balance + order total. For
                        // example, 1,000 + 200 + 300 shows 1,500.
                        lblAfter.Text = (account + beforeAccount + _order.TotalSum).ToString("N0");
                        itemChanged = false;

                        var model = new EntityCache.Business.Reports.RPTFundObject
                        {
                            ContextGuid = ContextGuid,
                            Tafsil = tafsil,
                            System = system
                        };
                        ucTafsilSelecteor.Model = model;
                        _isDataChanged = false;
                        ControlAccessHelper.UpdateControlAccess(this);
                        _refreshing = false;
                        isFormLoad = true;
                        nonPrinterList.Clear();
                        printerList.Clear();
                        // Both background tasks are started without being awaited, so they can
                        // still be running after this method returns.
                        Task.Run(ViewUnApprove);
                        Task.Run(() => ucTagButtons1.ReloadItems(this));
                        // Signals the waiting method before layout is resumed and the sanad and
                        // print labels are filled. An exception in those later lines can no longer
                        // reach the task.
                        invokeFinished.SetResult(true);
                        FormUtilities.ResumeLayout(this, true);
                        LBLcndSanad.Text = "";
                        LBLcndSanad.DataBSource = lastSanadPrintInfo?.CndSanad;
                        LBLInven.Text = "";
                        LBLInven.DataBSource = lastSanadPrintInfo?.InvenDoc;
                        // Shows the last user, a newline, then the printer name, and adds ` => ip`
                        // only when `PrinterIp` passes `IsText(false)`.
                        LBLPrintInfo.Text = lastSanadPrintInfo?.LastUser + Environment.NewLine + lastSanadPrintInfo?.LastPrinterName + (lastSanadPrintInfo?.PrinterIp.IsText(false) == true ? " => " + lastSanadPrintInfo?.PrinterIp : "");
                      }
                      catch (Exception ex)
                      {
                        // `TrySetException` succeeds only if `SetResult` was not reached, and then
                        // layout is resumed here. Otherwise the exception came after the signal
                        // and is only logged. A faulted task rethrows at the await and reaches the
                        // outer catch.
                        if (invokeFinished.TrySetException(ex))
                            FormUtilities.ResumeLayout(this, true);
                        else
                            Log.Error(ex, "");
                      }
                    }));
                    // The method does not return until the UI pass has reached SetResult or
                    // failed. The break then ends the wait loop after that single pass.
                    await invokeFinished.Task;
                    break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "#Line_" + line);
            }
            finally
            {
                // Runs on every path, including early returns and failures, so
                // `IsFormContentsChanged` always ends up as the possibly reset `isFormChanged`.
                IsFormContentsChanged = isFormChanged;
            }
        }

        /// <summary>
        /// As `async void`, this returns to its caller at the first await, and the caller cannot
        /// await it or observe its failures; errors are only logged here.
        /// </summary>
        public async void ClearDataAsync()
        {
            try
            {
                var cashe = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (cashe?.Settings?.Sell?.ScaleListenEnable == true)
                {
                    // The `ReportsService` is resolved only when the current cashier's sell
                    // settings enable scale listening; `GetService` gives null if no such service
                    // is registered.
                    reportsService = ScaleUi_CSharp.ScaleInitializer.ServiceProvider.GetService<ReportsService>();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            finally
            {
                // The form is marked unchanged whether or not the cashier lookup succeeded.
                IsFormContentsChanged = false;
            }
        }

        private async void LBLCurrent_Click(object? sender, EventArgs e)
        {
            try
            {
                // With no order, the lookup uses `Guid.Empty`. A null result shows an error and
                // stops before the report is opened.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _order?.TafsilGuid ?? Guid.Empty);
                if (tafsil == null)
                {
                    this.ShowError(Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"), "خطا");
                    return;
                }

                // The report form gets the found tafsil and this form's `Access` array; the
                // handler waits until `ShowAsync` completes.
                var frmRPTGardeshPerson = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil);
                this.CheckVisibility();
                await frmRPTGardeshPerson.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
