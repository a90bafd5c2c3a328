using AccountingUi.Desc;
using AccountingUi.Pardakht;
using AccountingUi.Tolid;
using System.Threading;
using BehComponents;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.Sanad;
using PayamakUi;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows.Forms;
using static System.Convert;
using static PacketParser.Utilities;
using Label = System.Windows.Forms.Label;

namespace AccountingUi.factor
{
    /// <summary>
    /// فرم مربوط به ثبت فاکتور فروش.
    /// این فرم روال های زیادی دارد که در فایل های دیگر نیز نوشته شده ، به همین دلیل کامنت گذاری برای تک تک فانکشن ها در اینجا لازم است.  
    /// این فرم تا پایان خط حجیم به شمار می آید.
    /// تا پایان ثبت فاکتور کامنت گذاری شده است.
    /// </summary>
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
#if false // these members repeat FRM_Factor.Operations.cs (the kept version); the members below them join the window
        #region SaveOrdersAsync

        /// <summary>
        /// ثبت فاکتور
        /// </summary>
        /// <param name="saveTaskComplation"></param>
        /// <param name="res"></param>
        /// <param name="userCancelledSave"></param>
        /// <returns></returns>
        private async Task FinalizeAsync(TaskCompletionSource<bool> saveTaskComplation, ReturnedSaveFuncInfo res, bool userCancelledSave, EntityChangeSt status)
        {
            try
            {
                // Completes the waiting save with true on error. TrySetResult keeps a second
                // completion from throwing.
                saveTaskComplation.TrySetResult(res.HasError);
                // The save buttons are re-enabled before any dialog so the user can retry.
                BTNSave.Enabled = true;
                btnSaveCash.Enabled = true;
                if (res.HasError)
                {
                    // After a failed save the form still counts as changed.
                    IsFormContentsChanged = true;
                    await SetColorFrmFactorAsync(_order.FactorType);

                    // An error tagged "TolidBusiness" opens the linked production sheet instead of
                    // the error list. Confirming the sheet saves again through the save button,
                    // which runs this method again.
                    if ((res.Errors?.Select((q) => q.Item1)?.Contains("TolidBusiness") ?? false))
                    {
                        FRMTolid frm = new FRMTolid(ContextGuid, _order.Tolid, Access);
                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            BTNSave.PerformClick();
                            frm.Dispose();
                            return;
                        }
                    }
                    else
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(res, GetTranslate("خطا در ثبت فاکتور"));
                        return;
                    }
                }
                else if (userCancelledSave)
                {
                    // This branch is the success path. When the flag is false and there is no
                    // error, nothing further happens.
                    IsFormContentsChanged = false;
                    if (_order.Tolid != null)
                    {
                        this.ShowMessage(
                            GetTranslate($"همزمان با ثبت فاکتور، برگه تولید متصل به شماره {await _order.Tolid.GetId2Async()} ایجاد و ذخیره گردید"));
                    }
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    // With NewFactorAfterSave the form stays open and is reloaded with a new blank
                    // order of the same factor type. Otherwise it closes with OK.
                    if (setting.Factors.NewFactorAfterSave)
                    {
                        var boss = EntityCache.ClsCache.GetCache(ContextGuid).Source;
                        string contextguid = ContextGuid;
                        EnSystem system = this.system;
                        Document factorType = _order.FactorType; 
                        ENSource source = boss;
                        Guid? combinationGuid = null;
                        string defaultComment = "";
                        Guid? kalaGroupGuid = null;
                        bool hasCasePayment = true; bool canEditPrice = true;
                        string noteMessage = "";
                        var baseAddsafsa = await EntityCache.Business.OrderBusiness.GenerateNewWithDefaultsAsync( contextguid,
                         system, factorType, source, combinationGuid, defaultComment, kalaGroupGuid,
                         hasCasePayment, canEditPrice, noteMessage);
                        Init(baseAddsafsa, Access);
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion SaveOrdersAsync

        #region ChangeNumberOrDate

        /// <summary>
        /// تغییر تاریخ یا شماره فاکتور
        /// </summary>
        /// <returns></returns>
        private async Task ChangeNumberOrDateAsync()
        {
            using var monitor = new JaegerMonitor();
			try
			{
                FRMChangeNumDate frm = await FRMChangeNumDate.GetFactoryAsync(ContextGuid,_order.Guid, await _order.GetId2Async(system), _order.SanadNo, _order.GetDate(), _order.FactorType);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _order.SetId2(frm.Id2);
                    // The linked payment and reception get the new date too, so they stay on the
                    // invoice's date.
                    await _order.SetDateAsync(frm.GetDateM(),system);
                    LBLFactorNumber.Text = frm.Id2.ToString();

                    PardakhtBusiness pardakht = await _order.GetPardakhtAsync(system);
                    ReceptionBusiness res = await _order.GetReceptionAsync(system);
                    if (pardakht != null)
                    {
                        pardakht.Date = frm.GetDateM();
                    }
                    if (res != null)
                    {
                        res.Date = frm.GetDateM();
                    }

                    LBLDate.Text = Calendar.MiladiToShamsi(_order.GetDate());
                    _order.SanadNo = frm.SanadNo;
                    // A positive SanadNo means the user chose a voucher number, which
                    // _userChangedSanadNo records. Zero or less clears the box.
                    if (frm.SanadNo > 0)
                    {
                        TXTSanadNO.Text = (await _order.GetSanadNumberAsync()).ToString();
                        _userChangedSanadNo = true;
                    }
                    else
                    {
                        TXTSanadNO.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Marks the form changed even when the dialog is cancelled or fails.
                IsFormContentsChanged = true;
            }
        }

        #endregion ChangeNumberOrDate

        #region Search

        /// <summary>
        /// جستجو / فوکوس بر روی گرید محصول
        /// </summary>
        /// <param name="e"></param>
        private void Search(KeyEventArgs e)
        {
            try
            {
                // Enter or F2 searches only when the box has text, and the text is selected so the
                // next keystroke replaces it. Down moves into the grid even when the box is empty.
                if ((e.KeyCode == Keys.Return & TXTSearch.Text != "") ||
                    ((e.KeyCode == Keys.F2) & TXTSearch.Text != ""))
                {
                    // Marks the key handled so it goes no further.
                    e.Handled = true;
                    TXTSearch.SelectAll();
                    DGrid.Search(TXTSearch.Text.Trim());
                }
                else if (e.KeyCode == Keys.Down)
                {
                    DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Search

        #region _order_OnSumChanged

        /// <summary>
        /// رویداد مربوط به تغییر جمع کالاها
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private async Task _order_OnSumChanged(object sender, EventArgs e)
        {
            try
            {
                // Debounces refreshes. Each sum change cancels the pending refresh and starts a
                // new one, so only the latest change reaches the UI. The 60-second timeout also
                // cancels a refresh that never gets past its wait.
                _refreshSumToken?.Cancel();
                _refreshSumToken = new CancellationTokenSource(60000);
                var token = _refreshSumToken.Token;
                // Runs on the thread pool without being awaited, so the caller returns at once.
                // RefreshSumAsync moves its own UI writes back to the UI thread.
                _ = Task.Run(() => RefreshSumAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion _order_OnSumChanged

        #region RefreshSum

        /// <summary>
        /// بازخوانی تمامی بخش های مربوط به جمع ها و تخفیف ها
        /// </summary>
        private async Task RefreshSumAsync(CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Waits at least 500 ms, which gives later changes time to cancel this run. It
                // keeps waiting until the window handle exists, because BeginInvoke below needs
                // one.
                do
                {
                    await Task.Delay(500);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                while (!IsHandleCreated);
                if (token.IsCancellationRequested)
                    return;


                // Payments and receptions are always summed under EnSystem.SanadMali, while the
                // account balances use the form's own system.
                decimal pardakhtSum = await _order.PardakhtSumAsync(EnSystem.SanadMali);
                decimal receptionSum = await _order.ReceptionSumAsync(EnSystem.SanadMali);
                decimal afteraccount = await _order.GetAfterAccountAsync(system, token);
                decimal beforeAccount = await _order.GetBeforeAccountAsync(system, token);
                decimal sum = _order.Sum;
                // Each total is read off the UI thread. These checks stop the work once the form
                // is disposed or a newer change has cancelled this run.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                decimal totalSum = _order.TotalSum;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                decimal tax = _order.Tax;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                decimal avarez = _order.Avarez;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                decimal sumKalaKhadamat = _order.SumKalaKhadamat;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Posts the updates to the UI thread without blocking this background task.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed && token.IsCancellationRequested)
                            return;
                        TXTSum.Value = sumKalaKhadamat;
                        // The tax box shows tax and avarez together.
                        TXTTaxPrice.Value = tax + avarez;
                        TXTTotalSum.Value = totalSum;

                        // The remaining balance depends on the factor type. Sales and Bazargardani
                        // subtract payments, and Kharid and Bargashti subtract receptions. For
                        // example, a total of 1,000,000 with 400,000 paid shows 600,000, and with
                        // nothing paid it shows the full total. Other types leave the box as it
                        // was.
                        if (_order.FactorType == Document.Factor ||
                            _order.FactorType == Document.Bazargardani)
                        {
                            TXTMandeSum.Value =
                                pardakhtSum > 0 ?
                                totalSum - pardakhtSum
                                : totalSum;
                        }

                        if (_order.FactorType == Document.Kharid ||
                            _order.FactorType == Document.Bargashti)
                        {
                            TXTMandeSum.Value =
                                receptionSum > 0 ?
                                totalSum - receptionSum
                                : totalSum;
                        }

                        // A purchase order shows _order.Sum rather than a balance.
                        if (_order.FactorType == Document.Sefareshe_kharid)
                        {
                            TXTMandeSum.Value = sum;
                        }

                        // Assigned only when it differs from _order.Keraye.
                        if (TXTHamlAndHazine.Value != _order.Keraye)
                        {
                            TXTHamlAndHazine.Value = _order.Keraye;
                        }

                        LBLBefore.Text = PacketParser.Utilities.AccountFormated(beforeAccount);
                        LBLAfter.Text = PacketParser.Utilities.AccountFormated(afteraccount);
                        TXTDiscountPercent.Text = _order.DiscountPercentString;
                        TXTDiscount.Text = _order.DiscountString;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion RefreshSum

        #region PrePrint

        /// <summary>
        /// پیش‌چاپ
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private async Task PrePrintAsync(StiExportFormat? format, bool isDesignMode = false)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                // Returns silently when the print button is disabled or hidden, so no other route
                // prints past that state.
                if (!TSBPrint.Enabled || !TSBPrint.Visible)
                    return;

                #region خطا
                // A new order cannot be printed. Answering Yes saves instead of printing, and the
                // user must print again afterwards.
                if (_order.ChangeStatus == EntityChangeSt.New)
                {
                    if (MessageBox.Show(this, GetTranslate("مایل به ثبت فاکتور هستید ؟"),
                        GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        BTNSave.PerformClick();
                        return;
                    }
                    MessageBox.Show(this, GetTranslate("فاکتور تا زمانی که ثبت نشود قابل چاپ نیست"),
                        GetTranslate("خطا"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign);
                    return;
                }
                // With unsaved edits, Yes saves and returns without printing, while No prints the
                // form as it stands.
                if (IsFormContentsChanged)
                {
                    if (MessageBox.Show(this, GetTranslate("مایل به اعمال تغییرات هستید ؟"),
                        GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        BTNSave.PerformClick();
                        return;
                    }
                }
                #endregion خطا

                await PrintAsync(format, isDesignMode);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion PrePrint
#endif

        #region TasviyeOK

        /// <summary>
        /// در نظر گرفتن تسویه حساب لازم در زمان ثبت فاکتور
        /// </summary>
        /// <returns></returns>
        private bool TasviyeOK()
        {
            using var monitor = new JaegerMonitor(); 
            try
            {
                // Only a new Kharid invoice with the Tasviye setting on and no positive settlement
                // value asks for confirmation, with Yes as the default button. Everything else
                // passes. An exception returns false.
                if (_order.FactorType == Document.Kharid)
                {
                    if (LocalSettingBusiness.GetSetting(ContextGuid).Factors.Tasviye &&
                         ParseToDecimal(TXTTasviye.Text) <= 0 &&
                         _order.ChangeStatus == EntityChangeSt.New)
                    {
                        return MessageBox.Show(this,
                            GetTranslate("تاریخ تسویه فاکتور مشخص نشده است ، آیا ادامه می دهید؟"),
                            GetTranslate("پیغام سیستم"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RightAlign) == DialogResult.Yes;
                    }
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }

        #endregion TasviyeOK

        #region KasreRialCalc

        /// <summary>
        /// محاسبه کسر رقم در فاکتور فروش
        /// </summary>
        private void KasreRialCalc()
        {
            // Moves a purchase invoice to the nearest multiple of the KasreRial setting by writing
            // the difference into the discount. It runs only for Kharid with KasrRialAuto on, a
            // positive setting and no discount already entered.
            using var monitor = new JaegerMonitor();
            try
            {
                if (_order.FactorType != Document.Kharid ||
                    !LocalSettingBusiness.GetSetting(ContextGuid).Factors.KasrRialAuto)
                    return;

                decimal setting = LocalSettingBusiness.GetSetting(ContextGuid).Factors.KasreRial;
                if (setting <= 0)
                    return;

                if (TXTDiscount.Value != 0m)
                    return;

                decimal total = TXTTotalSum.Value;
                // Math.Round uses banker's rounding, so an exact half goes to the even multiple.
                decimal div = Math.Round(total / setting);
                // Worked example with a setting of 1000. A total of 12,340 gives 12 multiples and
                // a result of 340, so the discount is 340. A total of 12,760 gives 13 multiples
                // and a result of -240, so the discount is 1000 - 240 = 760. Either way 12,000
                // remains. A result of zero leaves the discount untouched.
                decimal result = total - (div * setting);
                if (result > 0)
                {
                    TXTDiscount.Value = result;
                }
                else if (result < 0)
                {
                    TXTDiscount.Value = setting + result;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion KasreRialCalc

        #region defaults

        /// <summary>
        /// محاسبه افزایش رقم پیش فرض در فاکتور فروش
        /// </summary>
        private void AddRialCalc()
        {
            // Adds a cost to a purchase invoice so the total reaches the next multiple of the
            // AddHazine setting. It runs only for Kharid with AddHazineAuto on, a positive setting
            // and no cost already entered.
            using var monitor = new JaegerMonitor();
            try
            {
                if (!LocalSettingBusiness.GetSetting(ContextGuid).Factors.AddHazineAuto ||
                    _order.FactorType != Document.Kharid)
                    return;

                decimal setting = LocalSettingBusiness.GetSetting(ContextGuid).Factors.AddHazine;
                if (setting <= 0)
                    return;

                if (TXTHamlAndHazine.Value != 0m)
                    return;

                // Example with a setting of 1000: a total of 12,340 leaves 340, so 660 is added as
                // cost.
                decimal remind = Math.Round(TXTTotalSum.Value % setting);
                decimal result = setting - remind;
                if (result > 0 && remind != 0)
                {
                    TXTHamlAndHazine.Value = result;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion defaults

        #region PrintSell

        ///چاپ سند معادل ورودی تولید
        private void PrintSell(Guid idSell)
        {
            using var monitor = new JaegerMonitor();
        }

        #endregion PrintSell

        #region CheckOLDMaliat

        /// <summary>
        /// Spreads the order-level tax over the valid rows in proportion to each row's share of
        /// _order.Sum, then clears the order's tax tafsil and moein accounts. It does nothing when
        /// there are no rows or no positive tax.
        /// </summary>
        private void CheckOLDMaliat()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (_order?.ListValidKala == null)
                    return;
                if (_order.ListValidKala.Count <= 0)
                    return;
                if (_order.Tax <= 0)
                    return;

                decimal sum = 0;
                for (int i = 0; i <= _order.ListValidKala.Count - 1; i++)
                {
                    // Each share is rounded to a whole number, so the rows together can miss the
                    // total by a few units.
                    var tax = Math.Round(
                        _order.ListValidKala.ElementAt(i).RowSum / _order.Sum
                        * _order.Tax);
                    sum += tax;
                    _order.ListValidKala.ElementAt(i).SetTax(system, tax);
                }

                // The rounding remainder goes to the first row so the row taxes add up exactly to
                // _order.Tax. Example: a tax of 100 over three equal rows gives 33 each, 99 in
                // all, and the first row becomes 34.
                var diff = _order.Tax - sum;
                _order.ListValidKala.ElementAt(0).SetTax( system,_order.ListValidKala.ElementAt(0).Tax + diff);
                _order.TaxTafsilGuid = Guid.Empty;
                _order.TaxMoeinGuid = Guid.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion CheckOLDMaliat

        #region Tolid

        /// <summary>
        /// فعال سازی پیگیری تولید
        /// </summary>
        private void SetUiForTolid(CancellationToken  token)
        {
            try
            {
                // The "show production" item is added only when the save button has no sub-items
                // yet, so repeated calls do not duplicate it.
                if (!(BTNSave.SubItems?.Count > 0))
                {
                    ButtonItem button = new ButtonItem("btnShowTolid", GetTranslate("مشاهده تولید"));
                    button.Click += SubButton_Click;
                    BTNSave.SubItems.Add(button);
                    BTNSave.ShowSubItems = true;
                }

                // The colour refresh runs on the thread pool and is not awaited.
                _ = Task.Run(() => SetColorFrmFactorAsync(_order.FactorType));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Tolid

        #region UcSanadStatusReportSelect1_OnId2Changed

        /// <summary>
        /// شماره فاکتور در جستجوی جون و کاربر با شماره گیری خاصی توانایی جابجایی بین فاکتور های مختلف را دارد
        /// </summary>
        /// <param name="id2"></param>
        /// <returns></returns>
        private Task UcSanadStatusReportSelect1_OnId2Changed(int id2)
        {
            try
            {
                // Non-positive numbers and the number already shown are ignored. Otherwise the
                // label and the order take the new number. The work is synchronous, so a completed
                // task is returned.
                if (id2 <= 0)
                    return Task.CompletedTask;
                if (id2 == ParseToInt(LBLFactorNumber.Text))
                    return Task.CompletedTask;

                LBLFactorNumber.Text = id2.ToString();
                _order.SetId2(id2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        #endregion UcSanadStatusReportSelect1_OnId2Changed
    }
}
