/*
 * Turns a scanned barcode string into sale data for the point of sale: a whole scale receipt, a
 * single order line, or a stored order. TotalBarcodeAsync and OrderBarcodeAsync parse the code
 * with the current cashier's receipt or sale formats through BarcodeSeprator, then load the
 * matching sale report or order. Barcode2StrFactorAsync runs four lookups at once (offline scale
 * label, serial, registered barcode, product code). It accepts the result only when exactly one of
 * them names a product, and otherwise reports the clash or offers to define a new product. Each
 * lookup reads the local settings and current cashier for the given contextGuid, and the
 * product-code lookup and new-product path show dialogs on the owner form.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using FormCustom.Cache;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using AccountingUi.Products.Preprice;
using AccountingUi.Products.Product;
using AccountingUi.Products.ProductGroup;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Serilog;
using PacketParser.Json_API.Entities;
using EntityCache.Business.GetData;
using EntityCache.Business.Sell;
using EntityCache.EntityUtils;
using PrintV6.Classes;
using Telerik.WinControls.UI;
using AccountingUi.Sell.ReadSale;
using EntityCache.Business.SellAccount;
using EntityCache.DataBase;
using EntityCache.QueryHelper;
using FormCustom.PersistLayer;
using FormCustom.PersistLayer.Database;
using WeltaTix;
using PacketParser.BusinessLayer.PropertyView;
using PacketParser.Interface;
using PacketParser.Plugin;
using PacketParser.Plugin.AccountingInvoice;
using PacketParser.Services;
using ProductDAL.Access.Road;
using ScaleUi_CSharp.Services.Entites;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Static helpers only; nothing is kept between calls, so every method re-reads settings and
    /// cashier data through contextGuid.
    /// </summary>
    public class CLSFactor
    {
        /// <summary>
        /// Parses a receipt barcode against up to three receipt formats T1, T2 and T3, in that
        /// order, and returns the sale report for the first format that parses. Example: with T1
        /// off and T2 on, a code valid under FormatT2 is read with type 2 and MablaghT2, and T3 is
        /// never tried. When no format is enabled or none parses, the result carries no value and
        /// no error; an exception is logged and stored in the result instead of thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ReportSales>> TotalBarcodeAsync(string contextGuid, string barcode)
        {
            ReturnedSaveFuncInfoWithValue<ReportSales> ret = new ReturnedSaveFuncInfoWithValue<ReportSales>();
            try
            {
                #region 6/28/2024 اضافه شد برای جلوگیری از خواندن بار کد در کلاینت

                var cashierT = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                // With all three receipt formats disabled, scanned receipts are not read here, so
                // the empty result returns before any service is resolved.
                if (!cashierT.Settings.Barcode.BarcodeT1 && !cashierT.Settings.Barcode.BarcodeT2 && !cashierT.Settings.Barcode.BarcodeT3)
                {
                    return ret;
                }
                // Resolved from the shared ScaleInitializer container; the lookups below need it,
                // so the container must be set up before the first scan.
                var ReadSaleService = ScaleInitializer.ServiceProvider.GetService<ReportsService>();
                ScaleInitializer.ServiceProvider.GetService<Message_ReadSaleService>();

                #endregion

                BarcodeSeprator cls;
                // After the scanned code come the format's type number (1, 2 or 3), then its
                // amount and control settings from the cashier.
                if (cashierT.Settings.Barcode.BarcodeT1)
                {
                    cls = new BarcodeSeprator(cashierT.Settings.Barcode.FormatT1, barcode, 1m, (decimal)cashierT.Settings.Barcode.MablaghT1,
                        cashierT.Settings.Barcode.ContorolT1);
                    if (cls.IsValid)
                    {
                        // Scale number, memory address, factor number as text, Tarikh, RadiCount
                        // and total price parsed from the code identify the stored sale; returning
                        // right away keeps later formats from replacing a match.
                        ret.AddReturnedValue(await ReadSaleService.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(),
                            cls.Tarikh, cls.RadiCount, cls.TotalPrice));

                        return ret;
                    }
                }

                if (cashierT.Settings.Barcode.BarcodeT2)
                {
                    cls = new BarcodeSeprator(cashierT.Settings.Barcode.FormatT2, barcode, 2m, (decimal)cashierT.Settings.Barcode.MablaghT2,
                        cashierT.Settings.Barcode.ContorolT2);
                    if (cls.IsValid)
                    {
                        ret.AddReturnedValue(await ReadSaleService.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(),
                            cls.Tarikh, cls.RadiCount, cls.TotalPrice));
                        return ret;
                    }
                }

                if (cashierT.Settings.Barcode.BarcodeT3)
                {
                    cls = new BarcodeSeprator(cashierT.Settings.Barcode.FormatT3, barcode, 3m, (decimal)cashierT.Settings.Barcode.MablaghT3,
                        cashierT.Settings.Barcode.ContorolT3);
                    if (cls.IsValid)
                    {
                        ret.AddReturnedValue(await ReadSaleService.GetSaleAsync((int)cls.ScaleNO, cls.MemoryAddress, cls.FactorNO.ToString(),
                            cls.Tarikh, cls.RadiCount, cls.TotalPrice));
                        return ret;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        #region OfflineBarCode

        /// <summary>
        /// Builds an order line from a parsed offline scale label. The product is looked up first
        /// by the label's code as written. When that fails, it is looked up by the code's numeric
        /// value, so leading zeros drop out: "00123" parses to 123 and is looked up as "123". A
        /// missing product leaves ProductGuid empty rather than failing. Returns null only when an
        /// exception is thrown.
        /// </summary>
        private static async Task<WebOrderDetail> ReturnOfflineBarCode1_3Async(string contextGuid, BarcodeSeprator cls)
        {
            WebOrderDetail wod = new();
            ProductCompactBusiness pb = null;

            try
            {
                // A blank code skips the direct lookup and goes straight to the numeric retry.
                if (cls.Code.Trim() != "")
                    pb = await ProductCompactBusiness.GetAsync(contextGuid, cls.Code);
                if (pb == null)
                {
                    if (Utilities.ParseToLong(cls.Code, 0) > 0)
                        pb = await ProductCompactBusiness.GetAsync(contextGuid, Utilities.ParseToLong(cls.Code, 0).ToString());
                }

                // Price and weight come straight from the label; the depot is the default depot,
                // not the cashier's.
                wod.DepotGuid = await DepotBusiness.GetDefaultDepotGuidAsync(contextGuid);
                wod.Price = cls.UnitPrice;
                wod.ProductGuid = pb?.Guid ?? Guid.Empty;
                wod.Quantity = cls.Weight;

                // A label without a unit price takes the first positive list price, Sell1 through
                // Sell8, scaled by PriceZarib and rounded by Math.Round's default to-even rule.
                // Example: Sell1 0, Sell2 1500 and PriceZarib 0.5 give 750, and the later steps
                // leave it unchanged. If every scaled price is zero or less, the price stays
                // non-positive.
                if (wod.Price <= 0 && pb != null)
                {
                    #region 6/28/2024 اضافه شد به خاطر محاسبه قیمت بعد از خواندن بارکد

                    wod.Price = Math.Round(pb.Sell1 * cls.PriceZarib);
                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell2 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell3 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell4 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell5 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell6 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell7 * cls.PriceZarib);
                    }

                    if (wod.Price <= 0)
                    {
                        wod.Price = Math.Round(pb.Sell8 * cls.PriceZarib);
                    }

                    #endregion
                }

                // A label with no weight counts as one unit, so the line never carries a zero or
                // negative quantity.
                if (wod.Quantity <= 0)
                    wod.Quantity = 1;

                return wod;
            }
            catch (Exception e)
            {
                // null, not an empty line, tells the caller that building the line failed.
                Log.Error(e, "");
                return null;
            }
        }

        /// <summary>
        /// Resolves a scanned string into one order line. The code is normalized, then the offline
        /// label, serial, registered barcode and product code lookups run concurrently and are all
        /// awaited. Exactly one hit with a product becomes the result. More than one adds an error
        /// naming what each lookup found, and none may lead to creating the product. Exceptions are
        /// logged and stored in the returned object rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> Barcode2StrFactorAsync(string contextGuid, CacheBaseForm owner,
            OrderBusiness order, string barCode, CancellationToken token, IMenuAccess menu)
        {

            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                // null becomes an empty string, so each lookup and each message below gets a
                // non-null code.
                barCode = barCode?.FixString()?.Trim() ?? "";
                var globalSetting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var scaleOption = await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid);

                // All four tasks are started before any await so they overlap. The product code
                // lookup may wait on a dialog queued to the owner's UI thread, so the caller must
                // not block that thread while waiting on this method.
                var taskCheckByProductCode = CheckByProductCodeAsync(contextGuid, owner, order, barCode, token);
                var taskCheckByBarCode = CheckByBarCodeAsync(contextGuid, order, barCode, token);
                var taskCheckBySerial = CheckBySerialAsync(contextGuid, order, barCode, token);
                var taskCheckOffline = CheckOfflineAsync(contextGuid, order, barCode, token);
                // Result order in ls follows the argument order here, not the order in which the
                // lookups were started.
                var ls = (await Task.WhenAll(taskCheckOffline, taskCheckBySerial
                    , taskCheckByBarCode, taskCheckByProductCode)).ToList();

                ret.AddReturnedValue(ls);

                // An error on the merged result or a cancelled token ends the call before the
                // results are compared.
                if (ret.HasError || token.IsCancellationRequested)
                {
                    return ret;
                }

                // Only results that name a product count; a lookup that matched nothing has no
                // value or an empty ProductGuid and is ignored.
                var lstResult = ls.Where(p => (p.value?.ProductGuid ?? Guid.Empty) != Guid.Empty);
                var cnt = lstResult?.Count() ?? 0;
                // For an ambiguous code, the method does not guess; the error lists each lookup's
                // product name instead. The tasks are already complete, so awaiting them again
                // only reads their results. Example: a code that is both a registered barcode and
                // another product's code yields the clash message plus one barcode line and one
                // product code line.
                if (cnt > 1)
                {
                    await ret.AddErrorAsync(" " + Utilities.GetTranslate("[برای کد]") + " (" + barCode + ") " +
                                            Utilities.GetTranslate("[بیش از یک نتیجه یافت شد.]"));
 
                    var retOffline = await taskCheckOffline;
                    if (retOffline?.value != null)
                    {
                        var findByOfflineBarCodePc = await ProductCompactBusiness.GetAsync(contextGuid, retOffline.value.ProductGuid);

                        await ret.AddErrorAsync(Utilities.GetTranslate("[نتیجه جستجو بر اساس بارکد آفلاین:]") + " " + findByOfflineBarCodePc?.Name);
                    }

                    var retSerial = await taskCheckBySerial;
                    if (retSerial?.value != null)
                    {
                        var findBySerialNumberPc = await ProductCompactBusiness.GetAsync(contextGuid, retSerial.value.ProductGuid);
                        await ret.AddErrorAsync(Utilities.GetTranslate("[نتیجه جستجو بر اساس سریال:]") + " " + findBySerialNumberPc?.Name);
                    }

                    var retBarCode = await taskCheckByBarCode; //جستجو براساس بارکد
                    if (retBarCode?.value != null)
                    {
                        var findByBarCodePc = await ProductCompactBusiness.GetAsync(contextGuid, retBarCode.value.ProductGuid);

                        await ret.AddErrorAsync(Utilities.GetTranslate("[نتیجه جستجو بر اساس بارکد:]") + " " + findByBarCodePc?.Name);
                    }

                    var retProductCode = await taskCheckByProductCode;
                    if (retProductCode?.value != null)
                    {
                        var findByProductCodePc = await ProductCompactBusiness.GetAsync(contextGuid, retProductCode.value.ProductGuid);

                        await ret.AddErrorAsync(Utilities.GetTranslate("[نتیجه جستجو بر اساس کد کالا:]") + " " + findByProductCodePc?.Name);
                    }
                    return ret;

                }

                // A single match from any one lookup is used as it is, including its price and
                // quantity.
                if (cnt == 1)
                {
                    ret.value = lstResult.Single().value;
                }
                else//بار کدی که برای هیج کالایی تعریف نشده باشد
                {
                    // The define-new-product prompt appears only when nothing matched, the barcode
                    // alarm setting is on, and the code parses to a positive number; a code such
                    // as "ABC" gets no prompt and returns a result without a value.
                    if ((ret.value?.ProductGuid ?? Guid.Empty) == Guid.Empty
                        && globalSetting.Products.BarcodeSettings.BarcodeAlarmIfNotDefined
                        && Utilities.ParseToLong(barCode, 0) > 0)
                    {
                        var dr = MessageBox.Show(owner, "[هیج کالایی با کد یا بارکد ]'" + barCode + "' [در سیستم وجود ندارد مایل به تعریف این کالا هستید ؟]",
                            "[پیغام سیستم]", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1);

                        if (dr == DialogResult.Yes)
                        {
                            // A new product is generated with defaults and opened in the product
                            // form, with the scanned code passed along.
                            var oo =await ProductBusiness.GenerateNewWithDefaultsAsync(contextGuid,default(EnSystem));
                            var fr = new FRMproduct(contextGuid, oo, barCode, menu);
                            if (fr.ShowDialog(owner) == DialogResult.OK)
                            {
                                // After the user confirms the form, the code is resolved again
                                // through the fallback lookup, which returns null when the product
                                // still cannot be found.
                                ret.value = await _Barcode2FactorWhenBarCodeNotDefinedAsync(contextGuid, order, barCode);
                            }
                            else
                            {
                                fr.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Tries the cashier's three offline label formats 1, 2 and 3 in order. The first one that
        /// parses is turned into an order line, and no later format is tried. The weight, unit and
        /// control settings for each format come from the cashier. A code that fits no enabled
        /// format gives a result with no value and no error.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckOfflineAsync(string contextGuid,
            OrderBusiness order, string barCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                await LocalSettingBusiness.GetSettingAsync(contextGuid); ;// یک بار هم برای ایجاد کردن در کش است
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (cashier == null)
                {
                    // Without a cashier this returns null rather than an empty result object.
                    return null;
                }

                //اگر تعریف کرده باشد بار کد روی کالا
                BarcodeSeprator cls;
                if (cashier.Settings.Barcode.Barcode1)
                {
                    cls = new(cashier.Settings.Barcode.Format1, barCode, Utilities.ParseToDecimal(cashier.Settings.Barcode.Vazn1, 0, 3), cashier.Settings.Barcode.Vahed1, cashier.Settings.Barcode.Ctrl1);
                    if (cls?.IsValid == true)
                    {
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }

                if (cashier.Settings.Barcode.Barcode2)
                {
                    cls = new(cashier.Settings.Barcode.Format2, barCode, Utilities.ParseToDecimal(cashier.Settings.Barcode.Vazn2, 0, 3),
                        cashier.Settings.Barcode.Vahed2, cashier.Settings.Barcode.Ctrl2);
                    if (cls?.IsValid == true)
                    {
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }

                if (cashier.Settings.Barcode.Barcode3)
                {
                    cls = new(cashier.Settings.Barcode.Format3, barCode, Utilities.ParseToDecimal(cashier.Settings.Barcode.Vazn3, 0, 3),
                        cashier.Settings.Barcode.Vahed3, cashier.Settings.Barcode.Ctrl3);
                    if (cls?.IsValid == true)
                    {
                        ret.value = await ReturnOfflineBarCode1_3Async(contextGuid, cls);
                        return ret;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Looks up the scanned text as a product serial. A found serial only writes a log entry;
        /// the returned result carries no order line either way, so in the caller this lookup never
        /// counts as a match.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckBySerialAsync(string contextGuid,
            OrderBusiness order, string serialNumber, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();
            try
            {
                var globalSetting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                var PrsbClass = await PrdSerialBusiness.GetAsync(contextGuid,serialNumber);

                if (PrsbClass != null)
                {
                    Log.Error("Please implement serial number exit from list of total serials.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Looks up the code in the registered barcode table and builds a line from that record:
        /// its product and quantity, and its depot, falling back to the cashier's depot and then to
        /// an empty Guid.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckByBarCodeAsync(string contextGuid,
            OrderBusiness order, string barCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();

            try
            {
                var globalSetting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                var barcode = await BarcodeBusiness.GetAsync(contextGuid, barCode, token);
                if (barcode != null)
                {
                    ret.value = new WebOrderDetail()
                    {
                        DepotGuid = barcode.DepotGuid ?? cashier.DepotGuid ?? Guid.Empty,
                        ProductGuid = barcode.PrdGuid,
                        Quantity = barcode.Quantity,
                    };

                    // The product is loaded for selling in the context of the current order, which
                    // the pricing calls below also use.
                    var pc = await ProductCompactBusiness.GetAsync(contextGuid, barcode.PrdGuid, EnSystem.SELL, order);

                    // When the product is missing, the line keeps its default price. Otherwise the
                    // barcode's Type picks the source: Unit1 uses the barcode's own price type,
                    // ProductDefifined uses the order's price type, and Defifined uses the fixed
                    // price stored on the barcode. Any other value falls back to Sell1.
                    if (pc != null)
                        switch (barcode.Type)
                        {
                            case BarcodePriceType.Unit1:
                                ret.value.Price = await pc.GetSellAsync(barcode.PriceType, globalSetting.Sells.AddOriginalPriceToOrder);
                                break;
                            case BarcodePriceType.ProductDefifined:
                                ret.value.Price = await pc.GetSellAsync(order.PriceType, globalSetting.Sells.AddOriginalPriceToOrder);
                                break;
                            case BarcodePriceType.Defifined:
                                ret.value.Price = barcode.Price;
                                break;
                            default:
                                ret.value.Price = pc.Sell1;//برای سازگاری با نسخه قبلی
                                break;
                        }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Matches the code against product codes. An exact match becomes a line with the cashier's
        /// depot and the default sale quantity. Otherwise the variants code+"+1", "+2" and "+3" are
        /// looked up, and if any exists the user picks one in a dialog on the owner form.
        /// Cancellation or a disposed owner ends the call with an error result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebOrderDetail>> CheckByProductCodeAsync(string contextGuid,
            CacheBaseForm owner, OrderBusiness order, string productCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrderDetail>();

            try
            {
                // BeginInvoke below needs a window handle, so this polls every 100 ms until the
                // owner has one, giving up if the owner is disposed or the token is cancelled.
                while (!owner.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (owner.IsDisposed || token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);

                var pcByProductCode = await ProductCompactBusiness.GetAsync(contextGuid, productCode);
                if (pcByProductCode != null)
                {
                    ret.value = new WebOrderDetail()
                    {
                        DepotGuid = cashier.DepotGuid ?? Guid.Empty,
                        ProductGuid = pcByProductCode.Guid,
                        Quantity = setting.Sells.OrderSellDefaultQT
                    };
                }

                if (ret.value == null)
                {
                    // Example: code "120" searches "120+1", "120+2" and "120+3"; each variant not
                    // found is passed to the dialog as null.
                    var pcByProductCodeAdd1 = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+1", EnSystem.SELL, true, "", null, token);
                    var pcByProductCodeAdd2 = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+2", EnSystem.SELL, true, "", null, token);
                    var pcByProductCodeAdd3 = await ProductCompactBusiness.GetAsync(contextGuid, productCode + "+3", EnSystem.SELL, true, "", null, token);
                    if (pcByProductCode != null && pcByProductCode?.Guid != Guid.Empty
                        || pcByProductCodeAdd1 != null && pcByProductCodeAdd1?.Guid != Guid.Empty
                        || pcByProductCodeAdd2 != null && pcByProductCodeAdd2?.Guid != Guid.Empty
                        || pcByProductCodeAdd3 != null && pcByProductCodeAdd3?.Guid != Guid.Empty)
                    {
                        // Checked again because the variant lookups take time, during which the
                        // form may have closed.
                        if (owner.IsDisposed)
                        {
                            return ret.AddError(EnSystem.SELL, "owner is Disposed!");
                        }

                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        var frm = new FRMMultibarcode(contextGuid, pcByProductCodeAdd1, pcByProductCodeAdd2, pcByProductCodeAdd3);
                        // Bridges the UI-thread dialog back to this async method; the result is
                        // set in finally, so the await below completes even when the dialog
                        // throws.
                        var taskComplation = new TaskCompletionSource<bool>();
                        // The dialog must run on the owner's UI thread; BeginInvoke queues it
                        // there and returns immediately.
                        owner.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                // Only OK sets a line; cancelling the dialog leaves the result
                                // without a value, which the caller treats as no match.
                                if (frm.ShowDialog(owner) == DialogResult.OK)
                                {
                                    ret.value = new WebOrderDetail()
                                    {
                                        DepotGuid = cashier.DepotGuid ?? Guid.Empty,
                                        ProductGuid = frm.Data.Guid,
                                        Quantity = setting.Sells.OrderSellDefaultQT
                                    };
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }
                            finally
                            {
                                taskComplation.TrySetResult(true);
                            }
                        }));
                        await taskComplation.Task;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Resolves a code after the user has defined a product for it. The exact code is tried
        /// first, then the code with a leading zero added, then, for codes starting with zero, the
        /// code with that zero removed: "0123" is retried as "00123" and then as "123". The line
        /// gets the order's price type for its price, quantity 1 and the default depot. Returns
        /// null when no product is found; an exception is logged and the line built so far is
        /// returned.
        /// </summary>
        private static async Task<WebOrderDetail> _Barcode2FactorWhenBarCodeNotDefinedAsync(string contextGuid, OrderBusiness order, string BarCode)
        {


            WebOrderDetail wod = new WebOrderDetail();
            ProductCompactBusiness pb = null;
            try
            {
                pb = await ProductCompactBusiness.GetAsync(contextGuid, BarCode);

                //حدف بار تنها بار کد
                if (!string.IsNullOrEmpty(BarCode) && BarCode.Length > 1)
                {
                    if ((pb?.Guid ?? Guid.Empty) == Guid.Empty)
                    {
                        if ((await ProductCompactBusiness.GetAsync(contextGuid, "0" + BarCode))?.Guid != Guid.Empty)
                        {
                            pb = await ProductCompactBusiness.GetAsync(contextGuid, "0" + BarCode);
                        }
                        else if ((await ProductCompactBusiness.GetAsync(contextGuid, BarCode.Substring(BarCode.Length - (BarCode.Length - 1), BarCode.Length - 1)))?.Guid != Guid.Empty
                            && BarCode.Substring(0, 1) == "0")
                        {
                            pb = await ProductCompactBusiness.GetAsync(contextGuid, BarCode.Substring(BarCode.Length - (BarCode.Length - 1), BarCode.Length - 1));
                        }
                    }
                }

                if ((pb?.Guid ?? Guid.Empty) == Guid.Empty)
                    return null;


                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                // Price follows the order's price type and the original-price setting, the same
                // rule the barcode lookup uses for product-defined barcodes.
                wod.Price = await pb.GetSellAsync(order.PriceType, setting.Sells.AddOriginalPriceToOrder);
                wod.ProductGuid = pb.Guid;
                wod.Quantity = 1;
                wod.DepotGuid = await DepotBusiness.GetDefaultDepotGuidAsync(contextGuid);


            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return wod;

        }

        #endregion

        /// <summary>
        /// Reads a sale barcode and loads the stored order it points to. Returns null when sale
        /// barcodes are disabled for the cashier, when the code does not fit FormatT_Sell, or when
        /// no order matches the parsed factor number and order type. Unlike the other entry points,
        /// an exception here is logged and then rethrown to the caller.
        /// </summary>
        public static async Task<OrderBusiness> OrderBarcodeAsync(string contextGuid, string barcode, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (!cashier.Settings.Barcode.BarcodeT_Sell)
                {
                    return null;
                }

                // Sale barcodes are parsed as type 1 with a zero amount and an empty control
                // setting; only FactorNO and OrderType are used afterwards.
                var cls = new BarcodeSeprator(cashier.Settings.Barcode.FormatT_Sell, barcode, 1m, 0, "");
                if (!cls.IsValid)
                {
                    return null;
                }

                // This step maps the factor number and order type to the order's Guid; an empty
                // Guid means no such order exists.
                var ss = await OrderBusiness.GetById2Async(true, token, "", contextGuid, cls.FactorNO, cls.OrderType);
                if (ss == Guid.Empty)
                {
                    return null;
                }

                return await OrderBusiness.GetAsync(contextGuid, ss, cls.OrderType, true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
