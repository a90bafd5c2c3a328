/*
 * Runs kiosk checkout for a scanned barcode and ends in a card-terminal payment dialog.
 * OrderBarcodeAsync first looks for a stored order matching the barcode. If none is found, it
 * parses the barcode with the cashier's sell format instead. TotalBarcodeAsync treats the barcode
 * as a scale sale: it rebuilds an order from the sale's lines and marks the sale read after the
 * terminal returns OK. Every path builds a PaymentModel and goes through PaymentAsync. That method
 * reads the shared Order, which the order-barcode path may replace and the scale path always
 * replaces.
 */
using AccountingUi.BarCode;
using AccountingUi.Kiosk.DarkMode.Forms;
using AccountingUi.Sell_.Classes;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Products;
using EntityCache.Entities;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using PacketParser.Settings.Accounting;
using Pos2PC.Classes;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using AccEnSystem = PacketParser.Entities.EnSystem;

namespace AccountingUi.Kiosk.DarkMode.Classes
{
    /// <summary>
    /// Holds one checkout's context: the context key used for every business call, the window that
    /// owns all dialogs, the scale service and the current order.
    /// </summary>
    public class clsKiosk : IHasContext
    {
        #region Public Props

        public string ContextGuid { get; private set; }
        /// <summary>
        /// Parent for every notification and terminal dialog; PaymentAsync also uses its Invoke to
        /// show the terminal form on this control's thread.
        /// </summary>
        public CacheBaseForm Owner { get; private set; }

        /// <summary>
        /// Used only by the scale path, to delete empty scale sales and mark paid ones read; it is
        /// null unless a service is passed in.
        /// </summary>
        public ReportsService Scale { get; private set; }
        /// <summary>
        /// Passed to the terminal form by PaymentAsync, so it must hold the order being paid at
        /// that moment.
        /// </summary>
        public OrderBusiness Order { get; private set; }

        /// <summary>
        /// Must be set through the constructor before either barcode method runs;
        /// CheckTotalBarCodeAsync overwrites it with a normalised copy.
        /// </summary>
        public string BarCode { get; private set; }
        #endregion

