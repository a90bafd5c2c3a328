/*
 * Loads the invoice form's customer and account details and puts them on screen.
 * DisplayCustomerLablesAsync first gathers the data off the UI thread: customer phone numbers, the
 * last print record, the account, and the balances before and after this order. It then waits
 * until the window handle exists and writes every label in one BeginInvoke callback. A
 * TaskCompletionSource makes the method wait for that callback to finish. The form's changed flag
 * is set only in the finally block, so it is assigned on every exit path. The Load handler runs
 * InitAsync and then, depending on the current cashier's settings, gets the scale reports service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using FormCustom;
using PayamakUi;
using AccountingUi.factor.models;
using AccountingUi.Helpers;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Abstracts;
using PacketParser.Entities.Addon;
using PacketParser.Helpers;
using PacketParser.Settings.Accounting;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using System.Drawing;
using JallaLio;
using JallaLio.Repositories;
using DevComponents.DotNetBar;
using EntityCache.Business.Core;
using FontStyle = System.Drawing.FontStyle;
using Task = System.Threading.Tasks.Task;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business;
using System.Threading;
using Telerik.WinControls.UI.Fluent;
using static PacketParser.BusinessLayer.Abstracts.OrderBaseBusiness;
using EntityCache.Business.inv;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;
using Serilog;
using DevComponents.DotNetBar.Styles;
using Microsoft.Extensions.DependencyInjection;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// The isFormChanged argument is forced to false when the order has no moein or tafsil
        /// guid. Whatever value it ends with is written to IsFormContentsChanged, even on an early
        /// return or an exception.
        /// </summary>
        private async Task DisplayCustomerLablesAsync(CancellationToken token, bool isFormChanged)
        {
            // Records the last step reached; the catch block logs it as "#Line_n" so a logged
            // exception points to the failing step.
            int line = 0;
            try
            {
                var invokeFinished = new TaskCompletionSource<bool>();

                line = 10000;
                // Returning here still runs the finally block, so IsFormContentsChanged receives
                // the isFormChanged value that was passed in.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                line = 10001;
                List<TafsilNumberBusiness> numbers = null;
                line = 10002;
                CusCompactBusiness cusInfo = null;

                line = 10003;
                // Without an order, cusInfo stays null, numbers stays null and the phone label
                // ends up empty.
                if (_order != null)
                {
                    line = 10004;
                    cusInfo = await _order.GetCusInfoAsync(system).ConfigureAwait(false);
                }

                line = 1;
                if (cusInfo != null)
                {
                    numbers = await cusInfo.TafsilNumbers().ConfigureAwait(false);
                }

                line = 2;
                // A null result means the order has no print record, and both print labels then
                // show the no-history text.
                var lastSanadPrintInfo = await SanadPrintBusiness.GetAsync(ContextGuid, _order.Guid, _order.FactorType).ConfigureAwait(false);
                var tafsil = await _order.GetTafsilAsync(EnSystem.Accounting).ConfigureAwait(false);
                line = 4;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false);
                line = 5;
                var beforeAccount = await _order.GetBeforeAccountAsync(system, token).ConfigureAwait(false);
                line = 6;
                var afterAccount = await _order.GetAfterAccountAsync(system).ConfigureAwait(false);
                line = 7;
                // When the order has no tafsil, Guid.Empty is passed in place of its guid.
                var account = await AccountBusiness.GetAccountSumAsync(
                    ContextGuid,
                    null,
                    tafsil?.Guid ?? Guid.Empty,
                    true).ConfigureAwait(false);

                // The selector gets the order's moein and tafsil when they are set; a missing one
                // keeps the form from being marked changed.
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

                // Checked again because the awaits above can run long enough for the form to close
                // or the token to be cancelled.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // BeginInvoke needs a window handle, so this polls every 100 ms and stops if the
                // form is disposed or cancelled while waiting.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // All label writes are marshalled onto the UI thread in this single callback.
                BeginInvoke(new Action(() =>
                {
                  try
                  {
                    if (listOrderText != null)
                    {
                        // Shows "0" when listOrderText or its capacity is null; otherwise it is
                        // formatted with group separators in the current culture, so 1500000
                        // becomes "1,500,000".
                        label18TafzilAccountCapacity.Text = listOrderText.TafsilAccountCapacity == null ? "0" : ((decimal)listOrderText.TafsilAccountCapacity).ToString("N0");
                    }
                    else
                    {
                        label18TafzilAccountCapacity.Text = "0";
                    }
                    //حسابهای مشتری
                    lbl_TafsilAccount.Text = account == 0 ? "0" : ((decimal)-account).ToString("N0");
                    // Balances are shown with their sign flipped: a before-balance of -250000
                    // displays as "250,000", while zero displays as plain "0".
                    lbl_TafsilAccountBefore.Text = (beforeAccount == 0 ? "0" : ((decimal)-beforeAccount).ToString("N0"));

                    lblAfterAccount.Text = (afterAccount == 0 ? "0" : ((decimal)-afterAccount).ToString("N0"));
                    //آخرین اطلاعات سند
                    if (lastSanadPrintInfo != null)
                    {
                        // The same print summary goes to two labels; a TedadKala of zero or less
                        // is shown as "0".
                        LastSanadIndo.Text = string.Format("مبلغ {0} ریال در {1} توسط {2} \"{3}\"",
                            lastSanadPrintInfo.TedadKala > 0 ? lastSanadPrintInfo.TedadKala.ToString("N0") : "0",
                            PersianDateConvertor.ToPersianDate(lastSanadPrintInfo.Date.ToDateTime()),
                            EnPrintActionType2Text(lastSanadPrintInfo.PrintAction),
                            lastSanadPrintInfo.Cashier);
                        lastSanadIndoSaber.Text = string.Format("مبلغ {0} ریال در {1} توسط {2} \"{3}\"",
                                                  lastSanadPrintInfo.TedadKala > 0 ? lastSanadPrintInfo.TedadKala.ToString("N0") : "0",
                                                  PersianDateConvertor.ToPersianDate(lastSanadPrintInfo.Date.ToDateTime()),
                                                  EnPrintActionType2Text(lastSanadPrintInfo.PrintAction),
                                                  lastSanadPrintInfo.Cashier);
                    }
                    else
                    {
                        LastSanadIndo.Text = "بدون سابقه چاپ";
                        lastSanadIndoSaber.Text = "بدون سابقه چاپ";
                    }
                    if (numbers != null)
                    {
                        // Phone numbers are joined with " - ", so two numbers appear as "first -
                        // second".
                        lbl_Phones.Text = string.Join(" - ", numbers.Select(a => a.Number));
                    }
                    else
                    {
                        lbl_Phones.Text = "";
                    }
                    lblFactorTitle.Text = _order.FactorTitle;

                    SetOrderBanner();

                    // The tooltip always shows the factor type and final price; the tafsil line is
                    // added only when a tafsil was found.
                    ucTafsilSelecteor.ShowPriceTooltipText("نوع فاکتور : " + CurrentFactorType.GetDescription()
                                                                          + "\nمبلغ فاکتور : " + _order.FinalPrice.ToString("N0")
                                                                          + (tafsil != null ? $"\nحساب تفضیل : {tafsil?.Code} - {tafsil?.Name}" : "")
                    );
                    factorBottomControl1.btn_Title.Text = "ذخیره فاکتور";

                    // Completes the task awaited below, so the method does not return, and the
                    // finally block does not set the changed flag, until the labels have been
                    // written. A failure here faults it instead, so the await does not hang.
                    invokeFinished.TrySetResult(true);
                  }
                  catch (Exception ex)
                  {
                    invokeFinished.TrySetException(ex);
                  }
                }));
                // Exceptions passed to the task in the callback are thrown here and handled by the
                // catch below, along with errors from the data loading.
                await invokeFinished.Task;

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, $"#Line_{line}", nameof(DisplayCustomerLablesAsync));
            } finally
            {
                // This runs after the UI callback has completed or failed, because the callback's
                // task is awaited before reaching here.
                IsFormContentsChanged = isFormChanged;
            }
        }

        /// <summary>
        /// This is an async void event handler, so the try/catch is the only place its exceptions
        /// are handled; nothing can await this method.
        /// </summary>
        private async void FRM_Factor_Load(object sender, EventArgs e)
        {
            try
            {
                await InitAsync(_order, Access, ChangePishFactorToOrder);
                
                // If the cashier, its settings or the Sell section is null, the comparison is
                // false and no scale service is fetched.
                if ((await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.Settings?.Sell?.ScaleListenEnable == true)
                {
                    // Resolved from the scale module's own service provider; when scale listening
                    // is off, reportsService is left unchanged.
                    reportsService = ScaleInitializer.ServiceProvider.GetService<ReportsService>();
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc, "", "FRM_Factor_Load");
            }
        }
    }
}
