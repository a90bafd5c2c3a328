/*
 * Represents one ticket part record and routes its storage through the per-context cache from
 * ClsCache.GetCache(ContextGuid). Each part can point to a parent through ParentGuid, so parts
 * form a tree. SaveAsync validates the record, gives it an ordinal when none is set, and writes it
 * through the cache repository inside a transaction. Send2ServerAsync maps the record to
 * WebTicketPart and awaits the server's reply, while ResendNotSentsAsync re-sends unsent cached
 * items with a cap on parallel work. Most methods collect errors in ReturnedSaveFuncInfo instead
 * of throwing, but GetAllAsync rethrows.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using ClientHub.IRepositories.CRM;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Contract;

namespace EntityCache.Business.Tickets
{
    public class TicketPartBusiness : BaseBusiness<WebTicketPart>, ITicketPart
    {
        /// <summary>
        /// Per-instance lock, so it only serializes Send2ServerAsync calls on this same object;
        /// separate instances of the same part do not block each other.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public Guid? ParentGuid { get; set; }
        public string Description { get; set; }
        public short Ordinal { get; set; }
        public Guid TargetGuid { get; set; }
        public bool Status { get; set; } = true;
        public short StartStatusId { get; set; }
        public short EndStatusId { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public override string ContextGuid { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Resolved again on every access from ContextGuid, so ContextGuid must name a context that
        /// ClsCache can return before this is read.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;

        /// <summary>
        /// لیست والدین به همراه نام خود مجموعه
        /// </summary>
        [JsonIgnore]
        public string FullName { get; private set; }

        /// <summary>
        /// Only sets the context; every other property keeps its default, and Status starts as
        /// true.
        /// </summary>
        public TicketPartBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// بررسی اعتبار رکورد
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res;
            using JaegerMonitor monitor = new();
            {
                res = new ReturnedSaveFuncInfo();
                try
                {
                    // The checks do not stop at the first failure, so the caller receives every
                    // error that applies in one result.
                    if (string.IsNullOrEmpty(Name))
                    {
                        res.AddError("نام بخش را باید مشخص نمائید");
                    }

                    if (TargetGuid == Guid.Empty)
                    {
                        res.AddError("گروه اعضا را باید مشخص نمائید");
                    }

                    // A false Status is treated as a removal, which is refused while children
                    // exist; the children are looked up under the caller's transaction name.
                    if (Status == false)
                    {
                        var sub = await GetSubItemsAsync(token, tranName);
                        if (sub != null && sub.Any())
                        {
                            res.AddError($"بخش ({Name}) به علت داشتن ({sub.Count()}) زیرمجموعه، امکان حذف شدن ندارد");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions become entries in the result instead of propagating, so callers
                    // must inspect HasError.
                    Log.Error(e, "");
                    res.AddReturnedValue(e);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a path from the root down to this part by fetching ancestors one at a time
        /// through GetAsync. For example, Name "C" with parent "B", whose parent "A" has no parent,
        /// gives "A / B / C".
        /// </summary>
        private async Task GetFullNameAsync(CancellationToken token)
        {
            try
            {
                // Once FullName is set it is never rebuilt, even if a name in the chain changes
                // later.
                if (!string.IsNullOrEmpty(FullName))
                    return;
                FullName = Name;
                if ((ParentGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var parent = await GetAsync(ContextGuid, ParentGuid.Value, token);
                    while (parent != null)
                    {
                        FullName = parent.Name + " / " + FullName;
                        // The walk stops at an ancestor whose ParentGuid is null or empty, or when
                        // GetAsync returns null for a missing ancestor.
                        if (parent.ParentGuid == null || parent.ParentGuid == Guid.Empty)
                            parent = null;
                        else
                        {
                            parent = await GetAsync(ContextGuid, parent.ParentGuid.Value, token);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the Task.WhenAll in GetAllAsync sees it; any other
                // error is only logged, which can leave FullName holding a partial path.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Static, so every instance in the process, across all contexts, saves one at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new(1, 1);
        /// <summary>
        /// ثبت در دیتابیس و در کش
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new();
            using var monitor = new JaegerMonitor();
            // An empty tranName means this call owns the transaction and ends it in finally;
            // otherwise the caller's transaction is used and the caller is left to end it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // Becomes true only after the lock is held, so a failure or cancellation while waiting
            // for the lock never reaches TransactionDestiny for a transaction that was never
            // begun.
            bool transactionHasBeenCreated = false;
            try
            {
                using SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "TicketPartBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // Zero or negative means no ordinal has been assigned. The next one is fetched
                // inside the same transaction, before validation runs.
                if (Ordinal <= 0)
                    Ordinal = await GetNextOrdinalAsync(token, tranName);
                ret.AddReturnedValue(await this.CheckValidationAsync(token, tranName));
                // When validation fails, the finally block still runs and passes HasError as true
                // to TransactionDestiny.
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Passes the accumulated error flag to ClsCache.TransactionDestiny, which ends the
                // transaction this method began.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }


        /// <summary>
        /// ثبت لیستی از رکوردها
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, short autoFixValidationCount, IEnumerable<TicketPartBusiness> list, bool send2Server, CancellationToken token = default)
        {
            // A null or empty list returns an empty result. Each item is saved in turn with an
            // empty tranName, so each save owns its own transaction. Earlier items stay saved when
            // a later one fails, and cancellation stops the loop before the next item.
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (list?.Any() != true)
                    return ret;
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, send2Server, false, 10, "", token));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            ReturnedSaveFuncInfo ret;
            using JaegerMonitor monitor = new();
            {
                ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Waits up to the given timeout for this instance's lock, so two sends of the
                    // same object never overlap.
                    using var dis = await PacketParser.Utilities.GaurdAsync(_semaphore, true, "TicketPartBusiness/Send2ServerAsync", 60000, token);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Converts this record into a fresh WebTicketPart through the mapper, then
                    // wraps it as a one-element list in a save request.
                    WebTicketPart webTicketPart = await TicketPartMapper.Instance.MapAsync(ContextGuid, this, new WebTicketPart(), token: token);
                    var dataToSend = WebTicketPart.GenerateSaveRequest(new List<WebTicketPart> { webTicketPart });
                    // Checked again after mapping, since the mapping step is awaited and
                    // cancellation can arrive in between.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddError(system, "cancellationToken cancelled!");

                    // The server's reply is merged into the result; this method does not change
                    // ServerStatus itself.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).SendAndWaitForResponse(dataToSend, token));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            // Uses the contextGuid argument rather than this object's ContextGuid.
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        public static Task<TicketPartBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty guid returns a completed null task without touching the repository.
            return guid == Guid.Empty ? Task.FromResult<TicketPartBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetFromDatabaseAsync(guid, token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            ReturnedSaveFuncInfo ret;
            using JaegerMonitor monitor = new();
            {
                ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Collects the Guids of cached parts whose status is NoSent or NeedToUpdate.
                    var notSents = await ClsCache.GetCache(contextGuid)?.CacheRepository?.TicketPart?.GetCachedItems(
                        x => x.ServerStatus == ServerStatusForClient.NoSent || x.ServerStatus == ServerStatusForClient.NeedToUpdate, token, tranName) ?? new List<Guid>();
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var item in notSents)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Each candidate is reloaded from the database, and parts already marked
                        // Received or Delivered there are skipped with an informational note
                        // instead of being sent again.
                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (obj == null)
                            continue;
                        if (obj.ServerStatus == ServerStatusForClient.Received || obj.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\nEntityType: TicketPart \r\n{$"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n"}EntityName:{obj?.Name}");
                            continue;
                        }
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Core), token));
                        // Limits how many sends run at once. With maxParalelTask 20, adding the
                        // 20th task waits for any one of them to finish, records its result and
                        // removes it, which leaves 19 running. A value of zero or less makes the
                        // loop wait after every add, so sends run one at a time.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }

                    // Waits for the sends still running and merges their results.
                    ret.AddReturnedValue((await Task.WhenAll(tasks)));
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is recorded in the result without being logged.
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
            }
            return ret;
        }
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart;
        }
        /// <summary>
        /// Follows the same transaction ownership rule as SaveAsync, but without a flag. The
        /// finally block therefore calls TransactionDestiny whenever this method owns the
        /// transaction, even if beginning it threw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        public static Task<TicketPartBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetAsync(guid, token, tranName);
        }
        public static Task<TicketPartBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketPart.GetAsync(name, token, tranName);
        }
        /// <summary>
        /// Returns the direct children whose parent is this part's Guid.
        /// </summary>
        public Task<IEnumerable<TicketPartBusiness>> GetSubItemsAsync(CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.GetSubItemsAsync(Guid, token, tranName);
        }
        /// <summary>
        /// Throws ArgumentException for an empty context, and unlike the save methods rethrows any
        /// other error after logging it. The status filter, including null, is passed straight to
        /// the repository, and results are sorted by Name.
        /// </summary>
        public static async Task<IEnumerable<TicketPartBusiness>> GetAllAsync(string contextGuid, bool loadFullName, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrEmpty(contextGuid))
            {
                throw new ArgumentException($"{nameof(contextGuid)} is null or empty!");
            }

            using JaegerMonitor monitor = new();
            List<TicketPartBusiness> ret = new();
            try
            {
                var res = await ClsCache.GetCache(contextGuid)?.CacheRepository?.TicketPart?.GetAllAsync(status, token, tranName);
                res = res?.OrderBy(o => o.Name);
                if (res != null && res.Any())
                {
                    ret.AddRange(res);
                }
                if (loadFullName)
                {
                    // Full names are built for all items at the same time, each walking its own
                    // ancestors through separate lookups.
                    await Task.WhenAll(ret.Select(x => x.GetFullNameAsync(token)));
                }
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Asks the repository for the next ordinal within the given transaction, so SaveAsync gets
        /// it under the same transaction as the write.
        /// </summary>
        private Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketPart.GetNextOrdinalAsync(token, tranName);
        }
    }
}
