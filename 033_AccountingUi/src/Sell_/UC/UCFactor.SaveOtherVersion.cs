/*
 * Validates and saves the sales invoice held in `_order` from this user control. It applies
 * coupons, loads the current cashier and local settings, and gathers form fields through
 * `FillStrAsync`. It then checks the counterparty account and the discount, and may ask for an
 * introduction method before calling `_order.SaveAsync`. Every failure is collected in one
 * `ReturnedSaveFuncInfo` rather than thrown, and the `finally` block decides what the user sees.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Pardakht;
using AccountingUi.Partner;
using FormCustom;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar;
using AccountingUi.Coding;
using System.Data.Common;
using AccountingDal.Repository;
using PacketParser;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.UnitOfWork;
using EntityCache.Business.Accounting;
using PacketParser.Methods.Accounting;
using AccountingUi.GhestGhaflInit;
using PacketParser.Entities;
using AccountingDal.Repositories.Accounting.Settings;
using Task = System.Threading.Tasks.Task;
using FormCustom.IntroductionMethod;
using PacketParser.Settings.Accounting;
using AccountingUi.Sell_.frm;
using PacketParser.BusinessLayer;
using AccountingUi.Khazane;
using AccountingUi.ResultComponent;
using PacketParser.BusinessLayer.Interfaces;
using EntityCache.Business.Checking;
using AccountingDal;
using AccountingDal.Repositories;
using PacketParser.Settings.Accounting.AccountTools;
using AccountingUi.factor;

namespace AccountingUi.Sell_.UC;
public partial class UCFactor : UserControl, INpDisposable
{
    /// <summary>
    /// Exceptions are not passed to callers; they become errors in the returned result, so callers
    /// must check `HasError`.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> SaveAsync()
    {
        // Holds the last checkpoint reached, so the logged exception shows how far the save got.
        var line = 0;
        var res = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor();
        // Declared outside `try` so `finally` can read it; it stays null if the failure happens
        // before the cashier's user is loaded.
        UserAccBusiness userAcc = null;
        try
        {
            SetParentFocus();
            await clsOrder.ManageCouponAsync(ContextGuid, _order, this);
            // A missing cashier throws here, and the `catch` block turns that into an error in the
            // result.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid) ?? throw new Exception("Current Cashier is Null");
            userAcc = await cashier.GetUserAsync();
            line = 1;
            var accSettings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            line = 3;
            var temp = res;
            // `temp` is the same object as `res`, so any error from the form fields skips all
            // validation and the save.
            temp.AddReturnedValue(await FillStrAsync());
            line = 4;
            if (!res.HasError)
            {
                var tafsil = await _order.GetTafsilAsync(EnSystem.CASHPOINT_1);
                line = 5;
                // A counterparty Guid is set but its lookup returned null, which is treated as no
                // access; the early return still runs `finally`, so the error is shown.
                if (_order.GetTafsilGuid() != Guid.Empty && tafsil == null)
                {
                    res.AddError(EnSystem.CASHPOINT_1, $"کاربر گرامی، شما دسترسی استفاده از مشتری ({TxtCode.Text}) را ندارید");
                    return res;
                }
                // Re-runs the code-text handler and reassigns the text; the check below fetches
                // the account again so it sees the result.
                if (_order.GetTafsilGuid() == Guid.Empty || tafsil.HType != HesabType.Hesab)
                {
                    TxtCode_TextChanged(null, null);
                    TxtCode.Text = TxtCode.Text;
                }
                line = 6;

                // For example, goods 800 plus services 100 is 900, so a discount of 1000 fails; a
                // zero discount skips the check.
                if (PacketParser.Utilities.ParseToDecimal(TXTDiscount.Text) > 0 && _order.SumKala + _order.SumKhadamat < TXTDiscount.Value)
                    res.AddError(EnSystem.CASHPOINT_1, "مبلغ تخفیف نمی تواند از جمع فاکتور بیشتر باشد");
                line = 7;
                if (_order.GetTafsilGuid() == Guid.Empty || (await _order.GetTafsilAsync(EnSystem.CASHPOINT_1)).HType != HesabType.Hesab)
                    res.AddError(EnSystem.CASHPOINT_1, "طرف حساب فاکتور انتخاب نشده");
                line = 8;

                // An order without an owner is assigned the current cashier's Guid.
                if (_order.UserAccGuid == Guid.Empty)
                    _order.UserAccGuid = cashier.Guid;
                line = 9;

                if (!res.HasError)
                {
                    // The dialog is shown only for Factor-type orders with no introduction method
                    // when the setting requires one; closing it without OK blocks the save.
                    if (_order.FactorType == Document.Factor && (_order?.IntroductionMethodGuid ?? Guid.Empty) == Guid.Empty &&
                        accSettings.Factors.InvoiceOrderIntroductionMethod)
                    {
                        var frm = new frmIntroductionMethod(ContextGuid, _order, ApllicationSettings.APPSettings.Font);
                        if (frm.ShowDialog(this) != DialogResult.OK)
                            res.AddError("شما مجاز به ثبت فاکتور بدون نحوه آشنایی نمی باشید");
                    }
                    if (res.HasError)
                        return res;
                    // `chbIsTemp` decides the `add` flag.
                    res.AddReturnedValue(await _order.SaveAsync(EnSystem.CASHPOINT_1, true, add: chbIsTemp.Checked, nextId: 10, MessageSender: MessageSender));
                    line = 10;
                    if (res.HasError)
                        return res;
                    // Runs only after the order saved without errors.
                    await SaveScaleFactorRefrencesAsync();
                    line = 11;
                    SetParentFocus();
                }
            }
            cashier = null;
            accSettings = null;

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"The Line Number Is :{line}");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // On error the message is shown, and a new order has its reception cleared through
            // `SetReception(null)`.
            if (res.HasError)
            {
                res.ShowReturnedSavedFuncInfoForUserControl(this, "خطا در ذخیره فاکتور فروشگاهی");
                if (_order.ChangeStatus == EntityChangeSt.New)
                    _order.SetReception(null);
            }
            else if (res.HasWarning)
            {
                // Warnings are shown only when the user has access data and the warning key
                // "DisableProductInOrderSell" is present; other warnings are not displayed.
                if (userAcc?.UserAccess != null)
                {
                    if (res.Warnings.Select(q => q.Item1)?.Contains("DisableProductInOrderSell") == true)
                        res.ShowReturnedSavedFuncInfoForUserControl(this, "پیغام سیستم");
                }
            }
        }
        return res;
    }
}
