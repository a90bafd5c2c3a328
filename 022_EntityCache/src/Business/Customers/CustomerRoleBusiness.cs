/*
 * Holds one customer role (name, WordPress name, price level, active flag) together with its
 * delivery-tracking fields, and routes every read, save and server push through the cache that
 * ClsCache returns for ContextGuid. SaveAsync takes a shared database semaphore, opens a
 * transaction when the caller named none, validates, saves through the repository and then ends
 * the transaction. After a successful save it can call Send2ServerAsync, which maps the role to a
 * WebCustomerRole, sends it and waits for the reply. SetSaveResultAsync then writes that reply
 * back. ResendNotSentsAsync reloads unsent roles and pushes them with a bounded number of parallel
 * sends, while FixDataAsync and GetAllMoghayeratAsync create default roles per price type and
 * report WordPress names bound to several price levels.
 */
using EntityCache.Business.Core;
using EntityCache.Business.Products;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Customer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.WordPress;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Customers;

/// <summary>
/// Each instance is both the stored record and the entry point for saving and sending it, so a role
/// is always tied to the context given at construction.
/// </summary>
public class CustomerRoleBusiness : BaseBusiness<CustomerRoleBusiness>, ICustomerRole, IDeliverableEntity
{
    #region PublicProperties

    public Guid Guid { get; set; }
    public string Name { get; set; }
    public string WordPressName { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Validation and the conflict report treat null and Guid.Empty alike, as "no price level".
    /// </summary>
    public Guid? PriceTypeGuid { get; set; }
    public EnPriceType PriceType { get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }
    public Dictionary<string, string> MetaData { get; set; }

    #endregion PublicProperties

    #region IDeliverableEntity

    /// <summary>
    /// Selects the cache: every repository, database manager and buffer call in this class resolves
    /// ClsCache.GetCache(ContextGuid) at the moment of the call.
    /// </summary>
    public override string ContextGuid { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    /// <summary>
    /// Resolved on each access rather than stored, so it follows any later change to ContextGuid.
    /// </summary>
    public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

    #endregion IDeliverableEntity

    /// <summary>
    /// سازنده کلاس نقش مشتری
    /// </summary>
    /// <param name="contextGuid"></param>
    public CustomerRoleBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Looks the role up by Guid through the context's CustomerRole repository, inside tranName
    /// when one is given.
    /// </summary>
    public static async Task<CustomerRoleBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
    {
        return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAsync(guid, token, tranName);
    }

    /// <summary>
    /// Same lookup keyed by role name; FixDataAsync relies on this overload to see whether a
    /// default role already exists.
    /// </summary>
    public static async Task<CustomerRoleBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
    {
        return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAsync(name, token, tranName);
    }

    /// <summary>
    /// Reads through the repository's database path; used by ResendNotSentsAsync to get the stored
    /// ServerStatus of each pending role.
    /// </summary>
    public static async Task<CustomerRoleBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
    {
        // An empty Guid returns null without touching the repository.
        if (guid == Guid.Empty)
            return null;

        return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetFromDatabaseAsync(guid, token, tranName);
    }

    /// <summary>
    /// گرفتن همه نقش ها
    /// </summary>
    /// <param name="status">وضعیت گرفته شدن به صورت پیش فرض فقط آیتم های فعال رو می گیرد ولی در صورت نال گرفته شدن اروشن و خاموش رودیی بازگشت میده</param>
    /// <returns></returns>
    public static async Task<IEnumerable<CustomerRoleBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
    {
        return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAllAsync(status, token, tranName);
    }

    /// <summary>
    /// گرفتن همه نقش ها
    /// </summary>
    /// <param name="status">وضعیت گرفته شدن به صورت پیش فرض فقط آیتم های فعال رو می گیرد ولی در صورت نال گرفته شدن اروشن و خاموش رودیی بازگشت میده</param>
    /// <returns></returns>
    public static async Task<IEnumerable<CustomerRoleModel>> GetAllModelAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
    {
        // Returns CustomerRoleModel projections instead of business objects, with the same status
        // filter as GetAllAsync.
        return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAllModelAsync(status, token, tranName);
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool send2Server, bool await4Send = false, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, string tranName = "", bool awaitOnSend = false)
    {
        // When the caller passes no transaction name, a new Guid string becomes the name and this
        // method owns the transaction.
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();

        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated = false;
        try
        {
            // Sending happens only when the context's buffer is enabled; the finally block reads
            // this adjusted value.
            send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;

            // The guard wraps the static _databaseSemaphore, shared by all instances, so saves of
            // any role run one at a time, with a 60-second limit.
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(CustomerRoleBusiness)}/{nameof(SaveAsync)}", 1000 * 60, token))
            {
                // Returning here still runs the finally block, but no transaction has been
                // started, so none is ended.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // A transaction supplied by the caller is neither begun nor ended here; the caller
                // finishes it.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 1000 * 60));

                transactionHasBeenCreated = true;
                // Validation reads use the same tranName, and any validation error stops the save
                // before the repository is called.
                ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole.SaveAsync(this, 1, token, tranName));
            }
        }
        catch (Exception ext)
        {
            // Exceptions are logged and folded into the result, so callers see failure only
            // through HasError.
            Serilog.Log.Error(ext, "");
            ret.AddReturnedValue(ext);
        }
        finally
        {
            // Ends the self-started transaction once the guard was passed, handing over HasError
            // so the outcome of the transaction depends on whether any step recorded an error.
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

            // Sending starts only after the transaction is finished and only without errors; with
            // await4Send false the send runs on the thread pool and its result is not added to
            // ret.
            if (!ret.HasError && send2Server)
            {
                if (await4Send)
                    ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                else
                    Task.Run(() => Send2ServerAsync(token, system, priority));
            }
        }

        // Returns every value and error collected from the guard, validation, save, transaction
        // end and any awaited send.
        return ret;
    }

