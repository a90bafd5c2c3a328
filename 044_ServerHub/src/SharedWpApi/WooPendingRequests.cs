/*
 * Bridges an accounting server and a WooCommerce shop. It queues pending shop requests, loads
 * queued customer, product and order requests into a caller's list, deletes shop customers, and
 * links or imports customers and product categories by saving WebWooMapping rows (entity type,
 * department id, shop id, accounting Guid). Most methods collect failures into a
 * ReturnedSaveFuncInfo result instead of throwing, and write a progress trail into the caller's
 * StringBuilder. ImportCustomerFromWordPress is the central path: it reads the shop customer and
 * finds the accounting customer from the guid in its meta data. It then either records a mapping
 * or builds a customer with CreateNewCus, saves it and writes its Guid back to the shop. A
 * WooInstance carries the connection, data layer, department id and semaphore that these calls
 * share.
 */
using Newtonsoft.Json;
using PacketParser;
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
        /// <summary>
        /// Saves one request through the global Initializer.Dal and blocks until the save ends. A
        /// request whose Id is 0 is skipped without notice. An ArgumentException reaches the
        /// caller; any other failure is logged with the request's id, user name and type and then
        /// swallowed, so the returned task completes normally.
        /// </summary>
        public static Task AddToPendingRequestsAsync(WebWooPendingRequest request)
        {
            using (new JaegerMonitor())
            {
                if (request.Id == 0) return Task.CompletedTask;
                try
                {
                    Initializer.Dal.WooPendingRequest.SaveAsync(request).GetAwaiter().GetResult();
                }
                catch (ArgumentException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"ResId:{request?.Id}//reqUserName:{request?.UserName}//reqType:{request?.RequestType}");
                }
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Appends up to count queued customer requests for the instance's department to the given
        /// list, which is changed in place; the false flag is passed to LoadAsync as it stands.
        /// </summary>
        public static async Task AddPendingAddCustomersAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                requests.AddRange(await instance.Dal.WooPendingRequest.LoadAsync(WooEntityType.Customer, false, count, instance.DepId));
            }
        }

        /// <summary>
        /// Same as the customer variant, but loads queued product requests.
        /// </summary>
        public static async Task AddPendingGetProductAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                requests.AddRange(await instance.Dal.WooPendingRequest.LoadAsync(WooEntityType.Product, false, count, instance.DepId));
            }
        }

        /// <summary>
        /// Same as the customer variant, but loads queued order requests.
        /// </summary>
        public static async Task AddPendingGetOrdersAsync(WooInstance instance, List<WebWooPendingRequest> requests, short count, CancellationToken token)
        {
            {
                requests.AddRange(await instance.Dal.WooPendingRequest.LoadAsync(WooEntityType.Order, false, count, instance.DepId));
            }
        }

        #region Customer
        /// <summary>
        /// Deletes shop customer id through a WooInstance built from the connection and the global
        /// data layer. A null connection returns an error result without calling the shop. A
        /// cancellation is recorded on the result without logging. Any other exception is logged
        /// with the user's name, or an empty name if the user was not fetched yet, and is recorded
        /// as well.
        /// </summary>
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

                    // The user is fetched before the shop call so that the error log below can
                    // name them.
                    user = await connection.GetUserAsync();

                    var instance = new WooInstance(connection, Initializer.Dal);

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

        /// <summary>
        /// Searches the shop for customers that match the accounting customer's user name, email or
        /// Guid. With exactly one hit, a Customer mapping from that shop id to cus.Guid is saved
        /// and put in value. More than one hit throws, and the catch below turns that into an error
        /// result. Zero hits, or a null reply, leave value null with no error, so callers must
        /// check value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebWooMapping>> LinkExistsAccountingCustomerToWordPress(WooInstance wooInstance, WebCus cus, StringBuilder sb, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebWooMapping>();
            try
            {
                var resuls = await wooInstance.Instance().Customer_GetAllByUserName_Or_EMail(wooInstance, cus.User, cus.Email, cus.Guid, sb, token);

                if (resuls?.value?.Count == 1)
                {
                    ret.value = new WebWooMapping
                    {
                        DepId = wooInstance.DepId,
                        Guid = cus.Guid,
                        Id = (int)resuls.value.Single().id.Value,
                        WooEntityType = WooEntityType.Customer
                    };
                    // A failed mapping save is merged into ret and ends the method, but value
                    // stays set to the unsaved mapping.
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
        /// <summary>
        /// Imports shop customer id into accounting and aims to return the accounting Guid. It
        /// first waits on the instance's Wp semaphore, unless scapeWpSemaphore is true or no
        /// semaphore exists. sender is passed on as the member name for the save and mapping
        /// results. A nonzero orderId tags a newly built customer's shipping company, or, for an
        /// existing customer, starts a sync of the factor number.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<Guid>> ImportCustomerFromWordPress
            (string sender, WooInstance instance, int id, StringBuilder sb, CancellationToken token, bool scapeWpSemaphore = false, int orderId = 0)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            WooResult<Customer> wooRes = null;
            try
            {
                sb.AppendLine("ایمپورت مشتری از ورد پرس...");
                sb.AppendLine("ImportCustomerFromWordPress...");

                if (!scapeWpSemaphore && instance.Semaphore.Wp != null)
                    await instance.Semaphore.Wp.WaitAsync();

                // If the fetch fails, the early return skips the Guid fallback at the end, so
                // value stays Guid.Empty.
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

                // Looks up the accounting customer by department and meta-data Guid; the result
                // may be null.
                var accCus = await instance.Dal.Cus.GetAsync(instance.DepId, accGuid);

                // When the accounting customer exists, this saves a mapping to the shop customer
                // unless one is already present. Its errors are merged into ret but do not stop
                // the flow.
                ret.AddReturnedValue(await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, accCus, wooRes.value));

                // cusGuid is empty when no accounting customer was found or when its Guid is
                // empty.
                var cusGuid = accCus?.Guid ?? Guid.Empty;

                // Runs only when the loaded customer has an empty Guid but a non-empty code; a
                // null customer gives a null code and skips this block. A customer found by code
                // replaces accCus, but cusGuid is not updated, so the creation branch below still
                // runs and uses the found record as its base.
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
                        // A lookup exception becomes an ErrorMsg, so the check below handles it
                        // like an error the server reports.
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

                    // A nonzero orderId writes "order:{orderId}" into the shop record's shipping
                    // company, on the same object that is then passed to CreateNewCus.
                    if (orderId != default)
                        if (wooRes.value.shipping is CustomerShipping shipping)
                            shipping.company = $"order:{orderId}";


                    // CreateNewCus fills the customer it is given (a new one when none was found by code)
                    // and returns null when the shop's record lacks what it needs.
                    var cus = await CreateNewCus(wooRes.value, accCus ?? new WebCus { Guid = Guid.NewGuid() }, instance.DepId, token);
                    if (cus is null)
                        throw new NotImplementedException("چرا مشتری فره در ویوی گترو یافت نشد" + JsonConvert.SerializeObject(wooRes.value));
                    // Saved under the shop's connection, as the server saves a customer a client sends.
                    if (!((await instance.Dal.Cus.SaveAsync(sender, instance.Connection, new List<WebCus> { cus })).FirstOrDefault()?.SaveResultStatus ?? false))
                        return ret.AddError("ذخیره مشتری جدید انجام نشد. Guid:" + cus.Guid);

                    sb.AppendLine("مشتری جدید قرارداد شد. Guid:" + cus.Guid);

                    // Maps the shop id to the new accounting Guid under the Customer type for this
                    // department.
                    ret.AddReturnedValue(await instance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        DepId = instance.DepId,
                        WooEntityType = WooEntityType.Customer,
                        Id = id,
                        Guid = cus.Guid
                    }), memberName: sender);
                    if (ret.HasError) return ret;

                    sb.AppendLine("ذخیره سازی مشتری انجام شد و همچنین ایجاد کاربر نیز صورت گرفت.");

                    // Holds the new Guid so the check below can compare it with the meta-data
                    // Guid.
                    cusGuid = cus.Guid;

                    if (accGuid != cusGuid) // baraye inke user haye madrese bedone guid khodkar meshan ast, yek guid moghat be faket mirizim
                        ret.AddReturnedValue( await instance.Instance().Customer_Update(instance, id, cusGuid, new Customer
                        {
                            meta_data = sb.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.CustomerMeta>(null, cusGuid)
                        }, 0, 0, 0, sb, token));

                }
                else
                {
                    // The accounting customer already has a Guid, so the mapping is saved here
                    // even if the earlier link step saved one too.
                    ret.AddReturnedValue(await instance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        DepId = instance.DepId,
                        WooEntityType = WooEntityType.Customer,
                        Id = id,
                        Guid = cusGuid
                    }), memberName: sender);
                    if (ret.HasError) return ret;

                    sb.AppendLine("ثبت همسان سازی مشتری جدید انجام شد.");

                    // Fails softly: any error while syncing the order's factor number is only
                    // written to sb and never reaches ret.
                    if (orderId != default)
                    {
                        int factorNo = 0;
                        try
                        {
                            // A factor number of 0 means the accounting side has no invoice for
                            // this shop order yet, and only a note is written. Otherwise the
                            // customer is updated with that factorNo unless a shipping line with
                            // method_id "dor" has a total equal to it; a null method_id counts as
                            // "dor". Example: factorNo 1520 and a "dor" line with total "1520"
                            // skips the update.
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

        /// <summary>
        /// Records a Customer mapping for an accounting customer found by Guid. A null customer or
        /// an empty Guid gives a null value with no error. If a mapping for the Guid exists and
        /// carries the same Guid, that Guid is returned without saving. An existing mapping with a
        /// different Guid throws, and the catch logs it and turns it into an error result. With no
        /// mapping, a new one pointing at the shop customer's id is saved and the Guid is returned;
        /// the save's own result is not merged into ret.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<Guid?>> LinkExitsWpCustomerToExitsAccCustomerAsync
            (WooInstance wooInstance, WebCus accCus, Customer wooCus)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Guid?>();
            try
            {
                if (accCus is null || accCus.Guid == Guid.Empty)
                {
                    ret.value = null;
                    return ret;
                }

                var existsMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Customer, accCus.Guid, wooInstance.DepId);

                if (existsMapping is not null && existsMapping.Guid == accCus.Guid) // در صورت لند شدن از پرینت فاکتور و پشت سر گذاشتن مرحله لاگین کردن لینک از نو تعاریف میشود که در این مرحله تداخل ایجاد میشود.
                {
                    ret.value = accCus.Guid;
                    return ret;
                }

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
        /// Fills the given customer from the shop record and returns that same object. It returns
        /// null after logging on any failure, such as when the department has no customer title or
        /// group defined. Title and group are the first ones loaded since 1970-01-01. Code is
        /// cleared, and the email goes into both Email and RSTR9.
        /// </summary>
        public static async Task<PacketParser.Entities.WebCus> CreateNewCus(WooCommerceNET.WooCommerce.v3.Customer wooCus, PacketParser.Entities.WebCus cus, short depId,
         CancellationToken token)
        {
            using var jaegerLocal = new JaegerMonitor();
            try
            {
                #region get mob+tel
                // The mobile starts as billing_phone. If that does not start with "09", it is
                // replaced by the phone_number entry, or by "" when that entry is missing.
                // Example: "9121234567" is replaced.
                var mob_meta = wooCus.meta_data.FirstOrDefault(p => p.key == "billing_phone");
                string mob = mob_meta?.value.ToString() ??"";
                // Address1 gets billing_phone followed directly by billing_address_1, with no
                // separator; either one becomes "" when missing.
                string tel = wooCus.meta_data.FirstOrDefault(p => p.key == "billing_phone")?.value.ToString() ?? "";
                tel += wooCus.meta_data.FirstOrDefault(p => p.key == "billing_address_1")?.value.ToString() ?? "";
                if (!mob.StartsWith("09"))
                {
                    mob = wooCus.meta_data.FirstOrDefault(p => p.key == "phone_number")?.value.ToString()??"";
                }
                // The avatar is copied only when it is set and not hosted on gravatar.com.
                if (!string.IsNullOrEmpty(wooCus.avatar_url) && !wooCus.avatar_url.Contains("gravatar.com"))
                {
                    cus.PicFace = wooCus.avatar_url;
                }
                #endregion

                var groups = await Server.Core.Connection.Dal.Initializer.Dal.CusGroup.GetAllAsync(depId, new DateTime(1970, 1, 1), token);
                var titles = await Server.Core.Connection.Dal.Initializer.Dal.CusTitle.GetAll(depId, new DateTime(1970, 1, 1), token);
                cus.TitleGuid = titles?.FirstOrDefault()?.Guid ?? throw new Exception("هیچ عنوان شخصی تعریف نشده است");
                cus.GroupGuid = groups.FirstOrDefault()?.Guid ?? throw new Exception("هیچ گروهی اشخاصی تعریف نشده است");
                cus.Code = "";
                cus.Name = wooCus.first_name;
                cus.Family = wooCus.last_name;
                cus.User = wooCus.username;
                cus.Mob1 = mob;
                cus.Address1 = tel;
                cus.Email = wooCus.email;
                cus.RSTR9 = wooCus.email;
                // A missing creation date becomes now, and a date in a year after the current one
                // is clamped to now.
                cus.Date = wooCus.date_created ?? DateTime.Now;
                if (cus.Date.Year > DateTime.Now.Year)
                    cus.Date = DateTime.Now;
                // Family falls back through last name, user name, email and mobile in that order;
                // if all are empty, the ArgumentException is caught below and null is returned.
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.User;
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.Email;
                if (string.IsNullOrEmpty(cus.Family))
                    cus.Family = cus.Mob1;
                if (string.IsNullOrEmpty(cus.Family))
                    throw new ArgumentException("family is null!!");
                return cus;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "cus:" + wooCus.ToStringJson());
                return null;
            }

        }

        /// <summary>
        /// Fills 18 random bytes from the cryptographic generator; since 18 is divisible by 3, the
        /// Base64 text is exactly 24 characters with no padding.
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

        /// <summary>
        /// Adds a note to shop order orderId through the instance. The call's result and any
        /// exception are merged into the returned value, and exceptions are also logged.
        /// </summary>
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

        /// <summary>
        /// Builds a WebReception for a paid shop order and attaches it to order.Reception. It holds
        /// a single bank-transfer line made of the order total, the paid date (or now) and the
        /// transaction id as RRN. The payment method picks the department's online-payment bank
        /// Guid for three known values. Any other method is logged with the order JSON, and the
        /// reception is still attached without a bank Guid. Exceptions are logged and a note is
        /// written to sb, but nothing is rethrown.
        /// </summary>
        private async Task CreateReceptionAsync(WooCommerceNET.WooCommerce.v3.Order wooOrder, WooInstance wooInstance, StringBuilder sb, PacketParser.Entities.WebOrder order, short tryCount)
        {
            using var monitor = new JaegerMonitor("CreateReceptionAsync");
            try
            {
                WebReception reception = new WebReception();
                reception.Source = ENSource.WooCommerce;
                var tmpDpt = await wooInstance.Dal.Department.LoadDataAsync(wooInstance.DepId);
                var dpt = tmpDpt;


                if (reception.Guid == Guid.Empty) reception.Guid = Guid.NewGuid();
                reception.TafsilGuid = order?.TafsilGuid ?? Guid.Empty;
                var havale = new WebReceptionHavale()
                {
                    Price = wooOrder.total.Value,
                    Date = wooOrder.date_paid ?? DateTime.Now,
                    RRN = wooOrder.transaction_id,
                };
                reception.ListBank = new List<WebReceptionHavale> { havale };
                reception.Description = "خرید سایت وردپرسی";
                reception.Date = DateTime.Now;

                sb.AppendLine($"\r\nMethode:{wooOrder.payment_method}\r\n");

                #region TafsilGuid
                // Each known payment_method value maps to the GuidBank of the matching
                // online-payment setting in the department data.
                if (wooOrder.payment_method == "mellat")
                {
                    havale.TafsilGuid = dpt.PayOnline.MellatPayOnline.GuidBank;
                    sb.AppendLine("درگاه پرداخت:ملت");
                }
                else if (wooOrder.payment_method == "WC_ZPal")
                {
                    havale.TafsilGuid = dpt.PayOnline.ZarinpalPayOnline.GuidBank;
                    sb.AppendLine("درگاه پرداخت:زرین پال");
                }
                else if (wooOrder.payment_method == "melli_pay")
                {
                    havale.TafsilGuid = dpt.PayOnline.MelliPayOnline.GuidBank;
                    sb.AppendLine("درگاه پرداخت:ملی پی");
                }
                #endregion
                else
                {
                    sb.AppendLine("روش پرداخت در سیستم وب سرویس هنوز تعریف نشده- به برنامه سامیکو اطلاع داده شود.");
                    sb.AppendLine($"payment_method:{wooOrder.payment_method}");
                    sb.AppendLine($"دپارتمان مورد نظر:{dpt.Id}");
                    WebErrorLog.ErrorLogInstance.StartLog($"{sb}\r\n=>JSonData : {PacketParser.Json.ToStringJson(wooOrder)}");
                }
                order.Reception = reception;
                sb.AppendLine($"شناسه بانک:{havale?.TafsilGuid ?? Guid.Empty}");
                sb.AppendLine($"جمع کل مبلغ:{wooOrder.total.Value}");
                reception = null;
                dpt = null;
                havale = null;
            }
            catch (Exception Ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Ex, $"depId:{wooInstance?.DepId ?? -1}");
                sb.AppendLine("Exception on reception convert");
            }
        }
        #endregion

        #region ProductCategories

        /// <summary>
        /// Finds a shop category for an accounting product group: first by slug, then by name, and
        /// returns as soon as a step yields a value. A null group throws before the try, so it is
        /// not turned into a result. With no match, value stays null and there is no error. line
        /// records the last step reached and tags the error log.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ProductCategory>> LinkExistsAccountingProductCategory_ToWp(StringBuilder sb, WebPrdGroup accountingPrdGroup, WooInstance wooInstance, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ProductCategory>();
            if (accountingPrdGroup is null) throw new NullReferenceException(nameof(accountingPrdGroup));
            int line = 0;
            try
            {
                sb.AppendLine("LinkExistsAccountingProductCategory_ToWp...");
                line = 1;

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
                        // Hands the slug matches to LinkAccountingPrdCategoryToWpAsync; a non-null
                        // value on ret afterwards ends the search.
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
                    // The name search runs when the slug is empty or the slug search linked
                    // nothing; its search text is the group name, with the slug left empty.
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
