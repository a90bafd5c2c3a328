/*
 * Converts a WooCommerce order into the accounting system's WebOrder in memory and reports each
 * outcome back to the store as an order note. The incoming status decides whether work goes on.
 * Order-level amounts, a counterparty and billing details are then copied onto the WebOrder. Each
 * line item is resolved to an accounting product through the mapping table, or imported from
 * WordPress when no mapping exists. Progress text goes into the caller's StringBuilder, and a
 * local line marker records how far the method got so an exception report can point to the failing
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Nito.AsyncEx;
using Nito.AsyncEx.Synchronous;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;
using Order = WooCommerceNET.WooCommerce.v2.Order;
using OrderNote = WooCommerceNET.WooCommerce.v3.OrderNote;

// ReSharper disable once CheckNamespace
namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// Fills the given WebOrder in place and returns a ReturnedSaveFuncInfo describing the
        /// outcome; it does not save the order. Exceptions thrown inside are caught and recorded in
        /// the result, not rethrown. The token and ignoreSemaphore flag are passed on to the
        /// product import call. The StringBuilder is appended to throughout, so the caller sees a
        /// running trace even when the order is rejected.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CreateOrderAsync(StringBuilder sb,
            WebOrder order,
            Order wooOrder,
            WooInstance wooInstance,
            CancellationToken token = default,
            bool ignoreSemaphore = false)
        {
            // Collects information and errors; its HasError flag at the end picks which closing
            // note is posted to the store.
            var ret = new ReturnedSaveFuncInfo();
            // Declared with using, so the monitor is disposed when the method returns on any path,
            // including the early returns.
            using var jg = new JaegerMonitor();
            // Breadcrumb for the catch block: it is set to marker values before risky steps and
            // reported with any exception. The values are labels, not a sequence.
            var line = 0;
            try
            {
                // Read before the status check; the as cast yields null when the result is not a
                // WebUserAcc, which is why later uses go through ?. operators.
                var userAcc = await wooInstance.connection.GetUserAccInfoAsync() as WebUserAcc;
                // Only a fixed set of statuses goes on to invoice creation; the rest either stop
                // quietly or fail.
                switch (wooOrder.status)
                {
                    case "pending": // otherwise rest api say:Order status must be none/completed/processing/refunded/pending/on-hold
                    case "completed":
                    case "processing":
                    case "refunded":
                    case "on-hold":
                        // این سفارشات خرید هستند مثل قبل رفتار می‌کنیم
                        SaveOrderNoteAsync("CreateOrderAsync_1", sb, wooInstance, order.Id, new OrderNote
                        {
                            added_by_user = false,
                            author = "ShopSyncService",
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = @$"در حال ایجاد فاکتور معادل سیستم حسابداری مالی...{"\r\n"}وضعیت فاکتور:{wooOrder.status}{string.Format("TokenCanceled:{0}\r\n", token.IsCancellationRequested)}{string.Format("Time:{0:O}", DateTime.Now)}"
                        });
                        // These statuses leave the switch and continue with building the invoice.
                        break;
                    // These three return after adding an information message only, without posting
                    // any note and without reaching the closing note block.
                    case "failed": // سفارش ساخته شده اما هنوز پرداخت اتفاق نیوفتاده است
                    case "cancelled": // مشتری سفارش را لغو کرده
                    case "trash": //بایگانی شده وفاکتوری به حسابداری ارسال نمیشود
                        // این سفارشات بدرد نمی‌خورند لغو میشوند
                        return ret.AddInformation(@$"OrderStatus:{order.Status}=>so not saved.");
                    // An unknown status posts an error note and then throws; the catch block then
                    // posts a second note and records the exception in the result.
                    default:
                        SaveOrderNoteAsync("CreateOrderAsync", sb, wooInstance, order.Id, new OrderNote
                        {
                            added_by_user = false,
                            author = "ShopSyncService",
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = $"در حال ایجاد فاکتور معادل سیستم حسابداری مالی...{"\r\n"}وضعیت فاکتور:{wooOrder.status}{string.Format("TokenCanceled:{0}\r\n", token.IsCancellationRequested)}❌Error=>وضعیت فاکتور شناخته شده نیست.{"\r\n"}{string.Format("Time:{0:O}", DateTime.Now)}"
                        });
                        throw new Exception($"status({wooOrder.status}) not defined!");
                }

                // A disposed connection stops processing, because the user account Guid is taken
                // from that connection.
                if (!wooInstance.connection.IsDisposed)
                {
                    order.UserAccGuid = wooInstance.connection.UserAccGuid;
                    sb.AppendLine("کاربر حسابداری:" + userAcc?.Name);
                }
                else
                {
                    SaveOrderNoteAsync("CreateOrderAsync", sb, wooInstance, order.Id, new OrderNote
                    {
                        added_by_user = false,
                        author = "ShopSyncService",
                        customer_note = false,
                        date_created = DateTime.Now,
                        note = $"به علت:{"\r\n"}❌Error=>ConnectionIsDisposed!{"\r\n"}➡️DisposeReason:{wooInstance.connection.DisposedReason}فاکتور ایجاد نشد.{"\r\n"}{string.Format("Time:{0:O}", DateTime.Now)}"
                    });

                    // Returning here, inside the try, skips the closing note block, so only the
                    // disposed-connection note is posted.
                    return ret.AddErrorTokenIsCancelled();
                }

                line = 1;
                // An existing Guid is kept, so processing the same WebOrder again keeps its
                // identity; only an empty one is replaced.
                if (order.Guid == Guid.Empty)
                    order.Guid = Guid.NewGuid();
                sb.AppendLine(string.Format("شناسه فاکتور:{0}", order.Guid));
                sb.AppendLine(string.Format("شناسه فاکتور در وردپرس:{0}", wooOrder.id));
                sb.AppendLine("شخص در وردپرس:" + wooOrder.billing.first_name + " " + wooOrder.billing.last_name);
                line = 2;
                order.Source = ENSource.WooCommerce;
                line = 3;
                // Clears any items carried over on the incoming object; the list is replaced at
                // the end with freshly built details anyway.
                order.ListKala?.Clear();

                line = 5;
                // Missing totals from WooCommerce count as zero, both for discount and for
                // shipping below.
                order.Discount = wooOrder.discount_total ?? (0);
                sb.AppendLine(string.Format("تخفیف کل فاکتور:{0}", order.Discount));

                line = 6;
                order.Keraye = wooOrder.shipping_total ?? (0);
                sb.AppendLine(string.Format("هزینه ارسال:{0}", order.Keraye));

                line = 7;
                sb.AppendLine(string.Format("شناسه در وردپرس:{0}.", wooOrder.customer_id));
                sb.AppendLine(
                    $"شناسه کاربر بازخوانی شده از جدول مپ:{order.TafsilGuid}.DepId:{wooInstance.DepId}");
                line = 8;
                // id.Value throws when the WooCommerce id is null; the catch block turns that into
                // a failed result.
                order.Description = string.Format("شناسه فاکتور در ووکامرس:{0}\r\n", wooOrder.id.Value)
                                    + "شناسه پیگیری:" + wooOrder.order_key;
                // The shipping line is added only for a positive amount, formatted with N0 (no
                // decimals).
                if (order.Keraye > decimal.Zero)
                    order.Description += $"\r\nکرایه حمل:{order.Keraye:N0}";
                // Counterparty fallback chain: an existing TafsilGuid is kept; otherwise the user
                // account's default customer is tried, and if that is also empty, a customer is
                // picked from the department's list.
                if (order.TafsilGuid == Guid.Empty)
                {
                    order.Description += $"\r\nطرف حساب فاکتور یافت نشد طرف حساب بصورت تصادفی مقدار دهی شد ";
                    order.TafsilGuid = userAcc?.CusGuid ?? Guid.Empty;

                    if (order.TafsilGuid == Guid.Empty)
                    {
                        order.TafsilGuid = userAcc?.CusGuid ?? Guid.Empty;
                        if (order.TafsilGuid != Guid.Empty)
                            sb.AppendLine(string.Format(
                                "فاکتور با طرف حساب پیش فرض کاربر//DepId:{0}//WooCusId:{1}//WooOrderId:{2}//شناسه پیگیری:{3} ",
                                wooInstance.DepId, wooOrder.customer_id,
                                wooOrder.id,
                                wooOrder.order_key));
                    }
                    //In this case we will fetch random Cus from db
                    if (order.TafsilGuid == Guid.Empty)
                    {
                        sb.AppendLine(string.Format(
                            "فاکتور با طرف حساب غیر قابل تشخیص//DepId:{0}//WooCusId:{1}//WooOrderId:{2}//شناسه پیگیری:{3} ",
                            wooInstance.DepId, wooOrder.customer_id,
                            wooOrder.id,
                            wooOrder.order_key));
                        // Loads the department's customers from the last ten years and takes the
                        // first by Id, then Date, then LongCode. A null or empty list leaves
                        // TafsilGuid as Guid.Empty, and processing continues anyway.
                        order.TafsilGuid = (await wooInstance.Dal.Cus.GetAllAsync(wooInstance.DepId, DateTime.Now.AddYears(-10), token))
                            ?.OrderBy(p => p.Id)
                            .ThenBy(p => p.Date)
                            .ThenBy(p => p.LongCode)
                            .FirstOrDefault()
                            ?.Guid ?? Guid.Empty;
                    }
                }

                line = 9;
                // Billing fields are appended one per line, each only when non-empty, in a fixed
                // order: first name, last name, postcode, state, city, two address lines, company,
                // phone.
                if (!string.IsNullOrEmpty(wooOrder.billing.first_name))
                    order.Description += $"\r\nنام:{wooOrder.billing.first_name}";
                line = 11;
                if (!string.IsNullOrEmpty(wooOrder.billing.last_name))
                    order.Description += $"\r\nنام خانوادگی:{wooOrder.billing.last_name}";
                line = 12;
                // The log gets the customer name whether or not the fields are empty.
                sb.AppendLine("\r\n CustomerName:" + wooOrder.billing.first_name + "\r\n" +
                              wooOrder.billing.last_name);
                if (!string.IsNullOrEmpty(wooOrder.billing.postcode))
                    order.Description += $"\r\nکدپستی:{wooOrder.billing.postcode}";
                line = 13;
                if (!string.IsNullOrEmpty(wooOrder.billing.state))
                    order.Description += $"\r\nاستان:{wooOrder.billing.state}";
                if (!string.IsNullOrEmpty(wooOrder.billing.city))
                    order.Description += $"\r\nشهر:{wooOrder.billing.city}";
                if (!string.IsNullOrEmpty(wooOrder.billing.address_1))
                    order.Description += $"\r\nآدرس:{wooOrder.billing.address_1}";
                line = 14;
                if (!string.IsNullOrEmpty(wooOrder.billing.address_2))
                    order.Description += $"\r\nآدرس2:{wooOrder.billing.address_2}";
                line = 16;
                if (!string.IsNullOrEmpty(wooOrder.billing.company))
                    order.Description += $"\r\nشرکت:{wooOrder.billing.company}";
                line = 17;
                if (!string.IsNullOrEmpty(wooOrder.billing.phone))
                    order.Description += $"\r\nتلفن:{wooOrder.billing.phone}";
                line = 18;
                var listOrderDetails = new List<WebOrderDetail>();
                line = 19;
                // Each line item must resolve to a product; any item that cannot be resolved
                // throws and fails the whole order, so no partial item list is produced.
                foreach (var item in wooOrder.line_items)
                {
                    Guid prdGuid = Guid.Empty, vahedGuid = Guid.Empty;
                    line = 20;
                    // A variation's mapping metadata gives both the product Guid and the unit
                    // (vahed) Guid. A plain product's mapping entry gives only the product Guid,
                    // so vahedGuid stays empty for it.
                    if (item.variation_id != null && item.variation_id > 0)
                    {
                        var map = wooInstance.Dal.WooMapping.Get(WooEntityType.Variation,
                            (int)item.variation_id.Value, wooInstance.DepId);
                        var newMeta = Serializable<WooVariationMap>.FromString(map?.MetaData);
                        // This text is appended once per variation line item, so an order with
                        // three variation lines gets it three times.
                        order.Description += "\r\nفروش از تنوع کالایی";
                        vahedGuid = newMeta?.VahedGuid ?? Guid.Empty;
                        WebErrorLog.ErrorLogInstance.StartLog($"DepId:{wooInstance.DepId}//item.variation_id:{item
                            .variation_id}// this log for multi vahed wordpressFactor.vahed guid is:{vahedGuid}//item:{Json.ToStringJson(item, false)}");
                        prdGuid = newMeta?.PrdGuid ?? Guid.Empty;
                    }
                    else
                    {
                        prdGuid = wooInstance.Dal.WooMapping.Get(WooEntityType.Product, (int)item.product_id
                            .Value, wooInstance.DepId)?.Guid ?? Guid.Empty;
                    }
                    line = 21;
                    // An unmapped product is linked or imported through
                    // LinkOrImportExistsProductFromWp_ToAccounting. Its messages are merged into
                    // the result, and its value becomes the product Guid; an empty value aborts
                    // the order.
                    if (prdGuid == Guid.Empty)
                    {
                        sb.AppendLine("کالا در سرور موجود نبود.برای ذخیره در سرور ارسال شد");
                        line = 2210;
                        var res = await new WooPendingRequests().LinkOrImportExistsProductFromWp_ToAccounting(sb, (int)wooOrder.id.Value,
                            item,
                            wooInstance,
                            token
                            , ignoreSemaphore
                        );
                        ret.AddReturnedValue(res, ReturnedState.Error);
                        prdGuid = res.value;
                        line = 2211;
                        if (prdGuid == Guid.Empty)
                            throw new Exception("returned prdGuid from function(\"ImprortProductFromWp_Or_linkExistsAccProductToWpProduct\") is empty!");
                        line = 223;
                        sb.AppendLine(string.Format("شناسه اختصاص یافته با کالای:{0}", prdGuid));
                    }

                    line = 240;
                    if (prdGuid != Guid.Empty)
                    {
                        line = 241;
                        // The product is read from the shared server Dal, not from the instance's
                        // Dal used for the mapping lookups above.
                        var dbProduct = await Server.Core.Connection.Dal.Initializer.Dal.Product.GetAsync(wooInstance.DepId, prdGuid) as WebProduct;
                        line = 242;
                        // A mapping that points to a missing product is deleted before throwing,
                        // so a later sync goes through the import path again instead of failing
                        // the same way.
                        if (dbProduct == null)
                        {
                            line = 243;
                            sb.AppendLine("کالا در سرور یافت نشد");
                            line = 244;
                            await Server.Core.Connection.Dal.Initializer.Dal.WooMapping.DeleteAsync(WooEntityType.Product, wooInstance.DepId,
                                prdGuid);
                            line = 245;
                            throw new Exception(
                                $"product with Guid({prdGuid}) not found!\r\nDepId:{wooInstance.DepId}");
                        }

                        line = 25;
                        var webOrderDetail = new WebOrderDetail();
                        webOrderDetail.Guid = Guid.NewGuid();
                        webOrderDetail.Description = dbProduct.Description;

                        line = 253;
                        // Orders with a variation unit are also written to the error log, with the
                        // whole WebOrder serialized, so they can be traced later.
                        if (vahedGuid != Guid.Empty)
                        {
                            var newItemText = "یک فاکتور با کالای چند واحدی از ورد پرس گرفتم!\r\n"
                                              + $"depId:{wooInstance.DepId}\r\n"
                                              + "Data:" + Json.ToStringJson(order, false);
                            WebErrorLog.Instance.StartLog(newItemText);
                            sb.AppendLine(newItemText);
                        }

                        // Prices and quantities are converted to the product's base unit. Example:
                        // a variation sold at 120 whose unit holds 12 base units, ordered 3 times,
                        // gives a price of 10 and a quantity of 36. Math.Round rounds to a whole
                        // number, halves to even, so 10.5 becomes 10.
                        webOrderDetail.Price = Math.Round(item.price.GetValueOrDefault()
                                                          / (decimal)dbProduct.GetVahedQuantity(vahedGuid));
                        line = 254;
                        webOrderDetail.Quantity = (double)(item.quantity.GetValueOrDefault() *
                                                  dbProduct.GetVahedQuantity(vahedGuid));
                        line = 255;
                        // The item's tax total is copied as is. The detail discount is zero
                        // because the whole order discount was already set on the order.
                        webOrderDetail.Tax = item.total_tax.GetValueOrDefault();
                        webOrderDetail.ProductGuid = prdGuid;
                        webOrderDetail.Discount = 0;
                        // The warehouse comes from the user account; without one it is Guid.Empty.
                        webOrderDetail.DepotGuid = userAcc?.DepotGuid ?? Guid.Empty;
                        line = 250;
                        // The unit Guid and the quantity in the ordered unit are stored only when
                        // the variation's unit differs from the product's base unit; for example,
                        // 3 boxes keeps V2Qt at 3 while Quantity holds 36.
                        if (vahedGuid != Guid.Empty && vahedGuid != dbProduct.GuidVahed)
                        {
                            webOrderDetail.VGuid = vahedGuid;
                            line = 251;
                            webOrderDetail.V2Qt = (double)item.quantity.GetValueOrDefault();
                        }

                        line = 26;
                        listOrderDetails.Add(webOrderDetail);
                        line = 27;
                    }

                    // Markers only, set at the end of each item iteration.
                    line = 246;
                    line = 247;
                }

                line = 248;
                // Replaces the item list on the order with the details built above, one per line
                // item.
                order.ListKala = listOrderDetails;
                line = 28;
                // A missing creation date falls back to the current time and is only reported in
                // the log, not in the description.
                order.Date = wooOrder.date_created ?? DateTime.Now;
                if (wooOrder.date_created == null)
                {
                    var errText = $"❌❌OrderCreateDate is null\r\n" +
                                  $"depId:{wooInstance?.DepId}\r\n"
                                  + "Order:" + Json.ToStringJson(wooOrder, false);
                    sb.AppendLine(errText);
                }

                // A creation date more than two years from the current year is replaced by now.
                // Example: a year difference of 3 is replaced, while a difference of 2 is kept.
                // The original date is kept in the description.
                if (wooOrder.date_created != null &&
                    Math.Abs(DateTime.Now.Year - (wooOrder.date_created.Value).Year) > 2)
                {
                    var errorParameters = $"❌❌OrderCreateDate is not valid\r\n" +
                                          $"depId:{wooInstance?.DepId}\r\n"
                                          + "Order:" + Json.ToStringJson(wooOrder, false);
                    sb.AppendLine(errorParameters);
                    order.Description +=
                        $"\r\nتاریخ فاکتور وردپرس نامعتبر است:{wooOrder.date_created}";
                    order.Date = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                // Any failure posts a note with the exception message, records the exception in
                // the result, and writes the line marker and both serialized orders to the error
                // log.
                SaveOrderNoteAsync("CreateOrderAsync", sb, wooInstance, order.Id, new OrderNote
                {
                    added_by_user = false,
                    author = "ShopSyncService",
                    customer_note = false,
                    date_created = DateTime.Now,
                    note = $"به علت:{"\r\n"}❌Exception=>{ex.Message}{"\r\n"}فاکتور ایجاد نشد.{"\r\n"}{string.Format("Time:{0:O}", DateTime.Now)}"
                });
                ret.AddReturnedValue(ex, "");
                sb.AppendLine("❌❌has exception");
                sb.AppendLine(ex.Message);
                sb.AppendLine(string.Format("line:{0}", line));
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"Line:{line}\r\nOrderGuid:{order?.Guid ?? Guid.Empty}\r\n" +
                    $"depId:{wooInstance?.DepId ?? -1}\r\n" +
                    "WooOrder:" + Json.ToStringJson(wooOrder, false) + "\r\nOrder:" + Json.ToStringJson(order, false));
            }

            // Reached after normal completion or after the catch block, but not after the early
            // returns. HasError picks between a failure note with the collected error message and
            // a success note with the order Guid and factor type.
            if (ret.HasError)
            {
                SaveOrderNoteAsync("CreateOrderAsync", sb, wooInstance, order.Id, new OrderNote
                {
                    added_by_user = false,
                    author = "ShopSyncService",
                    customer_note = false,
                    date_created = DateTime.Now,
                    note = $"به علت:{"\r\n"}❌RetHasError=>{ret.ErrorMessage}{"\r\n"}فاکتور ایجاد نشد.{"\r\n"}{string.Format("Time:{0:O}", DateTime.Now)}"
                });
            }
            else
            {
                SaveOrderNoteAsync("CreateOrderAsync", sb, wooInstance, order.Id, new OrderNote
                {
                    added_by_user = false,
                    author = "ShopSyncService",
                    customer_note = false,
                    date_created = DateTime.Now,
                    note = @$"✅فاکتور قابل ثبت هاست آلفا با موفقیت ایجاد شد{"\r\n"}Guid=>{order?.Guid ?? Guid.Empty}{"\r\n"}نوع فاکتور:{(order != null ? PacketParser.Utilities.GetDisplay(order.FactorType) : null) ?? "Null!!"}{"\r\n"}{string.Format("Time:{0:O}", DateTime.Now)}"
                });
            }

            // The result holds the merged messages from the product import calls as well as this
            // method's own entries.
            return ret;
        }
    }
}
