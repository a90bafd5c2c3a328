/*
 * Stores and looks up units of measure per context and sends saved ones to the server. Every
 * static query resolves the context's cache through ClsCache.GetCache and hands the call to its
 * IProductVahed repository. SaveAsync validates through CheckValidationAsync and writes inside a
 * transaction. It joins the transaction named by tranName, or opens and closes its own when
 * tranName is empty. Afterwards it may call Send2ServerAsync, which maps the unit to a WebPrdVahed
 * packet, queues it and waits for the server's save response. SaveRangeAsync runs SaveAsync item
 * by item, with one transaction per context.
 */
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A unit of measure of products. Reads and writes go through the IProductVahed repository of
    /// the given context; a save may then be sent to the server, whose answer comes back through
    /// SetDeliveryAsync.
    /// </summary>
    public class PrdVahedBusiness : Serializable<PrdVahedBusiness>, IPrdVahed, IDeliverableEntity, IEditableDelivery, IHasContext
    {
        /// <summary>
        /// Static, so saves of every unit instance in every context pass through this one
        /// semaphore. SaveAsync holds it around validation and the repository write.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so two sends of the same object queue one behind the other inside
        /// Send2ServerAsync.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Each Send2ServerAsync call cancels the current source and replaces it. The new token is
        /// handed to the send guard next to the caller's token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public bool DecimalSales { get; set; }
        public Guid? TaxUnitGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// ContextGuid selects the ClsCache entry that every repository call of this object goes
        /// through. It must be right before a save, a send or a delivery update.
        /// </summary>
        public PrdVahedBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Queryable
        /// <summary>
        /// Blocking lookup by Guid in the context's repository. ProductBusiness.GetVahedAsync calls
        /// this form rather than GetAsync.
        /// </summary>
        public static PrdVahedBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductVahed.Get(guid, token, tranName);
        }

        public static Task<PrdVahedBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductVahed.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Looks up the name exactly as passed, with no trimming here. CheckValidationAsync uses
        /// this lookup for its duplicate-name test.
        /// </summary>
        public static Task<PrdVahedBusiness> GetByNameAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductVahed.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// Status null returns every unit.
        /// </summary>
        public static Task<IEnumerable<PrdVahedBusiness>> GetAllAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductVahed.GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// Overload for callers that name a transaction but pass no token. The token falls back to
        /// default.
        /// </summary>
        public static Task<IEnumerable<PrdVahedBusiness>> GetAllAsync(string contextGuid, bool? status, string tranName)
        {
            return GetAllAsync(contextGuid, status, default, tranName);
        }

        /// <summary>
        /// Here status defaults to true, where GetAllAsync defaults to null. A null repository
        /// result becomes an empty list, so callers never get null.
        /// </summary>
        public static async Task<List<PrdVahedBusiness>> GetListAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return (await GetAllAsync(contextGuid, status, token, tranName))?.ToList() ?? new List<PrdVahedBusiness>();
        }

        /// <summary>
        /// The units whose name is the given title, leading and trailing spaces ignored.
        /// </summary>
        public static async Task<List<PrdVahedBusiness>> GetListByTitleAsync(string contextGuid, string title, CancellationToken token = default, string tranName = "")
        {
            var name = title?.Trim() ?? "";
            // Loads every unit (status null) and filters in memory. For example, the title " Kg "
            // becomes "Kg" and matches a stored name "Kg  ". A null Name counts as empty, so it
            // matches only an empty, blank or null title.
            return (await GetAllAsync(contextGuid, null, token, tranName))?.Where(q => (q.Name?.Trim() ?? "") == name).ToList() ?? new List<PrdVahedBusiness>();
        }
        #endregion

        #region Save
        /// <summary>
        /// The checks add their errors to one result instead of stopping at the first, so the
        /// caller sees every problem at once. The name lookup is skipped when the name is blank.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (Guid == Guid.Empty)
                ret.AddError(system, "واحد با Guid خالی قابل ثبت نمیباشد.", nameof(Guid));
            if (string.IsNullOrWhiteSpace(Name))
                ret.AddError(system, "لطفا نام واحد را وارد کنید", nameof(Name));
            else
            {
                var same = await GetByNameAsync(ContextGuid, Name, token, tranName);
                // A hit carrying this unit's own Guid is the stored copy of the same unit. That is
                // why re-saving an existing unit under its current name passes.
                if (same != null && same.Guid != Guid)
                    ret.AddError(system, "نام واحد تکراری است", nameof(Name));
            }
            return ret;
        }

        /// <summary>
        /// Validates and saves this unit, then, when asked and the buffer is on and logged in,
        /// sends it to the server. An empty tranName makes this call own its transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system = EnSystem.Acc, bool sendToServer = false, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            // An empty tranName means the caller has no transaction. A fresh Guid string then
            // names one that this call begins here and closes in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is dropped when the context's buffer is off. In that case ServerStatus
                // below is also left untouched.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(PrdVahedBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    // Returning here happens before any transaction begins, so
                    // transactionHasBeenCreated stays false. Finally then neither closes a
                    // transaction nor sends.
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); }
                    // Set even when the caller owns the transaction, because finally acts on it
                    // only together with autoTran.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    // This return still passes through finally. There HasError gives
                    // TransactionDestiny an error state, and the send is skipped.
                    if (ret.HasError)
                        return ret;
                    // Modified is stamped only after validation passes, so a rejected save leaves
                    // it as it was.
                    Modified = DateTime.Now;
                    // NotSent is written with the row itself. The stored unit therefore records
                    // that it has not reached the server, even if the later send fails or never
                    // runs.
                    if (sendToServer)
                        ServerStatus = ServerStatusForClient.NotSent;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IProductVahed.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The single & evaluates both flags. Only a transaction this call began is closed
                // here, and ret.HasError decides the state passed for it.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // The send starts only after the transaction is closed, with no error so far and a
                // successful buffer login.
                if (!ret.HasError && sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success)
                {
                    // With await4send true, the server's answer is merged into ret. Otherwise the
                    // send runs on the thread pool and its result is dropped. A token that is
                    // already cancelled keeps Task.Run from starting it.
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the units one by one in one transaction per call (an empty tranName opens it
        /// here); autoFixValidationCount is the number of tries the caller allows for fixing a
        /// unit, kept for the callers that pass it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<PrdVahedBusiness> list, short autoFixValidationCount = 10, bool sendToServer = false, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!(list?.Any() == true)) return ret;
            // Items are grouped by ContextGuid because each context has its own database manager.
            // With tranName empty, each group gets its own transaction, and an error in one group
            // does not stop the next group.
            foreach (var group in list.GroupBy(q => q.ContextGuid))
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                var tran = autoTran ? Guid.NewGuid().ToString() : tranName;
                var part = new ReturnedSaveFuncInfo();
                try
                {
                    if (autoTran)
                        part.AddReturnedValue(await ClsCache.GetCache(group.Key).AccDatabaseManager.BeginTransactionAsync(tran));
                    foreach (var item in group)
                    {
                        // Cancellation is checked between items. The break leaves an error in
                        // part, so finally hands the group's transaction an error state.
                        if (token.IsCancellationRequested) { part.AddErrorTokenIsCancelled(); break; }
                        // Each item joins tran, so SaveAsync opens no transaction of its own. It
                        // waits on the semaphore and does not await its send.
                        part.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, true, false, tryCount, tran, token));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    part.AddReturnedValue(ex);
                }
                finally
                {
                    if (autoTran)
                        part.AddReturnedValue(await ClsCache.TransactionDestiny(group.Key, tran, part.HasError));
                }
                ret.AddReturnedValue(part);
            }
            return ret;
        }
        #endregion

        #region Server
        /// <summary>
        /// Maps this unit into a save packet, sends it and waits for the server's save response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The previous source is cancelled first, which signals any earlier send that was
                // given its token. A fresh source is then made for this call.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, $"{nameof(PrdVahedBusiness)}/{nameof(Send2ServerAsync)}", 60000, token, _sendToken.Token);
                if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                var web = await PrdVahedMapper.Instance.MapAsync(ContextGuid, this, new WebPrdVahed(), "", token);
                var paks = WebPrdVahed.GenerateSaveRequest(new List<WebPrdVahed> { web });
                // The waiter is keyed by this unit's Guid and the guard's token. It is created
                // before the packets are queued.
                using var waiter = new PrdVahedWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                // The send is queued and not awaited. The method's result comes only from the
                // waiter's save response.
                _ = Task.Run(async () => await ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("prdVahedBusinessWaiter"));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to the result without logging, while other exceptions are
                // logged first.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Stores the server's delivery answer for the unit it names.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // Apart from the caller's arguments, this instance supplies only its ContextGuid to
            // find the repository; which unit gets updated comes from del.
            return ClsCache.GetCache(ContextGuid).CacheRepository.IProductVahed.SetDeliveryAsync(del, token, tryCount, tranName);
        }
        #endregion
    }
}
