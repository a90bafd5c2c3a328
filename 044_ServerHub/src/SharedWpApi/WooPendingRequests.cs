using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{

    public partial class WooPendingRequests
    {
        public static Task AddToPendingRequestsAsync(WebWooPendingRequest request)
        {
            using (new JaegerMonitor())
            {
                // Requests with Id 0 are ignored without being saved.
                if (request.Id == 0) return Task.CompletedTask;
                try
                {
                    Initializer.Dal.WooPendingRequest.SaveAsync(request).GetAwaiter().GetResult();
                }
                catch (ArgumentException)
                {
                    // ArgumentException is passed on to the caller. Any other failure is only
                    // logged and the returned task still completes normally.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"ResId:{request?.Id}//reqUserName:{request?.UserName}//reqType:{request?.RequestType}");
                }
                return Task.CompletedTask;
            }
        }

        public static async Task AddPendingAddCustomersAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                // Adds up to count pending customer requests for this department, the ones whose
                // flag is false, to the caller's list.
                requests.AddRange((await instance.Dal.WooPendingRequest.GetAllAsync(instance.DepId)).Where(r => r.RequestType == WooRequestType.فعال_سازی_شخص).Take(count));
            }
        }

        public static async Task AddPendingGetProductAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                requests.AddRange(await instance.Dal.WooPendingRequest.LoadAsync(WooEntityType.Product, false, count, instance.DepId));
            }
        }

        public static async Task AddPendingGetOrdersAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                requests.AddRange((await instance.Dal.WooPendingRequest.GetAllAsync(instance.DepId)).Where(r => r.RequestType == WooRequestType.ذخیره_فاکتور).Take(count));
            }
        }

        #region Customer
        public static async Task<ReturnedSaveFuncInfo> DeleteCustomerAsync(ClsConnectionData connection, int id, CancellationToken token, StringBuilder sb = null)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                WebUser user = null;
                try
                {

                    if (connection is null)
                        return ret.AddError("connection is disposed!", "", "DeleteCustomerAsync");

                    user = await connection.GetUserAsync();

                    var instance = new WooInstance(connection, Initializer.Dal);

                    // The delete goes through a fresh WooInstance built from this connection. A
                    // cancellation is returned as an error without being written to the error log.
                    await instance.Instance().Customer_Delete(instance, id, sb, token, true);
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"username:{user?.Name}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<WebWooMapping>> LinkExistsAccountingCustomerToWordPress(WooInstance wooInstance, WebCus cus, StringBuilder sb, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebWooMapping>();
            try
            {
                var resuls = await wooInstance.Instance().Customer_GetAllByUserName_Or_EMail(wooInstance, cus.User, cus.Email, cus.Guid, sb, token);

                // Exactly one match is linked and saved. More than one match throws and is
                // returned as an error. No match, or a null result, leaves value null without an
                // error.
                if (resuls?.value?.Count == 1)
                {
                    ret.value = new WebWooMapping
                    {
                        DepId = wooInstance.DepId,
                        Guid = cus.Guid,
                        Id = (int)resuls.value.Single().id.Value,
                        WooEntityType = WooEntityType.Customer
                    };
                    ret.AddReturnedValue(await wooInstance.Dal.WooMapping.SaveAsync(ret.value));
                    if (ret.HasError) return ret;
                }
                else if (resuls?.value?.Count > 1)
                    throw new NotImplementedException($"با این مشخصات بیشتر از یک شخص در ورد پرس یافت شد.\r\nاحتمالا آدرس ایمیل و یوزر نیم به دو کاربر کاملا متفاوت ورد پرسی تخصیص داده شده است.User:{cus.User}\r\nEmail:{cus.Email}\r\n" +
                        $"Guid:{cus.Guid}\r\n" +
                        $"DepId:{wooInstance.DepId}\r\n" +
                        $"Cus:{PacketParser.Json.ToStringJson(cus)}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<Guid>> ImportCustomerFromWordPress
            (string sender, WooInstance instance, int id, StringBuilder sb, CancellationToken token, bool scapeWpSemaphore = false, int orderId = 0)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            WooResult<Customer> wooRes = null;
            try
            {
                sb.AppendLine("ایمپورت مشتری از ورد پرس...");
                sb.AppendLine("ImportCustomerFromWordPress...");

                // When scapeWpSemaphore is true, the caller already holds the semaphore and it is
                // not taken again.
                if (!scapeWpSemaphore && instance.Semaphore.Wp != null)
                    await instance.Semaphore.Wp.WaitAsync();

                wooRes = await instance.Instance().Customer_GetAsync(instance, id, sb, token);
                sb.AppendLine($"خرید:{JsonConvert.SerializeObject(wooRes)}");
                ret.AddReturnedValue(wooRes);
                if (ret.HasError) return ret;

                // Every shop customer must carry a "guid" entry in its meta data. A missing or
                // unparseable entry throws here; the outer catch turns that into an error on ret
                // rather than letting it escape.
                var accGuid = wooRes.value.GetGuidFromMetaData();
                if (accGuid == Guid.Empty)
                    throw new NotImplementedException($"با این پیامک عجیب!\r\n\r\nیک مشتری در فروشگاه فعال شده که در لینک کاربر Guid قرار ندارد.{JsonConvert.SerializeObject(wooRes.value)}");

                var accCus = await instance.Dal.Cus.GetAsync(instance.DepId, accGuid);

                // Records a mapping for an accounting customer that already exists. A null or
                // empty accCus is a no-op, so this runs before deciding whether a new customer is
                // needed.
                ret.AddReturnedValue(await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, accCus, wooRes.value));

                // This is empty when the accounting customer was not found, or was found with an
                // empty Guid; that selects the create branch below.
                var cusGuid = accCus?.Guid ?? Guid.Empty;

                // Lookup by code runs only when there is no Guid but a code exists. A failed call
                // is caught and turned into an ErrorMsg, so a lookup failure only writes to the
                // log and never aborts the import. cusGuid is not reassigned here; only accCus
                // changes, and it is what gets passed to CreateNewCus.
                if (cusGuid == Guid.Empty &&  accCus?.Code is var cusCode && !string.IsNullOrEmpty(cusCode))
                {
                    sb.AppendLine("مشتری پیدا نشد. برای ساخت سند-جستجوی مشتری " + cusCode + "...");
                    WebFaGeCus_PrdGrpPrc? fullCusByCode = null;
                    try
                    {
                        fullCusByCode = await instance.Connection.GetFaGeCusAsync(cusCode);
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine("مشتری پیدا نشد. برای ساخت سند-جستجوی مشتری " + cusCode + ":" + ex.Message);
                        Log.Error(ex, "");
                        fullCusByCode = new WebFaGeCus_PrdGrpPrc
                        {
                            ErrorMsg = ex.Message
                        };
                    }

                    if (fullCusByCode != null &&
                        string.IsNullOrEmpty(fullCusByCode.ErrorMsg))
                    {
                        if (fullCusByCode.cus is { Count: > 0 })
                        {
                            accCus = fullCusByCode.cus[0];

                            if (accCus is not null)
                                sb.AppendLine("مشتری پیدا شد. Guid:" + PacketParser.Json.ToStringJson(fullCusByCode.cus));
                        }
                        else
                            sb.AppendLine("مشتری پیدا نشد. برای ساخت سند-جستجوی مشتری " + cusCode);
                    }
                    else
                        sb.AppendLine("مشتری پیدا نشد. برای ساخت سند-جستجوی مشتری " + cusCode + ":" + fullCusByCode?.ErrorMsg);
                }

                if (cusGuid == Guid.Empty)
                {
                    sb.AppendLine("مشتری پیدا نشد. قرارداد ساخت مشتری جدید...");

                    // For imports triggered by an order, the shipping company field is stamped
                    // with "order:{orderId}" before the customer is built from it. This happens
                    // only when a shipping object exists.
                    if (orderId != default)
                        if (wooRes.value.shipping is CustomerShipping shipping)
                            shipping.company = $"order:{orderId}";


                    var cus = await CreateNewCus(wooRes.value, accCus, instance.DepId, token);

                    // CreateNewCus returns null whenever it is given a non-null accounting
                    // customer, so reaching this line with a customer found by code throws.
                    if (cus is null)
                        throw new NotImplementedException("چرا مشتری فره در ویوی گترو یافت نشد" + JsonConvert.SerializeObject(wooRes.value));

                    sb.AppendLine("مشتری جدید قرارداد شد. Guid:" + cus.Guid);

                    ret.AddReturnedValue(await instance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        DepId = instance.DepId,
                        WooEntityType = WooEntityType.Customer,
                        Id = id,
                        Guid = cus.Guid
                    }), memberName: sender);
                    if (ret.HasError) return ret;

                    sb.AppendLine("ذخیره سازی مشتری انجام شد و همچنین ایجاد کاربر نیز صورت گرفت.");

                    cusGuid = cus.Guid;

                    // Later imports read "guid" from the shop at the check above. Writing the new
                    // accounting Guid back keeps the two records matched from then on, and the
                    // write is skipped when they already agree.
                    if (accGuid != cusGuid) // baraye inke user haye madrese bedone guid khodkar meshan ast, yek guid moghat be faket mirizim
                        ret.AddReturnedValue( await instance.Instance().Customer_Update(instance, id, cusGuid, new Customer
                        {
                            meta_data = sb.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.CustomerMeta>(null, cusGuid)
                        }, 0, 0, 0, sb, token));

                }
                else
                {
                    ret.AddReturnedValue(await instance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        DepId = instance.DepId,
                        WooEntityType = WooEntityType.Customer,
                        Id = id,
                        Guid = cusGuid
                    }), memberName: sender);
                    if (ret.HasError) return ret;

                    sb.AppendLine("ثبت همسان سازی مشتری جدید انجام شد.");

                    // The invoice number lookup only happens when an order triggered this import.
                    // Its failure is logged to sb and swallowed, so the customer mapping saved
                    // above stands.
                    if (orderId != default)
                    {
                        int factorNo = 0;
                        try
                        {
                            factorNo = await instance.Connection.GetFactorNumberByWooIdAsync(orderId);
                            if (factorNo == 0)
                                sb.AppendLine("متاسفانه شماره فاکتر ثبت شده است اما یافت نشد. تلاش مجدد در حال انجام...");
                            else if (!wooRes.value.shipping_lines.Any(x => (x.method_id ?? "dor") == "dor" &&
                                (decimal.TryParse(x.total, out var dec)
                                && dec == factorNo)))
                            {
                                ret.AddReturnedValue(await wooRes.value.Update_NotDuplicateFields(instance, new Customer
                                {
                                }, id, sb, factorNo: factorNo));
                                sb.AppendLine($"شماره فاکتور:{factorNo}");
                            }
                            sb.AppendLine($"ذخیره سازی اطلاعات سفارش سمت ووکامرس نیز انجام شد:{factorNo}");
                        }
                        catch (Exception ex)
                        {
                            sb.AppendLine("متاسفانه در دریافت اطلاعات فاکتور از سمت سرور حسابداری مشکلی رخ داده" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            // When no earlier step set a value, the result falls back to the "guid" entry read
            // from the shop customer's meta data, and to Guid.Empty if that is missing or not
            // parseable. A value already set is kept as it is.
            ret.value = ret.value == default ? wooRes?.value?.GetGuidFromMetaData() ?? Guid.Empty : ret.value;

            sb.AppendLine($"خرید:{JsonConvert.SerializeObject(ret)}");

            return ret;
        }

        private static async Task<ReturnedSaveFuncInfoWithValue<Guid?>> LinkExitsWpCustomerToExitsAccCustomerAsync
            (WooInstance wooInstance, WebCus accCus, Customer wooCus)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Guid?>();
            try
            {
                // A missing customer or an empty Guid means there is nothing to link. The result
                // is null with no error, and the caller then creates a new customer.
                if (accCus is null || accCus.Guid == Guid.Empty)
                {
                    ret.value = null;
                    return ret;
                }

                var existsMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Customer, accCus.Guid, wooInstance.DepId);

                // A mapping that already points to the same Guid is treated as linked and
                // returned, so repeating the link is harmless.
                if (existsMapping is not null && existsMapping.Guid == accCus.Guid) // در صورت لند شدن از پرینت فاکتور و پشت سر گذاشتن مرحله لاگین کردن لینک از نو تعاریف میشود که در این مرحله تداخل ایجاد میشود.
                {
                    ret.value = accCus.Guid;
                    return ret;
                }

                // Any other existing mapping for this Guid is a conflict and throws. The catch
                // below logs it and returns it as an error instead of overwriting the mapping.
                if (existsMapping is not null)
                    throw new Exception($"یک چیز عجیب!\r\nاین شخص در مپینگ وجود دارد\r\u0008" +
                        $"ExistsMappingGuid:{existsMapping.Guid}\r\n" +
                        $"NewGuid:{accCus.Guid}\r\n" +
                        $"FullName:{accCus.FullName}\r\n" +
                        $"DepId:{wooInstance.DepId}\r\n" +
                        $"خطا باید بررسی شودولیکن یک احتمال میتوناد این باشد:یک شخص در حسابداری میتواند بنام کاربری اش با یک شناسه واحد و ایمیل اش با شناسه شخص دیگری در ورد پرس تداخل خورده باشد.");

                existsMapping = new WebWooMapping
                {
                    DepId = wooInstance.DepId,
                    Guid = accCus.Guid,
                    Id = (int)wooCus.id.Value,
                    WooEntityType = WooEntityType.Customer
                };

                await wooInstance.Dal.WooMapping.SaveAsync(existsMapping);
                ret.value = accCus.Guid;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// 18 random bytes encode to exactly 24 Base64 characters with no padding.
        /// </summary>
        private static string NewRandomPassword()
        {
            var bytes = new byte[18];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }
        #endregion

        #region Orders
        public static async Task<ReturnedSaveFuncInfo> SaveFactorAsync
            (string caller, WooInstance instance, int id, StringBuilder sb, CancellationToken token, bool ignoreSemaphore = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebOrder>();
            WebOrder accOrder = default;

            try
            {
                sb.AppendLine("SaveFactorAsync..." + caller + "~" + id);

                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    await instance.Semaphore.Wp.WaitAsync();

                WooResult<Order> wooRes = await instance.Instance().Order_GetAsync(instance, id, token); // from cms
                ret.AddReturnedValue(wooRes);
                if (ret.HasError) return ret;
                var wooOrder = wooRes.value;

                var orderGetRes = await instance.Instance().Order_GetAsync(instance, id, token);

                ret.AddReturnedValue(orderGetRes);
                if (ret.HasError) return ret;

                

                // The shop order must carry an entity Guid, because the cast throws on null. An
                // order unknown to accounting releases the semaphore and returns an error.
                var order = await instance.Dal.Order.GetAsync(instance.DepId, (Guid)wooOrder.GetEntityGuid());
                if (order is null)
                {
                    if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                        instance.Semaphore.Wp.Release();

                    return ret.AddError($"سفارش ثبت شده در سیستم یافت نگردید." +
                        $"\r\n{Environment.NewLine}binary:{wooOrder.GetEntityGuid()}" +
                        $"\r\n{Environment.NewLine}<hr>{PacketParser.Json.ToStringJson(wooOrder)}");
                }

                var rowsOrderGetRes = await instance.Instance().OrderRow_GetAll(instance, (int)wooOrder.id.Value, sb);
                ret.AddReturnedValue(rowsOrderGetRes);
                if (ret.HasError)
                {
                    if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                        instance.Semaphore.Wp.Release();

                    return ret; 
                }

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

                    // A row with product_id 0 records an error but still goes through calculation
                    // and saving. The HasError check after saving then stops the loop.
                    if (wooRow.product_id == 0)
                        ret.AddError("جنس در ردیف مورد نظر یافت نشد");

                    else
                    {
                        var prd = await instance.Dal.Prd.GetAsync(row.PrdGuid);

                        if (prd == null)
                        {
                            if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                                instance.Semaphore.Wp.Release();
                            ret.AddError("جنس " + row.PrdNo + " در سامانه شما یافت نشد برای مشاهده کالا های فروشگاه به نشانی زیر مراجعه فرمائید" +
                                        "\r\n" + "https://store.example/shop/" +
                                        "\r\n" + "<br/>قبل از تلاش دوباره حتما محصول را ایجاد کنید.<br/>");

                            return ret;
                        }

                        if (prd.Forosh != wooRow.price)
                            ret.AddError("مبالغ بین فروشگاه و سیستم تطابق ندارد");
                    }

                    (byte vat, decimal mabNoKhales) = ret.AddReturnedValue
                        (await row.GetLoadAndCalc(instance.DepId, instance.Dal.Cus, instance.Dal.FinancialYear, instance.Dal.Dci, instance.Dal.Prd, instance.Dal.PrdGroup, instance.Dal.PrdPrc, instance.Dal.WebUOM, instance.Dal.WebUOMConvert));

                    ret.AddReturnedValue(await instance.Dal.OrderRow.SaveAsync(row));

                    // mabNoKhales is a static field. Each row's calculation receives the previous
                    // total and stores the new one, so the figure carries across rows and across
                    // calls that share the process.
                    mabNoKhales = ret.AddReturnedValue(await row.CalcMabNoKhales(vat, WooPendingRequests.mabNoKhales, instance.Dal.PrdPrc, instance.Dal.WebUOM, instance.Dal.WebUOMConvert));
                    WooPendingRequests.mabNoKhales = mabNoKhales;  

                    if (ret.HasError)
                    {
                        if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                            instance.Semaphore.Wp.Release();
                        return ret;
                    }
                }

                // Only orders waiting for payment get an accounting document. Any other status
                // just logs a message, but the pending request is still deleted below.
                if (order.Status == (byte)OrderStatus.WaitingForPayment)
                {
                    var cus = await instance.Dal.Cus.GetAsync(order.CusGuid);

                    WebAccDoc doc; // tarafe tasvie hesab
                    // A non-empty CoCode marks a group invoice and builds the document with
                    // MakeGroup; otherwise a single-order document is made.
                    if (!string.IsNullOrEmpty(order.CoCode) && order.CoCode is string coStr && !string.IsNullOrEmpty(coStr)/*گروهی بودن فاکتور*/)
                        doc = await instance.Dal.AccDoc.MakeGroup(token, order.PayType, order.DepId, order.CusGuid, cus.No, cus.FullName, cus.User, cus.Ostan, cus.City, doc: null, order, wooOrder);
                    else
                        doc = await instance.Dal.AccDoc.Make(driverGuid: Guid.Empty, new WebOrder[] { order }, token, order.PayType, order.CusGuid, cus.FullName, cus.User, cus.Ostan, cus.City, doc: null, cus.Fax, customerAdr: null);


                    // The Guid is replaced after Make, so the factor history saved below points at
                    // this new Guid.
                    doc.Guid = Guid.NewGuid();
                    doc.User = WebUser.DefaultUserName;
                    doc.Reception = order.Reception;
                    doc.Comment = order.Comment;
                    doc.SendToAdrWayId = cus.Guid;
                    doc.SendToAdrWayName = cus.FullName;
                    doc.SendToAdr = wooOrder.shipping.address_1;
                    accOrder = order;

                    // The result of the save is not added to ret. The HasError check that follows
                    // reflects only the earlier steps.
                    await instance.AccDoc_Save_Or_MakeMsg(sb, token, caller, tryCount: 3, doc, prdGrpTyp: WebPrdGrpHelper.PrdGrpTyps.kala, GoodRequsetType: instance.GoodRequsetType);

                    if (ret.HasError) // بسیار خوب اگر خطا در ثبت سند رخ داده باشد اصلا راه حلی مناسب نیست که برای فاکتورور نیز تلاش کرده باشیم
                    {
                        ret.value = null;
                        return ret;
                    }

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

                    ret.AddReturnedValue(await instance.Dal.Order.SaveAsync(order));
                    if (ret.HasError)
                    {
                        ret.value = null;
                        return ret;
                    }
                }
                else
                    sb.AppendLine("این سفارش قابل بستن نیست");

                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    instance.Semaphore.Wp.Release();

                ret.value = accOrder;
                // Deleting the pending request happens after the semaphore is released, and it
                // does not depend on whether a document was made.
                await instance.Dal.WooPendingRequest.DeleteAsync(new WebWooPendingRequest { Id = id, DepId = instance.DepId, RequestType = WooRequestType.ذخیره_فاکتور });
                if (ret.HasError)
                {
                    ret.value = null;
                    return ret;
                }
            }
            catch (Exception ex)
            {
                if (!ignoreSemaphore && instance.Semaphore.Wp != null)
                    instance.Semaphore.Wp.Release();
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");

                // The order is returned even after an exception. A document may already be saved
                // at that point, and this lets the caller carry on with the order.
                ret.value = accOrder; // چون پس از ثبت سند و خطا بعدی خطا رخ داده است مشخصه هنگام نمایش فاکتور اشخاص بتوانند مانند یک حرفه ای چرخه کار را ادامه بدهند.
            }

            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveOrderNoteAsync(string caller, StringBuilder sb, WooInstance instance, int orderId, OrderNote orderNote, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await instance.Instance().OrderNote_Add(caller, instance, orderId, orderNote, sb, token));
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        public static async Task CreateReceptionAsync(StringBuilder sb, WebOrder order, Order wooOrder, WooInstance wooInstance, short tryCount = 2)
        {
            bool isReceptionEmpty = false;

            // A reception is worked out only while it is still 0; a non-zero reception is saved as
            // it is. The person type decides the value, and group or unknown types save nothing.
            if (order.Reception is 0)
            {
                var cusPrsnType = await wooInstance.Dal.Cus.GetPrsnTypeAsync(order.CusGuid);

                if (cusPrsnType is null)
                {
                    // Retries are bounded. A call with tryCount 2 logs and recurses with 1, and
                    // that call throws if the type is still missing, so there is at most one
                    // retry.
                    if (tryCount == 2)
                        sb.AppendLine($"در تلاش برای ایمپورت مشتری جدید-شماره شناسایی:{wooOrder.customer_id} - شماره سفارش در فروشگاه-{wooOrder.number}");
                    else if (tryCount == 1)
                        throw new NotImplementedException($"پس از ایمپورت مشتری متاسفانه عنوان پذیرش باز هم یافت نشد-شماره ورد پرسی-{wooOrder.id}-شماره شناسایی ورد پرس:{wooOrder.customer_id}{wooOrder.GetEntityGuid()}");
                    else if (tryCount == 0)
                        throw new NotImplementedException($"متاسفانه عنوان پذیرش برای ایجاد پذیرش یافت نشد! شماره ورد پرسی:{wooOrder.id} - شماره شناسایی ورد پرس:{wooOrder.customer_id} - کد سشت:{ wooOrder.GetEntityGuid()}");
                    await CreateReceptionAsync(sb, order, wooOrder, wooInstance, --tryCount);
                    return;
                }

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

            // The customer Guid comes from the shop customer mapping, so that mapping must already
            // exist for customer_id.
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
        /// Shared running total that every row calculation reads and overwrites. It is excluded
        /// from JSON serialization.
        /// </summary>
        [JsonIgnore]
        public static decimal mabNoKhales = 0;

        public static async Task<ReturnedSaveFuncInfo> CreateOrderAsync(StringBuilder sb, Order wooOrder, WebOrder order, WooInstance wooInstance, CancellationToken token, bool ignoreSemaphore = false)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Registered shop customers, those with id greater than 0, are imported. Guest
                // orders get a mapping keyed by billing email to the order's customer instead.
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
                if (ret.HasError) return ret;

                // From here on the semaphore is held unless the caller already holds it. The
                // finally block releases it on every exit after this point.
                if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                    await wooInstance.Semaphore.Wp.WaitAsync();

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

                foreach (var wooRow in rows)
                {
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

                    if (wooRow.product_id == 0)
                        ret.AddError("جنس در ردیف مورد نظر یافت نشد.این خطا غیر عادی است فورا توسط پشیبانی بررسی شود.");

                    else
                    {
                        var prd = await wooInstance.Dal.Prd.GetAsync(row.PrdGuid);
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

                        ret.AddReturnedValue(await wooInstance.Dal.OrderRow.SaveAsync(row));

                        mabNoKhales = ret.AddReturnedValue(await row.CalcMabNoKhales(vat, WooPendingRequests.mabNoKhales, wooInstance.Dal.PrdPrc, wooInstance.Dal.WebUOM, wooInstance.Dal.WebUOMConvert));
                        WooPendingRequests.mabNoKhales = mabNoKhales;

                        // Returning early here releases the semaphore only when this call took it.
                        // With ignoreSemaphore set, an error does not stop the loop.
                        if (ret.HasError)
                            if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                            {
                                wooInstance.Semaphore.Wp.Release();
                                return ret;
                            }
                    }
                }
                _ = ret.AddReturnedValue(await wooInstance.AccDoc_Save_Or_MakeMsg(sb, token: default, caller: nameof(CreateOrderAsync), order: order));
                if (ret.HasError)
                    return ret;

                await WooHelper.UpdateOnByCustomerBillingInformation(wooInstance, wooOrder.customer_id ?? 0, sb, token, ignoreSemaphore: true);
                _ = ret.AddReturnedValue(await wooOrder.Update_NotDuplicateFields(wooInstance, new Customer
                {
                }, wooOrder.customer_id ?? 0, sb));


                bool isDetermine = false;
                // isDetermine records whether the shop customer was already marked as paying.
                // Either way, the flag is set to true on that customer.
                if (wooOrder.customer_id.HasValue && wooOrder.customer_id.Value is int id && id > 0)
                {
                    isDetermine = (await wooInstance.Instance().Customer_GetAsync(wooInstance, id, sb, token)).value.is_paying_customer == true;
                    _ = ret
                        .AddReturnedValue(await wooInstance.Instance().Customer_Update(wooInstance, id, Guid.Empty, new Customer
                        {
                            is_paying_customer = true
                        }, 0, 0, 0, sb, token));
                }

                // For guest orders, or customers not yet marked as paying, the flag is also set on
                // the connection's own user.
                if (isDetermine is false)
                    _ = ret
                        .AddReturnedValue(await wooInstance.Instance().Customer_Update(wooInstance, (await wooInstance.Connection.GetUserAsync()).Id, Guid.Empty, new Customer
                        {
                            is_paying_customer = true
                        }, 0, 0, 0, sb, token));


                // An order without an id throws here; the catch returns it as an error and the
                // pending request stays in place.
                _ = ret.AddReturnedValue(await wooInstance.Dal.WooPendingRequest.DeleteAsync(new WebWooPendingRequest { Id = (int)(wooOrder.id ?? throw new NotImplementedException("this order has not any id,so not deleted!")),
                    DepId = wooInstance.DepId, RequestType = WooRequestType.ذخیره_فاکتور }));

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            finally
            {
                if (!ignoreSemaphore && wooInstance.Semaphore.Wp != null)
                    wooInstance.Semaphore.Wp.Release();
            }

            return ret;
        }
        #endregion

        #region ProductCategories

        public static async Task<ReturnedSaveFuncInfoWithValue<ProductCategory>> LinkExistsAccountingProductCategory_ToWp(StringBuilder sb, WebPrdGroup accountingPrdGroup, WooInstance wooInstance, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ProductCategory>();
            // This null check sits outside the try, so it throws to the caller instead of being
            // returned on ret.
            if (accountingPrdGroup is null) throw new NullReferenceException(nameof(accountingPrdGroup));
            // line records the last step reached, so the error log can show where an exception was
            // thrown.
            int line = 0;
            try
            {
                sb.AppendLine("LinkExistsAccountingProductCategory_ToWp...");
                line = 1;

                // The slug is searched first, then the name. Either search stops at the first
                // successful link, and a blank slug or name skips that search.
                if (!string.IsNullOrEmpty(accountingPrdGroup.Slug))
                {
                    line = 2;
                    var searchBySlugOnWpSlug = await wooInstance.Instance().Category_GetAll(wooInstance, slug: accountingPrdGroup.Slug, search: "", token);
                    line = 3;
                    ret.AddReturnedValue(searchBySlugOnWpSlug);
                    line = 4;
                    if (ret.HasError) return ret;
                    line = 5;
                    if (searchBySlugOnWpSlug.value?.Any() ?? false)
                    {
                        line = 6;
                        sb.AppendLine("جستجو بر اساس Slug(" + accountingPrdGroup.Slug + ")");
                        line = 7;
                        ret.AddReturnedValue(await LinkAccountingPrdCategoryToWpAsync(sb, accountingPrdGroup, searchBySlugOnWpSlug.value, wooInstance));
                        line = 8;
                        if (ret.HasError) return ret;
                        line = 9;
                        if (ret.value is not null) return ret;
                    }
                    line = 10;
                }
                line = 11;
                if (!string.IsNullOrEmpty(accountingPrdGroup.Name))
                {
                    line = 12;
                    var searchByName = await wooInstance.Instance().Category_GetAll(wooInstance, slug: "", search: accountingPrdGroup.Name, token);
                    line = 13;
                    ret.AddReturnedValue(searchByName);
                    line = 14;
                    if (ret.HasError) return ret;
                    line = 15;
                    if (searchByName.value?.Any() ?? false)
                    {
                        line = 16;
                        sb.AppendLine("جستجو بر اساس Name(" + accountingPrdGroup.Name + ")");
                        line = 17;
                        ret.AddReturnedValue(await LinkAccountingPrdCategoryToWpAsync(sb, accountingPrdGroup, searchByName.value, wooInstance));
                        line = 18;
                        if (ret.HasError) return ret;
                        line = 19;
                        if (ret.value is not null) return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("❌ExceptionOnLinkExistsAccountingProduct_ToWp:" + ex.Message);
                Log.Error(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion
    }
}
