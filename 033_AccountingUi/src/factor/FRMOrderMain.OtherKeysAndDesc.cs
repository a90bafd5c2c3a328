/*
 * Handles grid cell clicks, form key presses and clicks on the description label for the order
 * list. CheckChangedAsync either shows tax service results for the selected order, after checking
 * the current cashier's user access, or toggles a row's check mark and restarts grid highlighting.
 * The key handler replaces _updateListToken and then dispatches to edit, delete, add, print,
 * reload or KeyManagment. The label click opens the stored delivery message of the current order,
 * and each handler logs exceptions instead of rethrowing them.
 */
using AccountingUi.factor.Tax;
using AccountingUi.Factor.Report;
using AccountingUi.Setting.Key.Key;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Order;
using EntityCache.Business.OrderDepot;
using EntityCache.Business.SaleSetting;
using EntityCache.Contract;
using EntityCache.InformationCache;
using EntityCache.Model;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.Assistance;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Core;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Base;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        private async Task CheckChangedAsync(int columnIndex, int rowIndex)
        {
            try
            {
                // The tax status column is handled only while it is visible, and a click there
                // does nothing when no order is selected.
                if (dgTaxStatusImage.Visible == true && columnIndex == dgTaxStatusImage.Index)
                {
                    if (SelectedOrder == null)
                        return;

                    // A missing cashier or user throws; the outer catch logs it, so nothing is
                    // shown to the user.
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid) ?? throw new Exception("Current Cashier is null");
                    var accUser = await cashier.GetUserAsync() ?? throw new Exception("Current User is null");

                    // Users without tax report access get an error message, and no logs are
                    // loaded.
                    if (!accUser.UserAccess.TaxService.ShowReport)
                    {
                        await this.ShowErrorAsync("کاربر گرامی، شما دسترسی به مشاهده گزارشات سامانه مودیان را ندارید", "خطا");
                        return;
                    }

                    // When the order has no tax logs, nothing at all is shown, not even the
                    // send-date message.
                    IEnumerable<TaxOrderLogBusiness> orderLogBusinesses = await TaxOrderLogBusiness.GetAllAsync(ContextGuid, SelectedOrderGuid);
                    if (orderLogBusinesses?.Any() == true)
                    {
                        var taxErrors = await LocalSettingBusiness.GetTaxErrorsAsync(ContextGuid);

                        var webTaxErrors = new List<WebTaxErrors>();
                        foreach (var log in orderLogBusinesses)
                        {
                            // Logs with an empty message are skipped even if they carry error
                            // codes.
                            if (string.IsNullOrEmpty(log?.TaxResultMessage) == false)
                            {
                                // Empty pieces are dropped from both splits, so the number of
                                // codes and the number of message lines can differ.
                                var errorCodes = log.TaxResultErrorCode.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:").Where(q => string.IsNullOrEmpty(q) == false).ToList();
                                var errorMessages = log.TaxResultMessage.SplitString("\r\n").Where(q => string.IsNullOrEmpty(q) == false).ToList();
                                // The loop runs over codes and indexes messages with the same i.
                                // If there are fewer message lines than codes, the extra codes
                                // take the whole message text.
                                for (int i = 0; i < errorCodes.Count; i++)
                                {
                                    // A code found in the stored tax error list is reused as it
                                    // is; otherwise a new entry is built from this log.
                                    var found = taxErrors?.ErrorList?.FirstOrDefault(q => q.Code == errorCodes[i]);

                                    // With codes X and Y and a single message line M, X gets M and
                                    // Y gets the whole log message.
                                    found ??= new WebTaxErrors()
                                    {
                                        Code = errorCodes[i],
                                        Title = errorMessages.ElementAtOrDefault(i) ?? log.TaxResultMessage
                                    };

                                    webTaxErrors.Add(found);
                                }
                            }
                        }

                        EnTaxResult taxResult = SelectedOrder.TaxResult;
                        // WaitReceive and HaveError share one message and Success has another;
                        // other results, or orders without a TaxSendDate, show no message. The
                        // time is built from Hour and Minute without padding, so 9:05 appears as
                        // 9:5.
                        if(taxResult == EnTaxResult.WaitReceive || taxResult == EnTaxResult.HaveError)
                        {
                            if (SelectedOrder.TaxSendDate.HasValue)
                                this.ShowMessage(PacketParser.Utilities.GetTranslate($"صورتحساب مورد نظر در تاریخ {SelectedOrder.TaxSendDate.Value.Hour}:{SelectedOrder.TaxSendDate.Value.Minute} {SelectedOrder.TaxSendDate.Value.MiladiToShamsi()} به سامانه مودیان ارسال شد و منتظر پاسخ از طرف سامانه می باشد"), "پیغام سیستم");
                        }
                        else if(taxResult == EnTaxResult.Success)
                        {
                            if (SelectedOrder.TaxSendDate.HasValue)
                                this.ShowMessage(PacketParser.Utilities.GetTranslate($"صورتحساب مورد نظر در تاریخ {SelectedOrder.TaxSendDate.Value.Hour}:{SelectedOrder.TaxSendDate.Value.Minute} {SelectedOrder.TaxSendDate.Value.MiladiToShamsi()} به سامانه مودیان ارسال شد و در کارپوشه قابل مشاهده خواهد بود"), "پیغام سیستم");
                        }


                        // The error form opens only when at least one code was collected, and
                        // focus returns to the grid after it closes.
                        if (webTaxErrors?.Any() == true)
                        {
                            await new factor.Tax.frmTaxError(ContextGuid, webTaxErrors).ShowAsync(this);
                            DGrid.Focus();
                        }
                    }
                }
                else if (columnIndex == DGChecked.Index)
                {
                    // A null cell counts as unchecked: the first click stores true and colours the
                    // row light blue, while later clicks flip the stored bool and set the row back
                    // to white.
                    if (DGrid[columnIndex, rowIndex].Value == null)
                    {
                        DGrid[columnIndex, rowIndex].Value = true;
                        DGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
                    }
                    else
                    {
                        DGrid[columnIndex, rowIndex].Value = !(bool)DGrid[columnIndex, rowIndex].Value;
                        DGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.White;
                    }

                    // Any running highlight pass is cancelled before a new one starts, and the new
                    // source also cancels itself after one minute (1000*60*1 ms).
                    _highLightGridToken?.Cancel();
                    _highLightGridToken = new CancellationTokenSource(1000 * 60 * 1);
                    var token = _highLightGridToken.Token;
                    HighlightGridAsync(token);
                }
            }
            catch (Exception cus)
            {
                Log.Error(cus, "");
            }
        }

        /// <summary>
        /// The list token is replaced on every key press, including keys that never use it, which
        /// cancels the token handed to any earlier edit or reload.
        /// </summary>
        private async void FRMOrderMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(1000 * 60 * 1);
                var token = _updateListToken.Token;

                switch (e.KeyCode)
                {
                    case Keys.F7:
                        // F7 and Control+F5 pass the fresh token to EditAsync and UpdateListAsync,
                        // while DeleteAsync and AddAsync get none.
                        new Waiter(PacketParser.Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(token), true);
                        break;
                    case Keys.Delete:
                        // Delete pressed while the search box has focus is left to the text box,
                        // and no DeleteAsync starts.
                        if (TXTSearch.Focused) break;
                        new Waiter(PacketParser.Utilities.GetTranslate("در حال ابطال فاکتور"), this, DeleteAsync(), true);
                        break;
                    case Keys.Insert:
                        new Waiter(PacketParser.Utilities.GetTranslate("در حال صدور فاکتور"), this, AddAsync(), true);
                        break;
                    // Escape first clears a non-empty search; only an Escape with an empty search
                    // closes the form with Cancel.
                    case Keys.Escape:
                        if (string.IsNullOrEmpty(TXTSearch.Text) == false)
                            TXTSearch.Text = "";
                        else
                        {
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        break;
                    // P and F5 act only together with Control; a plain P or F5 breaks here and
                    // never reaches KeyManagment.
                    case Keys.P:
                        if (e.Control == true)
                            await PrintListAsync();
                        break;
                    case Keys.F5:
                        if (e.Control == true)
                            new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(token), false);
                        break;
                    default:
                        // All other keys go to KeyManagment with the selected order's SanadNo, or
                        // 0 when nothing is selected.
                        await new KeyManagment(ContextGuid, this, SelectedOrder?.SanadNo ?? 0).PressAsync(e);
                        break;
                }
            }
            catch (Exception cus)
            {
                Log.Error(cus, "");
            }
        }

        private async void LBLDesc_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when the label is empty or when the binding source has no
                // current order.
                if (string.IsNullOrEmpty(LBLDesc.Text))
                    return;

                var orderGuid = ((OrderReportBusiness)OrderbindingSource1.Current)?.Guid ?? Guid.Empty;
                if (orderGuid == Guid.Empty)
                    return;

                // The order is reloaded with the filter's FactorType, and a missing order or an
                // empty DeliveryMessage shows nothing.
                var order = await OrderBusiness.GetAsync(ContextGuid, orderGuid, filter.FactorType, true);
                if (order == null || string.IsNullOrEmpty(order.DeliveryMessage))
                    return;

                // The dialog is shown modally and disposed once it closes.
                var frm = new frmShowErrorDetails(default(LanguageTypes), order.DeliveryMessage, FormWindowState.Normal, ContextGuid);
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception cus)
            {
                Log.Error(cus, "");
            }
        }
    }
}
