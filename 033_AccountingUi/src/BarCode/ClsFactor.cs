/*
 * Turns a scanned string into a sale-report lookup, an order line (WebOrderDetail) or a stored
 * order, using the current cashier's barcode settings and the product, barcode and serial stores.
 * Barcode2StrFactorAsync is the main entry point. It starts the offline-format, serial,
 * barcode-record and product-code lookups together and waits for all of them. It then keeps the
 * distinct products they found and accepts exactly one; several are reported as errors, and when
 * there are none it can offer to define a new product. TotalBarcodeAsync and OrderBarcodeAsync
 * instead parse the string against the cashier's formats to fetch a recorded sale or order.
 * Exceptions are logged with Serilog; the public lookups fold them into their result, while
 * OrderBarcodeAsync rethrows.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Product;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state through this class.
    /// </summary>
    public class CLSFactor
    {
        /// <summary>
        /// Parses the barcode as a scale total ticket and fetches the matching sale report. It
        /// returns an empty result when nothing matches and carries the exception when one occurs.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ReportSales>> TotalBarcodeAsync(string contextGuid, string barcode)
        {
            ReturnedSaveFuncInfoWithValue<ReportSales> ret = new ReturnedSaveFuncInfoWithValue<ReportSales>();
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                // With all three total formats disabled the result comes back with no value and no
                // error, and the report service is never resolved.
                if (!cashier.Settings.Barcode.BarcodeT1 && !cashier.Settings.Barcode.BarcodeT2 && !cashier.Settings.Barcode.BarcodeT3)
                {
                    return ret;
                }

                var serviceReports = ScaleInitializer.ServiceProvider.GetService<ReportsService>();
                var serviceReadSale = ScaleInitializer.ServiceProvider.GetService<Message_ReadSaleService>();
                // Formats are tried in the order T1, T2, T3, and the first one whose parse is
                // valid ends the method. If a string fits two enabled formats, the lower-numbered
                // slot decides which sale is fetched.
                if (cashier.Settings.Barcode.BarcodeT1)
                {
                    // The third argument is the slot number (1 here, 2 and 3 below), and the
                    // slot's amount setting is passed as a decimal together with its control
                    // setting.
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.FormatT1, barcode, 1, Convert.ToDecimal(cashier.Settings.Barcode.MablaghT1), cashier.Settings.Barcode.ContorolT1);
                    if (cls.IsValid)
                    {
                        // The parsed fields identify the ticket: scale number (cast to int),
                        // memory address, factor number as text, date, line count and total price.
                        var _ret = await serviceReports.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(), cls.Tarikh, cls.RadiCount, cls.TotalPrice);
                        ret.AddReturnedValue(_ret);
                        return ret;
                    }
                }
                if (cashier.Settings.Barcode.BarcodeT2)
                {
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.FormatT2, barcode, 2, Convert.ToDecimal(cashier.Settings.Barcode.MablaghT2), cashier.Settings.Barcode.ContorolT2);
                    if (cls.IsValid)
                    {
                        var _ret = await serviceReports.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(), cls.Tarikh, cls.RadiCount, cls.TotalPrice);
                        ret.AddReturnedValue(_ret);
                        return ret;
                    }
                }
                if (cashier.Settings.Barcode.BarcodeT3)
                {
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.FormatT3, barcode, 3, Convert.ToDecimal(cashier.Settings.Barcode.MablaghT3), cashier.Settings.Barcode.ContorolT3);
                    if (cls.IsValid)
                    {
                        var _ret = await serviceReports.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(), cls.Tarikh, cls.RadiCount, cls.TotalPrice);
                        ret.AddReturnedValue(_ret);
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            // Reached when no enabled format accepted the string, or after an exception was logged
            // and added to the result.
            return ret;
        }
        /// <summary>
        /// Builds an order line from a barcode already parsed by one of the offline formats. It
        /// returns null if anything throws, so the caller's result then has no value.
        /// </summary>
        private static async Task<WebOrderDetail> ReturnOfflineBarCode1_3Async(string contextGuid, BarcodeSeprator cls)
        {
            WebOrderDetail ret = new WebOrderDetail();
            try
            {
                ProductCompactBusiness qproduct = null;
                // A blank code skips the exact lookup, so qproduct stays null.
                if (cls.Code.Trim() != "")
                {
                    qproduct = await ProductCompactBusiness.GetAsync(contextGuid, cls.Code, EnSystem.POS, status: true);
                }
                // Retries with the code rendered as a number. For example, if "00457" is not found
                // and parses to 457, the lookup is repeated with "457".
                if (qproduct == null && Utilities.ParseToLong(cls.Code, 0) > 0)
                {
                    qproduct = await ProductCompactBusiness.GetAsync(contextGuid, Utilities.ParseToLong(cls.Code, 0).ToString(), EnSystem.POS, status: true);
                }
                // The default depot is used regardless of the cashier, unlike the barcode-record
                // and product-code lookups.
                ret.DepotGuid = await DepotBusiness.GetDefaultDepotGuidAsync(contextGuid);
                ret.Price = cls.UnitPrice;
                // When no product was found the line keeps Guid.Empty, which makes
                // Barcode2StrFactorAsync treat this source as having found nothing.
                ret.ProductGuid = qproduct?.Guid ?? Guid.Empty;
                ret.Quantity = cls.Weight;

                // A price encoded in the barcode wins; the product's own prices are consulted only
                // when that price is zero or negative and a product exists.
                if (ret.Price <= 0 && qproduct != null)
                {
                    var prices = await qproduct.GetAllPricesAsync();
                    if (prices != null && prices.Any())
                    {
                        foreach (var item in prices)
                        {
                            if ((item?.Price ?? 0) <= 0)
                            {
                                continue;
                            }

                            // Example: a stored price of 12500 with PriceZarib 1.5 gives 18750.
                            // Math.Round to 0 digits rounds midpoints to the even integer.
                            ret.Price = Math.Round(item.Price * cls.PriceZarib, 0);
                            // The first stored price that yields a positive result stops the loop;
                            // a zero result moves on to the next price.
                            if (ret.Price > 0)
                            {
                                break;
                            }
                        }
                    }
                }

                // A barcode with no positive weight is counted as one unit.
                if (ret.Quantity <= 0)
                {
                    ret.Quantity = 1;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret = null;
            }
            return ret;
        }
        /// <summary>
        /// Resolves a scanned string to a single order line by running the four lookups
        /// concurrently and reconciling their results. Cancellation, errors and ambiguity leave
        /// value unset. When nothing is found, it may prompt the user on owner to define the
        /// product.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> Barcode2StrFactorAsync(string contextGuid, CacheBaseForm owner, OrderBusiness order, string barCode, CancellationToken token, IMenuAccess menu)
        {
            ReturnedSaveFuncInfoWithValue<WebOrderDetail> ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                // Normalises the input so the lookups all see the same text; a null barcode
                // becomes "".
                barCode = barCode?.FixString()?.Trim() ?? "";
                AccGlobalSettings g = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                ScaleSettings scaleSetting = await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid);
                // Each call starts its lookup immediately and none is awaited here, so all four
                // run at the same time.
                var getbycodeTask = CLSFactor.CheckByProductCodeAsync(contextGuid, owner, barCode, token);
                var getbyBarcodeTask = CLSFactor.CheckByBarCodeAsync(contextGuid, order, barCode, token);
                var getbySerialTask = CLSFactor.CheckBySerialAsync(contextGuid, barCode, token);
                var offlineBarcodeTask = CLSFactor.CheckOfflineAsync(contextGuid, order, barCode, token);
                var tasks = new Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>>[]
                {
                    offlineBarcodeTask, getbySerialTask, getbyBarcodeTask, getbycodeTask
                };
                // WhenAll waits for every lookup. The product-code lookup may hold a selection
                // dialog open, so the combined answer can wait on the user.
                var results = await Task.WhenAll(tasks);

                // Merging every result's messages into ret makes HasError true if any single
                // lookup failed or was cancelled.
                ret.AddReturnedValue(results);

                // Any error or cancellation returns before a product is chosen, with value unset.
                if (ret.HasError || token.IsCancellationRequested)
                {
                    return ret;
                }
                // Only results that actually named a product take part in the choice.
                var item = results?.Where(_ => (_.value?.ProductGuid ?? Guid.Empty) != Guid.Empty)?.Distinct();
                var vals = new List<WebOrderDetail>();
                if (item != null && item.Any())
                {

                    foreach (var _item in item)
                    {
                        // Deduplicates by ProductGuid, so two sources that point at the same
                        // product count once. For example, a barcode record and a product code
                        // that both resolve to product X give one entry.
                        if (_item?.value != null && vals.SingleOrDefault(q => q.ProductGuid == _item.value.ProductGuid) == null)
                        {
                            vals.Add(_item.value);
                        }
                    }
                }
                // More than one distinct product is treated as ambiguous. value stays unset, and
                // an error line is added for each source naming the product it found.
                if (vals?.Count() > 1)
                {
                    await ret.AddErrorAsync(" " + "برای کد".GetTranslate() + " (" + barCode + ") " + "بیش از یک نتیجه یافت شد.".GetTranslate(), "");


                    // The tasks have already completed, so these awaits return at once. Messages
                    // follow the order offline, serial, barcode, product code.
                    var offlineBarcode = await offlineBarcodeTask;
                    if (offlineBarcode?.value != null)
                    {
                        var prd = await ProductCompactBusiness.GetAsync(contextGuid, offlineBarcode.value.ProductGuid, EnSystem.POS);
                        await ret.AddErrorAsync("نتیجه جستجو بر اساس بارکد آفلاین:".GetTranslate() + " " + prd?.Name, "");
                    }


                    var getbySerail = await getbySerialTask;
                    if (getbySerail?.value != null)
                    {
                        var prd = await ProductCompactBusiness.GetAsync(contextGuid, getbySerail.value.ProductGuid, EnSystem.POS);
                        await ret.AddErrorAsync("نتیجه جستجو بر اساس سریال:".GetTranslate() + " " + prd?.Name, "");
                    }


                    var getbyBarcode = await getbyBarcodeTask;
                    if (getbyBarcode?.value != null)
                    {
                        var prd = await ProductCompactBusiness.GetAsync(contextGuid, getbyBarcode.value.ProductGuid, EnSystem.POS);
                        await ret.AddErrorAsync("نتیجه جستجو بر اساس بارکد:".GetTranslate() + " " + prd?.Name, "");
                    }


                    var getbycode = await getbycodeTask;
                    if (getbycode?.value != null)
                    {
                        var prd = await ProductCompactBusiness.GetAsync(contextGuid, getbycode.value.ProductGuid, EnSystem.POS);
                        await ret.AddErrorAsync("نتیجه جستجو بر اساس کد کالا:".GetTranslate() + " " + prd?.Name, "");
                    }
                }
                else if ((vals?.Count() ?? 0) == 1)
                {
                    // Exactly one distinct product: its line, with the depot, quantity and price
                    // set by the source that found it, becomes the result.
                    ret.value = vals.Single();
                }
                else
                {

                    // No product found. The conditions short-circuit, so the question box is shown
                    // only when the alarm setting is on and the barcode parses to a positive
                    // number.
                    if ((ret.value?.ProductGuid ?? Guid.Empty) == Guid.Empty &&
                        g.Products.BarcodeSettings.BarcodeAlarmIfNotDefined &&
                        Utilities.ParseToLong(barCode, 0) > 0 &&
                        MessageBox.Show(owner, "هیج کالایی با کد یا بارکد '" + barCode + "' در سیستم وجود ندارد مایل به تعریف این کالا هستید ؟",
                        "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        ProductBusiness ent = await ProductBusiness.GenerateNewWithDefaultsAsync(contextGuid).ConfigureAwait(true);
                        // The product form is opened for a new product built with defaults, and
                        // the scanned barcode is passed to it.
                        var frm = await FRMproduct.GetFactoryAsync(contextGuid, ent, menu, barCode, null);
                        if (frm.ShowDialog(owner) == DialogResult.OK)
                        {
                            // After the product is saved, the barcode is resolved again through
                            // the fallback lookup, which tries zero-prefixed variants.
                            ret.value = await _Barcode2FactorWhenBarCodeNotDefinedAsync(contextGuid, order, barCode);
                        }
                        else
                        {
                            frm.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are logged and returned inside the result, never thrown to the
                // caller.
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Tries the cashier's offline barcode formats 1 to 3 on the scanned string and builds a
        /// line from the first one that parses validly.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckOfflineAsync(string contextGuid, OrderBusiness order, string barCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                var g = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (cashier == null)
                {
                    // With no current cashier this returns null instead of an empty result object.
                    return null;
                }

                // Slots are tried in order 1, 2, 3; the first valid parse returns, so later slots
                // are not examined.
                if (cashier.Settings.Barcode.Barcode1)
                {
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.Format1, barCode, cashier.Settings.Barcode.Vazn1.ParseToDecimal(0, 3), cashier.Settings.Barcode.Vahed1, cashier.Settings.Barcode.Ctrl1);
                    if (cls?.IsValid == true)
                    {
                        // value is null here if ReturnOfflineBarCode1_3Async failed, so this
                        // source then counts as having found nothing.
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }
                if (cashier.Settings.Barcode.Barcode2)
                {
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.Format2, barCode, cashier.Settings.Barcode.Vazn2.ParseToDecimal(0, 3), cashier.Settings.Barcode.Vahed2, cashier.Settings.Barcode.Ctrl2);
                    if (cls?.IsValid == true)
                    {
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }
                if (cashier.Settings.Barcode.Barcode3)
                {
                    BarcodeSeprator cls = new BarcodeSeprator(cashier.Settings.Barcode.Format3, barCode, cashier.Settings.Barcode.Vazn3.ParseToDecimal(0, 3), cashier.Settings.Barcode.Vahed3, cashier.Settings.Barcode.Ctrl3);
                    if (cls?.IsValid == true)
                    {
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckBySerialAsync(string contextGuid, string serialNumber, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                var g = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                PrdSerialBusiness qq = await PrdSerialBusiness.GetAsync(contextGuid, serialNumber);
                if (qq != null)
                {
                    Log.Error("Please implement serial number exit from list of total serials.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Looks the string up as a stored barcode record and prices the line according to that
        /// record's price type.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckByBarCodeAsync(string contextGuid, OrderBusiness order, string barCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                AccGlobalSettings g = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                BarcodeBusiness barcode = await BarcodeBusiness.GetAsync(contextGuid, barCode, token);
                if (barcode is not null)
                {
                    // Depot comes from the barcode record, then the cashier's depot, then
                    // Guid.Empty. Quantity is the quantity stored on the barcode record.
                    ret.value = new WebOrderDetail
                    {
                        DepotGuid = barcode.DepotGuid ?? cashier.DepotGuid ?? Guid.Empty,
                        ProductGuid = barcode.PrdGuid,
                        Quantity = (double)barcode.Quantity,
                    };
                    // The product is loaded for the chosen depot, so the prices below are read for
                    // that depot.
                    var product = await ProductCompactBusiness.GetAsync(contextGuid, barcode.PrdGuid, EnSystem.POS, ret.value.DepotGuid, "", token, true);
                    if (product is not null)
                    {
                        // If the product record is missing, the line keeps no price. With
                        // FactorPrice (the order's price type), the price also stays unset when the order has no
                        // price type.
                        switch (barcode.Type)
                        {
                            // ComboPrice prices by the barcode record's own price type, using
                            // Guid.Empty when the record has none.
                            case BarcodePriceType.ComboPrice:
                                ret.value.Price = await product.GetSellAsync(barcode.PriceTypeGuid ?? Guid.Empty, g.Sells.AddOriginalPriceToOrder, token);
                                break;
                            case BarcodePriceType.FactorPrice:
                                if ((order?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                                {
                                    ret.value.Price = await product.GetSellAsync(order.PriceTypeGuid.Value, g.Sells.AddOriginalPriceToOrder, token);
                                }
                                break;
                            // FixedPrice uses the price stored on the barcode record and ignores
                            // the product's prices.
                            case BarcodePriceType.FixedPrice:
                                ret.value.Price = barcode.Price;
                                break;
                            // Any other type falls back to the product's Sell1 price.
                            default:
                                ret.value.Price = product.Sell1;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Looks the string up as a product code, then as code variants with a selection dialog.
        /// The dialog runs on owner's UI thread, and this method waits until it closes.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckByProductCodeAsync(string contextGuid, CacheBaseForm owner, string productCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                // BeginInvoke below needs the form's window handle, so this polls every 100 ms
                // until it exists. It gives up if the form is disposed or the token is cancelled.
                while (!owner.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (owner.IsDisposed || token.IsCancellationRequested)
                    {
                        // A cancelled result here carries an error, which makes
                        // Barcode2StrFactorAsync return without choosing a product.
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                    }
                }
                AccGlobalSettings g = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                var ent = await ProductCompactBusiness.GetAsync(contextGuid, productCode, EnSystem.POS, true, "", null, token);
                if (ent != null)
                {
                    // An exact code match is used directly with the cashier's depot and the
                    // default sell quantity, and no price is set.
                    ret.value = new WebOrderDetail()
                    {
                        DepotGuid = cashier.DepotGuid ?? Guid.Empty,
                        ProductGuid = ent.Guid,
                        Quantity = g.Sells.OrderSellDefaultQT
                    };
                }
                // Without an exact match, three variants are tried. For example, code "123" gives
                // "123+1", "123+2" and "123+3", each looked up first as a product code and then as
                // a barcode record's product.
                if (ret.value == null)
                {
                    var ent_add = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+1", EnSystem.POS, true, "", null, token);
                    if (ent_add == null)
                    {
                        var barcode = await BarcodeBusiness.GetAsync(contextGuid, productCode + "+1", token);
                        if (barcode != null)
                        {
                            ent_add = await ProductCompactBusiness.GetAsync(contextGuid, barcode.PrdGuid, EnSystem.POS, token: token);
                        }
                    }
                    var ent_add2 = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+2", EnSystem.POS, true, "", null, token);
                    if (ent_add2 == null)
                    {
                        var barcode = await BarcodeBusiness.GetAsync(contextGuid, productCode + "+2", token);
                        if (barcode != null)
                        {
                            ent_add2 = await ProductCompactBusiness.GetAsync(contextGuid, barcode.PrdGuid, EnSystem.POS, token: token);
                        }
                    }
                    var ent_add3 = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+3", EnSystem.POS, true, "", null, token);
                    if (ent_add3 == null)
                    {

                        var barcode = await BarcodeBusiness.GetAsync(contextGuid, productCode + "+3", token);
                        if (barcode != null)
                        {
                            ent_add3 = await ProductCompactBusiness.GetAsync(contextGuid, barcode.PrdGuid, EnSystem.POS, token: token);
                        }
                    }



                    // The dialog is shown only if at least one candidate was found; otherwise
                    // value stays null.
                    if ((ent?.Guid ?? Guid.Empty) != Guid.Empty ||
                        (ent_add?.Guid ?? Guid.Empty) != Guid.Empty ||
                        (ent_add2?.Guid ?? Guid.Empty) != Guid.Empty ||
                        (ent_add3?.Guid ?? Guid.Empty) != Guid.Empty)
                    {
                        // Checked again because the variant lookups above may have taken long
                        // enough for the form to close or the scan to be cancelled.
                        if (owner.IsDisposed)
                        {
                            return ret.AddError(EnSystem.POS, "owner is Disposed!");
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                        }
                        // The dialog receives the three candidates in order, and any of them may
                        // be null.
                        var frm = new FRMMultibarcode(contextGuid, ent_add, ent_add2, ent_add3);
                        // The completion source lets this async method wait for a dialog that runs
                        // later on the UI thread.
                        var taskComplation = new TaskCompletionSource<bool>();
                        // BeginInvoke only queues the callback on owner's UI thread and returns
                        // immediately. The await below is what waits.
                        owner.BeginInvoke(new Action(() =>
                        {
                            // The finally completes the task whether the dialog returns, is
                            // cancelled or throws, so the await can never hang.
                            try
                            {
                                if (frm.ShowDialog(owner) == DialogResult.OK)
                                {
                                    // Only an OK result fills value. If Data is not a
                                    // ProductMicroBusiness, the cast throws and is logged, and
                                    // value stays null.
                                    ret.value = new WebOrderDetail
                                    {
                                        DepotGuid = cashier.DepotGuid ?? Guid.Empty,
                                        ProductGuid = ((ProductMicroBusiness)frm.Data).Guid,
                                        Quantity = g.Sells.OrderSellDefaultQT
                                    };
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                            finally { taskComplation.TrySetResult(true); }
                        }));
                        // Once this completes, any value set inside the callback is visible to the
                        // return below.
                        await taskComplation.Task;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Fallback lookup used after a product is defined for an unknown barcode. It tries the
        /// barcode as given, then a zero-padded or zero-stripped form, and builds a one-unit line.
        /// </summary>
        private static async Task<WebOrderDetail> _Barcode2FactorWhenBarCodeNotDefinedAsync(string contextGuid, OrderBusiness order, string BarCode)
        {
            var ret = new WebOrderDetail();
            try
            {
                ProductCompactBusiness qproduct = await ProductCompactBusiness.GetAsync(contextGuid, BarCode, EnSystem.POS, status: true);
                // Variants are tried only when the exact lookup failed and the string has at least
                // two characters.
                if (!string.IsNullOrEmpty(BarCode) && BarCode.Length > 1 && (qproduct?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    // First variant adds a leading zero. For example, "4567" is retried as
                    // "04567".
                    if (((await ProductCompactBusiness.GetAsync(contextGuid, "0" + BarCode, EnSystem.POS, status: true))?.Guid ?? Guid.Empty) != Guid.Empty)
                    {
                        qproduct = await ProductCompactBusiness.GetAsync(contextGuid, "0" + BarCode, EnSystem.POS, status: true);
                    }
                    else
                    {
                        // The substring is Substring(1, Length - 1), which drops the first
                        // character; for example, "04567" becomes "4567". The match is kept only
                        // if the barcode starts with "0", although the lookup itself runs first.
                        if (((await ProductCompactBusiness.GetAsync(contextGuid, BarCode.Substring(BarCode.Length - (BarCode.Length - 1), BarCode.Length - 1), EnSystem.POS, status: true))?.Guid ?? Guid.Empty) != Guid.Empty && BarCode.Substring(0, 1) == "0")
                        {
                            qproduct = await ProductCompactBusiness.GetAsync(contextGuid, BarCode.Substring(BarCode.Length - (BarCode.Length - 1), BarCode.Length - 1), EnSystem.POS, status: true);
                        }
                    }
                }
                if ((qproduct?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    // null signals that no form of the barcode matched a product.
                    return null;
                }

                var g = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                // A price is set only when the order has a price type; otherwise Price keeps the
                // WebOrderDetail default.
                if ((order?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.Price = await qproduct.GetSellAsync(order.PriceTypeGuid.Value, g.Sells.AddOriginalPriceToOrder);
                }

                ret.ProductGuid = qproduct.Guid;
                ret.Quantity = 1;
                // Quantity is always 1 and the depot is the default depot here.
                ret.DepotGuid = await DepotBusiness.GetDefaultDepotGuidAsync(contextGuid);
            }
            catch (Exception ex)
            {
                // An exception is only logged, and the partly filled detail is still returned.
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Reads an order-reference barcode and loads the matching stored order. It returns null
        /// when the sell format is disabled, the parse fails, no order matches or the token is
        /// cancelled.
        /// </summary>
        public static async Task<OrderBusiness> OrderBarcodeAsync(string contextGuid, string barcode, CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (!cashier.Settings.Barcode.BarcodeT_Sell || token.IsCancellationRequested)
                {
                    return null;
                }
                // Parsed with the sell-order format as slot 1, with a zero amount and an empty
                // control string.
                var cls = new BarcodeSeprator(cashier.Settings.Barcode.FormatT_Sell, barcode, 1, 0, "");
                if (!cls.IsValid || token.IsCancellationRequested)
                {
                    return null;
                }
                // The factor number and order type both come from the parsed barcode; Guid.Empty
                // means no such order.
                var orderGuid = await OrderBusiness.GetById2Async(true, token, "", contextGuid, cls.FactorNO, cls.OrderType);
                if (orderGuid == Guid.Empty || token.IsCancellationRequested)
                {
                    return null;
                }
                return await OrderBusiness.GetAsync(contextGuid, orderGuid, cls.OrderType, true, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike the other methods, the exception is rethrown after logging, so callers
                // must handle it.
                throw;
            }
        }
    }
}
