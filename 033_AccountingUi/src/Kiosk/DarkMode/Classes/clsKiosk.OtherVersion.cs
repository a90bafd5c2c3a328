/*
 * Turns a scanned scale total barcode into a paid kiosk sale. TotalBarcodeAsync checks the
 * cashier's scale-listen setting, and CheckTotalBarCodeAsync resolves the barcode to a scale sale.
 * The private handler then builds a fresh order from that sale's lines through AddDetAsync and
 * EditDetAsync, with tax from GetMaliatPercentAsync. PaymentAsync shows the bank POS form for the
 * order total, and only an OK result lets the scale sale be marked read. The Order property is the
 * shared state: the handler replaces it before adding lines, and AddDetAsync and PaymentAsync act
 * on whatever order it holds at that moment.
 */
using AccountingUi.BarCode;
using AccountingUi.Kiosk.DarkMode.Forms;
using AccountingUi.Sell_.Classes;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Classes;
using PacketParser.Scale.Entities.Interfaces.Reports;
using PacketParser.Settings.Accounting;
using Pos2PC;
using Pos2PC.Classes;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Classes
{
    /// <summary>
    /// Holds the context, owner form, scale reports service and current order that the methods here
    /// read; dialogs are shown modally over Owner.
    /// </summary>
    public class clsKiosk : IHasContext
    {
        public string ContextGuid { get;private set; }
        public CacheBaseForm Owner { get; private set; }
        public ReportsService Scale { get; private set; }
        public OrderBusiness Order { get; private set; }
        /// <summary>
        /// Only stores the four arguments; the order given here is replaced each time a scale sale
        /// is loaded.
        /// </summary>
        public clsKiosk(string contextGuid, CacheBaseForm owner, OrderBusiness order, ReportsService _service)
        {
            try
            {
                ContextGuid = contextGuid;
                Owner = owner;
                Scale = _service;
                Order = order;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }
        /// <summary>
        /// Returns value true only when the trimmed barcode is non-empty, the cashier has scale
        /// listening on, and the barcode matched a scale sale with a positive total. Exceptions are
        /// logged and swallowed, so the caller gets false with no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> TotalBarcodeAsync(string barcode)
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                if (!string.IsNullOrEmpty(barcode?.Trim()) && cashier.Settings.Sell.ScaleListenEnable)
                {
                    var rr = await CheckTotalBarCodeAsync(barcode.Trim());
                    // An error from the check, including a caught exception, is passed up and
                    // value stays false.
                    res.AddReturnedValue(rr); if (res.HasError) return res;
                    if (rr?.value == true) { res.value = true; }
                }

            }
            catch (Exception e) { Log.Error(e, ""); }

            return res;
        }
        /// <summary>
        /// Returns true once a positive-total sale was found and its loading started. A null result
        /// or a SumOnScale of 0 or less gives false without an error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckTotalBarCodeAsync(string code)//برای بررسی یک بارکد و خواندن تفکیک کدینگ و ریز مبالغ
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                
                code = Text.FixString(code);
                var bill = await CLSFactor.TotalBarcodeAsync(ContextGuid, code);
                res.AddReturnedValue(bill);

                if (res.HasError || (bill?.value?.SumOnScale ?? 0) <= 0) return res;

                // The handler is async void and not awaited, so it runs only up to its first await
                // before this returns. True means loading has started, not that the order was
                // built or paid, and the handler's failures never reach this result.
                ucScale_Sell1_SellSelect_1(this, bill.value);
                res.value = true;

            }
            catch (Exception e) { Log.Error(e, ""); res.AddReturnedValue(e); }
            return res;
        }

        /// <summary>
        /// Builds a new kiosk order from the scale sale's lines and takes payment for it. A null
        /// sale or a Count of 0 or less ends silently. A sale whose Count is positive but whose
        /// List is null is logged, shown to the user and deleted from the scale table. Errors are
        /// logged here and not returned.
        /// </summary>
        private async void ucScale_Sell1_SellSelect_1(object sender, IReportSales factor)//برای خواندن یک فاکتور خاص ترازو
        {


            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (factor == null || factor.Count <= 0) return;



                if (factor.List == null)
                {
                    Log.Error("فاکتور خوانده شده از ترازو در نرم افزار حسابداری\r\n" +
                         $"شماره فاکتور ترازو: {factor.FactorNo}\r\n" +
                                          $"نام ترازو: {factor.ScaleName}\r\n" +
                                          $"مبلغ فاکتور: {factor.AccountingSum:N0}\r\n" +
                         $"تاریخ ثبت فاکتور: {factor.DateSh}\r\n" +
                         $"MemId: {factor.MemId}\r\n" +
                         $"ScaleNo: {factor.ScaleNo}\r\n" +
                         $"ScaleId: {factor.ScaleId}\r\n" +
                         $"فاکتور مذکور فاقد اقلام می باشد. لذا از جدول ترازو حذف خواهد شد");
                   
                    

                    string mesa = "فاکتور انتخاب شده فاقد اقلام می باشد. لذا از جدول ترازو حذف خواهد شد";

                    frmKioskNotification frm = new frmKioskNotification(ContextGuid, mesa, MessageBoxButton.OK);
                    frm.ShowDialog(Owner);


                    res.AddReturnedValue(await Scale.DeleteAsync(factor.Id));

                    return;
                }



                // A fresh order is generated for every scale sale, so lines from an earlier sale
                // do not carry over into this one.
                Order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Kiosk, Document.AccountingDoc, ENSource.ApplicationTemplate, null, "", null, true, true, "");

                var Cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var cusg = await Cashier.GetCusGuidAsync(EnSystem.Kiosk);

                // The cashier's kiosk customer is attached only when one is set; a null or empty
                // Guid leaves the order as generated.
                if ((cusg ?? Guid.Empty) != Guid.Empty)
                {
                    await Order.SetTafsilGuid(cusg.Value, EnSystem.Kiosk, false);
                }


                foreach (var item in factor.List)
                {
                    var sett = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    var defPrdGuid = sett.Products.DefaultProductGuid;
                    var prd = await ProductCompactBusiness.GetAsync(ContextGuid, item.PrdGuid, EnSystem.Kiosk, null, "", default, true);
                    // A product unknown locally falls back to the default product from local
                    // settings, so the line is still sold under that product at the scale's price.
                    if (prd == null)
                    {
                        prd = await ProductCompactBusiness.GetAsync(ContextGuid, defPrdGuid, EnSystem.Kiosk, null, "", default, true);

                    }

                    // When neither lookup finds a product, the user is told and the line is
                    // skipped, so the order can still be paid without it.
                    if (prd == null)
                    {
                        var mesa = $"کالا با کلید {item?.PrdGuid ?? Guid.Empty} یافت نشد لطفا نسبت به تعریف کالای مورد نظر و ارسال آن به ترازو اقدام نمایید و یا کالای جایگزین را تعریف نمایید";
                        frmKioskNotification frm = new frmKioskNotification(ContextGuid, mesa, MessageBoxButton.OK);
                        frm.ShowDialog(Owner);
                        continue;
                    }


                    var prdmaliat = await GetMaliatPercentAsync(prd.Guid);

                  

                    // Price and quantity come from the scale line, and the discount comes from the
                    // product record. For example, a line with Qt 1.25 at a unit price of 80000
                    // gives quantity 1.25 and price 80000.
                    var newdetail = new InvoiceOrderAddParameters
                    {
                        ProductGuid = prd.Guid,
                        UnitPrice = item.AccountingUnitPrice,
                        Quantity = Convert.ToDecimal(item.Qt),

                        DiscountPercent = prd.DiscountPercent,

                        TaxPercent = prdmaliat
                    };

                    // AddDetAsync rethrows, so a failure on any line jumps to the catch below and
                    // the remaining lines and the payment are not attempted.
                    await AddDetAsync(newdetail);

                }

                // A failed payment shows its message. A Cancel, including the one PaymentAsync
                // returns after its own validation message, returns quietly.
                var pay = await PaymentAsync("");
                if (pay.HasError)
                {
                    frmKioskNotification ult = new frmKioskNotification(ContextGuid, pay.ErrorMessage, MessageBoxButton.OK);
                    ult.ShowDialog(Owner);
                    return;
                }
                if (pay.value != DialogResult.OK) return;

                var factord = await Scale.GetSaleAsync(factor.Id);
                // Marked read only after every line has been added and the order paid, so a failure
                // while building or paying the order leaves the scale sale unread and it can be loaded again.
                await Scale.MarkReadAsync(factord.value);// تنظیم وضعیت فاکتور های خوانده شده به ترازو جدید
            }
            catch (Exception e) { Log.Error(e, ""); res.AddReturnedValue(e); }

        }

        /// <summary>
        /// Gets the order line for the product with the given price and quantity, applies a
        /// positive discount and sets the default depot. It then passes the line through
        /// EditDetAsync with the line's own quantity. Exceptions are logged and rethrown so the
        /// caller stops.
        /// </summary>
        public async Task AddDetAsync(InvoiceOrderAddParameters param)
        {
            try
            {
                var sett = await  LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var det = await Order.GetAsync(EnSystem.Kiosk, param.ProductGuid, sett.Sells.AddOriginalPriceToOrder, param.UnitPrice, param.Quantity);
                if (param.DiscountPercent > 0)
                {
                    await det.SetDiscountPercentAsync(EnSystem.Kiosk, param.DiscountPercent);
                }

                // Each line gets the default depot from DepotBusiness, not a depot taken from the
                // scale.
                await det.SetDepotGuidAsync(await DepotBusiness.GetDefaultDepotGuidAsync(ContextGuid));

              
                await EditDetAsync(det, det.Quantity, param.UnitPrice, param.TaxPercent, false);
            }
            catch (Exception e) { Log.Error(e, ""); throw; }

        }
        /// <summary>
        /// Marks the line as edited, then sets the quantity and, if positive, the price. The tax
        /// percent is written only when isEnableTax is true. Failures are logged and swallowed, so
        /// callers continue as if it succeeded.
        /// </summary>
        public async Task EditDetAsync(OrderDetailBusiness orderdet, decimal quantity, decimal unitPrice, decimal maliatPercent, bool isEnableTax)
        {
            try
            {
                orderdet.IsEdit = true;
                // Rounded to three decimals with the default banker's rounding, e.g. 1.23456
                // becomes 1.235 and 1.2345 becomes 1.234.
                await orderdet.SetQuantityAsync(EnSystem.Kiosk, Math.Round(quantity, 3));

                // A zero or negative price leaves the line's existing price in place.
                if (unitPrice > 0)
                {
                    await orderdet.SetPriceAsync(EnSystem.Kiosk, unitPrice);
                }

                if (isEnableTax)
                {
                    orderdet.TaxPercent = maliatPercent;
                }

            }
            catch (Exception e) { Log.Error(e, ""); }
        }
        /// <summary>
        /// Returns the product's tax percent when it is positive or the product is flagged IsTax,
        /// otherwise 0. A missing product or any exception also yields 0. For example, a percent of
        /// 9 returns 9, while 0 on an untaxed product returns 0.
        /// </summary>
        public async Task<decimal> GetMaliatPercentAsync(Guid prdGuid)
        {
            try
            {
                await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var prd = await ProductBusiness.GetAsync(ContextGuid, prdGuid);
                if (prd == null) return 0;

                var itemMaliatPercent = await prd.GetTaxPercentAsync();

                if (itemMaliatPercent > 0 || prd.IsTax)
                {
                    return itemMaliatPercent;
                }

            }
            catch (Exception e) { Log.Error(e, ""); }

            return 0;
        }

        /// <summary>
        /// Checks the order total and the cashier's first bank, then shows the bank POS form for
        /// the order sum and returns its dialog result. A validation failure shows a message and
        /// returns Cancel with no error; an exception is returned as an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<DialogResult>> PaymentAsync(string desc)
        {
            ReturnedSaveFuncInfoWithValue<DialogResult> res = new ReturnedSaveFuncInfoWithValue<DialogResult>();
            try
            {
                string mesa = "";
                if (Order.Sum <= 0)
                {
                    mesa = $"مبلغ وارد شده {Order.Sum} صحیح نمی باشد";
                }

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var bank1 = cashier?.BankGuid1;
                // Checked after the sum, so if both checks fail only the bank message is shown.
                if ((bank1 ?? Guid.Empty) == Guid.Empty)
                {
                    mesa = "بانک موردنظر یافت نشد";
                }

                if (!string.IsNullOrEmpty(mesa))
                {
                    frmKioskNotification ik = new frmKioskNotification(ContextGuid, mesa, MessageBoxButton.OK);
                    ik.ShowDialog(Owner);
                    res.value = DialogResult.Cancel;
                    return res;
                }

                var bank = await BankBusiness.GetAsync(ContextGuid, bank1.Value);

                // Connection settings come from the bank record; a missing connection type, port
                // or speed falls back to the enum default, null or 0. The amount charged is the
                // full Order.Sum.
                var banConfig = new PossConfig()
                {
                    BankName = bank.Name,
                    ConnectionType = bank?.ConnectionType ?? default(EnumConnectionType),
                    SerialPortNameIp = bank?.PortName,
                    BaudRateTcpPortNo = bank?.PortSpeed ?? 0,
                    Price = Order.Sum,
                    TextOnCustomerFish = "",
                    TextOnStoreFish = "",
                    BankTafsilGuid = bank.Guid,
                };


                var payForm = new frmKioskPoss(ContextGuid, banConfig, Order, desc);
                // The modal form's result is returned unchanged; the scale handler treats only OK
                // as paid.
                var diag = payForm.ShowDialog(Owner);

                res.value = diag;
                return res;

            }
            catch (Exception e) { Log.Error(e, ""); res.AddReturnedValue(e); }

            return res;
        }
    }
}
