/*
 * Validates and saves the sell invoice held in _order from this user control. It applies coupons,
 * loads the current cashier and local settings, copies form values through FillStrAsync, checks
 * the customer account, the discount and the introduction method, then calls _order.SaveAsync and
 * saves scale references. Problems collect in one ReturnedSaveFuncInfo, and the method returns
 * after each group of checks that produced errors. The finally block shows errors or one kind of
 * warning to the user and, on error, clears the reception of a new order.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {


        #region SaveAsync
        /// <summary>
        ///     ذخیره به صورت آسنکرون
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            // Progress marker written to the log with any exception; it is a step number, not a
            // source line, and value 2 is never set.
            var lineNumber = 0;
            var rrr = new ReturnedSaveFuncInfo();
            using var sm = new JaegerMonitor("SaveAsync");
            // Declared outside the try so the finally block can read it; it stays null if the
            // failure happens before the cashier's user loads, and then no warning is shown.
            UserAccBusiness userAccBusiness = null;

            #region Check TxtCode For Exist Tafsil

            try
            {
                SetParentFocus();


                await clsOrder.ManageCouponAsync(ContextGuid, this._order, this);

                var cashierBusiness =
                    await CashierBusiness.GetCurrentCashierAsync(
                        ContextGuid);
                // Thrown rather than added as an error; the catch below turns it into an error
                // result.
                if (cashierBusiness == null)
                {
                    throw new Exception("Current Cashier is Null");
                }
                userAccBusiness = await cashierBusiness.GetUserAsync();
                lineNumber = 1;
                var gSettings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                lineNumber = 3;
                // FillStrAsync's result is merged with Fatal state, so any error it reports ends
                // the save here.
                rrr.AddReturnedValue(await FillStrAsync(), ReturnedState.Fatal);
                lineNumber = 4;
                if (rrr.HasError)
                    return rrr;
                #region checkTxtTafsil
             var tafsilBusiness =  (await this._order.GetTafsilAsync(EnSystem.Sell));
             lineNumber = 5;
             // A customer Guid whose account cannot be loaded is reported as no access to the
             // customer code typed in TxtCode.
             if (this._order.GetTafsilGuid() != Guid.Empty &&
                           tafsilBusiness == null)
             {
                 rrr.AddError(
                     EnSystem.Sell,
                     Utilities.GetTranslate(
                         $"کاربر گرامی، شما دسترسی استفاده از مشتری ({this.TxtCode.Text}) را ندارید")
                     );
                 return rrr;
             }

             // Short-circuit keeps HType safe: an empty Guid skips it, and a non-empty Guid means
             // tafsilBusiness was non-null or the method already returned. The text-changed
             // handler and text reassignment run again before the account is re-read below.
             if (this._order.GetTafsilGuid() == Guid.Empty ||
                 tafsilBusiness.HType != HesabType.Moeen)
             {
                 TxtCode_TextChanged(null, null);
                 TxtCode.Text = TxtCode.Text;
             }

             #endregion
             #endregion
                lineNumber = 6;
                // Checked only for a positive discount; for example, goods 800 plus services 100
                // with discount 1000 fails. This error is not returned at once but together with
                // the account check.
                if (Utilities.ParseToDecimal(TXTDiscount.Text) > 0 &&
                    _order.SumKala + _order.SumKhadamat < TXTDiscount.Value)
                {
                    rrr.AddError(EnSystem.Sell, Utilities.GetTranslate("مبلغ تخفیف نمی تواند از جمع فاکتور بیشتر باشد"));
                }

                lineNumber = 7;
                // The account is fetched again because the handler above may have changed the
                // order's customer.
                if (this._order.GetTafsilGuid() == Guid.Empty || (await this._order.GetTafsilAsync(EnSystem.Sell))
                    .HType != HesabType.Moeen)
                {
                    rrr.AddError(EnSystem.Sell, Utilities.GetTranslate("طرف حساب فاکتور انتخاب نشده"));
                }


                lineNumber = 8;
                // An order with no user is assigned the current cashier's Guid.
                if (_order.UserAccGuid == Guid.Empty)
                    _order.UserAccGuid = cashierBusiness.Guid;

                lineNumber = 9;
                if (rrr.HasError)
                    return rrr;
                if (this._order.FactorType == Document.ForoushFactor)
                {
                    // Asked only for sale invoices lacking an introduction method when the setting
                    // requires one; cancelling the dialog blocks the save.
                    if(_order?.IntroductionMethodGuid == Guid.Empty&&gSettings.Factors.InvoiceOrderIntroductionMethod)
                    {
                        var frmIntroductionMethod = new FormCustom.IntroductionMethod.frmIntroductionMethod(ContextGuid,
                            APPSettings.Font,
                            APPSettings.RegularFont);
                        if (frmIntroductionMethod.ShowDialog(this) != DialogResult.OK)
                        {
                            rrr.AddError(Utilities.GetTranslate("شما مجاز به ثبت فاکتور بدون نحوه آشنایی نمی باشید"));
                        }
                        else
                        {
                            _order.IntroductionMethodGuid = frmIntroductionMethod.Current.Guid;
                        }
                    }
                }
                if (rrr.HasError)
                    return rrr;
                rrr.AddReturnedValue(
                    await this._order.SaveAsync(EnSystem.Sell, true, false, 
                        chbIsTemp.Checked
                        ,MessageSender: this.MessageSender),ReturnedState.Fatal);

                lineNumber = 10;
                if (rrr.HasError)
                    return rrr;
                // Reached only after the order itself saved without error.
                await SaveScaleFactorRefrencesAsync();
                lineNumber = 11;
                SetParentFocus();
                cashierBusiness = null;
                gSettings = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"The Line Number Is :{lineNumber}");
                rrr.AddReturnedValue(exception);
            }
            finally
            {
                if (rrr.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(rrr, 
                        Utilities.GetTranslate("خطا در ذخیره فاکتور فروشگاهی"));
                    // Only a new order has its reception cleared after a failed save.
                    if (_order.ChangeStatus == EntityChangeSt.New)
                        _order.SetReception(null);
                }
              
                else if (rrr.HasWarning)
                {
                    // Among warnings, only the DisableProductInOrderSell key is shown, and only
                    // when the user's access was loaded; other warnings stay silent.
                    if (userAccBusiness?.UserAccess != null)
                    {
                        var warningKeys = rrr.Warnings.Select(q => q.Item1);
                        if (warningKeys != null && warningKeys.Contains("DisableProductInOrderSell"))
                        {
                            this.ShowReturnedSavedFuncInfoForUserControl(rrr,
                                Utilities.GetTranslate("پیغام سیستم"));
                        }
                    }
                }
            }

            return rrr;
        }
        #endregion
    }
}
