/*
 * Records cashier activity logs for a cache context, saves them through that context's repository
 * inside a transaction, and sends them to a server. The static Logger entry point runs LogerAsync
 * in the background. LogerAsync takes a shared static semaphore and picks a builder by the runtime
 * type of the supplied object; each builder composes the log's title, sanad reference and cashier,
 * then calls SaveAsync. SaveAsync rejects duplicates, writes the entry, settles the transaction
 * and may start Send2ServerAsync, which stores the server's reply through SetSaveResultAsync.
 * ResendNotSentsAsync sends entries the repository reports as not sent, with a cap on parallel
 * sends.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Packets.NormalPackets;
using PacketParser.Packets.NormalPackets.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One cashier log entry, plus the static helpers that build and save entries. ContextGuid
    /// selects the ClsCache whose repository, database manager and transactions every instance and
    /// helper uses.
    /// </summary>
    public class CashiersLogBusiness : BaseBusiness<CashiersLogBusiness>, ICashierLog, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<CashiersLogBusiness>, IDeliverableEntity, IEditableDelivery
    {
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public string SanadTypeName
        {
            get { return SanadType.GetDisplay(); }
        }

        public string Title { get; set; }
        /// <summary>
        /// Converts DateM from the Gregorian calendar to a Shamsi date string, so it always follows
        /// DateM's current value.
        /// </summary>
        public string DateSH
        {
            get { return Calendar.MiladiToShamsi(DateM); }
        }

        /// <summary>
        /// Components are not zero-padded: a DateM of 09:05:07 gives "9:5:7".
        /// </summary>
        public string Time
        {
            get
            {
                return $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";
            }
        }

        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public string Ser_OLD { get; set; }
        public string Ser_New { get; set; }
        public ENAction Action { get; set; }
        public string ActionName
        {
            get { return Action.GetDisplay(); }
        }

        public WebEntityLog LogType { get; set; }
        public EnSystem System { get; set; }

        public string SystemName
        {
            get { return this.System.GetDisplay(); }
        }

        public string LogTypeName
        {
            get
            {
                return LogType.GetDisplay();
            }
        }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// Resolved through ClsCache on every read, so the result follows whatever ContextGuid
        /// currently holds.
        /// </summary>
        public override EntityCache.Core.IDatabaseManager DatabaseManager
        {
            get { return ClsCache.GetCache(ContextGuid).AccDatabaseManager; }
        }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// A new identity is generated on construction. SaveAsync uses it to detect an existing
        /// row, and the server waiter uses it to match the reply.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// Per-instance guard that lets only one Send2ServerAsync for this log proceed at a time
        /// (count 1, max 1).
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call after the previous one is cancelled, so only the
        /// newest send on this instance keeps a live token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Both default to local DateTime.Now at construction; the builders below overwrite DateM
        /// explicitly.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;


        public CashiersLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }



        /// <summary>
        /// Static, so a single permit is shared by every instance and every context. SemaphoreSlim
        /// is not reentrant, so code already inside this guard passes awaitOnSemaphore = false to
        /// the methods it calls.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Fire-and-forget entry point: the caller gets no result, and failures only reach the
        /// Serilog error log through LogerAsync's catch.
        /// </summary>
        public static void Logger(string contextGuid, EnSystem system, bool sendToServer, PacketParser.Entities.Document type, ENAction action,
            object obj = null, string description = "", Guid? sanadGuid = default(Guid?), CancellationToken token = default(CancellationToken))
        {

#pragma warning disable CS4014
            // Not awaited, so Logger returns at once and the log is written later. The outer
            // semaphore wait is requested with awaitOnSemaphore = true.
            Task.Run(() => LogerAsync(contextGuid, system, sendToServer, token, type, action, true, obj, description, sanadGuid));
#pragma warning restore CS4014
        }

        /// <summary>
        /// Holds the static guard for the whole dispatch, and passes false for awaitOnSemaphore to
        /// every builder that takes the flag. This lets a builder run while its caller already
        /// holds the single permit. tryCount is accepted but not forwarded.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> LogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, Document type, ENAction action,
            bool awaitOnSemaphore = true,
            object obj = null, string description = "", Guid? sanadGuid = default(Guid?)
            , short tryCount = 10, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/Loger", token: token))
                {
                    // A cancelled guard token ends the call with a cancellation error before
                    // anything is logged.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    // The object's runtime type decides the builder. For order, reception, payment
                    // and other logs nothing is written when system is Pos. Cheque operations are
                    // logged for every system.
                    switch (obj)
                    {
                        case OrderBusiness order:
                            if (system != EnSystem.Pos)
                            {
                                res.AddReturnedValue(
                                    await OrderLogerAsync(system, contextGuid, sendToServer, token,
                                    action, order, tranName, false));
                            }
                            break;
                        case ReceptionBusiness reception:
                            if (system != EnSystem.Pos)
                            {
                                res.AddReturnedValue(await ReceptionLogerAsync(contextGuid, system, sendToServer, token, type, action, reception, false, tranName));
                            }
                            break;
                        case PardakhtBusiness pardakht:
                            if (system != EnSystem.Pos)
                            {
                                res.AddReturnedValue(await PardakhtLogerAsync(contextGuid, system, sendToServer, token, type,
                                action, pardakht, false));
                            }
                            break;
                        // The cheque builders take no semaphore of their own and use the
                        // caller-supplied description as the title.
                        case EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness chequeMOperation:

                            res.AddReturnedValue(await ChequeMOperationLoggerAsync(contextGuid, system, sendToServer, token, action, chequeMOperation, description));

                            break;
                        case EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness chequeSHOperation:

                            res.AddReturnedValue(await ChequeShOperationLoggerAsync(contextGuid, system, sendToServer, token, action, chequeSHOperation, description));

                            break;
                        // Anything that is not one of the listed types, including a null obj,
                        // becomes a generic log with the given description and sanadGuid.
                        default:
                            {
                                if (system != EnSystem.Pos)
                                {
                                    res.AddReturnedValue(await OtherLogsAsync(contextGuid, system, sendToServer, token,
                                    type, action, description, sanadGuid, false));
                                }
                            }
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to the result instead of being rethrown. Because
                // Logger discards the task, this is the only trace of a failure.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }


        /// <summary>
        /// Returns the cache's cashier log repository as the IEditableDelivery used for delivery
        /// bookkeeping.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository;
        }

        /// <summary>
        /// Public builder for logs not tied to a typed document. It takes the semaphore itself
        /// unless awaitOnSemaphore is false. Its tranName and masterOperarationResult are passed on
        /// to SaveAsync, so the write can join an outer transaction and the server send can wait on
        /// an outer operation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OtherLogsAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, Document type, ENAction action, string description, Guid? sanadGuid, bool awaitOnSemaphore = true,
            string tranName = "", TaskCompletionSource<bool> masterOperarationResult = null)
        {
            // line is a progress marker written into the error log, showing which step threw.
            var line = 0;
            var res = new ReturnedSaveFuncInfo();
            try
            {

                // With no current cashier the method returns an empty result: no entry is written
                // and no error is reported.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                if (cashier == null)
                {
                    return res;
                }
                line = 1;
                // The guard is given 6000 as its timeout argument, unlike the other builders,
                // which use the default.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLog/OtherLogAsync", 6000, token))
                {
                    line = 2;
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    line = 3;

                    // A null sanadGuid is stored as Guid.Empty. DateM is the time of logging, not
                    // the time of the underlying document.
                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = sanadGuid ?? Guid.Empty,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = type,
                        Title = description,
                        System = system
                    };
                    line = 4;
                    // Passes false so SaveAsync does not wait again on the permit this method
                    // holds.
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false, tranName: tranName, masterOperarationResult: masterOperarationResult));
                }
                line = 5;
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Builds a payment log. The passed document type only supplies the display text in the
        /// title; SanadType is always PardakhtSanad.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> PardakhtLogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, Document type, ENAction action,
            PardakhtBusiness pardakht, bool awaitOnSemaphore = true, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null)
                {
                    return res;
                }
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/PardakhtLogAsync", token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    // The counterparty account is read inside the guard because its Name goes into
                    // the title.
                    var tafsil = await pardakht.GetTafsilAsync(token: token, tranName: tranName);
                    var documentDisplay = type.GetDisplay();
                    // Sum:N0 formats with group separators and no decimals, so 1234567 becomes
                    // "1,234,567" under an invariant-style culture. The Id2 value is awaited
                    // inline while the string is built.
                    var logMessage = $"*{documentDisplay} ** شماره({await pardakht.GetId2Async(token: token, tranName: tranName)}) به مبلغ{pardakht.Sum:N0} ** از {tafsil.Name}";

                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = pardakht.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = Document.PardakhtSanad,
                        Title = logMessage,
                        System = system
                    };
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false));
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
        /// Logs a cheque operation using the cheque's Guid, the cashier and the timestamp recorded
        /// on the operation itself, not the current cashier or the current time.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ChequeMOperationLoggerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, ENAction action,
            EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness operation, string desc)
        {
            var res = new ReturnedSaveFuncInfo();
            // Thrown before the try block, so it reaches LogerAsync's catch rather than this
            // method's result.
            if (operation == null)
                throw new NullReferenceException(nameof(operation));
            try
            {

                // DontInformMe is set on ChangeStatus for cheque logs only; the other builders
                // leave it at its default.
                var log = new CashiersLogBusiness(contextGuid)
                {
                    SanadGuid = operation.GuidCheque,
                    Action = action,
                    CashierGuid = operation.CashierGuid,
                    DateM = operation.DateM,
                    SanadType = Document.Cheque,
                    Title = desc,
                    System = system,
                    ChangeStatus = EntityChangeSt.DontInformMe,
                };

                // awaitOnSemaphore is false because this builder is reached from LogerAsync while
                // it holds the static permit.
                res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "1111");
                res.AddReturnedValue(ex);
            }
            return res;
        }



        /// <summary>
        /// Same as the cheque M builder, but reads the cheque reference from ChequeGuid on the
        /// operation.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ChequeShOperationLoggerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, ENAction action,
            EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness operation, string desc)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var log = new CashiersLogBusiness(contextGuid)
                {
                    SanadGuid = operation.ChequeGuid,
                    Action = action,
                    CashierGuid = operation.CashierGuid,
                    DateM = operation.DateM,
                    SanadType = Document.Cheque,
                    Title = desc,
                    System = system,
                    ChangeStatus = EntityChangeSt.DontInformMe,
                };

                res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "22222");
                res.AddReturnedValue(ex);
            }
            return res;
        }



        /// <summary>
        /// Builds a reception log. As with payments, the passed type is used only for the title
        /// text, and SanadType is fixed to ReceptionSanad.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ReceptionLogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, Document type, ENAction action, ReceptionBusiness reception,
            bool awaitOnSemaphore = true, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null)
                {
                    return res;
                }
                line = 1;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/RecptionLogAsync", token: token))
                {
                    line = 2;
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    line = 30;

                    // Checked after the cashier lookup and inside the guard, so a null reception
                    // becomes an error in the result, not an unhandled exception.
                    if (reception == null)
                    {
                        throw new NullReferenceException("Reception is null!!");
                    }
                    line = 31;
                    var documentDisplay = type.GetDisplay();
                    // GetTafsil is synchronous here, unlike the awaited GetTafsilAsync used for
                    // payments and orders.
                    var logMassage = $"*{documentDisplay} ** شماره({await reception.GetId2Async(token: token, tranName: tranName)}) به مبلغ{reception.Sum:N0} ** از {reception.GetTafsil(system, token, tranName).Name}";
                    line = 4;
                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = reception.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = Document.ReceptionSanad,
                        Title = logMassage,
                        System = system
                    };
                    line = 5;
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Builds an order log. Here the document type comes from the order's own FactorType, which
        /// serves both as the title text and as SanadType. Note that system comes first in this
        /// parameter list.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> OrderLogerAsync(EnSystem system, string contextGuid, bool sendToServer, CancellationToken token, ENAction action, OrderBusiness order,
            string tranName = "", bool awaitOnSemaphore = true)
        {
            var line = 0;
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Unlike the other builders, the result is not checked for null before
                // cashier.Guid is read.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                line = 1;
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/OrderLogerAsync", token: token))
                {
                    line = 2;
                    // tafsil?.Name lets a missing account produce an empty name in the title
                    // instead of an exception.
                    var tafsil = await order.GetTafsilAsync(system, tranName: tranName, token: token);
                    line = 3;
                    var documentDisplay = order.FactorType.GetDisplay();

                    var logMassage =
                        $"*{documentDisplay} ** شماره({await order.GetId2Async(system, tranName, token)}) به مبلغ{order.TotalSum:N0} ** از {tafsil?.Name}";
                    line = 4;
                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = order.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = order.FactorType,
                        Title = logMassage,
                        System = system
                    };
                    line = 5;
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, token, false));
                    line = 6;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Erro Line IS : {line}");
                res.AddReturnedValue(ex);
            }
            return res;
        }




        /// <summary>
        /// Saves this entry once. When tranName is empty, a transaction named by a new Guid is
        /// opened and settled here; otherwise the write joins the caller's transaction. A
        /// successful save may then start a background send to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, CancellationToken token = default,
            bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "",
            TaskCompletionSource<bool> masterOperarationResult = null)
        {
            // autoTran decides ownership: only a transaction created here is passed to
            // TransactionDestiny in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            {
                // These checks sit outside the try, so a missing or disposed cache throws to the
                // caller instead of being recorded in the result.
                var cache = ClsCache.GetCache(ContextGuid) ?? throw new NullReferenceException("cache is null!!");
                if (cache.IsDisposed)
                {
                    throw new ObjectDisposedException("cache is Disposed!");
                }
                try
                {

                    // FasterSyncer saves are only allowed when the cache source is Server. On any
                    // other source the exception is caught below and returned as an error.
                    if (system == EnSystem.FasterSyncer && ClsCache.GetCache(ContextGuid).Source != ENSource.Server)
                    {
                        throw new Exception("از بیخ لاگ گیری رو برای این مورد غیر فعال کنید تا مرتبه سی پی یو بیخود نداشته باشیم");
                    }
                    // An existing row with the same Guid is a duplicate. Under FasterSyncer it is
                    // reported as information, so repeated syncs do not fail. Any other system
                    // treats it as an error, since updating a log is not allowed.
                    var currentCashierHistory = await GetFromDatabaseAsync(ContextGuid, Guid, token);
                    if (currentCashierHistory != null && system == EnSystem.FasterSyncer)
                    {
                        return ret.AddInformation("لاگ قبلا ذخیره شده");
                    }

                    if (currentCashierHistory != null && (system != EnSystem.FasterSyncer))
                    {
                        throw new InvalidOperationException($"Log({Guid}) already exists on database. update log is not valid!");
                    }
                    // Sending requires both the caller's request and BufferEnable on the cache.
                    sendToServer = sendToServer && cache.BufferEnable;

                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/SaveAsync", token: token))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // The transaction is opened only after the permit is held, so a cancelled
                        // wait leaves no open transaction behind.
                        if (autoTran)
                        {
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        // Set even when the caller owns the transaction. The finally block also
                        // checks autoTran, so only a self-created transaction is settled here.
                        transactionHasBeenCreated = true;
                        // Overwrites whatever System the builder set, so the stored value always
                        // matches the system argument.
                        this.System = system;
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository.SaveAsync(this, tryCount, token, tranName));

                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // TransactionDestiny receives ret.HasError, so the outcome of the transaction
                    // follows whether any step above reported an error.
                    if (autoTran & transactionHasBeenCreated)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                    }
                    // The send starts only after the transaction is settled and only without
                    // errors. It is not awaited, so SaveAsync's result never includes the send
                    // outcome, and masterOperarationResult is handed on for the send to wait on.
                    if (!ret.HasError & sendToServer && ClsCache.GetCache(ContextGuid).Source != ENSource.Server)
                    {
#pragma warning disable CS4014
                        Task.Run(() => Send2ServerAsync(token, system, masterOperarationResult));
#pragma warning restore CS4014
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the entries one after another. Each SaveAsync gets no tranName, so each item
        /// commits or rolls back in its own transaction. A throw from SaveAsync, such as a disposed
        /// cache, stops the loop and leaves earlier items saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, List<CashiersLogBusiness> list, bool sendToServer, CancellationToken token = default(CancellationToken))
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var history in list)
                {
                    ret.AddReturnedValue(await history.SaveAsync(system, sendToServer, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Thin pass-through to the repository; the filter semantics belong to
        /// CashiersLogRepository.
        /// </summary>
        public static Task<List<CashiersLogBusiness>> GetAllAsync(string contextGuid, CashierLogFilter filter, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Stores the server's SaveResponse for this log, using the same transaction ownership rule
        /// as SaveAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default(CancellationToken), short tryCount = 10,
            string tranName = "")
        {
            // Thrown before any transaction exists, so nothing needs to be rolled back.
            if (item == null)
            {
                throw new NullReferenceException("SaveResponse is null!!");
            }
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // The repository applies the response under tranName, whether that transaction is
                // self-created or the caller's.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository.SetSaveResult(item, token, tryCount, tranName));

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Settled whenever autoTran is set, because the transaction is begun first inside
                // the try.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }

        /// <summary>
        /// Guid.Empty short-circuits to a null result without querying the repository.
        /// </summary>
        public static Task<CashiersLogBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            if (guid != Guid.Empty)
            {
                return ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetFromDatabaseAsync(guid, token, tranName);
            }
            return Task.FromResult<CashiersLogBusiness>(null);
        }

        /// <summary>
        /// Instance form that forwards to the static method; it uses none of this instance's state.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }


        /// <summary>
        /// Finds entries the repository reports as not sent and sends each one with FasterSyncer,
        /// keeping at most maxParalelTask sends running. It does nothing on a Server-source cache
        /// and requires a non-null BufferCancellationToken. The JaegerMonitor spans the whole run.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            var res = new ReturnedSaveFuncInfo();
            var line = 0;
            var mo = new JaegerMonitor("ResendNotSentsAsync");
            try
            {
                // A server holds the authoritative copy, so it has nothing to resend and returns
                // an empty result.
                if (ClsCache.GetCache(contextGuid).Source == ENSource.Server)
                {
                    return res;
                }
                if (token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                // A null BufferCancellationToken is taken to mean there is no server connection,
                // and the method returns an error.
                var cc = ClsCache.GetCache(contextGuid)?.BufferCancellationToken;
                if (cc == null)
                {
                    return res.AddError(EnSystem.FasterSyncer, "ارتباط با سرور برقرار نیست!");
                }
                line = 50;
                if (token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                line = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository == null)
                {
                    throw new NullReferenceException($"ClsCache.GetCache(contextGuid) .CacheRepository.CashiersLogRepository is null");
                }
                line = 52;
                if (ClsCache.GetCache(contextGuid) == null)
                {
                    throw new NullReferenceException($"clsCahce.GetCache({contextGuid}) is null!!");
                }
                line = 53;
                // A null list from the repository is treated as empty.
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                line = 6;
                if (token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                // With nothing pending, an information message reporting count 0 is returned.
                if (list == null || !list.Any())
                {
                    return res.AddInformation($"لاگ کاربران سینک هستند تعداد لاگ سینک شده:{list?.Count ?? 0}");
                }
                if (token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                var objects = new List<Task<ReturnedSaveFuncInfo>>(); ;
                var objCount = 0;
                if (list != null && list.Any())
                {
                    foreach (var guid in list)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        objCount++;
                        // Each entry is reloaded so its current ServerStatus is checked, not the
                        // status held when the list was read.
                        var log = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                        // Entries already Delivered or DeliveredButRefrencesRefreshed are skipped
                        // with an information note.
                        if (log.ServerStatus == ServerStatusForClient.Delivered || log.ServerStatus == ServerStatusForClient.DeliveredButRefrencesRefreshed)
                        {
                            res.AddInformation($"current status on database is delivered!\r\n" +
                                               $"EntityType: CashierLog \r\n" +
                                               $"EntityGuid:{log?.Guid ?? Guid.Empty}");
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }

                        // Sends run on the thread pool with FasterSyncer and no master operation
                        // to wait for.
                        objects.Add(Task.Run(() => log.Send2ServerAsync(token, EnSystem.FasterSyncer, null), token));
                        // Throttle: once maxParalelTask sends are running, one finished task is
                        // awaited, recorded and removed before the next is added. With 20 as the
                        // limit and 45 entries, no more than 20 are in flight at any time.
                        if (objects.Count >= maxParalelTask)
                        {
                            var eachOne = await Task.WhenAny(objects);
                            res.AddReturnedValue(await eachOne);
                            objects.Remove(eachOne);
                        }
                    }
                    // Waits for the remaining sends and adds their results as one array.
                    res.AddReturnedValue(await Task.WhenAll(objects));
                    if (token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    objects = null;
                }
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Closes the monitoring span on every exit path, including early returns.
                mo?.Dispose();
            }
            return res;
        }

        /// <summary>
        /// Sends this log to the server and waits for the reply. If masterOperarationResult is
        /// given, nothing is sent unless that task completes with true. A newer call on the same
        /// instance cancels the token an older call passed to its guard.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            TaskCompletionSource<bool> masterOperarationResult, Priority priority = Priority.GroupC)
        {
            var ret = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            try
            {
                if (masterOperarationResult != null)
                {
                    if (!await masterOperarationResult.Task)
                    {
                        return ret.AddError($"master operation failed!");
                    }
                }
                // Cancels any earlier send on this instance before creating the token for this
                // call. Both tokens go to the guard, whose token is checked below.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var cancellationToken = _sendToken.Token;
                // Serialized per instance by _sendToServerSemaphore, with 60000 passed as the
                // guard's timeout argument.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "CashierLogBusiness/Send2ServerAsync", 60000, token, cancellationToken))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // A single-element list, because GenerateSaveRequest builds request packets
                    // from a list of mapped entities.
                    var list = new List<WebCashierLog>()
                    {
                        (await CashierLogMapper.Instance.MapAsync(ContextGuid, this, new WebCashierLog(), token:token))
                    };
                    var paks = WebCashierLog.GenerateSaveRequest(list);
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter is keyed by this log's Guid and created before the send starts,
                    // so it is already in place when a reply arrives.
                    using (var waiter = new CashierLogWaiter(PacketParser.Entities.WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                    {
#pragma warning disable CS4014
                        // Sending is not awaited; the waiter below provides the result. If the
                        // cache is gone, the ?. skips the send and only the wait remains.
                        Task.Run(() => ClsCache.GetCache(ContextGuid)?.SendData(paks, priority), token);
#pragma warning restore CS4014
                        // The reply is added to ret first, so any error it reports stops
                        // SetSaveResultAsync below.
                        var tuple = await waiter.WaitForSaveResponse("cashierLogWaiter");
                        ret.AddReturnedValue(tuple);
                        // The server's response is stored only when there is no error and the
                        // reply carries a value.
                        if (!ret.HasError)
                        {
                            if (tuple?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(tuple.value, token));
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Ends the monitoring span whether the send succeeded, failed or was cancelled.
                monitor?.Dispose();
            }
            return ret;
        }
    }
}
