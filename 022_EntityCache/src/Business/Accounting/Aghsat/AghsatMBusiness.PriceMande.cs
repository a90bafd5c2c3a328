/*
 * Handles installment rows for a Tafsil party: reading, validating, saving, removing and syncing
 * them to a server, and settling a reception against unpaid installments. The static accessors
 * forward to the AghsatMRepository of the cache that a context guid selects. SaveAsync runs under
 * a process-wide semaphore and a transaction, moves the Tafsil installment total through
 * TafsilBusiness.UpdateSumAghsatAsync, and can then push the row with Send2ServerAsync, which
 * waits for the server's save response and writes it back through SetSaveResultAsync.
 * ResendNotSentsAsync repeats that push for every row the repository reports as not sent.
 * CalculateReceptionAsync marks unpaid installments paid and splits the last one through
 * ElamPardakhtGuidAsync and AddNewGhestAsync. When SaveAsync, RemoveAsync or SetSaveResultAsync
 * get an empty transaction name, they open and settle their own transaction; when they get a name,
 * they join the caller's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Business.Core;
using PacketParser.Classes;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using EntityCache.Mapping;
using PacketParser.BusinessLayer.Interfaces.Accounting.Hesab;

namespace EntityCache.Business.Accounting.Aghsat
{
    /// <summary>
    /// One installment row. ContextGuid selects the cache, database manager and repository that
    /// every instance and static member uses, so a row only works against the context it was built
    /// for.
    /// </summary>
    public class AghsatMBusiness : BaseBusiness<AghsatMBusiness>, IAghsatAshkhas, IHasGuid, IHasModified, IHasStatus,
                                    IHasJustGuid, ISyncFromClient2Server<AghsatMBusiness>, IDeliverableEntity, IEditableDelivery, IHasContext
    {
        #region Semaphore Parts

        /// <summary>
        /// Static, so it is a single gate for SaveAsync across every instance in the process. Its
        /// count of 1 lets one save through at a time among callers that wait on it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so it only serializes Send2ServerAsync calls made on this same object.
        /// Sends of different rows can run in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Each Send2ServerAsync call cancels this source and then replaces it. A newer send on the
        /// same object therefore cancels the token that an earlier, still-pending send passed to
        /// GaurdAsync.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        #endregion


        #region Private Fields

        /// <summary>
        /// Guid.Empty means not yet resolved. The field is filled either by the write-only
        /// MoeinGuid setter or by the lookup chain in GetMoeinGuidAsync, which then serves it from
        /// here.
        /// </summary>
        private Guid _moeinGuid;

        #endregion

        public bool Status { get; set; } = true;
        /// <summary>
        /// The default due date is one month after the moment the object is created, not after
        /// Date.
        /// </summary>
        public DateTime DateSarResid { get; set; } = DateTime.Now.AddMonths(1);
        public DateTime Date { get; set; } = DateTime.Now;
        /// <summary>
        /// Backing field, written only through the AghsatStatus setter, which range-checks it.
        /// </summary>
        private EnAghsatMStatus aghsatStatus;

        #region Not database related properties

        /// <summary>
        /// It is resolved from the cache on every read rather than stored, so it follows whatever
        /// ContextGuid holds at that moment. JsonIgnore keeps it out of serialized payloads.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public override IDatabaseManager DatabaseManager
        {
            get
            {
                return ClsCache.GetCache(ContextGuid).AccDatabaseManager;
            }
        }
        #endregion


        #region Public Properties

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }


        public Guid TafsilGuid { get; set; }
        public AghsatMMetaData MetaData { get; set; }

        /// <summary>
        /// Write-only. Once it is given a non-empty value, GetMoeinGuidAsync returns that value
        /// without any lookups.
        /// </summary>
        public Guid MoeinGuid { set { _moeinGuid = value; } }

        public HesabType HType { get; set; }


        public string Description { get; set; }
        public Guid UserGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }

        public EnAghsatMStatus AghsatStatus
        {
            get { return aghsatStatus; }
            // Any value outside the Delivered..UnPayed range, such as an integer cast that matches
            // neither, is stored as UnPayed, so the field always holds an in-range status.
            set { try { if (value < EnAghsatMStatus.Delivered || value > EnAghsatMStatus.UnPayed) aghsatStatus = EnAghsatMStatus.UnPayed; else aghsatStatus = value; } catch (Exception ex) { ex.Log(); } }
        }
        public string StatusName
        {
            // This is recomputed from AghsatStatus on each read, so it stays in step with the
            // setter's coercion.
            get { return AghsatStatus.GetDisplay(); }
        }
        public decimal Price { get; set; }


        public bool Checked { get; set; }
        public String ReceptionDateSh { get; set; }
        public decimal ReceptionSum { get; set; }
        public string UserName { get; set; }
        public string TafsilCode { get; set; }
        public String FullName { get; set; }
        /// <summary>
        /// Both date strings are derived on each read from the stored DateTime values. They have no
        /// setter of their own.
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToCalture(Date); } }
        public string DateSarResidSh { get { return Calendar.MiladiToShamsi(DateSarResid); } }
        public int TypePardakht { get; set; }
        public string Mounth { get; set; }
        public int Count { get; set; }
        public Guid GuidGroup { get; set; }
        public decimal PriceMande { get; set; }
        public decimal PriceSum { get; set; }

        public override string ContextGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string CustomerFirstNumber { get; set; }
        public EnRasGiriType RasGiriType { get; set; }
        public decimal VajhEltezam { get; set; }
        public DateTime? DateUtc { get; set; }

        #endregion

        #region Ctors

        /// <summary>
        /// Binds the row to a context and starts it with no pending change. All other fields keep
        /// their declared defaults.
        /// </summary>
        public AghsatMBusiness(string contextGuid)
        {
            try
            {
                ContextGuid = contextGuid;
                ChangeStatus = EntityChangeSt.None;
            }
            catch (Exception ex) { ex.Log(); }
        }

        #endregion


        /// <summary>
        /// Resolves the Moein guid by a chain of lookups: the cached value, then the Tafsil, then
        /// its TafsilGroup, then the group's own GetMoeinGuidAsync. Only a successful chain caches
        /// the result. A failed lookup or an exception leaves the field empty, so later calls try
        /// again.
        /// </summary>
        public async Task<Guid> GetMoeinGuidAsync(EnSystem system)
        {
            try
            {
                if (_moeinGuid != Guid.Empty) return _moeinGuid;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid);
                // The field is still Guid.Empty here, because a non-empty value would have
                // returned above. A missing Tafsil or group therefore yields Guid.Empty.
                if (tafsil == null) return _moeinGuid;
                var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil.TafsilGroupGuid);
                if (tafsilGroup is null) return _moeinGuid;
                var ret = await tafsilGroup.GetMoeinGuidAsync();
                _moeinGuid = ret;
            }
            catch (Exception ex) { ex.Log(); }
            return _moeinGuid;
        }




        /// <summary>
        /// These static readers forward straight to the context's repository. The token and
        /// transaction name let a read join a transaction that is already open.
        /// </summary>
        public static Task<AghsatMBusiness> GetByGroupGuidAsync(string contextGuid, Guid groupGuid, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetByGroupGuidAsync(groupGuid, token, tranName);
        public static Task<AghsatMBusiness> GetAsync(string contextGuid, int id2, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAsync(id2, token, tranName);
        public static Task<AghsatMBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAsync(guid, token, tranName);

        /// <summary>
        /// Validation collects errors instead of throwing. An empty TafsilGuid returns at once,
        /// while a missing Tafsil and a non-positive price are both added, so one call can report
        /// two errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (TafsilGuid == Guid.Empty) return ret.AddError(system, "طرف حساب قسط دریافتنی معتبر نمی باشد!");
                if (await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token) == null) ret.AddError(system, "طرف حساب قسط دریافتنی یافت نشد");
                if (Price <= 0) ret.AddError("مبلغ قسط باید بیشتر از صفر باشد.");
            }
            catch (Exception ex) { ex.Log(); ret.AddReturnedValue(ex); }
            return ret;
        }

        /// <summary>
        /// Saves the row under the database semaphore and a transaction. It makes sure the group
        /// exists, moves the Tafsil installment total, flags the Tafsil and account as manipulated
        /// and writes the row. In its finally block it settles the transaction, starts or awaits
        /// the server send, and raises the saved event on the server side.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default(CancellationToken), Priority priority = Priority.Medium, bool sendToServer = true, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "")
        {
            using var monotor = new JaegerMonitor(nameof(SaveAsync));

            // An empty tranName means this call owns the transaction: it creates a fresh name and
            // later commits or rolls back through TransactionDestiny. A supplied name leaves
            // settling to the caller.
            bool autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                autoTran = true;
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            var cache = ClsCache.GetCache(ContextGuid);
            try
            {
                // Sending is dropped whenever the cache buffer is disabled, whatever the caller
                // asked for.
                sendToServer &= cache.BufferEnable;

                // It waits on the static semaphore, with a timeout argument of 6000 and the
                // caller's token. The semaphore is released at the end of this block, before the
                // finally block below settles the transaction and starts the sends.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, (nameof(AghsatMBusiness) + "/" + nameof(SaveAsync)), 6000, token))
                {
                    // The token is checked before any transaction starts, so returning here leaves
                    // nothing open.
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // The flag is set once the semaphore is held and the transaction is begun, so
                    // an early return still settles the auto transaction.
                    transactionHasBeenCreated = true;

                    // These lookups run inside the transaction so that they can see rows the
                    // caller has already written under tranName.
                    var moeinGuid = await GetMoeinGuidAsync(system);
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid, tranName, token);
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
                    var user = CashierBusiness.GetAsync(ContextGuid, UserGuid, token);
                    // On the client, a missing Moein or Tafsil ends the save with an empty result,
                    // so nothing is written and no error is reported.
                    if (system == EnSystem.Client)
                        if (tafsil is null || moein is null || user is null) return ret;
                    ret.AddReturnedValue(await CheckValidationAsync(system, tranName, token));
                    if (ret.HasError) return ret;
                    // A row whose group is missing creates that group from its own Count and
                    // PriceSum. An empty GuidGroup first receives a new guid, which the row keeps,
                    // so the row and the group stay linked.
                    if (await AghsatM_GroupBusiness.GetAsync(ContextGuid, GuidGroup, token, tranName) == null)
                    {
                        if (GuidGroup == Guid.Empty) GuidGroup = Guid.NewGuid();
                        var m = new AghsatM_GroupBusiness(ContextGuid)
                        {
                            Guid = GuidGroup,
                            ContextGuid = ContextGuid,
                            Status =true,
                            Count = Count,
                            Sum = PriceSum,
                            Modified = DateTime.Now
                        };
                        ret.AddReturnedValue(await m.SaveAsync(token));
                        if (ret.HasError) return ret;
                    }

                    // On an edit of an unpaid row, the old stored price is first taken out of the
                    // account's installment total. The new price is added back after the row is saved. This
                    // keeps the total correct when the price changes. For a new row,
                    // GetFromDatabaseAsync returns null and nothing is subtracted.
                    if (system != EnSystem.Cache && cache.Source == ENSource.Client)
                    {
                        var entity = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);
                        if (entity != null && entity.ReceptionGuid == null)
                        {
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, -entity.Price, tryCount, token, tranName));
                        }
                        if (ret.HasError) return ret;
                    }


                    // Only a client-side save on a client source resets the row to Manipulated,
                    // which makes ResendNotSentsAsync pick it up again.
                    if (system == EnSystem.Client && cache.Source == ENSource.Client)
                        ServerStatus = ServerStatusForClient.Manipulated;//for edit
                    
                    // The Tafsil and its account entry are both flagged as manipulated before the
                    // row is written, so the parents are resent along with it.
                    ret.AddReturnedValue(await TafsilBusiness.UpdateServerStatusAsync(ContextGuid, TafsilGuid, ServerStatusForClient.Manipulated, token, tranName));

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.UpdateServerStatusAsync(TafsilGuid, ServerStatusForClient.Manipulated, token, tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.SaveAsync(this, tryCount, token, tranName));

                    if (ret.HasError) return ret;

                    if (system != EnSystem.Cache)
                    {
                        // The price is added only while the row has no reception. Example on a
                        // client source: an unpaid row of 100 that gets a ReceptionGuid and is
                        // saved has 100 taken off above (the stored row had no reception) and
                        // nothing added here, so the total drops by 100.
                        if (ReceptionGuid == null && cache.Source == ENSource.Client)
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, Price, tryCount, token, tranName));
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Log();
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The transaction is settled only if this call created it and got past the
                // semaphore. HasError decides the outcome, so any error collected above reaches
                // TransactionDestiny.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                // Sending starts only after the transaction is settled and only if nothing failed.
                // Without await4Send it runs in the background, and its errors never reach the
                // returned result.
                if (!ret.HasError && sendToServer)
                {
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                }
                // On a buffered client, the parent Kol, Moein, Tafsil and account entities are
                // resent in the background. This happens even when the save itself failed.
                if (ClsCache.GetCache(ContextGuid).BufferEnable && cache.Source == ENSource.Client && system != EnSystem.Cache)
                {
                    _ = Task.Run(() => SendEntitiesToServerAsync(token));
                }
                // The saved event fires only for a successful server-side save, after the
                // transaction has been settled.
                if (!ret.HasError && system == EnSystem.Server)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.AghsatM.RaiseGhestSaved(this, EventArgs.Empty);
            }
            return ret;
        }






        /// <summary>
        /// Resends unsent Kol, Moein, Tafsil and account entities at the same time and logs any
        /// failure without returning it.
        /// </summary>
        private async Task SendEntitiesToServerAsync(CancellationToken token = default(CancellationToken))
        {
            using var monotor = new JaegerMonitor(nameof(SendEntitiesToServerAsync));

            try
            {
                // The short delay gives the row send started just before this a head start, so the
                // parent sends do not race it from the first moment.
                await Task.Delay(500);
                await Task.WhenAll(KolBusiness.ResendNotSents(ContextGuid, token), MoeinBusiness.ResendNotSentsAsync(ContextGuid, token), TafsilBusiness.ResendNotSentsAsync(ContextGuid, token),
                                   AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.None, token)
                                   );
            }
            catch (Exception ex) { ex.Log(); }
        }
        /// <summary>
        /// Removes the row, and first its linked reception, in one transaction, then takes the
        /// price off the Tafsil total. Each step returns on error, so a failed reception removal
        /// leaves the row in place.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            bool autoCommit = false;
            if (string.IsNullOrEmpty(tranName))
            {
                autoCommit = true;
                tranName = Guid.NewGuid().ToString();
            }
            try
            {
                // When this call owns the transaction, TransactionDestiny in the finally block
                // commits or rolls it back according to HasError.
                if (autoCommit) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                if (ReceptionGuid != Guid.Empty)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.RemoveAsync(ReceptionGuid ?? Guid.Empty, tryCount, token, tranName));
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.RemoveAsync(Guid, tryCount, token, tranName));
                if (ret.HasError) return ret;
                // Takes the full price off the account's installment total only for installments
                // without a reception, since SaveAsync adds the price only for those.
                if (ReceptionGuid == null)
                    ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, -Price, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                ex.Log();
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoCommit) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// These forward to the repository with no added logic. GetAllNotPayedAsync supplies the
        /// candidate list that CalculateReceptionAsync walks.
        /// </summary>
        public static Task<IEnumerable<AghsatMSummaryViewModel>> GetSummaryAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetSummaryAsync(date1, date2, token, tranName);


        public static Task<int> NextId2Async(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.NextId2Async(token, tranName);

        public static Task<List<AghsatMBusiness>> GetAllNotPayedAsync(string contextGuid, Guid? hGuid = null, HesabType? hesabType = null, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllNotPayedAsync(hGuid, hesabType, token, tranName);

        public static Task<IEnumerable<AghsatMBusiness>> GetAllAsync(string contextGuid, AghsatMFilter filter, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllAsync(token, filter, tranName);

        /// <summary>
        /// Saves the items one after another through SaveAsync, each waiting on the database
        /// semaphore. A failing item does not stop the loop, because its errors are only collected.
        /// A null item throws, and the catch block logs it and ends the loop.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, Priority priority, List<AghsatMBusiness> Lst, bool sendtoServer, bool awit4Send = false, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns at once. The finally block still reports completion
                // with 0 of 0.
                if (Lst?.Any() != true) return ret;
                var current = 0;
                foreach (var item in Lst)
                {
                    current++;
                    if (item is null) throw new NullReferenceException("list contains null items!");
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // Every item shares tranName, so with a supplied name all saves join one
                    // transaction. With an empty name, each item opens its own.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendtoServer, true, awit4Send, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // Each progress report gets a fresh token that expires after 60 seconds,
                        // and the previous report's token is cancelled. Example with 3 items: the
                        // reports are 1 of 3, 2 of 3 and 3 of 3, then a final 3 of 3 from the
                        // finally block.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted(new PercenteCompletedEventArgs(Lst.Count(), current, item.Id2.ToString(), invokeTkn));
                    }
                }
            }
            catch (Exception ex) { ex.Log(); ret.AddReturnedValue(ex); }
            finally
            {
                // The final report runs on a background task, so the method can return before the
                // callback finishes.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    _ = Task.Run(() => { percentCompleted(new PercenteCompletedEventArgs(Lst?.Count() ?? 0, Lst?.Count() ?? 0, "", invokeTkn)); });
                }
            }
            return ret;
        }

        /// <summary>
        /// Exposes the repository as the delivery editor that the base class uses for delivery
        /// bookkeeping.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository;
        }

        /// <summary>
        /// Writes the server's save response back through the repository inside a transaction. A
        /// cancellation is collected as an error without being logged, and any other exception is
        /// both logged and collected.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            bool autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                autoTran = true;
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.SetSaveResult(item, token, tryCount, tranName));

            }
            catch(OperationCanceledException ex) { ret.AddReturnedValue(ex) ; } catch (Exception ex) { ex.Log(); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Maps this row to one WebAghsatAshkhas, builds the save-request packets, sends them in
        /// the background and waits for the server's save response. It then stores that response
        /// through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Low)
        {
            var ret = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var invokeToken = _sendToken.Token;
                // It waits on the per-instance semaphore with a timeout argument of 60000, handing
                // over both the caller's token and this send's own token, so a later send on the
                // same object can cancel this one.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, (nameof(AghsatM_GroupBusiness) + "/" + nameof(Send2ServerAsync)), 60000, token, invokeToken))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    var tmp = new List<WebAghsatAshkhas>();
                     // The mapped copy is taken under the semaphore, so the packets reflect the
                     // row's state at this moment.
                     tmp.Add(await AghsatMMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatAshkhas(), "", token));
                    List<Packet> paks = WebAghsatAshkhas.GenerateSaveRequest(tmp, 0, "ارسال از کلاینت به سرور");
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    // The waiter is built for this Guid before SendData starts, and it is given a
                    // timeout argument of 300000 and the guard's token.
                    using (var waiter = new AghsatMWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // The send itself is fire-and-forget. Its outcome is seen only through the
                        // response the waiter receives.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var res = await waiter.WaitForSaveResponse("AghsatMBusinessWaiter");
                        ret.AddReturnedValue(res);
                        if (!ret.HasError)
                        {
                            // The response is applied only when no error was collected and a value
                            // came back. SetSaveResultAsync is called without a transaction name,
                            // so it opens its own.
                            if (res?.value != null) ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                        }
                    }
                }
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); } catch (Exception ex) { ex.Log(); ret.AddReturnedValue(ex); }
            finally
            {
                // The monitor is disposed in finally because it was not created with using, unlike
                // in SaveAsync.
                monitor?.Dispose();
            }
            return ret;
        }




        /// <summary>
        /// Returns a fixed text for each of the two statuses, with Description appended on a new
        /// line when it is not empty. Any other status throws, and the exception is logged and
        /// rethrown to the caller.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            try
            {
                if (AghsatStatus == EnAghsatMStatus.Delivered)
                    return Task.FromResult("اقساط مشتری دریافت شده" + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                if (AghsatStatus == EnAghsatMStatus.UnPayed)
                    return Task.FromResult("اقساط مشتری دریافت نشده" + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                throw new NotImplementedException($"chequeSh status is not valid. {Status}");
            }
            catch (Exception ex) { ex.Log(); throw; }
        }

        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllReportAsync(filter, token, tranName);
        /// <summary>
        /// Removal uses a fixed try count of 3 instead of the caller-supplied tryCount that the
        /// other writers take.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.DeleteRangeAsync(eConnectionData, 3, token, tranName);

        /// <summary>
        /// The instance method ignores this object and forwards to the static resend for the given
        /// context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// An empty guid short-circuits to null without touching the repository. This is how
        /// SaveAsync sees a row with no guid as new.
        /// </summary>
        public static Task<AghsatMBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "") {
            if (guid == Guid.Empty) return Task.FromResult<AghsatMBusiness>(null);
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Resends every row that the repository reports as not sent, with at most maxParalelTask
        /// sends in flight at once. It updates the cache's GhestM progress object while it runs,
        /// and lineNumber records how far it got so the log shows where an exception struck.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "", short maxParalelTask = 20)
        {
            var ret = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor(nameof(AghsatMBusiness.ResendNotSentsAsync));
            try
            {
                int lineNumber = 0;
                // The progress object is optional, so every write to it is guarded by a null
                // check.
                var snd = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.GhestM;
                try
                {
                    
                    if (snd != null)
                    {
                        lineNumber = 1;
                        snd.ShortMessage = "در حال ارسال اقساط اشخاص";
                        snd.Status = SyncStatus.Start;
                        snd.FinalStatus = ret;
                        snd.Group = SyncPart.TransactionM;
                    }
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    lineNumber = 2;
                    // A cache without a buffer token counts as offline and ends the run with an
                    // error before anything is read.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null) return ret.AddError(EnSystem.Client, "کش آنلاین نیست!!!!");
                    lineNumber = 3;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    lineNumber = 4;
                    if (ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository == null) throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.AghsatMRepository is null");
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    lineNumber = 5;
                    // A null list from the repository becomes an empty list, which then takes the
                    // informational early return below.
                    var guids = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    lineNumber = 6;
                    if (snd != null)
                    {
                        snd.TotalCount = guids?.Count ?? 0;
                    }
                    lineNumber = 7;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (guids == null || !guids.Any()) return ret.AddInformation($"اقساط اشخاص سینک هستند تعداد اقساط اشخاص سینک شده :{guids?.Count ?? 0}");
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    int count = 0;
                    lineNumber = 8;
                    if (guids != null && guids.Any())
                        foreach (var guid in guids)
                        {
                            lineNumber = 9;
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                            count++;
                            lineNumber = 10;
                            var res = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                            lineNumber = 11;
                            // A guid whose row can no longer be read is skipped, but it still
                            // counts toward the progress count.
                            if (res is null) continue;
                            lineNumber = 12;
                            if (snd != null)
                            {
                                lineNumber = 13;
                                snd.ShortMessage = $"قسط اشخاص {res.FullName}-{res.Price:N0}";
                                snd.Count = count;
                            }
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                            lineNumber = 14;
                            // The status is checked again on the freshly read row, so a row
                            // delivered since the list was read is skipped with an informational
                            // note instead of being sent twice.
                            if (res.ServerStatus == ServerStatusForClient.Sent || res.ServerStatus == ServerStatusForClient.ManipulatedSented)
                            {
                                ret.AddInformation("current status on database is delivered!\r\nEntityType: AghsatM \r\n" + $"EntityGuid:{res?.Guid ?? Guid.Empty}");
                                continue;
                            }
                            lineNumber = 15;
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                            lineNumber = 16;
                            // Each send runs on its own task, and Send2ServerAsync collects its
                            // own errors instead of throwing them.
                            tasks.Add(Task.Run(() => res.Send2ServerAsync(token, EnSystem.Client, Priority.Low), token));
                            lineNumber = 17;
                            // Throttle: when the in-flight count reaches the limit, the method
                            // waits for whichever send finishes first, keeps its result and drops
                            // it from the list. Example with a limit of 20: the 21st send starts
                            // only after one of the first 20 completes. A limit of 0 or less sends
                            // one at a time.
                            if (tasks.Count >= maxParalelTask)
                            {
                                lineNumber = 18;
                                var taskret = await Task.WhenAny(tasks);
                                lineNumber = 19;
                                ret.AddReturnedValue(await taskret);
                                lineNumber = 20;
                                tasks.Remove(taskret);
                            }
                        }
                    // Whatever sends are still running are awaited together, and their results are
                    // merged.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    tasks = null;
                }
                catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
                catch (Exception ex) { ex.Log($"Line:{lineNumber}"); ret.AddReturnedValue(ex); }
                finally
                {
                    // The progress object ends as Error or End depending on whether any error was
                    // collected, including errors from the sends.
                    if (snd != null)
                    {
                        if (ret.HasError)
                        {
                            snd.ShortMessage = "با شکست مواجه شد";
                            snd.Status = SyncStatus.Error;
                        }   
                        else
                        {
                            snd.ShortMessage = "با موفقیت انجام شد.";
                            snd.Status = SyncStatus.End;
                        }
                    }
                }

                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Counts the installments stored for one Tafsil guid.
        /// </summary>
        public static Task<int> GetCountByHGuidAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default(CancellationToken), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetCountByHGuidAsync(tafsilGuid, token, tranName);

        /// <summary>
        /// Applies a reception to an installment and then to the party's other unpaid installments.
        /// If the reception sum exceeds the installment, later ones are paid in list order. If it
        /// falls short, the installment is split. An exact match is simply linked. A missing
        /// installment or reception returns an empty result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CalculateReceptionAsync(string contextGuid, Guid receptionGuid, Guid qestGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var qest = await GetAsync(contextGuid, qestGuid, token, tranName);
                if (qest is null)
                {
                    return res;
                }
                decimal qestPrice = qest.Price;
                var reception = await ReceptionBusiness.GetAsync(contextGuid, receptionGuid, EnSystem.Server, null, true, token, tranName);
                if (reception is null)
                {
                    return res;
                }
                decimal receptionSum = reception.Sum;
                // The unpaid list is read once, before any installment is paid, and it is filtered
                // by the installment's own Tafsil and HType.
                var lstaghsat = await GetAllNotPayedAsync(contextGuid, qest.TafsilGuid, qest.HType, token, tranName);
                var tmpguid = qest.Guid;
                decimal tmpprice = 0;
                // tmpprice starts at 0 and tmpguid at the chosen installment, so a non-negative
                // sum always makes the first pass pay that installment before any other.
                if (receptionSum - qestPrice > 0)
                {
                    // Each pass marks the current installment paid and subtracts its stored price.
                    // It stops once the remaining sum is below the next installment's price,
                    // or when no unpaid installment is left. Example: a reception of 250 against
                    // 100 paid first leaves 150. If the next is 100 it is paid, leaving 50. If the
                    // one after is 80, the loop ends with 50 against it.
                    while (receptionSum >= tmpprice)
                    {
                        res.AddReturnedValue(await ElamPardakhtAsync(contextGuid, tmpguid, reception.Guid, token, tranName));
                        // The price is read again after the save instead of taken from the list,
                        // so the amount subtracted is the stored price.
                        receptionSum = receptionSum - (await GetAsync(contextGuid, tmpguid)).Price;
                        // The unpaid list may still hold the installment just paid, since it was
                        // read before this loop, so it is removed before taking the head.
                        lstaghsat?.RemoveAll(a => a.Guid == tmpguid);
                        // The next candidate is the head of the remaining list, so the
                        // repository's ordering decides which installment gets paid next.
                        var ghest = lstaghsat?.Take(1)?.FirstOrDefault();
                        if (ghest is null)
                        {
                            tmpguid = Guid.Empty;
                            break;
                        }
                        lstaghsat.Remove(ghest);
                        tmpprice = ghest.Price;
                        tmpguid = ghest.Guid;
                    }

                    // The leftover goes onto the installment the loop stopped at. Its price
                    // becomes the leftover, and a new installment is added for the difference. The
                    // difference is taken from the price of the one being split.
                    if (receptionSum > 0 && tmpguid != Guid.Empty)
                    {
                        res.AddReturnedValue(await ElamPardakhtGuidAsync(contextGuid, tmpguid, reception.Guid, receptionSum, token, tranName));
                        res.AddReturnedValue(await AddNewGhestAsync(contextGuid, tmpguid, tmpprice - receptionSum, token, tranName));
                    }


                }
                else if (receptionSum - qestPrice < 0)
                {
                    // Shortfall split. Example: a reception of 60 against an installment of 100
                    // stores that installment as 60 and linked to the reception, then adds a new
                    // unpaid installment of 40.
                    res.AddReturnedValue(await ElamPardakhtGuidAsync(contextGuid, qest.Guid, reception.Guid, receptionSum, token, tranName));
                    res.AddReturnedValue(await AddNewGhestAsync(contextGuid, qest.Guid, qestPrice - receptionSum, token, tranName));
                }
                else
                {
                    // Linking the reception marks the installment as paid.
                    qest.ReceptionGuid = reception.Guid;
                    // The exact match needs no split. Linking the reception marks the installment
                    // paid. This save runs with the caller's token and transaction name.
                    res.AddReturnedValue(await qest.SaveAsync(EnSystem.Server, token, tranName: tranName));
                }
            }
            catch (Exception ex) { ex.Log(); res.AddReturnedValue(ex); }
            return res;

        }

        /// <summary>
        /// Loads the installment and the reception, links them and saves the row on the server
        /// path. A missing installment or reception surfaces as a collected exception instead of a
        /// null result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(string contextGuid, Guid guid, Guid recGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);

                var reception = await ReceptionBusiness.GetAsync(contextGuid, recGuid, EnSystem.Server, null, true, token, tranName);

                cls.ReceptionGuid = reception.Guid;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Server, token, tranName: tranName));
            }
            catch (Exception ex) { ex.Log(); res.AddReturnedValue(ex); }
            return res;
        }
        /// <summary>
        /// Marks an installment as paid for only part of its price. It links the reception and
        /// overwrites Price with the paid amount r, so the caller must add the remainder as a new
        /// installment.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ElamPardakhtGuidAsync(string contextGuid, Guid guid, Guid recGuid, decimal r, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);
                cls.ReceptionGuid = recGuid;
                cls.Price = r;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Server, token, tranName: tranName));
            }
            catch (Exception ex) { ex.Log(); res.AddReturnedValue(ex); }
            return res;

        }
        /// <summary>
        /// Adds an installment for a remainder p. It copies the source row's party, group, due date
        /// and other fields, gives the new row a new Guid, the next Id2 and today's Date, and saves
        /// it on the server path. Because GuidGroup is copied, SaveAsync finds the group and does
        /// not create another.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> AddNewGhestAsync(string contextGuid, Guid guid, decimal p, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);
                // The source row is read after ElamPardakhtGuidAsync has saved it, so its Id2 in
                // the new description points at the part that was paid.
                var g = new AghsatMBusiness(contextGuid)
                {
                    Count = cls.Count,
                    Date = DateTime.Now.Date,
                    DateSarResid = cls.DateSarResid,
                    Description = cls.Description + "باقیمانده قسط شماره ی" + cls.Id2.ToString(),
                    TafsilGuid = cls.TafsilGuid,
                    HType = cls.HType,
                    Id2 = await NextId2Async(contextGuid, token, tranName),
                    GuidGroup = cls.GuidGroup,
                    Mounth = cls.Mounth,
                    Price = p,
                    Guid = Guid.NewGuid(),
                    PriceMande = cls.PriceMande,
                    UserGuid = cls.UserGuid,
                    PriceSum = cls.PriceSum,
                    TypePardakht = cls.TypePardakht,
                    Checked = cls.Checked
                };
                res.AddReturnedValue(await g.SaveAsync(EnSystem.Server, token, tranName: tranName));

            }
            catch (Exception ex) { ex.Log(); res.AddReturnedValue(ex); }

            return res;
        }
    }
}
