/*
 * Reads and saves cheque operations, i.e. the state changes of a cheque, through the per-context
 * cache repository, and can build and save an accounting sanad for the same operation. The static
 * reads take a shared semaphore before reaching the repository. SaveAsync holds the database
 * semaphore while it validates, adjusts the status id, stores the row, logs it and builds the
 * sanad. Its finally block then settles the transaction, starts an optional background send and
 * raises a saved event. SaveRangeAsync saves items one at a time, and SetStatus renumbers an
 * ordered list so that each OldState repeats the previous NewState.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Report;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext,
        ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {

        public DateTime DateM { get; set; }
        /// <summary>
        /// Worked out from DateM on every read, so it always matches the stored Gregorian date.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public Guid CashierGuid { get; set; }
        public int SanadNO { get; set; }
        public SanadSt SanadSt { get; set; }
        public DateTime DateSabt { get; set; }
        public bool? Avale2re_Transfer { get; set; }
        public Guid GuidCheque { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid Guid { get; set; }
        public string ContextGuid { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public short Ordinal { get; set; }
        public ENUMCheck? OldState { get; set; }

        /// <summary>
        /// A null OldState shows as an empty string instead of throwing on .Value.
        /// </summary>
        public string OldStateForDispaly => OldState == null ? "" : PacketParser.Utilities.GetDisplay(OldState.Value);

        public ENUMCheck NewState { get; set; }
        public string NewStateForDisplay => PacketParser.Utilities.GetDisplay(NewState);
        public string Description { get; set; } = "";
        public string SanadDesc { get; set; } = "";
        public bool? IsDebitTafsilAffective { get; set; }
        public bool? IsCreditTafsilAffective { get; set; }
        public bool IsSanadAffective { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public Document? AsType { get; set; }
        public Guid? AsGuid { get; set; }
        public short StatusId { get; set; }
        public DateTime? DateUtc { get; set; }
        public decimal Price { get; set; }
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1,1);
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// The context guid chosen here selects the cache, repository and database manager that
        /// every instance method uses.
        /// </summary>
        public ChequeMOperationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<IEnumerable<ChequeMOperationBusiness>> GetAllAsync(string contextGuid,
            ChequeMOperationFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            // Release runs only if WaitAsync actually returned, so a failed wait never frees a
            // slot it did not take.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                        return await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllAsync(filter, token, tranName);
                
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }

        public static Task<ChequeMOperationBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // The cast exposes the repository's guid-based GetAsync; unlike GetAllAsync, this read
            // does not take the connection-pool semaphore.
            return ((IRepository<ChequeMOperationBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation).GetAsync(guid, token, tranName);
        }

        public static async Task<ChequeMOperationBusiness> GetLastOperationAsync(string contextGuid, Guid? chequeGuid = null, Guid? guid = null, ENUMCheck? lastStatus = null, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var fil = new ChequeMOperationFilter { ChequeGuid = chequeGuid, LastStatus = lastStatus };

                var lst = await GetAllAsync(contextGuid, fil, token, tranName);
                if (lst == null || !lst.Any())
                    return null;

                // With no guid given, the result is the operation with the highest Ordinal, that
                // is, the latest one.
                if (guid == null || guid == Guid.Empty)
                    return lst?.OrderByDescending(q => q.Ordinal)?.FirstOrDefault();

                var curItem = lst.FirstOrDefault(q => q.Guid == guid.Value);
                if (curItem == null)
                    return lst?.OrderByDescending(q => q.Ordinal)?.FirstOrDefault();

                // A known guid yields the operation just before it: a current Ordinal of 3 returns
                // the entry with Ordinal 2, and a current Ordinal of 1 returns null.
                return lst.FirstOrDefault(q => q.Ordinal == curItem.Ordinal - 1);
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> SaveAsync(EnSystem system, bool sendToServer, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName makes this call the owner of the transaction. It creates a guid
            // name, begins the transaction itself and ends it in finally. A caller-supplied name
            // leaves the transaction to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
           
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is dropped when the buffer is disabled or the caller is Android or
                // Postal, whatever the argument says.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.Android && system != EnSystem.Postal;

                ret.value = null;

                // The guard waits on the database semaphore, with a 60000 timeout, for the whole
                // using block, so saves through this path do not overlap inside it.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ChequeMOperationBusiness/" + nameof(SaveAsync), 60000, token))
                {
                    var token2 = dis.Token;
                    if (token2.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.TransactionalCompled);

                    // The flag is reached only after the guard and BeginTransactionAsync succeed.
                    // An earlier throw keeps finally from ending a transaction that was never
                    // begun.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await this.CheckValidationAsync(system, tranName: tranName), ReturnedState.TransactionalCompled);
                    if (ret.HasError)
                        return ret;

                    // For saves other than Android or Postal, every state except Returen forces
                    // all three affective flags on. Android, Postal and returned cheques keep the
                    // flags they arrived with.
                    if (system != EnSystem.Android && system != EnSystem.Postal && NewState != ENUMCheck.Returen)
                    {
                        IsSanadAffective = true;
                        IsCreditTafsilAffective = true;
                        IsDebitTafsilAffective = true;
                    }

                    // A lookup result of zero means no status change applies, so StatusId is kept.
                    var sanadStId = await SanadStatusReportBusiness.GetSanadStatusIdAsync(ContextGuid, CashierGuid, Document.ChequeM, StatusId, EntityChangeSt.Registered, system, token, tranName);
                    if (sanadStId != 0 && StatusId != sanadStId)
                        StatusId = sanadStId;

                    ret.AddReturnedValue(await ((INoGuidRepository<ChequeMOperationBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.ChequeMOperation).SaveAsync(this, tryCount, token, tranName), ReturnedState.TransactionalCompled);                   
                    if (ret.HasError)
                        return ret;

                    // A non-Android cache saving as Server stops after the row is stored: no log
                    // and no sanad, and ret.value stays null.
                    if (ClsCache.GetCache(ContextGuid).Source != ENSource.Android && system == EnSystem.Server)
                        return ret;

                    // The logger task is discarded and not awaited, so its failure cannot fail
                    // this save.
                    if (system != EnSystem.Android)
                        _ = CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, EnLog.ChequeM, ENAction.Save, this, logInformation: SanadDesc, masterGuid: GuidCheque);

                    if (IsSanadAffective)
                    {
                        // A null sanad throws. The catch turns this into an error result, and the
                        // transaction is then ended with the error flag set.
                        var sanad = await GenerateSanadAsync(system, token, tranName) ?? throw new Exception("Sanad is Null !!!!!");
                        var lst = await GetSanadCoverListAsync(system, token, tranName);
                        // The tuple tags the sanad with this operation's document type and Guid as
                        // its source.
                        ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, true, tranName, lst,
                            new Tuple<Document, Guid>(Document.ChequeM, Guid)), ReturnedState.TransactionalCompled);
                        if (ret.HasError)
                            return ret;
                        ret.value = sanad;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become an error in the returned result instead of propagating to the
                // caller.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs for caller-owned transactions too, and its result is handed to
                // Send2ServerAsync.
                var result = await ClsCache.ObserveTransactionDistinity(ContextGuid, tranName);
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                // Only a successful save is sent. An Android source resends all unsent cheques,
                // while other sources send this operation. The caller's token still cancels this
                // background work after the method returns.
                if (sendToServer && !ret.HasError)
                {
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.Android)
                    {
                        _ = Task.Run(() => ViewCheckMBusiness.ResendNotSentAsync(ContextGuid, token));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, result, priority: Priority.Normal));
                    }
                }
                // Only Windows saves raise the saved event, and only on success.
                if (!ret.HasError && system == EnSystem.Windows)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this, EventArgs.Empty); 
                }
            }
            return ret;
        }

        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<ChequeMOperationBusiness> lst, bool sendToServer, EnSystem system, CancellationToken token = default, string tranName = "")
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result, which counts as success.
                if (lst?.Any() != true)
                    return res;

                foreach (var item in lst)
                {
                    // Each item is marked UnLoading before it is saved.
                    item.ServerStatus = ServerStatusForClient.UnLoading;
                    // Each item gets the same tranName. With an empty name every item runs in its
                    // own transaction, so items saved before a failure are not undone here.
                    res.AddReturnedValue(await item.SaveAsync(system, sendToServer, token, true, 10, tranName));
                    if (res.HasError)
                        return res;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Walks the list in its given order and gives Ordinals 1, 2, 3 and so on. For a valid item
        /// that differs, OldState is overwritten with the previous valid NewState, starting from
        /// Unknown. For example, with NewStates X then Y, the first item gets OldState Unknown and
        /// the second gets OldState X. An item with an empty Guid or an Unknown NewState still
        /// takes an Ordinal but resets the chain, so the next item gets OldState Unknown.
        /// </summary>
        static List<ChequeMOperationVersion5> SetStatus(IOrderedEnumerable<ChequeMOperationVersion5> lst)
        {
            try
            {

                var oldState = ENUMCheck.Unknown;
                short i = 1;
                foreach (var item in lst)
                {
                    if (item?.Guid == null || item.Guid == Guid.Empty || item.NewState == ENUMCheck.Unknown)
                    {
                        oldState = ENUMCheck.Unknown;
                        item.Ordinal = i++;
                        continue;
                    }

                    item.Ordinal = i++;

                    if (oldState != item.OldState)
                    {
                        _ = item.OldState;
                        item.OldState = oldState;
                    }

                    oldState = item.NewState;
                }

                // Sorting by the new Ordinals keeps the input order. Any exception is logged and
                // the method returns null.
                return lst.OrderBy(q => q.Ordinal).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
    }
}
