/*
 * Records a status change (NewState) on a cheque, here called ChequeSh, and posts the matching
 * accounting voucher, called a sanad, through the per-context cache returned by ClsCache.GetCache.
 * SaveAsync is the main path. It takes a database semaphore, opens a transaction when the caller
 * did not pass one, and stores the operation. It then builds a two-row sanad with
 * GenerateSanadAsync and saves that too, before settling the transaction and starting a background
 * send. SaveRangeAsync applies an incoming ChequeShOperationVersion5 by dispatching on its
 * NewState to state-specific methods. The static getters read from the same cache repository that
 * SaveAsync writes to.
 */
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Report;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        /// <summary>
        /// Every cache, repository and transaction call in this class is keyed by this value
        /// through ClsCache.GetCache, so it must name a context whose cache exists.
        /// </summary>
        public string ContextGuid { get; set; }
        public SanadSt SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid ChequeGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public short Ordinal { get; set; }
        public ENCheckSHStatus? OldState { get; set; }
        public ENCheckSHStatus NewState { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public short StatusId { get; set; }
        public DateTime? DateUtc { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Explicit interface implementation that forwards to the class overload, passing null
        /// where SaveAsync passes the result of ObserveTransactionDistinity.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<ChequeShOperationBusiness>.Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => Send2ServerAsync(token, system, null, priority);
        /// <summary>
        /// Starts empty. When it is still empty, GenerateSanadAsync replaces the sanad description
        /// with text built from the cheque.
        /// </summary>
        public string SanadDescription { get; private set; } = "";

        readonly SemaphoreSlim _sendToServerSemaphore = new(1, 1);
        CancellationTokenSource _sendToken = new();

        /// <summary>
        /// The constructor sets only the context; the caller must fill in the cheque, cashier,
        /// accounts and states before calling SaveAsync.
        /// </summary>
        public ChequeShOperationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Filters the cached operations by cheque and last status, then returns the one with the
        /// highest Ordinal. For example, ordinals 1, 3 and 2 return the operation with 3. It
        /// returns null when nothing matches; a null filter value is passed to the filter as given.
        /// </summary>
        public static async Task<ChequeShOperationBusiness> GetLastOperationAsync(string contextGuid, Guid? chequeGuid = null,
           ENCheckSHStatus? lastStatus = null, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var filter = new ChequeShOperationFilter()
                {
                    ChequeGuid = chequeGuid,
                    LastStatus = lastStatus
                };
                var list = await GetAllAsync(contextGuid, filter, token, tranName);
                return list == null || !list.Any()
                    ? null
                    : list.OrderByDescending(q => q.Ordinal).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows it unchanged, so the caller still sees the
                // exception.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates straight to the cache repository; filtering and transaction use happen there.
        /// </summary>
        public static Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(string contextGuid, ChequeShOperationFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ChequeShOperation
                .GetAllAsync(filter, token, tranName);
        }
        public static Task<ChequeShOperationBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ChequeShOperation
                .GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Returns the saved sanad in value on full success. It returns with value null when the
        /// token is cancelled, the operation save fails, or a non-Branch cache is called with
        /// system Branch. Exceptions are not thrown to the caller; they are logged and added to the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> SaveAsync(
            EnSystem system, bool sendToServer, CancellationToken token = default,
            bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it creates a fresh name and
            // later settles the transaction itself in finally.
            var autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                tranName = Guid.NewGuid().ToString();
                autoTran = true;
            }
            var ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is suppressed unless the cache has buffering enabled and the caller is
                // not the Web system.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.Web;
                ret.value = null;
                // The using block releases the shared database semaphore on every exit, including
                // the early returns below. The 60000 value and awaitOnSemaphore are passed to
                // GaurdAsync as given.
                using (var semaph = await GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(ChequeShOperationBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    if (semaph.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache
                            .GetCache(ContextGuid)
                            .AccDatabaseManager
                            .BeginTransactionAsync(tranName));
                    // Set even when the caller owns the transaction, but finally checks it only
                    // together with autoTran.
                    transactionHasBeenCreated = true;
                    // Looks up a status id for a new CheckSh entry for this cashier before the
                    // operation is stored.
                    var statusId =await SanadStatusReportBusiness.GetSanadStatusIdAsync( ContextGuid, CashierGuid, Document.CheckSh, StatusId, EntityChangeSt.New, system, token, tranName);
                    // StatusId takes the looked-up value when it is not zero and differs; zero
                    // leaves the status alone.
                    if (statusId != 0 && statusId != StatusId)
                    {
                        StatusId = statusId;
                    }
                    // The operation row is stored before the sanad is built. If this save fails,
                    // the method returns early and finally settles an owned transaction with
                    // HasError true.
                    ret.AddReturnedValue(await ClsCache
                        .GetCache(ContextGuid)
                        .CacheRepository
                        .ChequeShOperation
                        .SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // A cache whose Source is not Branch stores Branch-system operations without
                    // logging them or producing a sanad.
                    if (ClsCache.GetCache(ContextGuid).Source != ENSource.Branch &&
                        system == EnSystem.Branch)
                        return ret;

                    // ChequeGuid is passed as the sanadGuid argument of the cashier log entry.
                    CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, EnLog.ChequeShOperation, ENAction.Add, this, description: SanadDescription, sanadGuid: ChequeGuid);
                    // A null sanad is turned into an exception, which the catch below adds to the
                    // result.
                    var sanad = await GenerateSanadAsync( system, token, tranName);
                    if (sanad == null)
                        throw new Exception("Sanad is null");
                    var sanadCoverList = await GetSanadCoverListAsync(system, token, tranName);
                    // The tuple links the sanad's automatic items to this operation's Guid under
                    // Document.CheckSh.
                    ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, tranName, lst: sanadCoverList, awaitOnSemaphore: true,
                        autoSanadItemsForSave: new[] { new Tuple<Document, Guid>(Document.CheckSh, Guid) }));
                    if (ret.HasError)
                        return ret;
                    ret.value = sanad;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {

                // Observed before the transaction is settled. The result is handed to the
                // background Send2ServerAsync call below.
                var result =
                    await ClsCache.ObserveTransactionDistinity(ContextGuid, tranName);
                // Settles only a transaction this call opened, passing the error flag so the
                // outcome follows whether any step failed.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(
                        ContextGuid, tranName, ret.HasError));

                // Fire-and-forget: the send runs after this method returns, and its result is not
                // checked here. A Branch cache resends pending cheques through
                // ViewCheckShBusiness; any other source sends this operation.
                if (sendToServer && !ret.HasError)   
                {
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.Branch)
                    {
                        _ = Task.Run(() => ViewCheckShBusiness
                            .ResendNotSentAsync(ContextGuid, token));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, result));
                    }
                }
                // The saved event is raised only for the Windows system, and only when no error
                // was recorded.
                if (!ret.HasError && system == EnSystem.Windows)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequeSh.RaiseOperationSaved(this, EventArgs.Empty);
            }
            return ret;
        }

        /// <summary>
        /// Applies an incoming operation within one transaction. A null operation, or a cheque
        /// already in Ebtal status, returns an empty result without opening a transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system,
            ChequeShOperationVersion5 operation, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                tranName = Guid.NewGuid().ToString();
                autoTran = true;
            }

            var transactionHasBeenCreated = false;
            try
            {
                if (operation == null)
                    return res;
                var cheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, operation.ChequeGuid, token);
                if (cheque is { Status: ENCheckSHStatus.Ebtal })
                    return res;

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // An empty cashier is replaced by the first cashier whose Status is true, taken
                // from CashierBusiness.GetAllAsync.
                if (operation.CashierGuid == Guid.Empty)
                {
                    var y = (await CashierBusiness.GetAllAsync(contextGuid, true, token, tranName));
                    operation.CashierGuid = y.FirstOrDefault(q => q.Status).Guid;
                }
                var config = new ChequeShOperationConfig
                {
                    CashierGuid = operation.CashierGuid,
                    System = system,
                    ChequeGuid = operation.ChequeGuid,
                    DateM = operation.DateM,
                    Guid = operation.Guid,
                    SanadNo = operation.SanadNo
                };
                // Only Bargasht_Zadan, Pardakht_Shode and Ebtal are handled. Any other NewState
                // adds nothing, so the transaction is settled with no changes.
                switch (operation.NewState)
                {
                    case ENCheckSHStatus.Bargasht_Zadan:
                        res.AddReturnedValue(await BargashtZadanAsync(
                            contextGuid,
                            config,
                            token, tranName));
                        break;
                    case ENCheckSHStatus.Pardakht_Shode:
                        res.AddReturnedValue(await ElamPardakhtAsync(
                                contextGuid,
                                config,
                                token, tranName));
                        break;
                    case ENCheckSHStatus.Ebtal:
                        res.AddReturnedValue(await EbtalAsync(
                                contextGuid,
                                config,
                                token, tranName));
                        break;
                }
                if (res.HasError)
                    return res;
                // Called inside try with an extra false argument. When this method owns the
                // transaction, finally calls TransactionDestiny again without it.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(
                    contextGuid, tranName, res.HasError, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(
                        contextGuid, tranName, res.HasError));
            }
            return res;
        }

        /// <summary>
        /// Builds an unsaved sanad (IsTemp true) with one debit and one credit row of equal amount;
        /// the caller saves it. The sanad Guid is reused from an existing sanad when SanadNo finds
        /// one.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
               
                // Chooses a fixed description prefix for each handled state. Any other state gives
                // an empty prefix.
                var state = NewState switch
                {
                    ENCheckSHStatus.Bargasht_Zadan => "اعلام برگشت چک شخصی",
                    ENCheckSHStatus.Pardakht_Shode => "اعلام پرداخت چک شخصی",
                    ENCheckSHStatus.Ebtal => "ابطال چک شخصی",
                    _ => ""
                };
                var pardakhtCheque =
                    await PardakhtCheckShBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);
                SanadBusiness oldSanad = null;
                // Used only when no existing sanad is found, so a fresh sanad gets a new Guid.
                var oldGuid = Guid.NewGuid();
                if (SanadNo > 0)
                {
                    oldSanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (oldSanad != null)
                        oldGuid = oldSanad.Guid;
                }
                // The constructor receives the found sanad's number or 0, while the SanadNo
                // property is set from this operation's SanadNo.
                var sanad = new SanadBusiness(ContextGuid, oldSanad?.SanadNo ?? 0)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = DateM,
                    Guid = oldGuid,
                    Id = 0,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt,
                    SanadType = SanadType.Pettycash,
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Status = true,
                    UserGuid = CashierGuid,
                    Description = SanadDescription
                };
                // Joins the state prefix, the cheque number in parentheses, the bank name and the
                // due date. A missing cheque leaves blanks in those places.
                var des = $"{state}" +
                          $" ({pardakhtCheque?.Number}) " +
                          $"{pardakhtCheque?.BankName} " +
                          $"سررسید {pardakhtCheque?.DateSarresidSh}";
                if (string.IsNullOrEmpty(sanad.Description))
                    sanad.Description = des;
                // The debit row takes the cheque Price, or 0 when the cheque is missing. For
                // example, a Price of 5,000,000 gives debit 5,000,000 here and credit 5,000,000 in
                // the next row, so the sanad balances.
                var debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.CheckSh, sanad.NextOrdinal())
                {
                    Credit = 0,
                    Debit = pardakhtCheque?.Price ?? 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = pardakhtCheque?.Number,
                    DateSarresid = pardakhtCheque?.DateSaresid
                };
                // The account (Moein) is set before the optional Tafsil, whose Guid may be null,
                // and both are set before the row is added to the sanad.
                await debit.SetMoeinGuidAsync(DebitMoeinGuid, token, tranName);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debit, system, token);
                // NextOrdinal is called after the debit row was added, so the credit row takes the
                // next ordinal after the debit row.
                var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.CheckSh, sanad.NextOrdinal())
                {
                    Credit = (pardakhtCheque?.Price ?? 0),
                    Debit = 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = pardakhtCheque?.Number,
                    DateSarresid = pardakhtCheque?.DateSaresid
                };
                await credit.SetMoeinGuidAsync(CreditMoeinGuid, token, tranName);
                await credit.SetTafsilGuidAsync(CreditTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(credit, system, token);
                return sanad;
            }
            catch (Exception ex)
            {
                // Rethrows after logging. SaveAsync catches the exception and records it in its
                // result.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