    /// <summary>
    /// Collects every rule failure instead of stopping at the first; the price-level and customer
    /// checks apply only when system is Accounting.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (string.IsNullOrEmpty(Name))
                await res.AddErrorAsync($"لطفا نام نقش را وارد نمایید");


            if (system == EnSystem.Accounting)
            {
                if (Status)
                {
                    // An active accounting role must have a price level.
                    if ((PriceTypeGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        await res.AddErrorAsync($"لطفا سطح قیمت نقش را وارد نمایید");
                    }
                    else
                    {
                        // Loads all active roles in the same transaction, then keeps the other
                        // roles (not this Guid) sharing this WordPressName that have a price
                        // level.
                        var prs = await GetAllAsync(ContextGuid, true, token, tranName);
                        prs = prs?.Where(q => q.Guid != Guid && q.WordPressName == WordPressName && (q.PriceTypeGuid ?? Guid.Empty) != Guid.Empty);
                        if (prs != null && prs.Any())
                        {
                            // Passes only when all those roles share one price level equal to this
                            // one. Example: others have A and this role has A, so the distinct
                            // count is 1 and the first equals A, and no error is added. Others
                            // with {A, B}, or with {B} while this role has A, add the error.
                            if (!(prs.Select(q => q.PriceTypeGuid)?.Distinct()?.Count() <= 1 && prs.FirstOrDefault().PriceTypeGuid == PriceTypeGuid))
                            {
                                // Loads the price level only to put its name in the error text; a
                                // null result leaves the name blank.
                                var priceType = await ProductPriceLevelBusiness.GetAsync(ContextGuid, PriceTypeGuid.Value, system, token, tranName);
                                await res.AddErrorAsync($"برای نقش {WordPressName} سابقا سطح قیمت {priceType?.Name} تعیین شده است و هر نقش صرفا باید یک سطح قیمت داشته باشد");
                            }
                        }
                    }
                }

                // Deactivating a role is refused while customers are still listed in it; the error
                // reports how many.
                if (!Status)
                {
                    var prcsID = await CusCompactBusiness.GetCustomerGuidListinRoleAsync(ContextGuid, Guid, token, tranName);
                    if (prcsID != null && prcsID.Any())
                        await res.AddErrorAsync($"تعداد {prcsID.Count()} مشتری فعال در این نقش وجود دارد");
                }
            }
        }
        catch (Exception ext)
        {
            Serilog.Log.Error(ext, "");
            res.AddReturnedValue(ext);
        }
        return res;
    }

    /// <summary>
    /// ورودی آیتم را می گیرند و همشون رو ذخیره می کنند و ریزالتشو در غالب فانکشن ریترن می کنه
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<CustomerRoleBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs> percentCompleted = null)
    {
        // The token source is replaced before each progress report, so only the latest report
        // carries a live token.
        var ret = new ReturnedSaveFuncInfo();
        var invokeToken = new CancellationTokenSource();
        try
        {
            // A null list makes the left side null and the ?? yields true; an empty list yields
            // true too, so both return an empty result. The finally block still sends a 0-of-0
            // report.
            if (!lst?.Any() ?? true)
                return ret;

            int current = 0;
            foreach (var item in lst)
            {
                current++;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Each item saves in its own transaction with default options; a failing item adds
                // its errors and the loop moves on.
                ret.AddReturnedValue(await item.SaveAsync(system, token, send2Server));
                if (percentCompleted != null)
                {
                    // Cancels the token given with the previous report before issuing a new one
                    // that expires after 60000 ms.
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The report is invoked synchronously on this thread, and Count() enumerates
                    // lst again on every report.
                    percentCompleted?.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, current, item.Name, invokeTkn));
                }
            }
        }
        catch (Exception ext)
        {
            Serilog.Log.Error(ext, "");
            ret.AddReturnedValue(ext);
        }
        finally
        {
            // Runs on every exit, including cancellation, errors and the empty-list return.
            if (percentCompleted != null)
            {
                invokeToken?.Cancel();
                invokeToken = new CancellationTokenSource(60000);
                var invokeTkn = invokeToken.Token;
                // The final "all done" report is queued on the thread pool and not awaited, so it
                // may arrive after this method returns.
                Task.Run(() => percentCompleted?.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
            }
        }

        return ret;
    }

    #region AsyncRepository

    /// <summary>
    /// Exposes the context's CustomerRole repository as the delivery repository.
    /// </summary>
    public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole;

    /// <summary>
    /// بعد از دریافت مشخصات ایتمی که سمت کلاینت به سرور ارسال شده بود سمت کلاینت
    /// متد زیر را استفاده کن تا فیلدهای مورد نیاز سمت سرور در همینجا پر شوند
    /// </summary>
    /// <param name="item"></param>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <param name="tryCount">تعداد دفعاتی که تلاش مجدد قبل از اینکه خطا به کاربر منتقل شود</param>
    /// <returns></returns>
    public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
    {
        // Same transaction ownership rule as SaveAsync: a transaction is begun and ended here only
        // when no name was given.
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();

        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        var semaphoreHasBeenTaken = false;
        try
        {
            // The static semaphore starts with count 1, so only one SetSaveResultAsync runs at a
            // time across all instances; the maximum of 10 only caps Release. The wait takes no
            // token.
            await _connectionPoolSemaphore.WaitAsync();
            semaphoreHasBeenTaken = true;

            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 1000 * 60));

            // The repository applies the server's response to the stored row and retries up to
            // tryCount times.
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole.SetSaveResult(item, token, tryCount, tranName));
        }
        catch (OperationCanceledException ext)
        {
            ret.AddReturnedValue(ext);
        }
        catch (Exception ext)
        {
            Serilog.Log.Error(ext, "");
            ret.AddReturnedValue(ext);
        }
        finally
        {
            // Runs even when BeginTransactionAsync or the repository call failed, passing HasError
            // to TransactionDestiny.
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

            // Releases only after a successful wait, so a failed wait never over-releases.
            if (semaphoreHasBeenTaken)
                _connectionPoolSemaphore.Release();
        }

        return ret;
    }

    /// <summary>
    /// Instance wrapper that sends for EnSystem.All; its default parallel limit is 20, unlike the
    /// static method's 10.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20) => ResendNotSentsAsync(contextGuid, EnSystem.All, token, tranName, maxparalelTask);

    public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        var semaphoreHasBeenTaken = false;
        using (var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync)))
        {
            try
            {
                // A cancelled token makes WaitAsync throw, which is caught below; the flag then
                // stays false, so nothing is released.
                await _resendToServerSemaphore.WaitAsync(token);//در این فانکشن در رمان واحد فقط اجازه یک بار اجرا می دهیم
                semaphoreHasBeenTaken = true;

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // A missing cache or a null BufferCancellationToken means the cache is not online,
                // and an error is returned without sending.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError("کش آنلاین نیست!!");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole == null)
                    throw new NullReferenceException("CustomerRole is null");
                // A null result becomes an empty list, which then returns a result with no errors.
                var src = await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (src == null || !src.Any())
                    return ret;

                var tmp = new List<Task<ReturnedSaveFuncInfo>>();
                var current = 0;
                var total = (decimal)(src?.Count ?? 0);
                if (src != null && src.Any())
                {
                    foreach (var item in src)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var itemCurrent = current++;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Reloads each row so the check below sees the stored ServerStatus rather
                        // than a cached copy; rows that no longer exist are skipped.
                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (obj == null)
                            continue;

                        // Rows already being sent or already delivered are skipped and noted as
                        // information, not as errors.
                        if (obj.ServerStatus == ServerStatusForClient.SendToServerInProcess || obj.ServerStatus == ServerStatusForClient.SendToServerDelivered)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\nEntityType: CustomerRole \r\nEntityGuid:{obj?.Guid ?? Guid.Empty} \r\nEntityName: {obj?.Name}");
                            continue;
                        }

                        // Every resend uses EnSystem.WebService whatever system was passed in.
                        tmp.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.WebService), token));
                        // Throttles the sends: with maxParalelTask 10, adding the tenth task
                        // triggers a wait for whichever finishes first, so at most 10 run at once.
                        if (tmp.Count >= maxParalelTask)
                        {
                            var t1 = await Task.WhenAny(tmp);
                            ret.AddReturnedValue(await t1);
                            tmp.Remove(t1);
                        }
                    }

                    // Drains the remaining sends one by one, adding each result as it completes.
                    while (tmp.Any())
                    {
                        var t1 = await Task.WhenAny(tmp);
                        ret.AddReturnedValue(await t1);
                        tmp.Remove(t1);
                    }

                    ret.AddReturnedValue(await Task.WhenAll(tmp));
                    tmp = null;
                }
            }
            catch (OperationCanceledException ext)
            {
                ret.AddReturnedValue(ext);
            }
            catch (Exception ext)
            {
                Serilog.Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _resendToServerSemaphore.Release();
            }
        }

        return ret;
    }

    #endregion AsyncRepository

    /// <summary>
    /// Pushes this role to the server and waits up to five minutes for the reply, applying it
    /// through SetSaveResultAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

        using (var monitor = new JaegerMonitor(nameof(Send2ServerAsync)))
        {
            try
            {
                // Returns an empty result without sending when the buffer is off.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;//اگر در حالت سینک فعال نباشیم نمی توانیم در حالت سینک ارسال کنیم پس از همین جا خارج می شویم

                // Cancels the token source handed to an earlier call on this same instance, then
                // creates a fresh one for this call's guard.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var scTkn = _sendToken.Token;
                // The guard uses this instance's own semaphore, so two objects for the same role
                // do not block each other.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, $"{nameof(CustomerRoleBusiness)}/{nameof(Send2ServerAsync)}", 1000 * 60, token, scTkn))//نمی شود بیش از یک بار ارسال قطعی همزمان داشت
                {
                    if (dis.Token.IsCancellationRequested)//اگر زمانش بیش از ح شود
                        return ret.AddErrorTokenIsCancelled();

                    // Maps this role to a WebCustomerRole and builds the save request packets for
                    // a one-item list.
                    var paks = WebCustomerRole.GenerateSaveRequest(new List<WebCustomerRole> { await CustomerRoleMapper.Instance.MapAsync(ContextGuid, this, new WebCustomerRole(), string.Empty, token: token) });

                    if (dis.Token.IsCancellationRequested)//اگر زمانش بیش از ح شود
                        return ret.AddErrorTokenIsCancelled();

                    // The waiter is keyed by this role's Guid and the guard's token, and it exists
                    // before the send below is started.
                    using (var waiter = new CustomerRoleWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, timeOut: 1000 * 60 * 5))
                    {
                        // SendData is not awaited; its outcome reaches this method only through
                        // the waiter's response.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);//پس از معرفی همه وابسته ها حالا اطلاعات رو میفرستیم
                        var rt1 = await waiter.WaitForSaveResponse();
                        ret.AddReturnedValue(rt1);

                        // The server's reply is applied only when no error was recorded so far,
                        // and only when it carries a value.
                        if (!ret.HasError)
                        {
                            if (rt1?.value != null)
                                ret.AddReturnedValue(await SetSaveResultAsync(rt1.value, token));
                        }
                    }
                }
            }
            catch (OperationCanceledException ext)
            {
                ret.AddReturnedValue(ext);
            }
            catch (Exception ext)
            {
                Serilog.Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
        }

        return ret;
    }

    /// <summary>
    /// Creates a role for each listed price type whose display name has no role yet; existing roles
    /// are left unchanged. Each new role is saved without sending, and customers are then updated
    /// through CusBusiness.UpdateRoleGuidAsync.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, List<EnPriceType> list, EnSystem system, CancellationToken token = default)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (!list?.Any() ?? true)
            {
                return res;
            }

            foreach (var item in list)
            {
                // Role name and WordPressName are both the price type's display text, so this name
                // lookup finds roles created by earlier runs.
                var existItem = await GetAsync(contextGuid, item.GetDisplay(), token);
                if (existItem == null)
                {
                    existItem = new CustomerRoleBusiness(contextGuid)
                    {
                        ChangeStatus = EntityChangeSt.New,
                        ContextGuid = contextGuid,
                        Description = "",
                        Guid = Guid.NewGuid(),
                        MetaData = null,
                        Modified = DateTime.Now,
                        Name = item.GetDisplay(),
                        ServerStatus = ServerStatusForClient.NotSent,
                        Status = true,
                        WordPressName = item.GetDisplay(),
                    };

                    switch (item)
                    {
                        case EnPriceType.sell1:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell1;
                            break;
                        case EnPriceType.sell2:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell2;
                            break;
                        case EnPriceType.sell3:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell3;
                            break;
                        case EnPriceType.sell4:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell4;
                            break;
                        case EnPriceType.sell5:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell5;
                            break;
                        case EnPriceType.sell6:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell6;
                            break;
                        case EnPriceType.sell7:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell7;
                            break;
                        case EnPriceType.sell8:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Sell8;
                            break;
                        case EnPriceType.LastSellToAll:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.LastSellToAll;
                            break;
                        case EnPriceType.LastSellToCus:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.LastSellToTafsil;
                            break;
                        case EnPriceType.BuyLastFromAll:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.LastBuyFromAll;
                            break;
                        case EnPriceType.BuyLastFromCus:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.LastBuyFromTafsil;
                            break;
                        case EnPriceType.Avale2re:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.BeginPeriod;
                            break;
                        case EnPriceType.BuyAverage:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.AverageBuy;
                            break;
                        case EnPriceType.Buy1:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Buy1;
                            break;
                        case EnPriceType.Buy2:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Buy2;
                            break;
                        case EnPriceType.Buy3:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.Buy3;
                            break;
                        case EnPriceType.LastBuy:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.LastBuy;
                            break;
                        case EnPriceType.CurrentSaved:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.CurrentSaved;
                            break;
                        case EnPriceType.RegularPrice:
                            existItem.PriceTypeGuid = ParentDefaults.PriceLevel.RegularPrice;
                            break;
                        // An unmapped price type leaves PriceTypeGuid null; for Accounting, the
                        // active-role check then rejects the save.
                        default:
                            break;
                    }

                    // Saved with send2Server false, in its own transaction.
                    res.AddReturnedValue(await existItem.SaveAsync(system, token, false, false));

                    // HasError is cumulative, so after any failed item the customer update is
                    // skipped for every later item as well.
                    if (!res.HasError)
                        res.AddReturnedValue(await CusBusiness.UpdateRoleGuidAsync(contextGuid, item, existItem.Guid, token));
                }
            }
        }
        catch (Exception ext)
        {
            Serilog.Log.Error(ext, "");
            res.AddReturnedValue(ext);
        }

        return res;
    }

    /// <summary>
    /// Returns null when there are no active roles or an exception occurs, and an empty list when
    /// there are no conflicts.
    /// </summary>
    public static async Task<List<CustomerRoleConflictModel>> GetAllMoghayeratAsync(string contextGuid)
    {
        try
        {
            var res = new List<CustomerRoleConflictModel>();
            var list = await GetAllAsync(contextGuid, true, default);
            if (list == null || !list.Any())
                return null;

            // Groups active roles by WordPressName; only groups with more than one role are
            // examined.
            var grpd = list.GroupBy(q => q.WordPressName);
            if (grpd == null || !grpd.Any())
                return null;

            foreach (var item in grpd)
            {
                if (item?.Count() > 1)
                {
                    // Counts distinct non-empty price levels in the group. Example: roles X(A),
                    // Y(A), Z(B) under one name give 2, a conflict; X(A), Y(A) give 1, none.
                    var kem = item?.Where(q => (q.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)?.Select(q => q.PriceTypeGuid)?.Distinct()?.Count() ?? 0;
                    // The conflict lists the names of every role in the group, including roles
                    // without a price level.
                    if (kem > 1)
                        res.Add(new CustomerRoleConflictModel() { WordPressName = item.Key, Count = kem, ConflictName = item.Select(q => q.Name)?.ToList() });
                }
            }
            return res;
        }
        catch (Exception ext)
        {
            Serilog.Log.Error(ext, "");
            return null;
        }
    }

    /// <summary>
    /// Static, so SaveAsync calls on every instance share one slot.
    /// </summary>
    private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
    /// <summary>
    /// Per instance, unlike the other semaphores, so it serialises sends of this object only.
    /// </summary>
    private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Static, so one ResendNotSentsAsync pass runs at a time across all contexts.
    /// </summary>
    private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Replaced on each Send2ServerAsync call; the previous source is cancelled first.
    /// </summary>
    private CancellationTokenSource _sendToken = new CancellationTokenSource();
}
