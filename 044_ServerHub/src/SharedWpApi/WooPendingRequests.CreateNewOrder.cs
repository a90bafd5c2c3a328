using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v2;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// Fills order from wooOrder and saves it with its detail rows. The header fields are
        /// written before any check, so on a failed return the caller's order already carries the
        /// store totals. Saving happens only after every line item has been mapped; the first
        /// unmapped or failing item returns a failure status and nothing is saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CreateNewOrder(WooCommerceNET.WooCommerce.v3.Order wooOrder, WebOrder order,
            WooInstance wooInstance, StringBuilder sb, CancellationToken token, bool ignoreSemaphore = false)
        {
            // The using declaration keeps the monitor alive until the method exits, including the
            // early returns.
            using var jaegerLocal = new JaegerMonitor();
            try
            {
                // Starts as -1 with an empty message and is only returned after Status and Message
                // are overwritten; a successful run returns SetFacOrder's result instead.
                var status = ReturnedSaveFuncInfo.GetResult(-1, "");
                order.Comment = wooOrder.customer_note;
                // Each total goes through double to long, and Convert.ToInt64 rounds to the
                // nearest whole number with halves going to the even neighbour, so 12.5 becomes 12
                // and 13.5 becomes 14.
                order.Discount = Convert.ToInt64(Convert.ToDouble(wooOrder.discount_total));
                order.Price = Convert.ToInt64(Convert.ToDouble(wooOrder.cart_tax)); //مالیات
                order.Plus = Convert.ToInt64(Convert.ToDouble(wooOrder.shipping_total));
                // Only the first tax line is checked. With no tax lines, FirstOrDefault gives
                // null, the null-conditional comparison is false, and Extra keeps whatever it
                // already held.
                var firstOrDefault = wooOrder.tax_lines.FirstOrDefault();
                if (firstOrDefault?.key == "migs-standard-rand")
                {
                    order.Extra = firstOrDefault.amount;
                }

                // The account user for the instance's department must exist. The same user is
                // written into every detail row and is passed twice to SetFacOrder.
                var user = await Server.Core.Connection.Dal.Initializer.Dal.Users.ApiGetOneFromRstrCustom(wooInstance.DepGuid.To(0), token);

                if (user == null)
                {
                    status.Status = ErrStatus.Es.BadReqDataNames;
                    status.Message = "IuserAcc not define!!";
                    return status;
                }

                var orderWebList = new List<WebOrderDetail>();
                var depId = wooInstance.DepGuid.To(0);
                // Each store line item yields exactly one WebOrderDetail in orderWebList, in store
                // order.
                foreach (var item in wooOrder.line_items)
                {
                    var quanity = item.quantity; //required
                    // The quantity times the unit price, for example 2500 × 3 = 7500. The same
                    // value serves both as the key for the mapping lookup below and as the row's
                    // Price.
                    var itemProduct = (item.price * quanity).To(0L); //required
                    long itemTax = item.total_tax.To(0L);
                    long itemtotal = item.total.To(0L);
                    var itemTaxGuid = Guid.Empty;
                    var itemProductGuid = Guid.Empty;

                    try
                    {
                        #region map woo product item to local variation

                        // First attempt: the mapping is looked up by itemProduct as a product
                        // mapping in this department.
                        var map = await Server.Core.Connection.Dal.Initializer.Dal.WebWooMapping.GetOne(itemProduct, MapType.ThisIsProduct, wooInstance.DepGuid.To(0), token);

                        // Fallback for variation items only: the variation map is found from the
                        // product and variation ids, and its product Guid is then looked up in the
                        // mapping table.
                        if (map == null && item.variation_id > 0)
                        {
                            var variationMap = await SharedWpApi.PreAction.WpApi.WebApiServer.GetVariationMap(wooInstance.DepGuid.To(0), token, (int)item.product_id,
                               (int)item.variation_id);
                            if (variationMap != null)
                            {
                                map = await Server.Core.Connection.Dal.Initializer.Dal.WebWooMapping.GetOne(variationMap.productGuidIdFk,
                                    MapType.ThisIsProduct, wooInstance.DepGuid.To(0), token);
                            }
                        }

                        // When neither lookup finds a mapping, the whole order is rejected as
                        // Invalid.
                        if (map == null)
                        {
                            status.Status = ErrStatus.Es.Invalid;
                            status.Message = "map is null!!";
                            return (status);
                        }

                        #endregion

                        itemProductGuid = map.Guid; //required
                        // ItemTaxGuidRef is always Guid.Empty here, because itemTaxGuid is never
                        // reassigned. Date falls back to the current time when the store order has
                        // no creation date.
                        var rowOrderDetail = new PacketParser.Entities.WebOrderDetail
                        {
                            Guid = Guid.Empty,
                            OrderGuidRef = order.Guid,
                            IuserAccGuidRef = user.Guid,
                            DestDepGuidRef = order.DestDepGuidRef,
                            FinanOptionGuidRef = order.FinanOptionGuidRef,
                            ItemProductGuidRef = itemProductGuid,
                            ItemTaxGuidRef = itemTaxGuid,
                            Comment = item.name,
                            Count = quanity,
                            PriceWithOutExtra = itemtotal, //Extra money 
                            Tax = itemTax,
                            State = order.State,
                            Type = order.Type,
                            Price = itemProduct,
                            Date = wooOrder.date_created ?? DateTime.Now
                        };

                        orderWebList.Add(rowOrderDetail);
                    }
                    catch (Exception exception)
                    {
                        // Failures inside a single item are logged with the builder's JSON and
                        // reported as ErrInLocalDataBase. This keeps them apart from the outer
                        // catch, which reports Exception.
                        WebErrorLog.ErrorLogInstance.StartLog(exception, sb.ToStringJson());
                        status.Status = ErrStatus.Es.ErrInLocalDataBase;
                        status.Message = exception.Message;
                        return status;
                    }
                }

                // The mapped rows and the updated order are saved together, and ignoreSemaphore is
                // passed through unchanged.
                var resSaveOrder =
                    await Server.Core.Connection.Dal.Initializer.Dal.WebOrder.SetFacOrder(user, user, wooInstance.DepGuid.To(0), order,
                        orderWebList, token, ignoreSemaphore);
                return resSaveOrder;
            }
            catch (Exception ex)
            {
                // Any failure outside the item loop, such as in the user lookup or the save, ends
                // up here.
                WebErrorLog.ErrorLogInstance.StartLog(ex, sb.ToStringJson());
                return ReturnedSaveFuncInfo.GetResult(ErrStatus.Es.Exception, ex.Message);
            }
        }

        /// <summary>
        /// Closes a store order locally: it reads the order and its rows from the store, saves
        /// calculated rows, and for orders waiting for payment creates the accounting document,
        /// history record and order save. The pending save-invoice request is then deleted.
        /// ret.value is the order only when a document was made, and null or default otherwise.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveFactorAsync
            (string caller, WooInstance instance, int id, StringBuilder sb, CancellationToken token, bool ignoreSemaphore = false)
        {
            // accOrder is declared outside the try, so the catch block can still return the order
            // when a document was already made.
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrder>();
            WebOrder accOrder = default;

            try
            {
                // Every call leaves a trace line in sb with the caller name and store id.
                sb.AppendLine("SaveFactorAsync..." + caller + "~" + id);

                // The store reads must run under the instance's Wp semaphore. The exits further
                // down release it under this same condition.
                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    await instance.Semaphore.Wp.WaitAsync();

                // Store order read; any error in the result stops the method here.
                WooResult<Order> wooRes = await instance.Instance().Order_GetAsync(instance, id, token); // from cms
                ret.AddReturnedValue(wooRes);
                if (ret.HasError) return ret;
                var wooOrder = wooRes.value;

                var orderGetRes = await instance.Instance().Order_GetAsync(instance, id, token);

                ret.AddReturnedValue(orderGetRes);
                if (ret.HasError) return ret;

                

                // The local order is found by the entity Guid carried on the store order.
                var order = await instance.Dal.Order.GetAsync(instance.DepId, (Guid)wooOrder.GetEntityGuid());
                // A missing local order releases the semaphore and returns an error that carries
                // the Guid and the store order as JSON.
                if (order is null)
                {
                    if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                        instance.Semaphore.Wp.Release();

                    return ret.AddError($"سفارش ثبت شده در سیستم یافت نگردید." +
                        $"\r\n{Environment.NewLine}binary:{wooOrder.GetEntityGuid()}" +
                        $"\r\n{Environment.NewLine}<hr>{PacketParser.Json.ToStringJson(wooOrder)}");
                }

                // Rows are read by the store order id; id.Value throws when the id is null, and
                // the catch handles that.
                var rowsOrderGetRes = await instance.Instance().OrderRow_GetAll(instance, (int)wooOrder.id.Value, sb);
                ret.AddReturnedValue(rowsOrderGetRes);
                if (ret.HasError)
                {
                    if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                        instance.Semaphore.Wp.Release();

                    return ret; 
                }

                // Each store row becomes a new WebOrderRow: a missing price gives Forosh 0, a
                // missing quantity gives Tedad 1 (cast to short), and a missing product id gives
                // PrdNo 0.
                foreach (var wooRow in rowsOrderGetRes.value)
                {
                    var row = new WebOrderRow
                    {
                        OrderGuid = order.Guid,
                        DepId = order.DepId,
                        Forosh = wooRow.price ?? 0,
                        Guid = Guid.NewGuid(),
                        MblgGheyrKrMnf = 0,
                        Tedad = (short)(wooRow.quantity ?? 1),
                        PrdNo = (int)(wooRow.product_id ?? 0),
                        Takhfif = 0, 
                        TedadMsrfInVahed =1
                    };

                    // A product id of 0 only records an error. The row still goes through
                    // calculation and saving, and the HasError check after the save then ends the
                    // method.
                    if (wooRow.product_id == 0)
                        ret.AddError("جنس در ردیف مورد نظر یافت نشد");

                    else
                    {
                        var prd = await instance.Dal.Prd.GetAsync(row.PrdGuid);

                        // An unknown product releases the semaphore and returns before this row is
                        // calculated or saved.
                        if (prd == null)
                        {
                            if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                                instance.Semaphore.Wp.Release();
                            ret.AddError("جنس " + row.PrdNo + " در سامانه شما یافت نشد برای مشاهده کالا های فروشگاه به نشانی زیر مراجعه فرمائید" +
                                        "\r\n" + "https://store.example/shop/" +
                                        "\r\n" + "<br/>قبل از تلاش دوباره حتما محصول را ایجاد کنید.<br/>");

                            return ret;
                        }

                        // A price mismatch between store and local product records an error. The
                        // row is still calculated and saved, and then the loop stops at the error
                        // check.
                        if (prd.Forosh != wooRow.price)
                            ret.AddError("مبالغ بین فروشگاه و سیستم تطابق ندارد");
                    }

                    (byte vat, decimal mabNoKhales) = ret.AddReturnedValue
                        (await row.GetLoadAndCalc(instance.DepId, instance.Dal.Cus, instance.Dal.FinancialYear, instance.Dal.Dci, instance.Dal.Prd, instance.Dal.PrdGroup, instance.Dal.PrdPrc, instance.Dal.WebUOM, instance.Dal.WebUOMConvert));

                    // GetLoadAndCalc above fills the row and yields the vat used below. The row is
                    // saved before the running mabNoKhales value is updated.
                    ret.AddReturnedValue(await instance.Dal.OrderRow.SaveAsync(row));

                    // CalcMabNoKhales starts from the static running value, and its result
                    // replaces that value. Because the field is static, the total carries from row
                    // to row and from call to call.
                    mabNoKhales = ret.AddReturnedValue(await row.CalcMabNoKhales(vat, WooPendingRequests.mabNoKhales, instance.Dal.PrdPrc, instance.Dal.WebUOM, instance.Dal.WebUOMConvert));
                    WooPendingRequests.mabNoKhales = mabNoKhales;  

                    // Errors from this row's lookups, calculation or save stop the loop after
                    // releasing the semaphore.
                    if (ret.HasError)
                    {
                        if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                            instance.Semaphore.Wp.Release();
                        return ret;
                    }
                }

                // Only orders waiting for payment get an accounting document. Other orders only
                // log a line and go on to the pending-request deletion.
                if (order.Status == (byte)OrderStatus.WaitingForPayment)
                {
                    var cus = await instance.Dal.Cus.GetAsync(order.CusGuid);

                    WebAccDoc doc; // tarafe tasvie hesab
                    // A non-empty CoCode selects MakeGroup for the customer; otherwise Make builds
                    // the document from a single-element order array.
                    if (!string.IsNullOrEmpty(order.CoCode) && order.CoCode is string coStr && !string.IsNullOrEmpty(coStr)/*گروهی بودن فاکتور*/)
                        doc = await instance.Dal.AccDoc.MakeGroup(token, order.PayType, order.DepId, order.CusGuid, cus.No, cus.FullName, cus.User, cus.Ostan, cus.City, doc: null, order, wooOrder);
                    else
                        doc = await instance.Dal.AccDoc.Make(driverGuid: Guid.Empty, new WebOrder[] { order }, token, order.PayType, order.CusGuid, cus.FullName, cus.User, cus.Ostan, cus.City, doc: null, cus.Fax, customerAdr: null);


                    // Several fields set by Make or MakeGroup are overwritten: a fresh Guid, the
                    // default user, the order's reception and comment, the customer as the send-to
                    // party, and the first shipping address line.
                    doc.Guid = Guid.NewGuid();
                    doc.User = WebUser.DefaultUserName;
                    doc.Reception = order.Reception;
                    doc.Comment = order.Comment;
                    doc.SendToAdrWayId = cus.Guid;
                    doc.SendToAdrWayName = cus.FullName;
                    doc.SendToAdr = wooOrder.shipping.address_1;
                    // Set before the document is saved, so a later exception still hands this
                    // order back through the catch.
                    accOrder = order;

                    await instance.AccDoc_Save_Or_MakeMsg(sb, token, caller, tryCount: 3, doc, prdGrpTyp: WebPrdGrpHelper.PrdGrpTyps.kala, GoodRequsetType: instance.GoodRequsetType);

                    if (ret.HasError) // بسیار خوب اگر خطا در ثبت سند رخ داده باشد اصلا راه حلی مناسب نیست که برای فاکتورور نیز تلاش کرده باشیم
                    {
                        ret.value = null;
                        return ret;
                    }

                    // The history record keeps the full store order as JSON, linked to the
                    // document Guid with No 0 and the default user Guid.
                    ret.AddReturnedValue(await instance.Dal.AccFactorHistory.SaveAsync(new WebAccFactorHistory
                    {
                        Dt = PacketParser.Json.ToStringJson(wooOrder),
                        Guid = Guid.NewGuid(),
                        DocGuid = doc.Guid,
                        No = 0,
                        UserGuid = WebUser.DefaultGuid
                    }));
                    if (ret.HasError)
                    {
                        ret.value = null;
                        return ret;
                    }

                    // The order itself is saved last, after the document and the history record.
                    ret.AddReturnedValue(await instance.Dal.Order.SaveAsync(order));
                    if (ret.HasError)
                    {
                        ret.value = null;
                        return ret;
                    }
                }
                else
                    sb.AppendLine("این سفارش قابل بستن نیست");

                // Release on the normal path, before the pending request is deleted.
                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    instance.Semaphore.Wp.Release();

                // Stays null unless the waiting-for-payment branch ran.
                ret.value = accOrder;
                // The pending request is matched by store id, department and the save-invoice
                // request type.
                await instance.Dal.WooPendingRequest.DeleteAsync(new WebWooPendingRequest { Id = id, DepId = instance.DepId, RequestType = WooRequestType.ذخیره_فاکتور });
                if (ret.HasError)
                {
                    ret.value = null;
                    return ret;
                }
            }
            catch (Exception ex)
            {
                // The catch releases the semaphore, records the exception, and still returns
                // accOrder.
                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    instance.Semaphore.Wp.Release();
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");

                ret.value = accOrder; // چون پس از ثبت سند و خطا بعدی خطا رخ داده است مشخصه هنگام نمایش فاکتور اشخاص بتوانند مانند یک حرفه ای چرخه کار را ادامه بدهند.
            }

            return ret;
        }

        /// <summary>
        /// Sets order.Reception from the customer's person type when it is 0, then saves a
        /// WebReception unless no value could be chosen. A non-zero Reception skips straight to the
        /// save. When the person type is missing, the method calls itself with tryCount reduced by
        /// one. At 2 it logs and recurses, and at 1 or 0 it throws. For example, a call with 3
        /// recurses to 2, which logs and recurses to 1, which throws if the type is still missing.
        /// </summary>
        public static async Task CreateReceptionAsync(StringBuilder sb, WebOrder order, Order wooOrder, WooInstance wooInstance, short tryCount = 2)
        {
            bool isReceptionEmpty = false;

            if (order.Reception is 0)
            {
                var cusPrsnType = await wooInstance.Dal.Cus.GetPrsnTypeAsync(order.CusGuid);

                if (cusPrsnType is null)
                {
                    if (tryCount == 2)
                        sb.AppendLine($"در تلاش برای ایمپورت مشتری جدید-شماره شناسایی:{wooOrder.customer_id} - شماره سفارش در فروشگاه-{wooOrder.number}");
                    else if (tryCount == 1)
                        throw new NotImplementedException($"پس از ایمپورت مشتری متاسفانه عنوان پذیرش باز هم یافت نشد-شماره ورد پرسی-{wooOrder.id}-شماره شناسایی ورد پرس:{wooOrder.customer_id}{wooOrder.GetEntityGuid()}");
                    else if (tryCount == 0)
                        throw new NotImplementedException($"متاسفانه عنوان پذیرش برای ایجاد پذیرش یافت نشد! شماره ورد پرسی:{wooOrder.id} - شماره شناسایی ورد پرس:{wooOrder.customer_id} - کد سشت:{ wooOrder.GetEntityGuid()}");
                    // The prefix decrement passes the reduced count to the recursive call.
                    await CreateReceptionAsync(sb, order, wooOrder, wooInstance, --tryCount);
                    // Returning here keeps this outer call from saving a second reception after
                    // the recursive call has finished.
                    return;
                }

                // Hogugi becomes 302 and Tabiee becomes 301. Group and any other value leave
                // Reception at 0 and set isReceptionEmpty, so no reception is saved.
                switch (cusPrsnType)
                {
                    case (byte)CusPrsnType.Hogugi:
                        order.Reception = 302;
                        break;
                    case (byte)CusPrsnType.Tabiee:
                        order.Reception = 301;
                        break;
                    case (byte)CusPrsnType.Group:
                        sb.AppendLine($"عنوان پذیرش برای مشتریان گروهی(سازمانی) اضافه نگردیده است");
                        isReceptionEmpty = true;
                        break;
                    default:
                        sb.AppendLine($"دسترسی به عنوان پذیرش برای وضعیت مشتری {cusPrsnType} وجود ندارد.");
                        isReceptionEmpty = true;
                        break;
                }
            }

            // The reception stores the store customer id both as text in CustomerTel and as a
            // number. The customer Guid comes from the customer mapping for that id.
            if (isReceptionEmpty is false)
                _ = await wooInstance.Dal.Reception.SaveAsync(new WebReception
                {
                    Guid = Guid.NewGuid(),
                    CustomerTel = wooOrder.customer_id.ToString(),
                    UserIdInSystem = wooOrder.customer_id,
                    StoreOrderConfirmNo = wooOrder.id,
                    StoreOrderKey = wooOrder.order_key,
                    CusGuid = (Guid)wooInstance.Dal.WooMapping.Get(WooEntityType.Customer, wooOrder.customer_id.ToString(), wooInstance.DepId).Guid,
                    Name = order.Reception,
                });
        }

        /// <summary>
        /// Running value shared by every caller and thread, because the field is static. Within
        /// this file it is written only after CalcMabNoKhales, once per order row in
        /// SaveFactorAsync and CreateOrderAsync.
        /// </summary>
        [JsonIgnore]
        public static decimal mabNoKhales = 0;

        /// <summary>
        /// Creates a local order from a store order. It first imports or links the customer, saves
        /// the order, reads the store rows and saves calculated local rows. It then saves the
        /// accounting document, updates the store customer and deletes the pending request. The
        /// finally block releases the semaphore when ignoreSemaphore is false.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CreateOrderAsync(StringBuilder sb, Order wooOrder, WebOrder order, WooInstance wooInstance, CancellationToken token, bool ignoreSemaphore = false)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A positive customer_id imports that store customer. Guest orders instead save a
                // WebWooCus link between order.CusGuid and the billing email.
                if (wooOrder.customer_id.HasValue && wooOrder.customer_id.Value > 0)
                    ret.AddReturnedValue(await WooPendingRequests.ImportCustomerFromWordPress(nameof(WooPendingRequests)+"." + nameof(CreateOrderAsync), wooInstance, wooOrder.customer_id ?? 0, sb, token, ignoreSemaphore));
                else
                    ret.AddReturnedValue(await wooInstance.Dal.WooCusToCustomer.SaveAsync(item: default, caller: nameof(CreateOrderAsync), customer: new WebWooCus
                    {
                        Guid = Guid.NewGuid(),
                        CustomerGuid = order.CusGuid,
                        DepId = wooInstance.DepId,
                        UserName = wooOrder.billing.email
                    }));


                // صورت حساب ایجاد کردن
                ret.AddReturnedValue(await order.SaveInDatabaseAsync(wooInstance.Dal.Order, DepId: wooInstance.DepId));
                // The order is saved before the semaphore is awaited, and an error here returns at
                // once.
                if (ret.HasError) return ret;

                // Only the store reads and row processing that follow run under the Wp semaphore.
                if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                    await wooInstance.Semaphore.Wp.WaitAsync();

                // Only the error state of this read is used; rows come from the next call.
                var orderGetRes = await wooInstance.Instance().Order_GetAsync(wooInstance, (int)wooOrder.id.Value, token);
                ret.AddReturnedValue(orderGetRes);
                if (ret.HasError) return ret;

                var rowsOrderGetRes = await wooInstance.Instance().OrderRow_GetAll(wooInstance, (int)wooOrder.id.Value, sb);
                ret.AddReturnedValue(rowsOrderGetRes);
                if (ret.HasError)
                {
                    if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                        wooInstance.Semaphore.Wp.Release();

                    return ret;
                }
                var rows = rowsOrderGetRes.value;

                // Unlike SaveFactorAsync, this loop sets no order DepId from the order and runs
                // the calculation block even after a product error.
                foreach (var wooRow in rows)
                {
                    // When a row has meta data, the current ret is written to sb as indented JSON.
                    if (wooRow.meta_data != null && wooRow.meta_data.Any())
                        sb.AppendLine($"{JsonConvert.SerializeObject(ret, Formatting.Indented)}");
                    var row = new WebOrderRow
                    {
                        DepId = wooInstance.DepId,
                        Forosh = wooRow.price ?? 0,
                        Guid = Guid.NewGuid(),
                        MblgGheyrKrMnf = 0,
                        OrderGuid = order.Guid,
                        PrdNo = (int)(wooRow.product_id ?? 0),
                        Tedad = (short)(wooRow.quantity ?? 1),
                        Takhfif = 0,
                        TedadMsrfInVahed = 1
                    };

                    // A product id of 0 records an error, but the calculation and save below still
                    // run for this row.
                    if (wooRow.product_id == 0)
                        ret.AddError("جنس در ردیف مورد نظر یافت نشد.این خطا غیر عادی است فورا توسط پشیبانی بررسی شود.");

                    else
                    {
                        var prd = await wooInstance.Dal.Prd.GetAsync(row.PrdGuid);
                        // An unknown product releases the semaphore and records an error with the
                        // product number. The method does not return here, so the block below
                        // still runs.
                        if (prd == null)
                        {
                            if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                                wooInstance.Semaphore.Wp.Release();
                            ret.AddError("جنس شماره  " + row.PrdNo + " در سامانه شما یافت نشد" +
                                "\n" + "برای مشاهده محصولات نمایشگاه نمونه به نشانی زیر مراجعه فرمائید" +
                                "\r\n" + "<a href=\"https://store.example/shop/\">https://store.example/shop/<a/>" +
                                "<br/>قبل از تلاش دوباره حتما محصول را ایجاد کنید.<br/>");
                        }
                        else if (prd.Forosh != wooRow.price)
                            ret.AddError("مبالغ بین فروشگاه و سیستم تطابق ندارد");
                    }
                    {
                        (byte vat, decimal mabNoKhales) = ret.AddReturnedValue
                             (await row.GetLoadAndCalc(wooInstance.DepId, wooInstance.Dal.Cus, wooInstance.Dal.FinancialYear, wooInstance.Dal.Dci, wooInstance.Dal.Prd, wooInstance.Dal.PrdGroup, wooInstance.Dal.PrdPrc, wooInstance.Dal.WebUOM, wooInstance.Dal.WebUOMConvert));

                        // The row is saved before the running mabNoKhales value is updated, as in
                        // SaveFactorAsync.
                        ret.AddReturnedValue(await wooInstance.Dal.OrderRow.SaveAsync(row));

                        // The static running value is read and replaced once per row; the
                        // deconstructed local mabNoKhales is overwritten by this result.
                        mabNoKhales = ret.AddReturnedValue(await row.CalcMabNoKhales(vat, WooPendingRequests.mabNoKhales, wooInstance.Dal.PrdPrc, wooInstance.Dal.WebUOM, wooInstance.Dal.WebUOMConvert));
                        WooPendingRequests.mabNoKhales = mabNoKhales;

                        // An error ends the loop only when this call owns the semaphore. With
                        // ignoreSemaphore set, the loop goes on with the error still recorded.
                        if (ret.HasError)
                            if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                            {
                                wooInstance.Semaphore.Wp.Release();
                                return ret;
                            }
                    }
                }
                // The accounting document is built from the local order. Any error stops the
                // method before the store customer is touched.
                _ = ret.AddReturnedValue(await wooInstance.AccDoc_Save_Or_MakeMsg(sb, token: default, caller: nameof(CreateOrderAsync), order: order));
                if (ret.HasError)
                    return ret;

                // The billing information update runs with ignoreSemaphore true.
                await WooHelper.UpdateOnByCustomerBillingInformation(wooInstance, wooOrder.customer_id ?? 0, sb, token, ignoreSemaphore: true);
                // Update_NotDuplicateFields receives an empty Customer along with the store
                // customer id.
                _ = ret.AddReturnedValue(await wooOrder.Update_NotDuplicateFields(wooInstance, new Customer
                {
                }, wooOrder.customer_id ?? 0, sb));


                // isDetermine records whether the store customer was already flagged as paying.
                // The customer is then flagged as paying either way.
                bool isDetermine = false;
                if (wooOrder.customer_id.HasValue && wooOrder.customer_id.Value is int id && id > 0)
                {
                    isDetermine = (await wooInstance.Instance().Customer_GetAsync(wooInstance, id, sb, token)).value.is_paying_customer == true;
                    _ = ret
                        .AddReturnedValue(await wooInstance.Instance().Customer_Update(wooInstance, id, Guid.Empty, new Customer
                        {
                            is_paying_customer = true
                        }, 0, 0, 0, sb, token));
                }

                // When the customer was not already paying, including guest orders with no
                // customer id, the customer whose id is the connection's current user is flagged
                // as paying.
                if (isDetermine is false)
                    _ = ret
                        .AddReturnedValue(await wooInstance.Instance().Customer_Update(wooInstance, (await wooInstance.Connection.GetUserAsync()).Id, Guid.Empty, new Customer
                        {
                            is_paying_customer = true
                        }, 0, 0, 0, sb, token));


                // An order without an id throws here. The catch then records the exception and the
                // pending request stays in place.
                _ = ret.AddReturnedValue(await wooInstance.Dal.WooPendingRequest.DeleteAsync(new WebWooPendingRequest { Id = (int)(wooOrder.id ?? throw new NotImplementedException("this order has not any id,so not deleted!")),
                    DepId = wooInstance.DepId, RequestType = WooRequestType.ذخیره_فاکتور }));

            }
            catch (Exception ex)
            {
                // Exceptions are added to ret and logged rather than rethrown.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                // The finally block always runs this release when the semaphore is not ignored,
                // whatever path led here.
                if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                    wooInstance.Semaphore.Wp.Release();
            }

            return ret;
        }

    /// <summary>
    /// Resolves a store line item to a local product Guid and stores it in item.LocalProductGuid.
    /// The lookups run in this order: the stored Guid, the woo mapping, the product code equal to
    /// the sku, the optional name search, and the product code equal to product_id. If all of them
    /// fail, the store product is imported. The reqProduct read and the mapping, product_id and
    /// category steps run only when the optimized loader is off.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<Guid>> LinkOrImportExistsProductFromWp_ToAccounting(StringBuilder sb, int orderId, WooCommerceNET.WooCommerce.v2.OrderLineItem item, WooInstance wooInstance, CancellationToken token, bool ignoreSemaphore)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
      IDisposable distinctSemaphore = null;
      // Progress marker, updated at each step and written to the error log, so an exception can be
      // placed.
      int line = 0;
      WooResult<Product> reqProduct = null;
      try
      {
        // The store product is read only by the non-optimized loader, and a null, failed or empty
        // result ends the call.
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {
          line = 22;
          reqProduct = await wooInstance.Instance().Product_Get(wooInstance, (int)item.product_id, null, sb, token);
          if (reqProduct == null)
            return ret.AddError("reqProduct is null");
          line = 221;
          if (reqProduct?.IsSuccess == false || reqProduct?.value == null)
          {
            ret.AddError("WooResult is Empty!", "Error");
            line = 222;
            return ret;
          }
          line = 223;
          ret.AddReturnedValue(reqProduct);
          if (ret.HasError)
            return ret;
        }

        line = 224;
        // Names longer than 450 characters are cut to their first 300. A 451-character name
        // becomes 300 characters, while names of 301 to 450 characters are kept whole.
        if (!string.IsNullOrEmpty(item.name) && item.name?.Length > 450)
          item.name = item.name.Substring(0, 300);
        sb.AppendLine($"start pending product Guid:[{item.LocalProductGuid}][{item.name}][SKU:{item.sku}] ");
        WebProduct loadRest = null;
        // An existing local Guid on the item is checked first.
        if (item.LocalProductGuid != Guid.Empty)
        {
          line = 2241;
          loadRest = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, item.LocalProductGuid) as WebProduct;
          ret.AddReturnedValue(loadRest);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
        }
        #region try to search in woo_mapping!
        // Keyed by orderId as a product mapping. A missing mapping or a missing mapped product
        // ends the call with an error.
        if (!EnvironmentSettings.UseOptimizedWooProductLoader && loadRest == null)
        {
          line = 2243;
          var mapping = await wooInstance.Dal.WooMapping.GetAsync(WooEntityType.Product, (int)orderId, wooInstance.DepId);
          if (mapping == null) ret.AddError($"mapping not found by id `{orderId}`");
          ret.AddReturnedValue(mapping);
          if (ret.HasError || mapping == null)
            return ret;
          loadRest = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, mapping.Guid) as WebProduct;
          if (loadRest == null) ret.AddError($"product not found by guid `{mapping.Guid}`");
          ret.AddReturnedValue(loadRest);
          if (token.IsCancellationRequested || ret.HasError || loadRest == null)
            return ret;
        }
        #endregion
        line = 225;

        #region if exists with wp id
        if (loadRest != null)
        {
          line = 2250;
          // A local product with WP_id, IdProduct and Name all set is accepted at once. Only
          // item.LocalProductGuid is set here, and ret.value stays Guid.Empty.
          if (loadRest?.WP_id != null && loadRest?.IdProduct != null && loadRest?.Name != null)
          {
            sb.AppendLine($"نمونه گیر آمد با آیدی وردپرس:[{loadRest?.WP_id}][{loadRest?.IdProduct}][{loadRest.Name}] ");
            item.LocalProductGuid = loadRest.Guid;
            return ret;
          }
        }
        #endregion

        line = 2251;
        #region create semaphore
        // The lock key joins the department, the sku (empty when null) and the name ("name" when
        // null). For example, department 5, sku "A_1" and name "Pen" give
        // ProductDuplicateSemaphore_5_A_1_Pen, so items with the same sku and name wait on one
        // lock. The wait lasts at most three minutes, and distinctSemaphore is disposed in the
        // finally block.
        if (!ignoreSemaphore)
        {
          (SemaphoreSlim sem, IDisposable distinctSemaphore) vvar = (null, null);
          var checkSemaphoreResult = await wooInstance.Dal.Tools.CheckSemaphore($"ProductDuplicateSemaphore_{wooInstance.DepId}_{item.sku ?? ""}_{item.name ?? "name"}", line, token);
          ret.AddReturnedValue(checkSemaphoreResult);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          vvar = checkSemaphoreResult.value;
          line = 2252;
          ret.AddReturnedValue(await vvar.sem.WaitAsync(TimeSpan.FromMinutes(3), token));
          distinctSemaphore = vvar.distinctSemaphore;
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          sb.AppendLine("Released Locker");
        }
        #endregion
        line = 2253;
        // A null connection makes IsDisposed != false true, so both a missing and a disposed
        // connection return this error.
        if (wooInstance?.Instance() == null || wooInstance.connection?.IsDisposed != false) return ret.AddError("WooInstance or his connection is empty!");

        line = 226;
        //try to link local product with partner wp Product (Woo)
        #region try to find product locally where IdProduct==item.sku
        var ac_prdData = (await wooInstance.Dal.Product.GetAllByCodeAsync(wooInstance.DepId, item.sku))?.FirstOrDefault();
        // The first local product whose code equals the sku is taken, recorded in
        // costumeSavingQuery with the store price, and returned as the result.
        ret.AddReturnedValue(ac_prdData);
        if (token.IsCancellationRequested || ret.HasError)
          return ret;
        line = 227;
        if (ac_prdData != null)
        {
          line = 228;
          wooInstance.costumeSavingQuery.AddWooOirginModel(ac_prdData, item.price);
          //the sku is defind! return it rightly!
          sb.AppendLine($"item exists localy with Name:{ac_prdData.Name} \r\n" +
                        $"Guid:{ac_prdData.Guid}.\r\n" +
                        $"sku:[{ac_prdData.IdProduct}]"
                        );
          item.LocalProductGuid = ac_prdData.Guid;
          ret.value = ac_prdData.Guid;
          return ret;
        }
        #endregion

        #region //HANDLE_SOLUTIAN
        // Optional search on name, WP_id and IdProduct. Exactly one match returns its Guid; zero
        // or several matches fall through to the next step, and this path does not set
        // item.LocalProductGuid.
        if (EnvironmentSettings.enableMatchNameSolution)
        {
          line = 230;
          sb.AppendLine($"> LocalSearchByCodeNull-> FailureCount:{wooInstance.FailCounter}");
          sb.AppendLine($"\r\nStart Search localy with `{item.name}::{item.sku}`...");
          var searchLocalyResult = await wooInstance.Dal.Product.LoadDataAsync(wooInstance.DepId, null, token, 0, 0,
            new List<WebSearchFilterItem>
            {
              new WebSearchFilterItem{propertyName = nameof(WebProduct.Name),propertyValue = item.name,searchMode = WebSearchMode.Contains|WebSearchMode.ExactMatch},
              new WebSearchFilterItem{propertyName = nameof(WebProduct.WP_id),propertyValue = item.sku,searchMode = WebSearchMode.ExactMatch},
              new WebSearchFilterItem{propertyName = nameof(WebProduct.IdProduct),propertyValue = item.sku,searchMode = WebSearchMode.ExactMatch},
            },
            WebSearchColumnItem.AllColumns());
          ret.AddReturnedValue(searchLocalyResult);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          if (searchLocalyResult.value?.Count == 1)
          {
            ret.AddReturnedValue(new ReturnedSaveFuncInfoWithValue<Guid>() { value = searchLocalyResult.value[0].Guid });
            if (token.IsCancellationRequested || ret.HasError)
              return ret;
            return ret;
          }
        }
        #endregion

        #region product with item.product_Id is Null
        // Tries product_id as a local product code. A match also sets LocalProductGuid on every
        // order product with that store id.
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {
          line = 236;
          var pq = (await wooInstance.Dal.Product.GetAllByCodeAsync(wooInstance.DepId, item.product_id.ToString()))?.FirstOrDefault();
          ret.AddReturnedValue(pq);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          line = 237;
          if (pq != null)
          {
            item.LocalProductGuid = pq.Guid;
            sb.AppendLine($"item exists localy with Name:{pq.Name} \r\n" +
                          $"Guid:{pq.Guid}.\r\n" +
                          $"sku:[{pq.IdProduct}]");
            ret.value = pq.Guid;
            foreach (var oProduct in wooInstance.orderData.oProducts)
            {
              if (pq.IdProduct == oProduct.product_id.ToString())
                oProduct.LocalProductGuid = pq.Guid;
            }
            return ret;
          }
          else
          {
            // No local product exists, so the name is cut to 300 characters for the log and the
            // method goes on to import.
            line = 239;
            var name = string.IsNullOrEmpty(item.name) ? "" : item.name.Length > 300 ? item.name.Substring(0, 300) : item.name;
            sb.AppendLine($"item with name({item.name}) sku({item.sku}) and code({item.product_id}) does not exists localy! start add new product with \r\n" +
                          $"Name:{name}.\r\n. \r\n" +
                          $"problem with WooItem.product_id. this prd_id has bugs getting value and product_id always is 0.. so we check exixts from GetById();");
          }
        }
        #endregion

        #region load category
        // Finds the local group of the first store category that has a mapping. Categories with id
        // 0 are skipped, and a missing mapping ends the call with an error.
        WebPrdGroup categoryLoad = null;
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {

          line = 238;
          if (reqProduct.value.categories != null && reqProduct.value.categories.Count > 0)
          {
            sb.AppendLine($"start find category for product #{item.id} in line #{line}");
            foreach (var cat in reqProduct.value.categories)
            {
              if (cat.id == 0)
                continue;
              sb.AppendLine($"try to find category in woo_mapping with Guid({cat.id})...\r\n");
              var mapping = await wooInstance.Dal.WooMapping.GetAsync(WooEntityType.ProductCategory, (int)cat.id, wooInstance.DepId);
              if (mapping == null) ret.AddError($"mapping not found by id `{cat.id}`");
              ret.AddReturnedValue(mapping);
              if (token.IsCancellationRequested || ret.HasError)
                return ret;

              if (mapping != null)
              {
                categoryLoad = await wooInstance.Dal.ProductGroup.LoadDataAsync(wooInstance.DepId, mapping.Guid, token, 1);
                ret.AddReturnedValue(categoryLoad);
                if (token.IsCancellationRequested || ret.HasError)
                  return ret;
                else if (categoryLoad == null)
                {
                  sb.AppendLine($"operation is not successfull!!!\r\n" +
                                    $"١. failure Counter:[{wooInstance.FailCounter}]s");

                  ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(mapping.WooEntityType, (short)mapping.DepId, mapping.Guid));
                  if (token.IsCancellationRequested || ret.HasError)
                    return ret;
                  if (!wooInstance.reImportData)
                  {
                    wooInstance.reImportData = true;
                    sb.AppendLine($"re_load product data...\r\n" +
                                      $"٢. failure Counter:[{wooInstance.FailCounter}]s");

                    ret.AddReturnedValue(await Import2Accounting_Product_Groups(sb, wooInstance));
                    if (token.IsCancellationRequested || ret.HasError)
                    {
                      wooInstance.reImportData = false;
                      return ret;
                    }
                  }
                  else wooInstance.reImportData = false;
                }
                else
                {
                  sb.AppendLine($"category exists with data:\r\n" +
                                $"{cat.name}");
                  // The loop stops at the first category whose group loads.
                  break;
                }
              }
            }
          }
          // The sku must be non-empty and contain an underscore, so "A_1" passes while "A1" and an
          // empty sku are rejected.
          if (string.IsNullOrEmpty(reqProduct.value.sku) || !reqProduct.value.sku.Contains("_"))
          {
            line = 240;
            sb.AppendLine($"op!...invalid product Sku! pleaseCheck;\r\n" +
                              $"{sb}\r\n" +
                              $"#### skipped ###");
            Log.Warning(sb.ToString());
            ret.AddError($"Invalid data of product name `{reqProduct.value.name}` sku `{reqProduct.value.sku}` !");
            return ret;
          }
          // The product name must contain at least one character from the Unicode Arabic block,
          // which includes Persian letters.
          var regEx = new System.Text.RegularExpressions.Regex(@"\p{IsArabic}");
          if (!regEx.IsMatch(reqProduct.value.name))
          {
            sb.AppendLine($"op!...invalid product arabic name! pleaseCheck;\r\n" +
                              $"{sb}\r\n" +
                              $"#### skipped ###");
            Log.Warning(sb.ToString());
            ret.AddError($"Invalid data of product name `{reqProduct.value.name}` sku `{reqProduct.value.sku}` !");
            return ret;
          }
        }
        #endregion

        #region load woomoney
        // The store currency setting is loaded for the name-match step below.
        var woomoneyResult = wooInstance.Dal.Settings.LoadValue(wooInstance.DepId, WpConstants.WooCurrency);
        ret.AddReturnedValue(woomoneyResult);
        if (token.IsCancellationRequested || ret.HasError)
          return ret;
        #endregion
        line = 240;
        // These checks only log which input is missing; they do not stop the import.
        if (wooInstance?.Instance() == null)
          sb.AppendLine("wooInstance is null!");
        else if (reqProduct?.value == null)
          sb.AppendLine("reqProduct.value is null!");
        else if (categoryLoad == null)
          sb.AppendLine("categoryResult.value is null!");
        else if (woomoneyResult?.value == null)
          sb.AppendLine("woomoneyResult.value is null!");
        //#HANDLE_SOLUTIAN
        var matchPartnerProduct = EnvironmentSettings.enableAutoMatchNameSolution ? wooInstance.Instance().Product_matchNameProduct(sb, wooInstance, reqProduct.value, categoryLoad, woomoneyResult.value?.SettingValue) : reqProduct?.value;
        // Product_matchNameProduct supplies the product when auto-match is enabled; otherwise the
        // store product is used as read.
        if (matchPartnerProduct == null)
        {
          line = 241;
          if (reqProduct == null)
            return ret.AddError($"wooIntance invalid product!\r\n" +
                                $"request[Woo].value is null");
          else
            return ret.AddError(item.name + $"::wooIntance invalid product! reqProduct is null\r\n" +
                                $"partner Product.products is null",
                                "Status_CMN_EmptyValue");
        }
        else
        {
          line = 242;
          // The import must produce a non-empty Guid, which becomes the item's local product Guid.
          ret.AddReturnedValue(await Import2Accounting_Product(line, sb, wooInstance, matchPartnerProduct, token));
          if (ret.HasError)
            return ret;
          line = 245;
          if (ret.value == Guid.Empty)
            return ret.AddError("ProductWooToAccounting(...) has return value is empty!!!");
          item.LocalProductGuid = ret.value;//Add Guid to the line at Sale
          line = 261;
          // Order products with the same store product id receive the new Guid as well.
          foreach (var oProduct in wooInstance.orderData.oProducts)
          {
            if (reqProduct?.value.id == oProduct.product_id)
              oProduct.LocalProductGuid = ret.value;
            line = 274;
          }
          // The imported store product is also recorded in costumeSavingQuery.
          wooInstance.costumeSavingQuery.AddWooOirginModel(reqProduct.value);
          sb.AppendLine($"#inserted a new Product. Arg.guid[{ret.value}] <=");
        }
      }
      catch (Exception exc)
      {
        // Exceptions go to sb and the log together with the progress marker, the host name and the
        // item, and are then added to ret.
        sb.AppendLine("❌ExceptionOnFindOrImportProductAsync:" + exc.Message);
        Log.Error(exc, $"❌ExceptionOnFindOrImportProductAsync:\r\n" +
                       $" #DomainName=`{wooInstance?.HostName}`\r\n" +
                       $" #MachineName=`{Environment.MachineName}`\r\n" +
                       $" #@line=`{line}`, #WooInstance: {wooInstance}, #WooOrder: {wooInstance.orderData}, #Order.id: {orderId}, #WooOrder.item: {item}");
        ret.AddReturnedValue(exc);
      }
      finally
      {
        // Disposing distinctSemaphore frees the per-sku lock on every exit after it was taken.
        if (distinctSemaphore != null)
        {
          distinctSemaphore.Dispose();
          sb.AppendLine("Released Locker #DISP!");
        }
      }
      return ret;
    }
    }
}