        #region CTOR
        /// <summary>
        /// Only stores its arguments; a failure is logged and leaves the remaining properties
        /// unset.
        /// </summary>
        public clsKiosk(string contextGuid, CacheBaseForm owner, OrderBusiness order, ReportsService _service = null, string barcode = null)
        {
            try
            {
                ContextGuid = contextGuid;
                Owner = owner;
                Scale = _service;
                Order = order;
                BarCode = barcode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion


        #region OrderBarcodeAsync
        /// <summary>
        /// Cancellation at any checkpoint, and a failed payment, both return res without an error;
        /// only an error from the barcode checks or an exception is recorded in res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OrderBarcodeAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                PaymentModel model = null;
                if (token.IsCancellationRequested)
                {
                    return res;
                }
                // A null BarCode throws here; the outer catch logs it and stores the exception in
                // res.
                OrderBusiness order = await CLSFactor.OrderBarcodeAsync(ContextGuid, BarCode.Trim(), token);

                if (token.IsCancellationRequested)
                {
                    return res;
                }
                if (order != null)
                {
                    // Replacing Order means PaymentAsync hands the found order, not the previous
                    // one, to the terminal form.
                    Order = order;
                    model = new PaymentModel()
                    {
                        Sum = order.Sum,
                        CashierGuid = order.UserAccGuid,
                        TafsilGuid = order.TafsilGuid,
                        OrderGuid = order.Guid
                    };
                }
                else
                {
                    // Fallback path: the barcode is read as a sale barcode. This path is only
                    // allowed when the current cashier has sell barcodes enabled.
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                    if (!cashier.Settings.Barcode.BarcodeT_Sell)
                    {
                        return res.AddError("تنظیمات بارکد فاکتور فعال نیست");
                    }
                    var barcodeInit = new BarcodeSeprator(cashier.Settings.Barcode.FormatT_Sell, BarCode, 1, 0);
                    Log.Information($"Kiosk Barcode Result \r\n Barcode:{BarCode} \r\n Format:{cashier.Settings.Barcode.FormatT_Sell} \r\n IsValid:{barcodeInit.IsValid}");

                    if (!barcodeInit.IsValid)
                    {
                        return res.AddError("بارکد نامعتبر می باشد");
                    }
                    if (token.IsCancellationRequested)
                    {
                        return res;
                    }
                    TafsilBusiness tafsil = null;
                    // The customer account is looked up by GUID first, then by the parsed code
                    // when there is no GUID or the GUID lookup finds nothing. If both fail, the
                    // model carries Guid.Empty.
                    if ((barcodeInit?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        tafsil = await TafsilBusiness.GetAsync(ContextGuid, AccEnSystem.Shop, barcodeInit.TafsilGuid, "", token);
                    }
                    if (!string.IsNullOrEmpty(barcodeInit?.TafsilCode) && tafsil == null)
                    {
                        tafsil = await TafsilBusiness.GetAsync(ContextGuid, AccEnSystem.Shop, barcodeInit.TafsilCode.ParseToLong(0), "", token);
                    }
                    if (token.IsCancellationRequested)
                    {
                        return res;
                    }
                    // This branch leaves Order unchanged, so the terminal form receives whatever
                    // order the instance already held.
                    model = new PaymentModel()
                    {
                        Sum = barcodeInit.TotalPrice,
                        CashierGuid = cashier.Guid,
                        Description = $"بابت فاکتور شماره {barcodeInit.FactorNO}",
                        TafsilGuid = tafsil?.Guid ?? Guid.Empty,
                        OrderGuid = barcodeInit.OrderGuid
                    };
                    cashier = null;
                    barcodeInit = null;
                }
                if (token.IsCancellationRequested)
                {
                    return res;
                }
                // PaymentAsync reports its own validation problems through a dialog and a Cancel
                // value, so HasError here comes from an exception caught inside it.
                var resPayment = await PaymentAsync(model, token);
                if (resPayment.HasError)
                {
                    frmKioskNotification frm = new frmKioskNotification(ContextGuid, resPayment.ErrorMessage, MessageBoxButton.OK);
                    frm.ShowDialog(Owner);
                    return res;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #region TotalBarcodeAsync
        /// <summary>
        /// Value is true only when a scale sale with a positive on-scale sum was found and handed
        /// to the sale handler. Missing barcode text or disabled scale listening returns an error
        /// instead. Exceptions are logged only, leaving value false and no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> TotalBarcodeAsync(CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<bool> res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                if (token.IsCancellationRequested)
                {
                    return res;
                }
                if (string.IsNullOrEmpty(BarCode?.Trim()) || cashier.Settings.Sell.ScaleListenEnable == false)
                {
                    return res.AddError("بارکد و یا تنظیمات نامعتبر می باشد");
                }
                var resul = await CheckTotalBarCodeAsync();
                // Merges the inner result, so its errors make HasError true below.
                res.AddReturnedValue(resul);
                if (token.IsCancellationRequested)
                {
                    return res;
                }
                if (res.HasError)
                {
                    return res;
                }
                if (resul?.value == true)
                {
                    res.value = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Resolves the barcode to a scale sale and starts processing it; it ignores the caller's
        /// cancellation token.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckTotalBarCodeAsync()
        {
            ReturnedSaveFuncInfoWithValue<bool> res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // The normalised text is kept in BarCode, so later reads see the fixed form.
                BarCode = PacketParser.Text.FixString(BarCode);
                var factor = await CLSFactor.TotalBarcodeAsync(ContextGuid, BarCode);
                res.AddReturnedValue(factor);
                // For example, a sale with SumOnScale 0, or no sale at all, returns value false
                // without adding an error.
                if (res.HasError || (factor?.value?.SumOnScale ?? decimal.Zero) <= decimal.Zero)
                {
                    return res;
                }
                // The handler is async void and is not awaited. Value true therefore means
                // processing has started, not that payment has finished.
                ucScale_Sell1_SellSelect_1(this, factor.value);
                res.value = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion

        #region ucScale_Sell1_SellSelect_1
        /// <summary>
        /// Turns a scale sale into a new order, one detail line per sale item, then sends it to
        /// payment. Its result object stays local, so failures are only logged or shown to the
        /// user.
        /// </summary>
        private async void ucScale_Sell1_SellSelect_1(object sender, IReportSales factor)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A sale with zero items is ignored silently. One with a positive count but a null
                // item list is logged, shown to the user and deleted from the scale table.
                if (null == factor || factor.Count <= 0)
                {
                    return;
                }
                if (factor.List == null)
                {
                    Log.Error("فاکتور خوانده شده از ترازو در نرم افزار حسابداری" + "\r\n" +
                              $"شماره فاکتور ترازو: {factor.FactorNo}" + "\r\n" +
                              $"نام ترازو: {factor.ScaleName}" + "\r\n" +
                              $"مبلغ فاکتور: {factor.AccountingSum:N0}" + "\r\n" +
                              $"تاریخ ثبت فاکتور: {factor.DateSh}" + "\r\n" +
                              $"MemId: {factor.MemId}" + "\r\n" +
                              $"ScaleNo: {factor.ScaleNo}" + "\r\n" +
                              $"ScaleId: {factor.ScaleId}" + "\r\n" +
                              $"فاکتور مذکور فاقد اقلام می باشد. لذا از جدول ترازو حذف خواهد شد");
                    string msg = "فاکتور انتخاب شده فاقد اقلام می باشد. لذا از جدول ترازو حذف خواهد شد";
                    var frmN = new frmKioskNotification(ContextGuid, msg, MessageBoxButton.OK);
                    frmN.ShowDialog(Owner);
                    res.AddReturnedValue(await Scale.DeleteAsync(factor.Id));
                    return;
                }
                // Every scale sale starts from a fresh default order. The customer is set only
                // when the current cashier has a shop customer GUID.
                Order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid);
                var curCus = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetCusGuidAsync(AccEnSystem.Shop);
                if ((curCus ?? Guid.Empty) != Guid.Empty)
                {
                    await Order.SetTafsilGuid(curCus.Value, AccEnSystem.Shop);
                }

                // Each item maps to its own product, falling back to the default product from
                // local settings. If neither exists, the user is notified and only that item is
                // skipped.
                foreach (var item in factor.List)
                {
                    var cfgPrd = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    Guid defPrdGuid = cfgPrd.Products.DefaultProductGuid;
                    var prd = await ProductCompactBusiness.GetAsync(ContextGuid, item.PrdGuid, AccEnSystem.Shop);
                    if (prd == null)
                    {
                        prd = await ProductCompactBusiness.GetAsync(ContextGuid, defPrdGuid, AccEnSystem.Shop);
                    }
                    if (prd == null)
                    {
                        string msg = $"کالا با کلید {item?.PrdGuid ?? Guid.Empty} یافت نشد لطفا نسبت به تعریف کالای مورد نظر و ارسال آن به ترازو اقدام نمایید و یا کالای جایگزین را تعریف نمایید";
                        frmKioskNotification frmN = new frmKioskNotification(ContextGuid, msg, MessageBoxButton.OK);
                        frmN.ShowDialog(Owner);
                        continue;
                    }
                    var maliatPercent = await GetMaliatPercentAsync(prd.Guid);
                    // Price comes from the item's accounting unit price and quantity from Qt cast
                    // to decimal. Discount comes from the product record, not from the scale.
                    var param = new InvoiceOrderAddParameters
                    {
                        ProductGuid = prd.Guid,
                        UnitPrice = item.AccountingUnitPrice,
                        Quantity = (decimal)item.Qt,
                        DiscountPercent = prd.DiscountPercent,
                        TaxPercent = maliatPercent
                    };
                    // AddDetAsync rethrows on failure, which jumps to the outer catch and abandons
                    // the remaining items and the payment.
                    await AddDetAsync(param);
                }

                // Totals come from the rebuilt Order after all lines were added.
                var model = new PaymentModel()
                {
                    Sum = Order.Sum,
                    CashierGuid = Order.UserAccGuid,
                    TafsilGuid = Order.TafsilGuid,
                    OrderGuid = Order.Guid
                };
                var resPayment = await PaymentAsync(model);
                if (resPayment.HasError)
                {
                    frmKioskNotification frmN = new frmKioskNotification(ContextGuid, resPayment.ErrorMessage, MessageBoxButton.OK);
                    frmN.ShowDialog(Owner);
                    return;
                }
                // The scale sale is marked read only after the terminal payment succeeds.
                if (resPayment.value == DialogResult.OK)
                {
                    // The sale is fetched again by Id so that MarkReadAsync receives the stored
                    // record. A Cancel from PaymentAsync's validation leaves the sale unread, so
                    // it can be scanned again.
                    var scaleFactor = await Scale.GetSaleAsync(factor.Id);
                    await Scale.MarkReadAsync(scaleFactor.value);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
        }
        #endregion

        #region AddDetAsync
        /// <summary>
        /// Gets or creates the order line for the product with the given price and quantity,
        /// honouring the add-original-price setting. It then applies a positive discount and
        /// assigns the default depot. Finally it normalises the line through EditDetAsync with the
        /// line's own resulting quantity.
        /// </summary>
        public async Task AddDetAsync(InvoiceOrderAddParameters param)
        {
            try
            {
                var cfgSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var det = await Order.GetAsync(AccEnSystem.Shop, param.ProductGuid, cfgSetting.Sells.AddOriginalPriceToOrder, param.UnitPrice, param.Quantity);
                if (param.DiscountPercent > decimal.Zero)
                {
                    await det.SetDiscountPercentAsync(AccEnSystem.Shop, param.DiscountPercent);
                }
                await det.SetDepotGuidAsync(await DepotBusiness.GetDefaultDepotGuidAsync(ContextGuid));
                // The tax flag is false, so EditDetAsync leaves the line's TaxPercent as
                // Order.GetAsync set it.
                await EditDetAsync(det, det.Quantity, param.UnitPrice, param.TaxPercent, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown after logging so the caller's loop stops instead of continuing with a
                // half-added line.
                throw;
            }

        }
        #endregion

        #region EditDetAsync
        /// <summary>
        /// Marks the line as edited and rounds quantity to three decimals, for example 1.23456
        /// becomes 1.235. A unit price of zero or less keeps the existing price. Tax is written
        /// only when isEnableTax is true. Exceptions are logged and swallowed.
        /// </summary>
        public async Task EditDetAsync(OrderDetailBusiness orderdet, decimal quantity, decimal unitPrice,decimal maliatPercent, bool isEnableTax)
        {
            try
            {
                orderdet.IsEdit = true;
                await orderdet.SetQuantityAsync(AccEnSystem.Shop, Math.Round(quantity,3));
                if (unitPrice > decimal.Zero)
                {
                    await orderdet.SetPriceAsync(AccEnSystem.Shop, unitPrice);
                }

                if (isEnableTax)
                {
                    orderdet.TaxPercent = maliatPercent;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        #endregion

        #region GetMaliatPercentAsync
        /// <summary>
        /// Returns the product's tax percent when it is positive or when the product is flagged
        /// taxable. It returns 0 for a missing product, for a non-positive percent on a non-taxable
        /// product, and on any exception.
        /// </summary>
        public async Task<decimal> GetMaliatPercentAsync(Guid prdGuid)
        {
            try
            {
                var cfg =  await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var prd = await ProductBusiness.GetAsync(ContextGuid, prdGuid);
                if (prd == null)
                {
                    return 0;
                }
                decimal percent = await prd.GetTaxPercentAsync();
                if (percent > 0 || prd.IsTax)
                {
                    return percent;
                }

                return 0;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return 0;
        }
        #endregion

        #region Payment
        /// <summary>
        /// Validates the amount and the cashier's bank, then shows the terminal dialog modally. The
        /// dialog's result becomes value. On a validation problem one notification is shown and
        /// value is Cancel, with no error added to res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<DialogResult>> PaymentAsync(PaymentModel model, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<DialogResult> res = new ReturnedSaveFuncInfoWithValue<DialogResult>();
            try
            {
                string error = "";
                if (model.Sum <= decimal.Zero)
                {
                    // A missing bank below overwrites this message, so only the last problem found
                    // is shown.
                    error = $"مبلغ وارد شده {model.Sum} صحیح نمی باشد";
                }
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                if (model.CashierGuid == Guid.Empty)
                {
                    // Fills the caller's model in place, so the terminal form receives the current
                    // cashier when none was given.
                    model.CashierGuid = cashier.Guid;
                }
                if ((cashier?.BankGuid1 ?? Guid.Empty) == Guid.Empty)
                {
                    error = "بانک موردنظر یافت نشد";
                }
                if (!string.IsNullOrEmpty(error))
                {
                    var order = new frmKioskNotification(ContextGuid, error, MessageBoxButton.OK);
                    order.ShowDialog(Owner);
                    res.value = DialogResult.Cancel;
                    return res;
                }
                // Only the cashier's first bank is used for the terminal connection.
                var bank = await BankBusiness.GetAsync(ContextGuid, cashier.BankGuid1.Value, token);
                var cfg = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);


                var config = new Pos2PC.Classes.PossConfig()
                {
                    BankName = bank.Name,
                    ConnectionType = bank?.ConnectionType ?? 0,
                    SerialPortNameIp = bank?.PortName,
                    BaudRateTcpPortNo = bank?.PortSpeed ?? 0,
                    Price = model.Sum,
                    TextOnCustomerFish = "",
                    TextOnStoreFish = "",
                    BankTafsilGuid = bank.Guid
                };
                // In Rial mode the terminal gets ten times the sum: a model Sum of 25,000 sends a
                // price of 250,000. model.Sum itself is unchanged.
                if (cfg.PcPoss.CurrencyMode == EnCurreny.Rial)
                {
                    config.Price = config.Price * 10;
                }
                if (token.IsCancellationRequested)
                {
                    return res;
                }
                // Invoke blocks until the dialog closes, so res.value is set before the method
                // returns. An exception inside is logged only and leaves value at its default.
                Owner.Invoke(new Action(() =>
                {
                    try
                    {
                        var frmPoss = new frmKioskPoss(ContextGuid, config, Order, model.Description, model);
                        res.value = frmPoss.ShowDialog(Owner);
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
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

    }
}
