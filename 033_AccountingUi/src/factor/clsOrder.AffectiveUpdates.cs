/*
 * Static helpers that run invoice (order) actions from the WinForms UI: deleting a batch of orders
 * along with their linked records, printing or exporting an order through the report factory,
 * marking orders as SanadAffective or KardexAffective, opening the coupon manager, turning a key
 * press into decimal text, and linking a sell-back order to its reference sell order. Most methods
 * return a ReturnedSaveFuncInfo that collects errors, warnings and caught exceptions instead of
 * throwing. Exceptions are logged with Serilog. The class holds no fields. Each call loads what it
 * needs from business objects keyed by contextGuid, so calls do not depend on each other's order.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.DiscountCoupon;
using AccountingUi.Factor.Assistance;
using AccountingUi.Report.Filter_Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.ACC.Sanad;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coupons;
using EntityCache.Business.Accounting.Destination;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Utility;
using LK.Access;
using PrintV6;
using PrintV6.UI;
using Serilog;
using Stimulsoft.Report;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using PacketParser.Models;
using PacketParser.Models.ClientSetting;
using PacketParser.Settings.Accounting;
using PacketParser.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    /// <summary>
    /// Has no fields, so every method depends only on its arguments and on lookups through
    /// contextGuid.
    /// </summary>
    public static class clsOrder
    {
        /// <summary>
        /// حذف فاکتور
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, IWin32Window owner, List<Guid> selectOrderGuid,Document factorType)
        {
            // Runs in two phases. The first loop checks every selected order and collects its
            // linked records, returning at the first failure, so nothing is removed if any order
            // fails a check. The prompts then ask once per kind of linked record, and the second
            // loop removes the orders.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty selection returns an empty result without asking the user
                // anything.
                if (selectOrderGuid?.Any() != true)
                    return res;

                // Button2 (No) is the default, so pressing Enter on the prompt cancels the whole
                // removal.
                if (MessageBox.Show(owner, "مایل به حذف فاکتور (های)انتخاب شده هستید؟", "هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                    return res;


                // The four linked-record lists are used only for their counts in the prompts
                // below; lst keeps the loaded orders for the second phase.
                List<Guid> lstAghsat = new List<Guid>();
                List<ReceptionBusiness> lstReceptions = new List<ReceptionBusiness>();
                List<PardakhtBusiness> lstPardakhts = new List<PardakhtBusiness>();
                List<TolidBusiness> lstTolids = new List<TolidBusiness>();
                List<OrderBusiness> lst = new List<OrderBusiness>();
                foreach (var v in selectOrderGuid)
                {
                    // One missing order stops the whole batch. For example, with three guids where
                    // the second is not found, an error is returned and none of the three is
                    // removed, because removal only happens later.
                    var orderBusiness = await OrderBusiness.GetAsync(contextGuid, v, factorType);
                    if (orderBusiness == null)
                    {
                        res.AddError(EnSystem.Acc, "فاکتور موردنظر یافت نشد");
                        return res;
                    }
                    // The order's sanad number is resolved first, so its status can be checked; a
                    // SanadSt.Daemi status blocks removal of the whole batch.
                    var num = await orderBusiness.GetSanadNumberAsync();
                    var sanadStatus =
                        await SanadBusiness.GetSanadStBySanadNoAsync(contextGuid, EnSystem.Acc, num);
                    if (sanadStatus == SanadSt.Daemi)
                    {
                        res.AddError(EnSystem.Acc, "سند مربوط به این برگه(ها) ی فاکتور دائمی شده است،امکان حذف وجود ندارد");
                        return res;
                    }

                    // The permission check happens per order, and the error names the failing
                    // order by its GetId2Async number.
                    if (! await orderBusiness.CanDeleteAsync())
                    {
                        res.AddError(EnSystem.Acc,
                            $"شما سطح دسترسی جهت حذف فاکتور شماره{await orderBusiness.GetId2Async()} را ندارید.");
                        return res;
                    }

                    // This status check applies only when the cached source is not DotNetOffline.
                    // There, an order in any of the three listed ServerStatus values blocks the
                    // batch; an offline source skips the check.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.DotNetOffline)
                    {
                        if (orderBusiness.ServerStatus == ServerStatusForClient.FetchedByOfflineClient ||
                            orderBusiness.ServerStatus == ServerStatusForClient.ConfirmedByWebService ||
                            orderBusiness.ServerStatus == ServerStatusForClient.UnConfirmedByWebService)
                        {
                            res.AddError(EnSystem.Acc, $" شما مجاز به ابطال فاکتور با وضعیت {PacketParser.Utilities.GetDisplay(orderBusiness.ServerStatus)} (فاکتور شماره {await orderBusiness.GetId2Async()}) نمی باشید");
                            return res;
                        }
                    }

                    lst.Add(orderBusiness);
                    // A reception counts only when its guid is set and ReceptionSumAsync is
                    // positive, so a linked reception that sums to zero does not trigger the
                    // reception prompt.
                    if (orderBusiness.ReceptionGuid != null && orderBusiness.ReceptionGuid != Guid.Empty && await orderBusiness.ReceptionSumAsync() > 0)
                    {
                        lstReceptions.Add(await orderBusiness.GetReceptionAsync());
                    }

                    if (orderBusiness.PardakhtGuid != null && orderBusiness.PardakhtGuid != Guid.Empty && await orderBusiness.PardakhtSumAsync() > 0)
                    {
                        lstPardakhts.Add(await orderBusiness.GetPardakhtAsync());
                    }

                    // Aghsat is counted by a non-empty guid alone, with no sum check, unlike
                    // reception and Pardakht.
                    if (orderBusiness.AghsatGuid != null && orderBusiness.AghsatGuid != Guid.Empty)
                    {
                        lstAghsat.Add(orderBusiness.AghsatGuid.Value);
                    }

                    // Tolid is looked up by the order's own Guid; when found, it is set on the
                    // loaded order instance (passing null as the second argument) that the second
                    // phase later removes.
                    var tolid = await TolidBusiness.GetAsync(contextGuid, orderBusiness.Guid);
                    if (tolid != null)
                    {
                        await orderBusiness.SetTolidAsync(tolid,null);
                        lstTolids.Add(tolid);
                    }
                    
                }

                
                // These flags default to false, so a kind with no linked records is never flagged
                // for deletion. Each answer applies to every order in the batch.
                var deleteAghsat = false;
                var deleteTolid = false;
                var deleteReceptions = false;
                var deletePardakht = false;

                if (lstAghsat.Count > 0)
                {
                    // Yes deletes the linked Aghsat, No removes the orders but keeps the Aghsat,
                    // and Cancel returns before any order is removed.
                    switch (MessageBox.Show(owner,
                                "تعداد " + lstAghsat.Count +
                                "  فاکتور از لیست فاکتورهای انتخابی دارای اقساط هستند مایل به حذف اقساط متصل به فاکتور هستید؟",
                                "پیغام سیستم", MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Yes:
                            deleteAghsat = true;
                            break;
                        case DialogResult.No:
                            deleteAghsat = false;
                            break;
                        case DialogResult.Cancel:
                            return res;
                    }
                }

                // Follows the same Yes/No/Cancel pattern; the count is the number of orders with a
                // positive reception sum, one per order.
                if (lstReceptions.Count > 0)
                {
                    switch (MessageBox.Show(owner,
                                "مایل به حذف تعداد " + lstReceptions.Count + " برگه دریافت متصل به این فاکتور (ها) هستید؟",
                                "پیغام سیستم", MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Yes:
                            deleteReceptions = true;
                            break;
                        case DialogResult.No:
                            deleteReceptions = false;
                            break;
                        case DialogResult.Cancel:
                            return res;
                    }
                }

                // Same pattern for Pardakht; Cancel here still returns before anything is removed,
                // even if earlier prompts were answered Yes.
                if (lstPardakhts.Count > 0)
                {
                    switch (MessageBox.Show(owner,
                                "مایل به حذف تعداد " + lstPardakhts.Count + " برگه پرداخت متصل به این فاکتور (ها) هستید؟",
                                "پیغام سیستم", MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Yes:
                            deletePardakht = true;
                            break;
                        case DialogResult.No:
                            deletePardakht = false;
                            break;
                        case DialogResult.Cancel:
                            return res;
                    }
                }

                // The last prompt; only after all applicable prompts are answered without Cancel
                // does removal start.
                if (lstTolids.Count > 0)
                {
                    switch (MessageBox.Show(owner,
                                "تعداد " + lstTolids.Count +
                                "  فاکتور از لیست فاکتورهای انتخابی دارای تولید هستند مایل به حذف تولید متصل به فاکتور هستید؟",
                                "پیغام سیستم", MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Yes:
                            deleteTolid = true;
                            break;
                        case DialogResult.No:
                            deleteTolid = false;
                            break;
                        case DialogResult.Cancel:
                            return res;
                    }
                }

                
                // Orders are removed one at a time, in selection order. A failed RemoveAsync
                // result is added to res, and the loop goes on to the next order.
                foreach (var orderBusiness in lst)
                {
                    // Every order gets a filter built from the same four answers.
                    var orderFilter = new OrderRemoveFilter
                    {
                        IsDeleteAghsat = deleteAghsat,
                        IsDeletePardakht = deletePardakht,
                        IsDeleteReception = deleteReceptions,
                        IsDeleteTolid = deleteTolid,
                    };

                    // Validation messages are merged into the shared res. Once any order adds a
                    // warning or information message, the check below stays true for each later
                    // order, and the dialog shows everything gathered so far.
                    res.AddReturnedValue(
                        (await orderBusiness.CheckValidationAsync()));

                    if (res.HasWarning || res.HasInformation)
                    {
                        FrmShowErrorMessage frm =
                            new FrmShowErrorMessage(contextGuid, res,
                                "مایل به ابطال " + orderBusiness.FactorType.GetDisplay() + " هستید؟",
                                MessageBoxButtons.YesNo);

                        FormCustom.Utilities.CheckVisibility(owner);
                        // Declining returns at once; orders already removed earlier in this loop
                        // stay removed.
                        if (frm.ShowDialog(owner) != DialogResult.Yes)
                            return res;
                    }
                    
                    res.AddReturnedValue(await orderBusiness.RemoveAsync(orderFilter: orderFilter));
                }
                
                
            }
            catch (Exception exception)
            {
                // The exception is logged and added to res, so callers get it as part of the
                // result rather than as a thrown error.
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, IWin32Window owner, Guid selectOrderGuid, Document factorType)
        {
            // Wraps the single guid in a one-item list, so a single removal shows the same prompts
            // and checks as a batch.
            return await RemoveAsync(contextGuid, owner, new List<Guid>() { selectOrderGuid }, factorType);
        }

        private static async Task PrintAsync(
            OrderPrintConfig config,
            StiType type,
            bool isDesign)
        {
            // Builds a separate report for the requested template type, so each call prints
            // independently of the caller's main report.
            var report = await ReportGenerator.GetFactoryAsync(
        config.ContextGuid,
        type,
        dictionaryVariable: null);

            // The report is bound to the order through SanadGuid. The barcode is generated again
            // for each call and is the only entry in the dictionary variables.
            report.SanadGuid = config.Order.Guid;

            // بارکد
            string barcodeValue = await config.Order.GenerateBarcodeAsync();

            report.DictionaryVariable = new Dictionary<string, string>
    {
        { "OrderBarcode", barcodeValue }
    };

            // Opens the designer instead of printing when isDesign is true; otherwise prints to
            // config.Owner.
            if (isDesign) await report.DesignAsync();
            else await report.PrintAsync(config.Owner);
        }

        public static async Task PrintAsync(OrderPrintConfig config)
        {
            // The `using var` declaration disposes the monitor when the method returns, so it
            // covers the whole print.
            using var monitor = new JaegerMonitor(nameof(PrintAsync));

            // A null config or Order throws before the try block, so this is the only failure that
            // reaches the caller; later exceptions are logged and swallowed.
            if (config == null || config.Order == null) throw new ArgumentNullException("Order is null for Print!!!");

            try
            {
                // The current cashier's print settings (AskWouldYouLikeToPrint, FRMPrint and
                // OrderSellCountPrint) choose which branch below runs.
                var cls = await CashierBusiness.GetCurrentCashierAsync(config.ContextGuid);
                
                var factorName = config.Order.FactorType.GetDisplay();
                int orderNumber = await config.Order.GetId2Async();
                // This is the name pattern given to the export. For example, an order whose
                // GetId2Async returns 15 gives the display name of its factor type, followed by
                // the word for "number", followed by 15.
                var patternName = $"{factorName} شماره {orderNumber}";

                // بارکد
                string barcodeValue = await config.Order.GenerateBarcodeAsync();

                // A null Print counts as true; only an explicit false skips printing and exporting
                // entirely.
                if (!config.Print.HasValue || config.Print.Value)
                {
                    //دریافت تنظیمات چاپ
                    await LocalSettingBusiness.GetSettingAsync(config.ContextGuid);

                    // The main report uses config.Type and carries the same barcode variable that
                    // the FRMPrint form is given below.
                    var cls2 = await ReportGenerator.GetFactoryAsync(config.ContextGuid, config.Type);
                    cls2.SanadGuid = config.Order.Guid;
                    cls2.DictionaryVariable = new Dictionary<string, string>
                    {
                        { "OrderBarcode", barcodeValue }
                    };

                    var nameM = await config.Order.GetFullNameAsync();
                    // With AskWouldYouLikeToPrint set, the output goes through the FRMPrint form
                    // or an export; otherwise it prints directly, possibly with several templates
                    // for sell orders.
                    if (cls.Settings.Print.AskWouldYouLikeToPrint)
                    {


                        FRMPrint frmo = new FRMPrint(contextGuid: config.ContextGuid
                            , stiType: config.Type, orderGuid: config.Order.Guid, orderType: config.Order.FactorType,
                                dictionaryVariable: cls2.DictionaryVariable);

                        // For a Motefareghe customer, the stored SanadPrintBusiness is loaded or a
                        // new one is created. config.Name is used only when the stored name is
                        // empty, while Tel, Mob and Address are always overwritten from config.
                        if (config.IsCustomerMotefareghe)
                        {
                            var bu = await SanadPrintBusiness.GetAsync(config.ContextGuid, config.Order.Guid,
                                         config.Order.FactorType) ?? new SanadPrintBusiness(config.ContextGuid);

                            if (string.IsNullOrEmpty(bu?.Name))
                                bu.Name = config.Name;

                            bu.AsGuid = config.Order.Guid;
                            bu.AsType = config.Order.Type;
                            bu.Tel = config.Tell;
                            bu.Mob = config.Mobile;
                            bu.Address = config.Address;

                            frmo.CustomerMotefareghe = bu;
                            frmo.IsSaveMotefareghe = true;
                        }



                        // Without a Format, the report is designed or shown through FRMPrint. With
                        // a Format, it is exported in this branch even when IsDesignMode is set.
                        if (config.Format == null)
                        {
                            if (config.IsDesignMode)
                            {
                                await cls2.DesignAsync();
                            }
                            else if((!config.Owner.IsDisposed && cls.Settings.Print.FRMPrint == ENFRMPrint.Default) || (cls.Settings.Print.FRMPrint == ENFRMPrint.AskLater && config.IsCustomerMotefareghe))
                            {
                                // Reached only when the owner is not disposed and FRMPrint is
                                // Default, or when FRMPrint is AskLater and the customer is
                                // Motefareghe. Any other setting prints nothing in this branch.
                                FormCustom.Utilities.CheckVisibility(config.Owner);
                                // The print count is stamped with DateManagment.DateM only when
                                // the form closes with OK.
                                if (await frmo.ShowAsync(config.Owner) == DialogResult.OK)
                                {
                                    await config.Order.SetPrintCountAsync(DateManagment.DateM);
                                }

                                // When the form returns a non-empty Motefareghe name that differs
                                // from the order's full name, the customer name becomes both
                                // joined. For example, full name "A" and form name "B" give "A
                                // (B)".
                                if ((frmo?.CustomerMotefareghe?.Name ?? "") != "" && frmo.CustomerMotefareghe.Name != nameM)
                                    await config.Order.UpdateCustomerNameAsync(
                                        nameM + $" ({frmo.CustomerMotefareghe.Name})");




                                frmo.Dispose();
                            }
                        }
                        else
                        {
                            // The nullable Format is cast to the Stimulsoft export format and
                            // exported under patternName.
                            await cls2.ExportReportAsync(config.Owner, patternName, (StiExportFormat)config.Format);
                        }

                    }
                    else
                    {
                        // Without the ask setting, a non-sell order with no Format prints nothing
                        // here; only OrderSell reaches the template chain below.
                        if (config.Format == null)
                        {
                            // OrderSellCountPrint acts as a count of templates taken in a fixed
                            // order: above 0 is the main config.Type, then factor_sell,
                            // factor_sell_custom, sell_normal, sell_thermal, factor_sell_normal,
                            // factor_sell_damghi, factor_sell_datadar, factor_sell_pichak and
                            // legal_report. For example, 3 prints config.Type, factor_sell and
                            // factor_sell_custom.
                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 0)
                            {
                                if (config.IsDesignMode)
                                {
                                    await cls2.DesignAsync();
                                }
                                else
                                {
                                    await cls2.PrintAsync(config.Owner);
                                }
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 1)
                            {
                                // Each extra template goes through the private helper, which
                                // builds its own report and barcode instead of reusing cls2.
                                await PrintAsync(config, StiType.factor_sell, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 2)
                            {
                                await PrintAsync(config, StiType.factor_sell_custom, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 3)
                            {
                                await PrintAsync(config, StiType.sell_normal, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 4)
                            {
                                await PrintAsync(config, StiType.sell_thermal, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 5)
                            {
                                await PrintAsync(config, StiType.factor_sell_normal, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 6)
                            {
                                await PrintAsync(config, StiType.factor_sell_damghi, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 7)
                            {
                                await PrintAsync(config, StiType.factor_sell_datadar, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 8)
                            {
                                await PrintAsync(config, StiType.factor_sell_pichak, config.IsDesignMode);
                            }

                            if (config.Order.FactorType == Document.OrderSell &&
                                cls.Settings.Print.OrderSellCountPrint > 9)
                            {
                                // A count of 10 or more reaches this last template; higher values
                                // print nothing extra.
                                await PrintAsync(config, StiType.legal_report, config.IsDesignMode);
                            }
                        }
                        else if (!config.IsDesignMode)
                        {
                            // Exporting in this branch is skipped in design mode, so design mode
                            // with a Format set produces no output here.
                            await cls2.ExportReportAsync(config.Owner, patternName, (StiExportFormat)config.Format);

                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors after the null check are only logged; the caller cannot tell whether
                // printing succeeded.
                Log.Error(exception, "");
            }
        }

        public static async Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(string contextGuid , List<Tuple<Guid,Document>> orderGuids)
        {
            // Sets SanadAffective on each listed order, resets its SanadNo to 0, and saves it.
            // Empty guids, orders not found, and orders that are already affective are skipped
            // without adding any error.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (orderGuids?.Any() != true)
                    return res;

                foreach (var tuple in orderGuids)
                {
                    if(tuple.Item1 == Guid.Empty)
                        continue;
                    var order = await OrderBusiness.GetAsync(contextGuid, tuple.Item1,tuple.Item2);
                    if(order==null || order.SanadAffective)
                        continue;

                    order.SanadAffective = true;
                    // SanadNo is cleared before saving, so the saved order has SanadAffective true
                    // and SanadNo 0.
                    order.SanadNo = 0;
                    // Each save result is merged into res, so one failed save does not stop the
                    // remaining orders.
                    res.AddReturnedValue(await order.SaveAsync(EnSystem.Acc,true,false));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(string contextGuid , List<Tuple<Guid,Document>> orderGuids)
        {
            // Sets KardexAffective on each listed order and saves it, skipping empty guids, orders
            // not found, and orders already KardexAffective.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (orderGuids?.Any() != true)
                    return res;

                foreach (var tuple in orderGuids)
                {
                    if(tuple.Item1 == Guid.Empty)
                        continue;
                    var order = await OrderBusiness.GetAsync(contextGuid, tuple.Item1, tuple.Item2);
                    if(order == null || order.KardexAffective)
                        continue;

                    order.KardexAffective = true;
                    // SanadNo is reset only for orders that are not yet SanadAffective. For
                    // example, an order already SanadAffective with SanadNo 120 keeps 120, while
                    // one that is not gets 0.
                    if (!order.SanadAffective)
                    {
                        order.SanadNo = 0;
                    }

                    res.AddReturnedValue(await order.SaveAsync(EnSystem.Acc,true,false));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }


        public static async Task<ReturnedSaveFuncInfo> ManageCouponAsync(string contextGuid, OrderBusiness order, IWin32Window owner)
        {
            // Opens the coupon manager only when the order has related coupons.
            var res = new ReturnedSaveFuncInfo();

            try
            {

                var retval=  await order.GetRelatedCouponsAsync();
                res.AddReturnedValue(retval);
                // Errors from loading the coupons stop here, before any form is shown.
                if (res.HasError)
                    return res;

                // A null or empty coupon list returns a result with no errors and opens no form.
                if(retval.value?.Any() != true)
                    return res;

                // The form gets the order and the loaded coupons; its dialog result is not
                // checked, and res holds only the loading messages.
                await new frmDiscountCouponManager(contextGuid, order, retval.value).ShowAsync(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }


        public static string SetDecimal(string input, KeyEventArgs e)
        {
            // Turns one key press into the new text, like a calculator keypad. Digits append; Back
            // removes the last character; Delete clears; separator keys add "/" once; +, - and *
            // multiply the parsed value; any other key leaves the text as it is. Exceptions return
            // "".
            try
            {
                // Any text longer than 12 characters is cleared, whatever key was pressed. For a
                // null input this test is false, and the digit cases below return just the digit,
                // since concatenating null gives "".
                if (input?.Length > 12)
                    return "";

                // Top-row digits count only without Shift, so Shift+8 falls through to the
                // multiply case further down.
                if (e.KeyCode == Keys.NumPad0 || (e.KeyCode == Keys.D0 && !e.Shift))
                {
                    return input + "0";
                }

                if (e.KeyCode == Keys.NumPad1 || (e.KeyCode == Keys.D1 && !e.Shift))
                {
                    return input + "1";
                }

                if (e.KeyCode == Keys.NumPad2 || (e.KeyCode == Keys.D2 && !e.Shift))
                {
                    return input + "2";
                }

                if (e.KeyCode == Keys.NumPad3 || (e.KeyCode == Keys.D3 && !e.Shift))
                {
                    return input + "3";
                }

                if (e.KeyCode == Keys.NumPad4 || (e.KeyCode == Keys.D4 && !e.Shift))
                {
                    return input + "4";
                }

                if (e.KeyCode == Keys.NumPad5 || (e.KeyCode == Keys.D5 && !e.Shift))
                {
                    return input + "5";
                }

                if (e.KeyCode == Keys.NumPad6 || (e.KeyCode == Keys.D6 && !e.Shift))
                {
                    return input + "6";
                }

                if (e.KeyCode == Keys.NumPad7 || (e.KeyCode == Keys.D7 && !e.Shift))
                {
                    return input + "7";
                }

                if (e.KeyCode == Keys.NumPad8 || (e.KeyCode == Keys.D8 && !e.Shift))
                {
                    return input + "8";
                }

                if (e.KeyCode == Keys.NumPad9 || (e.KeyCode == Keys.D9 && !e.Shift))
                {
                    return input + "9";
                }

                if (e.KeyCode == Keys.Back)
                {
                    // Trims one character, for example "125" to "12". A null input throws here,
                    // and the catch returns "".
                    if (input.Length > 0)
                        return input.Substring(0, input.Length - 1);
                    return "";
                }

                if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal || e.KeyCode == Keys.Divide ||
                    e.KeyCode == Keys.OemQuestion)
                {
                    // A "." or "/" already in the text blocks a second separator. For example,
                    // "12" becomes "12/", and pressing the key again keeps "12/".
                    if (input.Contains(".") || input.Contains("/"))
                        return input;

                    return input + "/";
                }

                if (e.KeyCode == Keys.Delete)
                {
                    return "";
                }

                if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus)
                {
                    // Plus scales the parsed value by 100; for example, "12" becomes "1200".
                    return (input.ParseToDecimal() * 100).ToString();
                }

                if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus)
                {
                    // Minus scales by 1000; for example, "7" becomes "7000".
                    return (input.ParseToDecimal() * 1000).ToString();
                }

                if (e.KeyCode == Keys.Multiply || (e.KeyCode == Keys.D8 && e.Shift))
                {
                    // Multiply, or Shift+8, scales by 1,000,000; for example, "5" becomes
                    // "5000000".
                    return (input.ParseToDecimal() * 1000000).ToString();
                }

                // Keys with no case above return the input unchanged.
                return input;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return "";
            }
        }


        public static async Task<ReturnedSaveFuncInfo> LinkOrderAsync(string contextGuid,OrderBusiness order, IMenuAccess menu,
            CacheBaseForm owner)
        {
            // Links a sell-back order to one earlier sell order for the same account through
            // frmLinkOrderDetail, after checking the selection.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Orders of any other type return an empty result without showing anything.
                if (order.FactorType != Document.OrderSellBack)
                    return res;

                 // The filter form is opened for OrderSell and preset to the return order's
                 // TafsilGuid, so the user picks the reference order from that account's sell
                 // orders.
                 var frmFilter = new FRMFilterFactor(contextGuid,
                menu, showPage: true, detailAccDocRefGuid: (order.TafsilGuid), showBackgroundPage: true,FactorType:Document.OrderSell, 
                tagForm: new string[] {"ucOrderType1", "UcHesab2" });
             // Any result other than OK returns an empty result.
             if (await frmFilter.ShowAsync(owner) != DialogResult.OK)
                 return res;

             if (frmFilter.SelectedItems?.Any() != true)
             {
                 res.AddError("هیچ صورت حسابی به عنوان صورت حساب مرجع انتخاب نشده است");
             }

             if (frmFilter.SelectedItems.Count > 1)
             {
                 res.AddError("لطفا تنها یک صورت حساب را به عنوان صورت حساب مرجع انتخاب نمایید");
             }

             // Both selection checks run first, and their errors are returned together; passing
             // them means exactly one item is selected, which Single below needs.
             if (res.HasError)
                 return res;
             
             var refOrder = frmFilter.SelectedItems.Single();
             // Even with the preset filter, the chosen order's TafsilGuid is compared again, and a
             // mismatch is an error.
             if (refOrder.TafsilGuid != order.TafsilGuid)
             {
                 res.AddError("طرف حساب صورت حساب مرجع با طرف حساب صورت حساب مرجوعی تطابق ندارد");
             }

             // The reference date may equal the return order's date but must not be later; the
             // date and TafsilGuid errors are reported together.
             if (refOrder.Date > order.GetDate())
             {
                 res.AddError("تاریخ و زمان ثبت صورت حساب مرجع، نمی تواند از تاریخ و زمان ثبت صورت حساب مرجوعی بزرگتر باشد");
             }

             if (res.HasError)
                 return res;
             
             // The link form gets the reference order's Guid and the return order; its dialog
             // result is not checked, so res stays empty on this path.
             await new frmLinkOrderDetail(contextGuid, refOrder.Guid,order).ShowAsync(owner);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception is logged and added to res, and res is returned like any other
                // result.
                res.AddReturnedValue(exception);
            }
            return res;
        }
    }
}
