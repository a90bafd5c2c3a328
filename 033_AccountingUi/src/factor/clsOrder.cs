/*
 * Static helpers that drive sales-order (factor) work from a Windows Forms UI. They delete one or
 * more orders after checks and user prompts, print or export an order through report generators
 * chosen by cashier settings, show coupon and link forms, read a product's tax percent, and take
 * card payments through the PC-POS form. The methods share no state: each one resolves its cache,
 * settings and business objects from the context guid it is given. The removal, coupon, link and
 * payment methods gather problems in a ReturnedSaveFuncInfo, logging any exception and adding it
 * to the result, while SendToPosAsync logs and rethrows.
 */
using AccountingUi.Factor.Assistance;
using AccountingUi.Report.Filter_Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.PosToPc;
using PrintV6;
using PrintV6.UI;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments and on what the business layer
    /// loads for the given context guid.
    /// </summary>
    public static class clsOrder
    {


        #region Method
        /// <summary>
        /// Works in two passes. The first loads and checks every selected order and stops at the
        /// first failure, before anything is deleted. Along the way it collects the receptions,
        /// pardakhts, aghsat and tolids linked to the orders. Then it asks once per linked category
        /// what to delete, and the second pass validates and removes each order in turn.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, IWin32Window owner, List<Guid> selectOrderGuid, Document factorType)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty selection returns an empty result with no error and shows no
                // prompt.
                if (selectOrderGuid?.Any() != true)
                    return res;
                // The default button is the second one (No), so pressing Enter cancels. Cancelling
                // returns without adding any error.
                if (MessageBox.Show(owner, "مایل به حذف فاکتور (های)انتخاب شده هستید؟",
                        "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) ==
                    DialogResult.No)
                    return res;

                var lstAghsat = new List<Guid>();
                var lstReceptions = new List<ReceptionBusiness>();
                var lstPardakhts = new List<PardakhtBusiness>();
                var lstTolids = new List<TolidBusiness>();
                List<OrderBusiness> lst = new List<OrderBusiness>();
                foreach (Guid guid in selectOrderGuid)
                {
                    var order = await OrderBusiness.GetAsync(contextGuid, guid, factorType);
                    if (order == null)
                    {
                        res.AddError("فاکتور موردنظر یافت نشد");
                        return res;
                    }

                    // The order's sanad is looked up in the Sell system. A Daemi sanad blocks
                    // deletion of the whole batch, not just this order.
                    var sanadNumber = await order.GetSanadNumberAsync(default);
                    if (await SanadBusiness.GetSanadStBySanadNoAsync(contextGuid, EnSystem.Sell, sanadNumber) == SanadSt.Daemi)
                    {
                        res.AddError("سند مربوط به این برگه(ها) ی فاکتور دائمی شده است،امکان حذف وجود ندارد");
                        return res;
                    }

                    if (await order.CanDeleteAsync() == false)
                    {
                        res.AddError($"شما سطح دسترسی جهت حذف فاکتور شماره{await order.GetId2Async(EnSystem.Sell)} را ندارید.");
                        return res;
                    }
                    // The server-status check runs only when the cached source is not
                    // Professional. Professional sources skip it.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.Professional)
                    {
                        if (order.ServerStatus == ServerStatusForClient.Block || order.ServerStatus == ServerStatusForClient.EndDatePassed || order.ServerStatus == ServerStatusForClient.NotInstalled)
                        {
                            res.AddError($" شما مجاز به ابطال فاکتور با وضعیت {order.ServerStatus.GetDisplay()} (فاکتور شماره {await order.GetId2Async(EnSystem.Sell)}) نمی باشید");
                            return res;
                        }
                    }
                    lst.Add(order);
                    // A reception is collected only when its guid is set and its summed amount is
                    // above zero. Zero-sum receptions never trigger the prompt.
                    if (order.ReceptionGuid != null && order.ReceptionGuid != Guid.Empty && await order.ReceptionSumAsync(EnSystem.Sell) > 0)
                        lstReceptions.Add(await order.GetReceptionAsync(EnSystem.Sell));
                    if (order.PardakhtGuid != null && order.PardakhtGuid != Guid.Empty &&
                        await order.PardakhtSumAsync(EnSystem.Sell) > 0)
                        lstPardakhts.Add(await order.GetPardakhtAsync(EnSystem.Sell));
                    // Aghsat are collected by guid alone, with no amount check, so lstAghsat.Count
                    // equals the number of orders that carry one.
                    if (order.AghsatGuid != null && order.AghsatGuid != Guid.Empty)
                        lstAghsat.Add(order.AghsatGuid.Value);

                    // The tolid is attached to the order through SetTolidAsync so the later
                    // order.RemoveAsync call can act on it when the filter says to delete it.
                    var tolid = await TolidBusiness.GetAsync(contextGuid, order.Guid);
                    if (tolid != null)
                    {
                        await order.SetTolidAsync(tolid, null, EnSystem.Sell);
                        lstTolids.Add(tolid);
                    }

                }
                // Each flag stays false unless its list is non-empty and the user answers Yes.
                // Cancel on any of the four prompts returns before any order is removed. For
                // example, with three selected orders of which two have aghsat, the first prompt
                // reports 2.
                var deleteAghsat = false;
                var deleteTolid = false;
                var deleteReceptions = false;
                var deletePardakht = false;
                if (lstAghsat.Count > 0)
                    switch (MessageBox.Show(owner, $"تعداد {lstAghsat.Count}  فاکتور از لیست فاکتورهای انتخابی دارای اقساط هستند مایل به حذف اقساط متصل به فاکتور هستید؟", "پیغام سیستم",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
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
                if (lstReceptions.Count > 0)
                    switch (MessageBox.Show(owner, $"مایل به حذف تعداد {lstReceptions.Count} برگه دریافت متصل به این فاکتور (ها) هستید؟", "پیغام سیستم",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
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

                if (lstPardakhts.Count > 0)
                    switch (MessageBox.Show(owner, $"مایل به حذف تعداد {lstPardakhts.Count} برگه پرداخت متصل به این فاکتور (ها) هستید؟", "پیغام سیستم",
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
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

                if (lstTolids.Count > 0)
                    switch (MessageBox.Show(owner, $"تعداد {lstTolids.Count}  فاکتور از لیست فاکتورهای انتخابی دارای تولید هستند مایل به حذف تولید متصل به فاکتور هستید؟", "پیغام سیستم",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign))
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
                foreach (OrderBusiness order in lst)
                {
                    // The same choices apply to every order in the batch; no per-order answers are
                    // asked.
                    var orderFilter = new OrderRemoveFilter()
                    {
                        IsDeleteAghsat = deleteAghsat,
                        IsDeletePardakht = deletePardakht,
                        IsDeleteReception = deleteReceptions,
                        IsDeleteTolid = deleteTolid
                    };
                    // res accumulates across iterations, so the warning check below sees every
                    // warning and information item gathered so far, including those from earlier
                    // orders.
                    res.AddReturnedValue(await order.CheckValidationAsync(EnSystem.Sell, true, "", default), ReturnedState.None);
                    if (res.HasWarning || res.HasInformation)
                    {
                        FrmShowErrorMessage frm = new FrmShowErrorMessage(contextGuid, res, "مایل به ابطال " + order.FactorType.GetDisplay() + " هستید؟");
                        owner.CheckVisibility();
                        // Declining here stops the loop, but orders already removed in earlier
                        // iterations stay removed.
                        if (frm.ShowDialog(owner) != DialogResult.Yes)
                        {
                            return res;
                        }
                    }
                    // The removal outcome is merged into res. The loop does not stop on an error
                    // and moves on to the next order.
                    res.AddReturnedValue(await order.RemoveAsync(EnSystem.Sell, orderFilter));
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and folded into the result instead of being thrown to
                // the caller.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wraps one guid in a one-item list, so a single delete goes through the same checks and
        /// prompts as a batch.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, IWin32Window owner, Guid selectOrderGuid, Document factorType) =>
            await RemoveAsync(contextGuid, owner, new List<Guid>() { selectOrderGuid }, factorType);

        /// <summary>
        /// Prints or designs one extra copy of the order with the given report type. It builds a
        /// fresh generator and barcode for every call. Exceptions are only logged, so a failing
        /// copy does not stop the copies after it.
        /// </summary>
        private static async Task PrintAsync(OrderPrintConfig config, StiType type, bool isDesign)
        {
            try
            {
                var generator = await ReportGenerator.GetFactoryAsync(config.ContextGuid,type);
                generator.SanadGuid = config.Order.Guid;
                var barcode = await config.Order.GenerateBarcodeAsync();

                generator.DictionaryVariable = new Dictionary<string, string>()
                {
                    {"OrderBarcode", barcode }
                };
                if (isDesign)
                {
                    await generator.DesignAsync(true);
                }
                else
                {
                    await generator.PrintAsync(config.Owner, default, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Chooses one of three routes. With AskWouldYouLikeToPrint on, it may show the print
        /// dialog and returns. Otherwise, with no export format, it prints up to
        /// OrderSellCountPrint copies of different report types. With a format and no design mode,
        /// it exports.
        /// </summary>
        public static async Task PrintAsync(OrderPrintConfig config)
        {
            // ArgumentNullException(string) takes the text as its parameter name. This is the only
            // exception that escapes; the try block below logs and swallows everything else.
            if (config == null || config.Order == null)
            {
                throw new ArgumentNullException("Order is null for Print!!!");
            }
            try
            {
                // The cashier, title and barcode are fetched before the Print flag is checked, so
                // these calls run even when printing is turned off.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(config.ContextGuid);
                var orderTypeName = config.Order.FactorType.GetDisplay();
                var title = $"{orderTypeName} شماره {await config.Order.GetId2Async(EnSystem.Sell)}";
                var barcode = await config.Order.GenerateBarcodeAsync();
                if (config.Print == false)
                    return;
                var report = await ReportGenerator.GetFactoryAsync(config.ContextGuid,config.Type);
                report.SanadGuid = config.Order.Guid;
                report.DictionaryVariable = new Dictionary<string, string>()
                        {
                            {"OrderBarcode", barcode }
                        };
                var holder = await config.Order.GetFullNameAsync(EnSystem.Sell);
                // This branch always ends at its own return, so the OrderSellCountPrint copies
                // below never run when the cashier asks before printing.
                if (cashier.Settings.Print.AskWouldYouLikeToPrint)
                {
                    var frmPrint = new FRMPrint(config.ContextGuid, config.Type, config.Order.Guid, config.Order.FactorType
                        , null, report.DictionaryVariable);
                    // Loads the saved print info for the order, or creates a new one. The name
                    // from config is used only if no name is stored, while phone, mobile, address
                    // and the order reference are always overwritten.
                    if (config.IsCustomerMotefareghe)
                    {
                        var printInfo = await SanadPrintBusiness.GetAsync(config.ContextGuid,
                            config.Order.Guid, config.Order.FactorType, default) ?? new SanadPrintBusiness(config.ContextGuid);

                        if (string.IsNullOrEmpty(printInfo?.Name))
                            printInfo.Name = config.Name;
                        printInfo.AsGuid = config.Order.Guid;
                        printInfo.AsType = config.Order.Type;
                        printInfo.Tel = config.Tell;
                        printInfo.Mob = config.Mobile;
                        printInfo.Address = config.Address;
                        frmPrint.CustomerMotefareghe = printInfo;
                        frmPrint.IsSaveMotefareghe = true;
                    }
                    // Checked in order: an export format wins over design mode, and design mode
                    // wins over showing the dialog.
                    if (config.Format != null)
                    {
                        await report.ExportReportAsync(config.Owner, title, config.Format.Value);
                    }
                    else if (config.IsDesignMode)
                    {
                        await report.DesignAsync(true);
                    }
                    else if ((config.Owner.IsDisposed == false && cashier.Settings.Print.FRMPrint == ENFRMPrint.DisplayForAll) || (cashier.Settings.Print.FRMPrint == ENFRMPrint.DisplayForMotefareghe && config.IsCustomerMotefareghe))
                    {
                        config.Owner.CheckVisibility();
                        if (await frmPrint.ShowAsync(config.Owner) == DialogResult.OK)
                        {
                            // The print count is stamped with DateManagment.DateM only when the
                            // dialog returns OK.
                            await config.Order.SetPrintCountAsync(DateManagment.DateM);
                        }

                        // If the dialog's customer name differs from the current holder, it is
                        // appended in parentheses. For example, holder "A" and dialog name "B"
                        // give "A (B)".
                        if (!string.IsNullOrEmpty(frmPrint?.CustomerMotefareghe?.Name ?? "") && frmPrint.CustomerMotefareghe.Name != holder)
                            await config.Order.UpdateCustomerNameAsync($"{holder} ({frmPrint.CustomerMotefareghe.Name})");
                        frmPrint.Dispose();
                    }
                    return;
                }
                // The copies are cumulative thresholds and apply only to Document.Factor. For
                // example, a count of 3 prints config.Type, then SellFactorVatNoCashier, then
                // SellRasoidVat. A count of 0, or any other factor type, prints nothing here.
                if (config.Format == null)
                {
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 1)
                    {
                        if (config.IsDesignMode == false)
                        {
                            // Uses the generator built above for config.Type. Each further copy
                            // goes through the private overload, which creates its own generator.
                            await report.PrintAsync(config.Owner, default(CancellationToken), true);
                        }
                        else
                        {
                            await report.DesignAsync(true);
                        }
                    }
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 2)
                        await PrintAsync(config, StiType.SellFactorVatNoCashier, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 3)
                        await PrintAsync(config, StiType.SellRasoidVat, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 4)
                        await PrintAsync(config, StiType.SellFactorNoVatNoCashier, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 5)
                        await PrintAsync(config, StiType.SellRasoidNoVat, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 6)
                        await PrintAsync(config, StiType.SellReceiptSalesVoucher, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 7)
                        await PrintAsync(config, StiType.SellReceiptSalesContract, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 8)
                        await PrintAsync(config, StiType.SellReceiptForm1, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 9)
                        await PrintAsync(config, StiType.SellReceiptForm2, config.IsDesignMode);
                    if (config.Order.FactorType == Document.Factor && cashier.Settings.Print.OrderSellCountPrint >= 10)
                        await PrintAsync(config, StiType.SellReceiptForm3, config.IsDesignMode);
                }
                else
                {
                    // An export request in design mode returns without exporting anything.
                    if (config.IsDesignMode)
                        return;
                    await report.ExportReportAsync(config.Owner, title, config.Format.Value);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion Element

        #region Method
        /// <summary>
        /// Returns quietly when fetching coupons fails (the error stays in res) or when the order
        /// has no related coupons. Only a non-empty list opens the coupon manager.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ManageCouponAsync(string contextGuid, OrderBusiness order, IWin32Window owner)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var returnedSaveFuncInfoWithValue = await order.GetRelatedCouponsAsync();
                res.AddReturnedValue(returnedSaveFuncInfoWithValue);
                if (res.HasError)
                    return res;
                if (returnedSaveFuncInfoWithValue.value?.Any() != true)
                    return res;
                await new DiscountCoupon.frmDiscountCouponManager(contextGuid, order, returnedSaveFuncInfoWithValue.value).ShowAsync(owner);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Builds the next text of a numeric entry from a key press. Input longer than 12
        /// characters clears to "" whatever the key. Digits from the number row count only without
        /// Shift, because Shift+8 is the multiply key below. For example, "12" plus NumPad3 gives
        /// "123". Keys not handled here return the input unchanged, and any exception returns "".
        /// </summary>
        public static string SetDecimal(string input, KeyEventArgs e)
        {
            try
            {
                if ((input?.Length ?? 0) > 12)
                    return "";
                if (e.KeyCode == Keys.NumPad0 || (e.KeyCode == Keys.D0 && e.Shift == false))
                    return input + "0";
                if (e.KeyCode == Keys.NumPad1 || (e.KeyCode == Keys.D1 && e.Shift == false))
                    return input + "1";
                if (e.KeyCode == Keys.NumPad2 || (e.KeyCode == Keys.D2 && e.Shift == false))
                    return input + "2";
                if (e.KeyCode == Keys.NumPad3 || (e.KeyCode == Keys.D3 && e.Shift == false))
                    return input + "3";
                if (e.KeyCode == Keys.NumPad4 || (e.KeyCode == Keys.D4 && e.Shift == false))
                    return input + "4";
                if (e.KeyCode == Keys.NumPad5 || (e.KeyCode == Keys.D5 && e.Shift == false))
                    return input + "5";
                if (e.KeyCode == Keys.NumPad6 || (e.KeyCode == Keys.D6 && e.Shift == false))
                    return input + "6";
                if (e.KeyCode == Keys.NumPad7 || (e.KeyCode == Keys.D7 && e.Shift == false))
                    return input + "7";
                if (e.KeyCode == Keys.NumPad8 || (e.KeyCode == Keys.D8 && e.Shift == false))
                    return input + "8";
                if (e.KeyCode == Keys.NumPad9 || (e.KeyCode == Keys.D9 && e.Shift == false))
                    return input + "9";
                // Backspace removes the last character, and an empty input stays "".
                if (e.KeyCode == Keys.Back)
                    if (input.Length > 0)
                        return input.Substring(0, input.Length - 1);
                    else
                        return "";
                // Any of the four separator keys adds "/" just once. If "." or "/" is already
                // present, the text is returned as it is.
                if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal || e.KeyCode == Keys.Divide || e.KeyCode == Keys.OemQuestion)
                    if (input.Contains(".") || input.Contains("/"))
                        return input;
                    else
                        return input + "/";
                if (e.KeyCode == Keys.Delete)
                    return "";
                // The text is parsed and scaled: Add multiplies by 100, Subtract by 1000, and
                // Multiply or Shift+8 by 1000000. For example, "5" with Add gives "500".
                if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus)
                    return (input.ParseToDecimal() * 100).ToString();
                if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus)
                    return (input.ParseToDecimal() * 1000).ToString();
                if (e.KeyCode == Keys.Multiply || (e.KeyCode == Keys.D8 && e.Shift))
                    return (input.ParseToDecimal() * 1000000).ToString();
                return input;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
        /// <summary>
        /// Works only for Document.FactorMarjooii and returns an empty result for other types. It
        /// opens a filter form limited to the order's tafsil and Document.Factor, requires exactly
        /// one selected reference factor, checks it, and then opens the link-detail form.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> LinkOrderAsync(string contextGuid, OrderBusiness order, AccountingDal.Access.Interfaces.IMenuAccess menu, CacheBaseForm owner)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (order.FactorType != Document.FactorMarjooii)
                    return res;

                FRMFilterFactor frmFilter = new FRMFilterFactor(contextGuid, menu, true, order.TafsilGuid, true, Document.Factor, new string[] { "ucOrderType1", "UcHesab2" });
                if (await frmFilter.ShowAsync(owner) != DialogResult.OK)
                {
                    return res.AddError("هیچ صورت حسابی به عنوان صورت حساب مرجع انتخاب نشده است");
                }



                // Both selection errors can be added before the shared HasError check returns them
                // together.
                if (frmFilter.SelectedItems?.Any() != true)
                {
                    res.AddError("هیچ صورت حسابی به عنوان صورت حساب مرجع انتخاب نشده است");
                }
                if (frmFilter.SelectedItems.Count > 1)
                    res.AddError("لطفا تنها یک صورت حساب را به عنوان صورت حساب مرجع انتخاب نمایید");
                if (res.HasError)
                    return res;
                // Single succeeds here because the checks above leave exactly one selected item.
                var factor = frmFilter.SelectedItems.Single();

                // The tafsil and date checks both run before returning, so the caller can get both
                // errors at once. A reference factor with the same date as the return order
                // passes.
                if (factor.TafsilGuid != order.TafsilGuid)
                {
                    res.AddError("طرف حساب صورت حساب مرجع با طرف حساب صورت حساب مرجوعی تطابق ندارد");
                }
                if (factor.Date > order.GetDate())
                {
                    res.AddError("تاریخ و زمان ثبت صورت حساب مرجع، نمی تواند از تاریخ و زمان ثبت صورت حساب مرجوعی بزرگتر باشد");
                }
                if (res.HasError)
                {
                    return res;
                }


                await new frmLinkOrderDetail(contextGuid, factor.Guid, order).ShowAsync(owner);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        /// <summary>
        /// Returns 0 for a null product, for a product with IsTax false, and when reading the
        /// percent throws. Otherwise it returns the product's own tax percent, passing the token
        /// through.
        /// </summary>
        public static async Task<decimal> MaliatPercentAsync(ProductCompactBusiness prdCompact, CancellationToken token)
        {
            try
            {
                if (prdCompact == null)
                {
                    return 0;
                }

                if (prdCompact.IsTax == false)
                {
                    return 0;
                }

                return await prdCompact.GetTaxPercentAsync(token);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return 0;
        }
        /// <summary>
        /// Charges the order's TotalSum through the PC-POS form, using the cashier's first bank. On
        /// success it records the card data as a POS havale detail on the order's reception. The
        /// result's value is OK on success and Cancel on any checked failure.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<DialogResult>> PaymentAsync(string contextGuid, OrderBusiness order, CacheBaseForm owner)
        {
            var res = new ReturnedSaveFuncInfoWithValue<DialogResult>();
            try
            {
                // Errors here are only collected. The bank lookups still run, and all errors are
                // shown together below.
                if (order.Sum <= 0)
                {
                    await res.AddErrorAsync($"مبلغ وارد شده {order.Sum} صحیح نمی باشد");
                }
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if ((cashier?.BankGuid1 ?? Guid.Empty) == Guid.Empty)
                {
                    await res.AddErrorAsync("بانک موردنظر یافت نشد");
                }
                var acc = await BankBusiness.GetAsync(contextGuid, cashier.BankGuid1.Value);
                if (acc == null)
                {
                    await res.AddErrorAsync("حساب بانکی مورد نظر یافت نشد");
                }

                if (res.HasError)
                {
                    // Collected errors are shown to the user through the owner form before
                    // returning Cancel, so the caller does not need to display them again.
                    await owner.ShowReturnedSavedFuncInfoAsync(res);
                    res.value = DialogResult.Cancel;
                    return res;
                }
                var settings = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                // Bank connection settings fall back to SerialPort and speed 0 when the bank has
                // none. The currency mode comes from the local PC-POS settings.
                var frm = new Pos2PC.FRMPos(
                    contextGuid: contextGuid,
                    acc.Name,
                    connectionType: acc?.ConnectionType ?? PacketParser.Entities.EnumConnectionType.SerialPort,
                    serialPortNameIp: acc?.PortName,
                    baudRateTcpPortNo: acc?.PortSpeed ?? 0,
                    price: order.TotalSum,
                    "",
                    "",
                    currencyMode: settings.PcPoss.CurrencyMode);
                var frmResult = frm.ShowDialog(owner);
                // A dialog that does not return OK, or a device error, puts the form's message
                // into res and returns Cancel.
                if (frmResult != DialogResult.OK || frm.Error)
                {
                    await res.AddErrorAsync(frm.Message);
                    res.value = DialogResult.Cancel;
                    return res;
                }
                res.value = frmResult;
                var reception = await order.GetReceptionAsync(EnSystem.Sell);

                // An existing reception is reused so the new detail is added to it. Otherwise a
                // new reception is created, with a translated description holding the order's id.
                var receptionBusiness =
                    reception ??
                    new ReceptionBusiness(contextGuid) { Description = $"{"بابت فاکتور فروش شماره ی ".GetTranslate()}({await order.GetId2Async(EnSystem.Sell)})" };
                // The POS response is mapped onto the detail: SequenceNumber becomes STAN,
                // RefrencedNumber becomes RRN, TerminalCode becomes TerminalId and CardNumber
                // becomes PAN. The order's date is used when available.
                var det = new ReceptionHavaleBusiness(contextGuid)
                {
                    TafsilGuid = acc.Guid,
                    Number = frm.SanadNO,
                    Description = frm.FullDescription,
                    Date = order?.GetDate() ?? DateTime.Now,
                    STAN = frm.SequenceNumber,
                    RRN = frm.RefrencedNumber,
                    TerminalId = frm.TerminalCode,
                    PAN = frm.CardNumber,
                    HavaleType = ENHavaleType.POS
                };
                // The price is set to TotalSum, the amount charged above. The reception is
                // attached to the order object in memory; this method makes no save call itself.
                det.SetPrice(EnSystem.Sell, order.TotalSum);
                receptionBusiness.AddToDetList(det, EnSystem.Sell);
                order.SetReception(receptionBusiness);
                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Returns null, with no message, when the price is zero or negative, the bank guid is
        /// empty, or the POS dialog is not OK or reports an error. If the bank is not found, a
        /// serial-port connection with no port name and speed 0 is used. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public static async Task<PcPossGenericResponseModel> SendToPosAsync(string contextGuid, IWin32Window owner, Guid bankGuid, decimal price)
        {
            try
            {
                if (price <= 0 || bankGuid == Guid.Empty)
                    return null;
                var bank = await BankBusiness.GetAsync(contextGuid, bankGuid);
                var settings = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var frm = new Pos2PC.FRMPos(contextGuid, "", bank?.ConnectionType ?? EnumConnectionType.SerialPort,
                    bank?.PortName, bank?.PortSpeed ?? 0, price, "", "", settings.PcPoss.CurrencyMode);
                if (frm.ShowDialog(owner) != DialogResult.OK || frm.Error)
                    return null;
                return new PcPossGenericResponseModel()
                {
                    CardNumber = frm.CardNumber,
                    Description = frm.FullDescription,
                    Number = frm.SanadNO,
                    RefrencedNumber = frm.RefrencedNumber,
                    SequenceNumber = frm.SequenceNumber,
                    TerminalCode = frm.TerminalCode
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
