using CheckPrint;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using FormCustom;
using Utilities = FormCustom.Utilities;
using Microsoft.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Models;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Serilog;
using Stimulsoft.Report;
using System.Runtime.Versioning;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;
using static PacketParser.Utilities;
using static PacketParser.Calendar;

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    private async Task RefreshLinkLableAsync(CancellationToken token = default)
    {
        using var monitor = new JaegerMonitor(nameof(RefreshLinkLableAsync));
        try
        {
            await _order.GetLinkCountAsync(system, token);
            if (IsDisposed || token.IsCancellationRequested) return;
            // Waits until the handle exists before calling BeginInvoke, because BeginInvoke throws
            // on a form with no handle. Each 100 ms wait also checks for disposal and
            // cancellation, so the loop ends if the form closes first.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(
                new Action(
                    () =>
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                    }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task<bool> ShowOrderBuyPriceTypeAsync()
    {
        try
        {
            await _order.GetTafsilAsync(EnSystem.Accounting);
            if (_order.FactorType != Document.OrderBuy && _order.FactorType != Document.OrderReturnBuy &&
                _order.FactorType != Document.OrderHazineKharid)
                return true;
            string me = ContextGuid;
            var frm =
                new FRMOrderBuyPriceType(me, await _order.GetCusInfoAsync(EnSystem.Accounting));
            this.CheckVisibility();
            if (frm.ShowDialog(this) != DialogResult.OK)
                return false;
            _order.PriceType = frm.PriceType;
            LBLDate.Text = PacketParser.Calendar.MiladiToShamsi(_order.GetDate());
            return true;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }

        return false;
    }

    private async Task FinalizeAsync(TaskCompletionSource<bool> saveTaskComplation, ReturnedSaveFuncInfo res,
        bool userCancelledSave, EntityChangeSt status)
    {
        try
        {
            // Completes the pending save task first, so anything awaiting it resumes whatever
            // happens next. The result is true when the save failed.
            saveTaskComplation.TrySetResult(res.HasError);
            BTNSave.Enabled = true;
            btnSaveCash.Enabled = true;
            if (res.HasError)
            {
                IsFormContentsChanged = true;
                await SetColorFrmFactorAsync(_order.FactorType);

                // A failure reported by TolidBusiness opens the production sheet for correction.
                // Confirming it triggers the save again.
                if (res.Errors?.Select(q=>q.Item1).Contains(nameof(EntityCache.Business.Accounting.Tolid.TolidBusiness))??false)
                {
                    Tolid.FRMTolid frm = new(ContextGuid, _order.Tolid, Access, false);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        BTNSave.PerformClick();
                        // The production form is disposed only when it returns OK. On any other
                        // result it is not disposed.
                        frm.Dispose();
                    }
                }
                else
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, GetTranslate("خطا در ثبت فاکتور"));
                }
            }
            else if (userCancelledSave)
            {
                IsFormContentsChanged = false;
                if (_order.Tolid != null)
                {
                    this.ShowMessage(
                        GetTranslate(
                            $"همزمان با ثبت فاکتور، برگه تولید متصل به شماره {await _order.Tolid.GetId2Async()} ایجاد و ذخیره گردید"), "پیغام سیستم");
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task ChangeNumberOrDateAsync()
    {
        using var monitor = new JaegerMonitor(nameof(ChangeNumberOrDateAsync));
        try
        {
            string me = ContextGuid;
            var frm =
                await FRMChangeNumDate.GetFactoryAsync(me, _order.Guid, await _order.GetId2Async(system),
                    _order.SanadNo, _order.GetDate(), _order.FactorType);
            this.CheckVisibility();
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;
            _order.SetId2(frm.Id2);
            await _order.SetDateAsync(frm.GetDateM(), system);
            LBLFactorNumber.Text = frm.Id2.ToString();
            var pardakht = await _order.GetPardakhtAsync();
            var rec = await _order.GetReceptionAsync();
            // The linked payment and reception take the new date too, so they stay dated the same
            // as the invoice.
            if (pardakht != null)
                pardakht.Date = frm.GetDateM();
            if (rec != null)
                rec.Date = frm.GetDateM();
            LBLDate.Text = PacketParser.Calendar.MiladiToShamsi(_order.GetDate());
            _order.SanadNo = frm.SanadNo;
            // A document (sanad) number of 0 or less clears the box. A positive number shows the
            // number the order returns and marks it as changed by the user.
            if (frm.SanadNo > 0)
            {
                TXTSanadNO.Text = (await _order.GetSanadNumberAsync(CancellationToken.None)).ToString();
                _userChangedSanadNo = true;
            }
            else
            {
                TXTSanadNO.Text = "";
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
        finally
        {
            // Set in finally, so the form counts as changed even when the dialog was cancelled or
            // an error occurred.
            IsFormContentsChanged = true;
        }
    }

#if false // AddPardakhtAsync/AddReceptionAsync repeat FRM_Factor.PardakhtAndReception.cs (kept): this version opens FRMPardakht/FRMReception over another OrderBusiness API (GetLinkType, PushToAdded*List, GetColor) that no built part holds; 8.2 opens the treasury window frmKhazane over the order's own payment/receipt.
    private async Task AddPardakhtAsync()
    {
        try
        {
            string me = ContextGuid;
            var pardakhtForm = new FRMPardakht(
                me, _order.GetLinkType, await _order.GetCusInfoAsync(system));
            pardakhtForm.CheckVisibility();
            if (await pardakhtForm.SetDirectBankCashAsync() == DialogResult.Cancel)
                return;
            var legalId = (await _order.GetCusInfoAsync(system)).CodeMelli;
            // A national code (CodeMelli) that is not exactly 11 characters long, or is null,
            // marks the customer as a legal entity. In that case the economic code is passed on
            // with its single and double quotes removed.
            if (legalId?.Length != 11)
            {
                pardakhtForm.IsLegalEtebari = true;
                pardakhtForm.LegalIdTXT = (await _order.GetCusInfoAsync(system)).CodeEghtesadi.Replace("'", "")
                    .Replace("\"", "");
            }


            if (pardakhtForm.ShowDialog(this) == DialogResult.Cancel)
                return;

            BringToFront();
            Focus();

            // When the user asks to print, the payment is not added to the list here. Instead the
            // form sets _Print and triggers a save.
            if (pardakhtForm.IsWantPrint)
            {
                _Print = true;
                BTNSave.PerformClick();
            }
            else
            {
                _order.PushToAddedPardakhtList(pardakhtForm.Payment, system);
                // Sales take their color from the new payment, and every other type takes it from
                // the order. The call is not awaited.
                SetColorFrmFactorAsync(_order.FactorType == Document.OrderSale
                    ? pardakhtForm.Payment.GetColor(out var _)
                    : _order.GetColor(out var _));
                IsFormContentsChanged = true;
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

    private async Task AddReceptionAsync()
    {
        try
        {
            string me = ContextGuid;
            var receptionForm = new FRMReception(me, _order.GetLinkType, await _order.GetCusInfoAsync(system));
            receptionForm.CheckVisibility();
            if (await receptionForm.SetDirectBankCashAsync() == DialogResult.Cancel)
                return;

            var legalId = (await _order.GetCusInfoAsync(system)).CodeMelli;
            // Same rule as for payments: a CodeMelli that is not 11 characters long, or is null,
            // makes the receiver a legal entity with a quote-free economic code.
            if (legalId?.Length != 11)
            {
                receptionForm.IsLegalEtebari = true;
                receptionForm.LegalIdTXT = (await _order.GetCusInfoAsync(system)).CodeEghtesadi.Replace("'", "")
                    .Replace("\"", "");
            }


            if (receptionForm.ShowDialog(this) == DialogResult.Cancel)
                return;

            BringToFront();
            Focus();

            if (receptionForm.IsWantPrint)
            {
                _Print = true;
                BTNSave.PerformClick();
            }
            else
            {
                _order.PushToAddedReceptionList(receptionForm.Reception, system);
                SetColorFrmFactorAsync(_order.GetColor(out var _));
                IsFormContentsChanged = true;
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }
#endif

    private async Task RefreshReceptionAsync(CancellationToken token = default)
    {
        try
        {
            var rec = await _order.GetReceptionAsync();
            var receptionSum = await _order.ReceptionSumAsync(system);
            if (token.IsCancellationRequested) return;
            await this.RunOnUiThreadAsync(() =>
            {
                TXTHamlAndHazine.Value = _order.Keraye;
                SetColorFrmFactorAsync(_order.FactorType);
                // A loaded reception's own Sum replaces the sum from ReceptionSumAsync. That
                // assignment runs on the UI thread, before the balance below is computed.
                if (rec != null) receptionSum = rec.Sum;
            }, token);
            // A reception sum of zero or less leaves the full total as the balance. For example, a
            // total of 1,000 with 250 received shows 750.
            TXTMandeSum.Value = receptionSum > decimal.Zero
                ? _order.TotalSum - receptionSum
                : _order.TotalSum;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

    private void Search(KeyEventArgs e)
    {
        try
        {
            // Enter or F2 starts the search only when the search box is not empty. Down moves
            // focus to the grid.
            if ((e.KeyCode == Keys.Return & TXTSearch.Text != "") | (e.KeyCode == Keys.F2 & TXTSearch.Text != ""))
            {
                e.Handled = true;
                TXTSearch.SelectAll();
                DGrid.Search(TXTSearch.Text.Trim());
            }
            else if (e.KeyCode == Keys.Down)
            {
                DGrid.Focus();
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

#if false // SelectCustomerAsync repeats FRM_Factor.CustomerAndColor.cs (kept: picks the customer, then links its visitor and supervisor on the current OrderBusiness API); this version uses FRMSelectPageInfo/GetLinkType, which no built part holds.
    private async Task SelectCustomerAsync(CancellationToken token = default)
    {
        using var monitor = new JaegerMonitor(nameof(SelectCustomerAsync));
        try
        {
            var frm = await FRMSelectPageInfo.GetFactoryAsync(ContextGuid, _order.Guid,
                _order.GetLinkType, system, tafsilGuid: _order.GetTafsilGuid());
            frm.CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.Cancel) return;

            // A cancelled or empty selection is stored as Guid.Empty.
            await _order.SetLinkTafsilGuidAsync(system, frm.TafsilGuid?.Value ?? Guid.Empty, token);
            _order.Hesab = await _order.GetHesabAsync(system, token);
            await DisplayCustomerLablesAsync(token, false);

            await _order.GetCusInfoAsync(system, token);

            // When automatic receipt and payment (AutoRecPay) is on and a counterparty is linked,
            // the invoice is saved straight away.
            if (_order.LinkSetting.AutoRecPay && await _order.GetTafsilGuidAsync(system) != Guid.Empty)
                BTNSave.PerformClick();


            await SetColorFrmFactorAsync(_order.FactorType);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
#endif

    private Task _order_OnSumChanged(object sender, EventArgs e)
    {
        try
        {
            // Cancels any refresh still running before starting a new one, so only the latest sum
            // change reaches the text boxes. The one-minute timeout ends a stuck refresh even if
            // no newer change arrives.
            _refreshSumToken?.Cancel();
            _refreshSumToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            var token = _refreshSumToken.Token;
            // Fire-and-forget on the thread pool so the handler returns at once. RefreshSumAsync
            // catches and logs its own exceptions, so nothing escapes unobserved.
            _ = Task.Run(() => RefreshSumAsync(token));
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }

        return Task.CompletedTask;
    }

    private async Task RefreshSumAsync(CancellationToken token)
    {
        using var monitor = new JaegerMonitor(nameof(RefreshSumAsync));
        try
        {
            do
            {
                // Polls every 500 ms until the window handle exists, because BeginInvoke below
                // throws if the form has no handle yet. The first delay always runs, even when the
                // handle already exists. This small pause also lets a quick run of sum changes
                // collapse into one refresh.
                await Task.Delay(500);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            } while (!IsHandleCreated);

            if (token.IsCancellationRequested)
                return;
            var pardakhtSum = await _order.PardakhtSumAsync(system);
            var receptionSum = await _order.ReceptionSumAsync(system);
            var afterAccount = await _order.GetAfterAccountAsync(system, token);
            var beforeAccount = await _order.GetBeforeAccountAsync(system, token);
            var sum = _order.Sum;
            // Each property read is followed by a disposal and cancellation check, so a newer
            // refresh or a closed form stops this one before it touches the UI.
            if (IsDisposed || token.IsCancellationRequested)
                return;
            var totalSum = _order.TotalSum;
            if (IsDisposed || token.IsCancellationRequested)
                return;
            var tax = _order.Tax;
            if (IsDisposed || token.IsCancellationRequested)
                return;
            var avarez = _order.Avarez;
            if (IsDisposed || token.IsCancellationRequested)
                return;
            var sumKalaKhadamat = _order.SumKalaKhadamat;
            if (IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke(new Action(() =>
            {
                try
                {
                    // Checked again on the UI thread, because the form can close or a newer
                    // refresh can start between BeginInvoke and this callback running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    TXTSum.Value = sumKalaKhadamat;
                    TXTTaxPrice.Value = tax + avarez;
                    TXTTotalSum.Value = totalSum;

                    // The remaining balance depends on the document type. Sales subtract payments
                    // (pardakht), purchases subtract receptions, and expense-purchase invoices
                    // show the plain sum. For example, a total of 1,000 with 400 paid shows 600.
                    // Any other type leaves TXTMandeSum unchanged.
                    if (_order.FactorType == Document.OrderSale || _order.FactorType == Document.OrderReturnSale)
                    {
                        TXTMandeSum.Value = pardakhtSum > decimal.Zero ? totalSum - pardakhtSum : totalSum;
                    }

                    if (_order.FactorType == Document.OrderBuy || _order.FactorType == Document.OrderReturnBuy)
                    {
                        TXTMandeSum.Value = receptionSum > decimal.Zero ? totalSum - receptionSum : totalSum;
                    }

                    if (_order.FactorType == Document.OrderHazineKharid)
                    {
                        TXTMandeSum.Value = sum;
                    }

                    // Written only when the value differs, so the control does not raise a change
                    // event for the same value.
                    if (TXTHamlAndHazine.Value != _order.Keraye)
                        TXTHamlAndHazine.Value = _order.Keraye;
                    LBLBefore.Text = AccountFormated(beforeAccount, true);
                    LBLAfter.Text = AccountFormated(afterAccount, true);
                    TXTDiscountPercent.Text = _order.DiscountPercentString;
                    TXTDiscount.Text = _order.DiscountString;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task PrePrintAsync(StiExportFormat? format, bool isDesignMode = false)
    {
        using var monitor = new JaegerMonitor(nameof(PrePrintAsync));
        try
        {
            // Printing follows the same rule as the print button: if the button is hidden or
            // disabled, nothing prints.
            if (TSBPrint.Enabled == false || TSBPrint.Visible == false)
            {
                return;
            }
            else if (_order.ChangeStatus == EntityChangeSt.New)
            {
                if (MessageBox.Show(this, GetTranslate("مایل به ثبت فاکتور هستید ؟"), GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    BTNSave.PerformClick();
                else
                    MessageBox.Show(this, GetTranslate("فاکتور تا زمانی که ثبت نشود قابل چاپ نیست"), GetTranslate("خطا"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign);
                return;
            }
            else if (IsFormContentsChanged)
            {
                if (MessageBox.Show(this, GetTranslate("مایل به اعمال تغییرات هستید ؟"), GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    // Answering Yes saves instead of printing, and the print does not follow in
                    // this call. Answering No prints the copy that was last saved.
                    BTNSave.PerformClick();
                    return;
                }
            }

            await PrintAsync(format, isDesignMode);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task SaveCashAsync()
    {
        using var monitor = new JaegerMonitor(nameof(SaveCashAsync));
        int line = 0;
        try
        {
            _changeUiColorToken?.Cancel();
            _changeUiColorToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
            var changeUiColorToken = _changeUiColorToken.Token;
            // The line marker is logged with any exception, to show which step failed.
            line = 5;
            AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            bool isReceptionAdded = false;
            line = 10;
            DGrid.Focus();
            // Credit (etebari) customers are not settled in cash, so the method returns before
            // doing anything.
            if ((await _order.GetCusInfoAsync(system)).IsEtebari)
            {
                return;
            }

            if (!(btnSaveCash.Enabled && btnSaveCash.Visible)) return;
            line = 15;
            // Disabled here so a second click cannot start another settlement. The finally block
            // always turns it back on, even after an early return.
            btnSaveCash.Enabled = false;
            var rec = await _order.GetReceptionAsync();
            line = 20;
            // Rial rounding (kasr rial) and the added charges are applied before the balance in
            // TXTMandeSum is used as the amount received.
            if (setting.Factors.KasrRialAuto)
                KasreRialCalc();
            line = 21;
            if (setting.Factors.AddHazineAuto)
                AddRialCalc();

            line = 22;
            if (setting.Factors.Sell_Resturan_ReceptionNaghdForm)
            {
                line = 23;
                var frm1 =
                    new Sell_.Forms.FrmFastOrderReception(ContextGuid, _order);
                if (frm1.ShowDialog(this) == DialogResult.Cancel) return;
                line = 25;
                await frm1.GetReceptionEnteghalItemsAsync();
                // A null item list from the dialog is treated as empty.
                foreach (ReceptionNaghdBusiness item in await frm1.GetReceptionNaghdItemsAsync() ?? [])
                {
                    rec.AddToDetList(item, system);
                }

                line = 30;
                List<ReceptionHavaleBusiness> list3 = await frm1.GetReceptionHavaleItemsAsync();
                if (list3 != null && list3.Any())
                    foreach (ReceptionHavaleBusiness item in list3)
                    {
                        rec.AddToDetList(item, system);
                    }

                line = 35;
                _Print = frm1.Print;

                isReceptionAdded = true;
            }
            else
            {
                line = 40;
                SellSelectReceptionType frm = new(ContextGuid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.Cancel) return;
                isReceptionAdded = true;
                line = 45;
                BaseKhazaneDetail temp;
                Guid tafsilGuid;
                if (frm.Type == ReceptionType.Sandogh)
                {
                    line = 50;
                    tafsilGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))
                        .SandoghGuid ?? Guid.Empty;
                    // When the current cashier has no cash box (sandogh), the user picks one. If
                    // that dialog is cancelled, nothing is saved.
                    if (Guid.Empty == tafsilGuid)
                    {
                        line = 55;
                        Sandogh.FRMSandoghMain frmSandogh = new(ContextGuid, true, Access);
                        if (frmSandogh.ShowDialog(this) != DialogResult.OK) return;
                        tafsilGuid = frmSandogh.SelectedGuid;
                    }

                    line = 60;
                    temp = new ReceptionNaghdBusiness(ContextGuid)
                    {
                        TafsilGuid = tafsilGuid,
                        DateM = DateManagment.DateM
                    };
                    // The cash entry takes the numeric Value, while the transfer below parses the
                    // Text of the same box.
                    temp.SetPrice(system, TXTMandeSum.Value);
                }
                else
                {
                    line = 70;
                    Bank.BankDefenition.FrmBankHesabMain frmBankHesab =
                        new(ContextGuid, Access, true, true);
                    if (frmBankHesab.ShowDialog(this) == DialogResult.Cancel) return;
                    temp = new ReceptionHavaleBusiness(ContextGuid);
                    if (setting.Factors.ViewBankNumber)
                    {
                        FRMBankNumber frm1 =
                            new(ContextGuid);
                        if (frm1.ShowDialog(this) == DialogResult.OK)
                            ((ReceptionHavaleBusiness)temp).Number = frm1.Number;
                        else
                            ((ReceptionHavaleBusiness)temp).Number = "0";
                    }
                    else
                    {
                        ((ReceptionHavaleBusiness)temp).Number = "0";
                    }

                    temp.SetPrice(system, ParseToDecimal(TXTMandeSum.Text));

                    ((ReceptionHavaleBusiness)temp).TafsilGuid = frmBankHesab.SelectedGuid;
                    ((ReceptionHavaleBusiness)temp).HavaleType = ENHavaleType.BardashtAzKhazane;
                }

                line = 75;
                // Clears every earlier cash, bank, cheque and transfer line, so the reception
                // holds only this single settlement entry.
                rec.ListNaghdClear();
                rec.ListBankClear();
                rec.ListCheckClear();
                rec.ListEnteghalClear();
                rec.Description = GetTranslate("بابت فاکتور فروش شماره ی ") +
                                  $"({await _order.GetId2Async(system)})";
                rec.AddToDetList(temp, system);
            }

            line = 80;
            if (!isReceptionAdded)
                return;
            _order.SetReception(rec);
            // Not awaited. The color comes from the cashier's cash-settlement setting and is
            // cancelled by the token made at the top of this method.
            SetColorFrmFactorAsync(currentCashier.Settings.Order.TasvieNaghdiColor.RGBConverter(), changeUiColorToken);
            BTNSave.PerformClick();
            IsFormContentsChanged = false;
        }
        catch (Exception exp)
        {
            Log.Error(exp, $"#Line_{line}");
        }
        finally
        {
            btnSaveCash.Enabled = true;
        }
    }

    private async Task DisplayCustomerLablesAsync(CancellationToken token = default, bool isFormChanged = true)
    {
        using var monitor = new JaegerMonitor(nameof(DisplayCustomerLablesAsync));
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            var cus = await _order.GetCusInfoAsync(system, token);
            if (IsDisposed || token.IsCancellationRequested) return;
            var customerName = await _order.GetFullNameAsync(system, token);
            if (IsDisposed || token.IsCancellationRequested) return;
            var lable1 = cus?.PhoneNumbers ?? "";
            if (IsDisposed || token.IsCancellationRequested) return;
            var lable2 = cus?.Address1 ?? "";
            if (IsDisposed || token.IsCancellationRequested) return;
            // Shows the current date first, then sets the order's date to DateManagment.DateM. The
            // switch below redraws the label from the new date.
            LBLDate.Text = MiladiToShamsi(_order.GetDate());
            if (IsDisposed || token.IsCancellationRequested) return;
            await _order.SetDateAsync(DateManagment.DateM, system, token);

            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    switch (_order.FactorType)
                    {
                        case Document.None:
                            // An order with no document type is an error. It is logged by the
                            // catch below and the labels stay unchanged.
                            throw new Exception($"DocumentType Not Found");
                        case Document.OrderSale:
                            LBLDate.Text = MiladiToShamsi(_order.GetDate());
                            PDesName.Text = lable1;
                            PDesPhone.Text = customerName;
                            PDesAddress.Text = lable2;
                            break;
                        case Document.OrderBuy:
                            LBLDate.Text = MiladiToShamsi(_order.GetDate());
                            PDesName.Text = lable1;
                            PDesPhone.Text = customerName;
                            PDesAddress.Text = lable2;
                            break;
                        case Document.OrderHazineKharid:
                            LBLDate.Text = MiladiToShamsi(_order.GetDate());
                            PDesName.Text = lable1;
                            PDesPhone.Text = customerName;
                            PDesAddress.Text = lable2;
                            break;
                        case Document.OrderHaml:
                            LBLDate.Text = MiladiToShamsi(_order.GetDate());
                            PDesName.Text = lable1;
                            PDesPhone.Text = customerName;
                            PDesAddress.Text = lable2;
                            break;
                        default:
                            // For person links in the other document types, lable1 and lable2 swap
                            // places between the name and address fields.
                            if (cus != null)
                            {
                                LBLDate.Text = MiladiToShamsi(_order.GetDate());
                                PDesName.Text = lable2;
                                PDesPhone.Text = customerName;
                                PDesAddress.Text = lable1;
                            }
                            else
                            {
                                LBLDate.Text = MiladiToShamsi(_order.GetDate());
                                PDesName.Text = lable1;
                                PDesPhone.Text = customerName;
                                PDesAddress.Text = lable2;
                            }

                            break;
                    }

                    IsFormContentsChanged = isFormChanged;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task RefreshPardakhtAsync()
    {
        try
        {
            PardakhtBusiness par = await _order.GetPardakhtAsync();
            decimal pardakhtSum = await _order.PardakhtSumAsync(system);
            // A loaded payment's own Sum replaces the sum from PardakhtSumAsync. The balance then
            // follows the same rule as for receptions.
            if (par != null)
                pardakhtSum = par.Sum;

            TXTMandeSum.Value = pardakhtSum > decimal.Zero
                ? _order.TotalSum - pardakhtSum
                : _order.TotalSum;
            SetColorFrmFactorAsync(_order.FactorType);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

#if false // ChangeLastBuyAsync repeats FRM_Factor.LastBuy.cs (kept: it writes each line's price as the product's last buy price through ProductBusiness); this version calls a LocalSetting/_kalaBusiness no built part holds.
    private async Task<ReturnedSaveFuncInfo> ChangeLastBuyAsync(CancellationToken token)
    {
        // Returns null when the document is not a purchase or the setting is off, and also when
        // the token is already cancelled. Callers must handle null.
        if (_order.FactorType != Document.OrderBuy || !LocalSetting.Settings.Users.ChangePriceKharidBaFactor) return null;
        if (token.IsCancellationRequested) return null;
        return await _kalaBusiness.ChnageLastPriceBuyAsync(system, token);
    }
#endif

#if false // PrintAsync: another version's print (ReportClasses, AccountingGlobal, BackTask log) that no built part holds; FRM_Factor.Print.cs prints through clsOrder.PrintAsync.
    private async Task PrintAsync(StiExportFormat? format, bool isDesignMode = false)
    {
        try
        {
            if (TSBPrint.Enabled == false || TSBPrint.Visible == false)
                return;
            // A code of 0 means the order has none yet, so one is assigned before printing. The
            // last argument is false only for purchases and purchase returns.
            if (_order.Code == 0)
                _order.Code = await AccountingGlobal.GetCodeAsync(system, _order.GetLinkType,
                    _order.FactorType != Document.OrderBuy && _order.FactorType != Document.OrderReturnBuy);
            using ReportClasses printDoc =
                await _order.ReportClassAsync(ContextGuid, format, isDesignMode, currentPrinter: SelectedPrinter);
            stiReport = printDoc;
            // Warehouse 0 loads the normal report. Any other warehouse first loads the restricted
            // report without creating a default, and only when that load succeeds does it then
            // load the normal one.
            bool isLoad = await _order.GetWarehouseIDAsync() == 0
                ? printDoc.Load(ComputerName, LocalSetting.Settings.Order.Report)
                : printDoc.Load(ComputerName, LocalSetting.Settings.Order.ReportRestrict, createDefault: false) &&
                  printDoc.Load(ComputerName, LocalSetting.Settings.Order.Report);
            if (!isLoad)
            {
                this.ShowError("لود کردن فایل گزارشات با خطا مواجه شده است لطفا با پشتیبانی تماس بگیرید",
                    "خطا در سیستم");
                return;
            }

            if (printDoc.IsFactory)
            {
                switch (format)
                {
                    case StiExportFormat.Pdf:
                        (await printDoc.GetStiReportAsync()).PrintToPdf();
                        break;
                    case StiExportFormat.Word2007:
                        (await printDoc.GetStiReportAsync()).PrintToWord2007(await printDoc.GetFileNameAsync());
                        break;
                    case StiExportFormat.Html:
                        (await printDoc.GetStiReportAsync()).PrintToHtml5(await printDoc.GetFileNameAsync());
                        break;
                    default:
                        // This report type prints its empty report (StiReportEmpty) instead of the
                        // generated one.
                        if (printDoc is FactorRamzineh5JoziSt factorRamz5)
                            FormCustom.Utilities.Print(factorRamz5.StiReportEmpty,
                                await _order.GetCusInfoAsync(system), VersionInformations.Version);
                        else
                            FormCustom.Utilities.Print(await printDoc.GetStiReportAsync(),
                                await _order.GetCusInfoAsync(system),
                                VersionInformations.Version);
                        break;
                }
            }
            else
            {
                switch (format)
                {
                    case StiExportFormat.Pdf:
                        (await printDoc.GetStiReportAsync()).PrintToPdf();
                        break;
                    case StiExportFormat.Word2007:
                        (await printDoc.GetStiReportAsync()).PrintToWord2007(await printDoc.GetFileNameAsync());
                        break;
                    case StiExportFormat.Html:
                        (await printDoc.GetStiReportAsync()).PrintToHtml5(await printDoc.GetFileNameAsync());
                        break;
                    default:
                        FormCustom.Utilities.Print(await printDoc.GetStiReportAsync(), 0,
                            VersionInformations.Version);
                        break;
                }
            }
            // Log : Save When Order Was Printed
            string me = ContextGuid;
            // The log entry is written only after printing finishes without an exception, so a
            // failed print leaves no entry.
            await using BackTask.IOEntityProcessorSt t =
                await AccountingGlobal.GetNewIOEntityProcessorStAsync(system, Program.AppPath);
            await t.AddLogAsync(new LogSt(me)
            {
                Date = DateManagment.DateM,
                EventDescription =
                    GetTranslate("چاپ فاکتور") + $" {GetTranslate("به شماره")} {_order.GetId2()}",
                EventType = LogEventTypes.Information,
                IPAddress = PacketParser.Communication.Utilities.GetFirstIpAddress(
                    await PacketParser.Communication.Utilities.GetLocalIpAddressAsync()),
                UserId = _order.GetUserGuid(system),
                UserName = _order.GetUserName(system),
                SanadGuid = _order.Guid
            }, system);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
#endif
}
