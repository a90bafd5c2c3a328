/*
 * Business object for one cheque operation: a move of a cheque from an old state to a new state,
 * with debit and credit accounts, a price and an ordinal within the cheque. Static helpers read
 * and remove operations through the cache repository that ClsCache.GetCache picks for a context
 * string, and GetLastOperationAsync is built on the throttled GetAllAsync. SaveAsync runs under a
 * static database semaphore and opens its own transaction when no name is given. It validates,
 * sets flags and status, stores the row, logs, and builds and saves an accounting document
 * (sanad); its finally block settles the transaction and may start a background send.
 * SaveRangeAsync feeds SaveAsync one item at a time, and SetStatus renumbers a sorted list and
 * chains each entry's old state to the previous new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.BusinessLayer;
using EntityCache.Core;
using PacketParser.Exceptions;
using Serilog;
using System.Threading;
using PacketParser.Filters;
using PacketParser.Entities.Interfaces;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer.Models;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// Note : Business Object
    /// </summary>
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext,
            PacketParser.Entities.Interfaces.ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity,
            IEditableDelivery
    {
        #region V Define

        public DateTime DateM { get; set; }
        public string DateSh
        {
            // Worked out from DateM on each read and has no setter, so DateM is the only way to
            // change it.
            get { return Calendar.MiladiToShamsi(DateM); }
        }

        public System.Guid CashierGuid { get; set; }
        public int SanadNO { get; set; }
        public PacketParser.Entities.SanadSt SanadSt { get; set; }
        public DateTime DateSabt { get; set; }
        /// <summary>
        /// Defaults to local time (DateTime.Now, not UTC) when the object is built.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool? Avale2re_Transfer { get; set; }
        public Guid GuidCheque { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        /// <summary>
        /// Position of this operation within its cheque. GetLastOperationAsync orders by it and
        /// IncreaseOrinalAsync shifts it.
        /// </summary>
        public short Ordinal { get; set; }
        public PacketParser.Entities.ENUMCheck? OldState { get; set; }

        public string OldStateForDispaly
        {
            // Returns an empty string when there is no old state, otherwise the display text of
            // the enum value.
            get { return OldState.HasValue == false ? "" : PacketParser.Utilities.GetDisplay(OldState.Value); }
        }

        public PacketParser.Entities.ENUMCheck NewState { get; set; }

        public string NewStateForDisplay
        {
            get { return PacketParser.Utilities.GetDisplay(NewState); }
        }

        public bool? IsDebitTafsilAffective { get; set; }
        public bool? IsCreditTafsilAffective { get; set; }
        public PacketParser.Entities.ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string Description { get; set; } = "";
        public string SanadDesc { get; set; } = "";
        /// <summary>
        /// Defaults to true. When it is false, SaveAsync stores the row but builds no document.
        /// </summary>
        public bool IsSanadAffective { get; set; } = true;
        public string HostRefrenced { get; set; }
        public PacketParser.Entities.Document? AsType { get; set; }
        public Guid? AsGuid { get; set; }
        public short StatusId { get; set; }
        public DateTime? DateUtc { get; set; }
        public decimal Price { get; set; }
        #endregion

        #region Async Functions

        #region V Extended

        /// <summary>
        /// The only constructor. Every instance method uses the stored context string to reach its
        /// cache through ClsCache.GetCache.
        /// </summary>
        public ChequeMOperationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Throttles the repository read with the shared connection-pool semaphore. The token goes
        /// to the repository but not to WaitAsync, so cancelling it does not end the wait.
        /// </summary>
        public static async Task<IEnumerable<ChequeMOperationBusiness>> GetAllAsync(string contextGuid,
            ChequeMOperationFilter filter, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var semaphoreHasBeenTaken = false;
            try
            {
                await ChequeMOperationBusiness._connectionPoolSemaphore.WaitAsync();
                // Set only after the wait succeeds, so the finally block never releases a slot
                // this call did not take.
                semaphoreHasBeenTaken = true;
                var res =
                    (await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllAsync(filter, token,
                        tranName));
                return res;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    ChequeMOperationBusiness._connectionPoolSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// The cast picks the IRepository&lt;ChequeMOperationBusiness&gt; version of GetAsync on
        /// the cached repository.
        /// </summary>
        public static Task<ChequeMOperationBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = new CancellationToken(), string tranName = "")
            =>
                ((IRepository<ChequeMOperationBusiness>)ClsCache.GetCache(contextGuid)
                    .CacheRepository.ChequeMOperation).GetAsync(guid, token, tranName);

        public static Task<ChequeMOperationBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetFromDatabaseAsync(guid, token, tranName);

        public static Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(string contextGuid, Guid chequeGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.RemoveByChequeGuidAsync(chequeGuid, tryCount, token, tranName);

        /// <summary>
        /// Moves every operation of the cheque from ordinal on one place later, to free that place.
        /// </summary>
        internal static Task<ReturnedSaveFuncInfo> IncreaseOrinalAsync(string contextGuid, Guid chequeGuid, short ordinal, string tranName, CancellationToken token)
            => ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.IncreaseOrinalAsync(chequeGuid, ordinal, token, tranName);

        /// <summary>
        /// With no guid, or an empty one, returns the filtered operation with the highest Ordinal.
        /// With a guid that is found, returns the operation one ordinal before it; with a guid that
        /// is not found, falls back to the highest. Example: ordinals 1, 2 and 3 with the guid of
        /// ordinal 3 give ordinal 2; the guid of ordinal 1 looks for 0 and gives null.
        /// </summary>
        public static async Task<ChequeMOperationBusiness> GetLastOperationAsync(string contextGuid,
            Guid? chequeGuid = null, Guid? guid = null, PacketParser.Entities.ENUMCheck? lastStatus = null,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {

            try
            {
                var filter = new ChequeMOperationFilter()
                {
                    ChequeGuid = chequeGuid,
                    LastStatus = lastStatus
                };
                var opes = await GetAllAsync(contextGuid, filter, token, tranName);
                // A null or empty result returns null rather than throwing.
                if (opes == null || !opes.Any())
                {
                    return null;
                }
                if (guid == null || guid.Value == Guid.Empty)
                {
                    return opes?.OrderByDescending(q => q.Ordinal)?.FirstOrDefault();
                }
                var lastOpsModified = opes.FirstOrDefault(q => q.Guid == guid.Value);
                if (lastOpsModified == null)
                {
                    return opes?.OrderByDescending(q => q.Ordinal)?.FirstOrDefault();
                }
                // Needs an exact match on Ordinal - 1, so a gap in the numbering gives null.
                return opes.FirstOrDefault(q => q.Ordinal == lastOpsModified.Ordinal - 1);
            }
            catch (Exception exp)
            {
                // Logs and rethrows, so the caller still gets the exception.
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion

        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Static with a count of one, so it is shared by every instance and every context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Initial count 1 and maximum 10. Because GetAllAsync releases only what it took, one read
        /// runs at a time; the maximum only limits extra releases.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> SaveAsync(PacketParser.Entities.EnSystem system, bool sendToServer,
            CancellationToken token = new CancellationToken(),
            bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            // With no transaction name, this call creates a fresh guid name and owns the
            // transaction: it begins it here and settles it in finally. With a name given, the
            // caller owns it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();

            bool transactionHasBeenCreated = false;
            try
            {
                // The send flag is narrowed. It stays true only if the caller asked for it,
                // buffering is on for the cache, and the system is neither AutomaticSystem nor
                // UserCashier.
                sendToServer &= ClsCache.GetCache(ContextGuid).BufferEnable &&
                    system != PacketParser.Entities.EnSystem.AutomaticSystem &&
                    system != PacketParser.Entities.EnSystem.UserCashier;
                ret.value = null;
                using (var dis =
                    await _databaseSemaphore.GaurdAsync(awaitOnSemaphore,
                        "ChequeMOperationBusiness/SaveAsync", token: token))
                {
                    // Cancellation seen inside the guard returns an error before any transaction
                    // is opened.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // The finally block settles the transaction only when this flag is set and the
                    // call owns the transaction. A return before this point therefore leaves
                    // nothing to settle.
                    transactionHasBeenCreated = true;
                    // Validation runs inside the transaction, and its errors return before
                    // anything is written.
                    ret.AddReturnedValue(await CheckValidationAsync(system, false, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // For systems other than AutomaticSystem and UserCashier, and a new state
                    // other than bargashti, the document and both tafsil sides are switched on.
                    // The one exception is kharjshode to Given, which turns off the credit tafsil.
                    if (system != PacketParser.Entities.EnSystem.AutomaticSystem &&
                        system != PacketParser.Entities.EnSystem.UserCashier &&
                        NewState != PacketParser.Entities.ENUMCheck.bargashti)
                    {
                        IsSanadAffective = true;
                        if (OldState == PacketParser.Entities.ENUMCheck.kharjshode && NewState == PacketParser.Entities.ENUMCheck.Given)
                        {
                            IsCreditTafsilAffective = false;
                        }
                        else
                        {
                            IsCreditTafsilAffective = true;
                        }
                        IsDebitTafsilAffective = true;
                    }
                    // Looks up a status id for a Receive document marked Edited, using this
                    // cashier and the current StatusId.
                    var sanadStatusId =
                        await EntityCache.Business.Report.SanadStatusReportBusiness.GetSanadStatusIdAsync(
                            ContextGuid,
                            CashierGuid,
                            PacketParser.Entities.Document.Receive,
                            StatusId,
                            PacketParser.Entities.EntityChangeSt.Edited, system, token,
                            tranName);
                    // StatusId is overwritten when the looked-up id is not zero and differs from
                    // the current value; zero leaves the status alone.
                    if (sanadStatusId != 0 && StatusId != sanadStatusId)
                    {
                        StatusId = sanadStatusId;
                    }
                    // The cast picks the INoGuidRepository version of SaveAsync. An error here
                    // returns before logging or document work.
                    ret.AddReturnedValue(await ((INoGuidRepository<ChequeMOperationBusiness>)ClsCache.GetCache(ContextGuid)
                         .CacheRepository.ChequeMOperation)
                        .SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // On a cache whose source is not Server, a save with system Server stops after
                    // storing the row: there is no log and no document. The finally block still
                    // runs.
                    if (ClsCache.GetCache(ContextGuid).Source != PacketParser.Entities.ENSource.Server &&
                        system == PacketParser.Entities.EnSystem.Server)
                    {
                        return ret;
                    }

                    // Logging is skipped for AutomaticSystem. The logger gets a new token, so
                    // cancelling this save does not reach it.
                    if (system != PacketParser.Entities.EnSystem.AutomaticSystem)
                    {
                        CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, PacketParser.Entities.EnLog.ChequeMOperation, PacketParser.Entities.ENAction.Add, this,
                            description: SanadDesc, sanadGuid: GuidCheque, token: new CancellationToken());
                    }
                    // If GenerateSanadAsync gives null, the thrown exception is caught below and
                    // recorded in ret. Its error flag is then passed to TransactionDestiny.
                    if (IsSanadAffective)
                    {
                        var sanad =
                            await GenerateSanadAsync(system, token, tranName);
                        if (sanad == null)
                        {
                            throw new Exception("Sanad is Null !!!!!");
                        }
                        var cvr = await GetSanadCoverListAsync(system, token, tranName);
                        // The document is saved under the same transaction name with the cover
                        // list, and it carries a Receive reference to this operation's Guid.
                        ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, tranName, cvr, true, new[] { new Tuple<PacketParser.Entities.Document, Guid>(PacketParser.Entities.Document.Receive, Guid) }));

                        if (ret.HasError)
                        {
                            return ret;
                        }
                        ret.value = sanad;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Runs on every exit path, before the transaction is settled. Its result is passed
                // to Send2ServerAsync.
                var result = await ClsCache.ObserveTransactionDistinity(ContextGuid, tranName);
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
                // A background send starts only after a save with no error. Task.Run is not
                // awaited, so SaveAsync returns without waiting. A Server-source cache resends
                // unsent cheque views; other caches send this operation.
                if (sendToServer && !ret.HasError)
                {
                    if (ClsCache.GetCache(ContextGuid).Source == PacketParser.Entities.ENSource.Server)
                    {
                        _ = Task.Run(() => ViewCheckMBusiness.ResendNotSentAsync(ContextGuid, token));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, result));
                    }
                }

                // The OperationSaved event fires only after a successful save from
                // ForeignResources.
                if (ret.HasError == false && system == PacketParser.Entities.EnSystem.ForeignResources)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this,
                        EventArgs.Empty);
                }
            }
            return ret;
        }

        #endregion
        /// <summary>
        /// A null or empty list returns an empty result. Each item is marked
        /// NotSenttoServerCauseErrorInComunication, then saved in order under the same tranName,
        /// and the first error stops the loop. With an empty tranName, each SaveAsync opens and
        /// settles its own transaction, so items saved before the failure are not undone here.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<ChequeMOperationBusiness> lst,
            bool sendToServer, PacketParser.Entities.EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() != true)
                {
                    return res;
                }
                
                foreach (var mOperationBusiness in lst)
                {
                    mOperationBusiness.ServerStatus = PacketParser.Entities.ServerStatusForClient.NotSenttoServerCauseErrorInComunication;

                    res.AddReturnedValue(await mOperationBusiness.SaveAsync(system, sendToServer, token, tranName: tranName));
                    if (res.HasError)
                    {
                        return res;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        #region Version 2
        /// <summary>
        /// Walks the ordered list and gives ordinals 1, 2, 3 and so on. Each real entry's OldState
        /// becomes the NewState of the previous real entry. An entry with an empty Guid or a None
        /// NewState resets the chain to None. Example: new states X, Y, None, Z get ordinals 1 to 4
        /// and old states None, X, unchanged, None.
        /// </summary>
        static List<ChequeMOperationVersion5> SetStatus(IOrderedEnumerable<ChequeMOperationVersion5> lst)
        {
            try
            {
                var lastNewState = PacketParser.Entities.ENUMCheck.None;
                short ord = 1;
                foreach (var chequeMOperationVersion5 in lst)
                {
                    // A null entry also counts as empty here.
                    if ((chequeMOperationVersion5?.Guid ?? Guid.Empty) == Guid.Empty || chequeMOperationVersion5.NewState == PacketParser.Entities.ENUMCheck.None)
                    {
                        lastNewState = PacketParser.Entities.ENUMCheck.None;
                        chequeMOperationVersion5.Ordinal = ord;
                        ord++;
                        continue;
                    }
                    chequeMOperationVersion5.Ordinal = ord;
                    if (lastNewState != chequeMOperationVersion5.OldState)
                    {
                        chequeMOperationVersion5.OldState = lastNewState;
                    }
                    ord++;
                    lastNewState = chequeMOperationVersion5.NewState;
                }
                return lst.OrderBy(q => q.Ordinal).ToList();
            }
            catch (Exception exp)
            {
                // Any exception is logged and the method returns null instead of a list.
                Log.Error(exp, "");
            }
            return null;
        }
        #endregion
    }
}
