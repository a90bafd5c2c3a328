/*
 * Business object for a ticket part, a named node in a tree linked by ParentGuid, that validates
 * itself, saves itself through the context's cache repository and pushes itself to a server. Each
 * instance carries a ContextGuid, and every repository, database manager and send call is reached
 * through ClsCache.GetCache(ContextGuid). SaveAsync fills a missing Ordinal, runs
 * CheckValidationAsync and then writes through the repository, inside a transaction it opens
 * itself when no tranName is given. ResendNotSentsAsync reloads the parts keyed in
 * ReferencedDeleted and sends each one not yet accepted with Send2ServerAsync, up to a parallel
 * limit, while SetSaveResultAsync records a server's save response. GetAllAsync can also build
 * slash-separated FullName paths by walking up the parents.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Newtonsoft.Json;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Global;

namespace EntityCache.Business.Tickets
{
    public partial class TicketPartBusiness : BaseBusiness<WebTicketPart>, ITicketPart, ISyncFromClient2Server<TicketPartBusiness>
    {
        public Guid Guid
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public Guid? ParentGuid
        {
            get; set;
        }

        public string Description
        {
            get; set;
        }

        /// <summary>
        /// A value of zero or less makes SaveAsync replace it with the repository's next ordinal
        /// before validation runs.
        /// </summary>
        public short Ordinal
        {
            get;
            set;
        }

        public Guid TargetGuid
        {
            get;
            set;
        }

        public short StartStatusId
        {
            get;
            set;
        }

        public short EndStatusId
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true; when false, CheckValidationAsync rejects the part if it still has
        /// sub-items.
        /// </summary>
        public bool Status
        {
            get; set;
        } = true;

        /// <summary>
        /// Initialized to the local time when the object is constructed.
        /// </summary>
        public DateTime Modified
        {
            get; set;
        } = DateTime.Now;

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// Resolved again on every read, so ContextGuid must name a cache that ClsCache can return
        /// before this is used.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;

        /// <summary>
        /// Filled only by GetFullNameAsync, which GetAllAsync calls when loadFullName is true; left
        /// out of JSON serialization.
        /// </summary>
        [JsonIgnore]
        public string FullName { get; private set; }

        /// <summary>
        /// Per-instance gate with one slot, so two Send2ServerAsync calls on the same object run
        /// one at a time, while different instances can send concurrently.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new(1, 1);

        public TicketPartBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Collects every problem into one result instead of stopping at the first: an empty Name
        /// and an empty TargetGuid each add an error, and an inactive Status adds one more when
        /// GetSubItemsAsync returns any children, with the child count in the message. Exceptions
        /// are logged and folded into the result rather than thrown, and tranName is passed on so
        /// the sub-item read runs in the caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name))
                    _ = res.AddError("نام بخش را باید مشخص نمائید");

                if (TargetGuid == Guid.Empty)
                    _ = res.AddError("گروه اعضا را باید مشخص نمائید");

                if (!Status)
                {
                    var subItems = await GetSubItemsAsync(token, tranName);
                    if (subItems != null && subItems.Any())
                        _ = res.AddError($"بخش ({Name}) به علت داشتن ({subItems.Count()}) زیرمجموعه، امکان حذف شدن ندارد");
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = res.AddReturnedValue(exc);
            }
            return res;
        }

        /// <summary>
        /// آیتم مورد نظر را در بانک اطلاعاتی ذخیره میکند
        /// </summary>
        /// <param name="system"></param>
        /// <param name="autoFixValidationCount"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            // An empty tranName means this call owns the transaction: it creates a fresh Guid
            // name, begins the transaction and settles it in finally; otherwise the caller's
            // transaction is used and left open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;
            try
            {
                // Static gate shared by every TicketPartBusiness, so saves across all instances
                // and contexts run one at a time; it is released when dis is disposed at the end
                // of the try block.
                using var dis = await _databaseSemaphore.GaurdAsync(true, "TicketPartBusiness/SaveAsync", token: token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                {
                    _ = ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }

                // Set after the begin call, so the finally block settles the transaction only if
                // execution got this far; if the semaphore wait throws, TransactionDestiny is not
                // called.
                transactionHasBeenCreated = true;
                // Example: a new part with Ordinal 0 gets the repository's next value, which is
                // already in place when validation and the repository write run.
                if (Ordinal <= 0)
                {
                    Ordinal = await GetNextOrdinalAsync(token, tranName);
                }

                // Validation runs inside the same transaction, and any error returns before the
                // repository write; the finally block still passes HasError to TransactionDestiny.
                _ = ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                if (ret.HasError)
                    return ret;

                _ = ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // TransactionDestiny receives ret.HasError, so any error recorded above,
                    // including one from the begin call, decides the transaction's outcome.
                    _ = ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, short autoFixValidationCount, IEnumerable<TicketPartBusiness> list, bool send2Server, CancellationToken token = default)
        {
            // Saves items one after another, each in its own automatically named transaction
            // because no tranName is passed; a failed item is recorded and the loop goes on,
            // cancellation stops before the next item and keeps the results so far, and a null or
            // empty list returns an empty result.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list?.Any() != true)
                    return ret;

                foreach (var item in list)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    _ = ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, send2Server, token: token));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = ret.AddReturnedValue(exc);
            }
            return ret;
        }

        /// <summary>
        /// آیتم مورد نظر را به سمت سرور میفرستد
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Urgent)
        {
            // Maps this object onto a new WebTicketPart, wraps it in a one-item save request and
            // waits for the server's reply through the context's cache, merging that reply into
            // ret. The token is checked again after mapping, so a cancellation during mapping
            // stops before anything is sent.
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                using var dis = await _semaphore.GaurdAsync(true, "TicketPartBusiness/Send2ServerAsync", token: token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var p = await TicketPartMapper.Instance.MapAsync(ContextGuid, this, new WebTicketPart(), token: token);

                var packets = WebTicketPart.GenerateSaveRequest(new List<WebTicketPart> { p });

                if (dis.Token.IsCancellationRequested)
                    return ret.AddError(system, "cancellationToken cancelled!");

                _ = ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).SendAndWaitForResponse(packets, token: token));
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = ret.AddReturnedValue(exc);
            }

            return ret;
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            // Instance wrapper that ignores this object's own state and forwards to the static
            // ResendNotSentsAsync for the given context.
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// واکشی از حافظه
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<TicketPartBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty guid returns null without touching the cache.
            if (guid == Guid.Empty) return Task.FromResult((TicketPartBusiness)null);

            return ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Shared by all instances; SaveAsync holds it for the whole save, including the ordinal
        /// read, validation and the repository write.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);
        /// <summary>
        /// ارسال همه اطلاعات حذف شده و ارسال نشده از حافظه به سرور
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            try
            {
                // Keys of the ReferencedDeleted hash stored under this type's full name; a null
                // answer becomes an empty list, so the later WhenAll simply runs over no tasks.
                var refDels = await ClsCache.GetCache(contextGuid).CacheRepository.ReferencedDeleted.HashGetAllKeysAsync(typeof(TicketPartBusiness).FullName, token) ?? new List<Guid>();
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                List<Task<ReturnedSaveFuncInfo>> tasks = new();
                if (refDels?.Any() == true)
                {
                    foreach (var item in refDels)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);

                        if (obj == null)
                            continue;
                        // Parts already Accepted or AcceptedByNotRequest are not resent; an
                        // information message with their guid and name is recorded instead.
                        if (obj.ServerStatus == ServerStatusForClient.Accepted || obj.ServerStatus == ServerStatusForClient.AcceptedByNotRequest)
                        {
                            _ = ret.AddInformation("current status on database is delivered!\r\n" +
                                "EntityType: TicketPart \r\n" +
                                $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                $"EntityName:{obj?.Name}");
                        }
                        else
                        {
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            // Sends run on the thread pool and are bounded: whenever
                            // maxParalelTask sends are pending, the loop waits for the first to
                            // finish, merges its result and removes it. Example: with the default
                            // 20 and 25 sendable parts, one finished send is collected after each
                            // of parts 20 through 25, leaving 19 for WhenAll. A limit of 1 or less
                            // makes each send finish before the next starts.
                            tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.WebApiClient), token));
                            if (tasks.Count >= maxParalelTask)
                            {
                                var resTask = await Task.WhenAny(tasks);
                                _ = ret.AddReturnedValue(await resTask);
                                _ = tasks.Remove(resTask);
                            }
                        }
                    }
                }

                // Awaits the sends still pending and merges their results into ret.
                _ = ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException exc)
            {
                // Cancellation is recorded in the result without logging, unlike other exceptions.
                _ = ret.AddReturnedValue(exc);
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = ret.AddReturnedValue(exc);
            }

            return ret;
        }

        public override IEditableDelivery GetRepository()
        {
            // Returns the context's TicketPart repository, typed as IEditableDelivery.
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // Same owned-transaction pattern as SaveAsync but without a semaphore and without the
            // started flag, so TransactionDestiny runs in finally whenever tranName was empty,
            // even if beginning the transaction failed.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    _ = ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }

                // Hands the server's SaveResponse to the repository's SetSaveResult inside the
                // transaction, passing tryCount through unchanged.
                _ = ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                _ = ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran)
                {
                    _ = ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// واکشی از حافظه
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<TicketPartBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Unlike GetFromDatabaseAsync, an empty guid is passed straight to the repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// واکشی از حافظه
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<TicketPartBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            // Looks the part up by name instead of guid through the same repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// واکشی زیر گروه های فعال
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<IEnumerable<TicketPartBusiness>> GetSubItemsAsync(CancellationToken token = default, string tranName = "")
        {
            // Children are found by this part's own Guid, so a new object whose Guid is still
            // empty is looked up under Guid.Empty.
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.GetSubItemsAsync(Guid, token, tranName);
        }

        /// <summary>
        /// واکشی همه از کش
        /// </summary>
        /// <param name="loadFullName"></param>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<TicketPartBusiness>> GetAllAsync(string contextGuid, bool loadFullName, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            // Unlike the other static readers, this one checks contextGuid and throws
            // ArgumentException when it is null or empty.
            if (string.IsNullOrEmpty(contextGuid))
                throw new ArgumentException("contextGuid is null or empty!");

            using var monitor = new JaegerMonitor();
            try
            {
                var lst = new List<TicketPartBusiness>();
                var items = await ClsCache.GetCache(contextGuid)?.CacheRepository?.TicketPart?.GetAllAsync(status, token, tranName);
                // Results are sorted by Name and copied into a fresh list, so a null or empty
                // repository answer yields an empty list rather than null.
                items = items?.OrderBy(o => o.Name);
                if (items != null && items.Any()) lst.AddRange(items);

                if (loadFullName)
                {
                    // Full names are built concurrently, one task per part; each part walks its
                    // own chain of parents, so a shared ancestor is read once per descendant.
                    await Task.WhenAll(lst.Select(q => q.GetFullNameAsync(token)));
                }
                return lst;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging; other exceptions are logged and
                // rethrown, so callers see failures here as exceptions, not as a
                // ReturnedSaveFuncInfo.
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
                throw;
            }
        }

        /// <summary>
        /// The parts the filter names, read as GetAllAsync(contextGuid, loadFullName, status) reads them.
        /// </summary>
        public static Task<IEnumerable<TicketPartBusiness>> GetAllAsync(string contextGuid, TicketPartFilter filter, CancellationToken token = default, string tranName = "")
            => GetAllAsync(contextGuid, filter?.IsLoadFullName == true, filter?.Status, token, tranName);

        private Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
        {
            // Only SaveAsync calls this, while it holds the static semaphore, so two saves in this
            // process never read the next ordinal at the same time.
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.GetNextOrdinalAsync(token, tranName);
        }

        /// <summary>
        /// دریافت نام کامل
        /// </summary>
        /// <param name="token"></param>
        private async Task GetFullNameAsync(CancellationToken token)
        {
            // Prepends each ancestor's Name with " / " while walking up ParentGuid links, until it
            // reaches a part without a parent or a parent the cache does not return. Example: part
            // "B" whose parent "A" has no parent ends with FullName "A / B". A FullName already
            // set is kept, so later calls skip the walk; other errors are logged and can leave a
            // partly built name.
            try
            {
                if (!string.IsNullOrEmpty(FullName))
                    return;

                FullName = Name;
                if ((ParentGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var parent = await GetAsync(ContextGuid, ParentGuid.Value, token);
                    while (parent != null)
                    {
                        FullName = parent.Name + " / " + FullName;
                        if ((parent.ParentGuid ?? Guid.Empty) == Guid.Empty)
                            break;

                        // Uses the static GetAsync with this object's ContextGuid, so every
                        // ancestor is read from the same context.
                        parent = await GetAsync(ContextGuid, parent.ParentGuid.Value, token);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, string.Empty);
            }
        }
    }
}
