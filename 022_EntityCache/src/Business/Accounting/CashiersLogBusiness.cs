/*
 * Records cashier activity log entries for a cache context, saves them to the accounting database
 * and forwards them to the server. The entry point Logger runs LogerAsync in the background.
 * LogerAsync picks a per-type logger (order, reception, payment, cheque operation or generic) by
 * the runtime type of the object. Each logger builds a CashiersLogBusiness with a title, document
 * guid and optional gzip-compressed JSON snapshots, then calls SaveAsync. A static semaphore
 * serialises database work across every instance; inner calls pass awaitOnSemaphore false so they
 * do not wait on a guard the same call chain already holds. After a save with no error,
 * Send2ServerAsync pushes the entry to the server and records the reply through
 * SetSaveResultAsync, while ResendNotSentsAsync retries entries that were never delivered.
 */
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.TransferLayer.Waiters.Accounting;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A single log row, also usable as a deliverable entity whose server delivery state is tracked
    /// in the ServerStatus and delivery fields.
    /// </summary>
    public class CashiersLogBusiness : BaseBusiness<CashiersLogBusiness>, ICashierLog, PacketParser.Entities.Interfaces.IDeliverableEntity
    {



        /// <summary>
        /// Guid of the business document the entry refers to; the generic loggers store Guid.Empty
        /// when no document guid is passed.
        /// </summary>
        public Guid SanadGuid { get; set; }
        public EnLog SanadType { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string SanadTypeName => PacketParser.Utilities.GetDisplay(SanadType);

        public string Title { get; set; }

        /// <summary>
        /// Solar-calendar date text derived from DateM on each read; it is excluded from JSON so it
        /// is never serialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DateSH => DateM.MiladiToShamsi();


        /// <summary>
        /// Components are not zero-padded, so a DateM of 09:05:03 gives "9:5:3".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Time => $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        /// <summary>Version of the application and source system that wrote the entry.</summary>
        public string ApplicationVersion { get; set; }
        public ENSource Source { get; set; }
        public string Ser_OLD { get; set; }
        public string Ser_New { get; set; }
        /// <summary>
        /// Gzip-compressed JSON snapshots of the entity before and after the change; order logs
        /// fill both, the generic logger fills only the old one for products.
        /// </summary>
        public byte[] OldSerializedData { get; set; }
        public byte[] NewSerializedData { get; set; }
        /// <summary>
        /// Defaults to a new guid on construction. SaveAsync uses it to look up an existing row, so
        /// two instances never collide unless a guid is copied onto them.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;
        public ENAction Action { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string ActionName => PacketParser.Utilities.GetDisplay(Action);
        public EnSystem System { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string SystemName => PacketParser.Utilities.GetDisplay(System);
        /// <summary>
        /// Selects which ClsCache context, and so which database and repository, this entry belongs
        /// to.
        /// </summary>
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved through ClsCache on every access rather than being stored, so it follows the
        /// current cache for ContextGuid.
        /// </summary>
        public override EntityCache.Core.IDatabaseManager DatabaseManager =>
            ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        #region SqlReield
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DateUtc { get; set; }
        public short StatusId { get; set; }
        public ReturnedState Level { get; set; }
        #endregion

        /// <summary>
        /// Per-instance guard that allows one server send at a time for this entry, separate from
        /// the static database guard.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the previous one is cancelled, so starting
        /// a new send on the same instance cancels a send still waiting.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Static, so it is shared by every instance and every context; it is held once per logging
        /// call chain, and nested calls pass awaitOnSemaphore false.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public CashiersLogBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;

        }




        /// <summary>
        /// Fire-and-forget: the task is discarded, so the caller gets no result or exception.
        /// LogerAsync catches and logs its own failures.
        /// </summary>
        public static void Logger(string contextGuid, EnSystem system, bool sendToServer, EnLog type, ENAction action, object obj = null, object oldObject = null, string description = "", Guid? sanadGuid = null, CancellationToken token = default)
        {
            _ = Task.Run(() =>
              {
                  // awaitOnSemaphore is true here because this is the outermost entry into the
                  // database guard.
                  return LogerAsync(contextGuid, system, sendToServer, token, type, action, true, obj, oldObject, description, sanadGuid);
              });
        }

        private static async Task<ReturnedSaveFuncInfo> LogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, EnLog type, ENAction action, bool awaitOnSemaphore = true, object obj = null, object oldObject = null, string description = "", Guid? sanadGuid = null, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Holds the shared database guard for the whole dispatch; every per-type logger
                // below is then called with awaitOnSemaphore false.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/Loger", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    // Dispatch is by the runtime type of obj, and oldObject is used only for
                    // orders. A null obj matches no typed case and falls to the generic logger.
                    switch (obj)
                    {
                        case OrderBusiness order:
                            // Order, reception, payment and generic entries are skipped for
                            // ForwardKeeper and return an empty result, while the two cheque cases
                            // are logged for every system.
                            if (system == EnSystem.ForwardKeeper) return res;
                            // oldObject is cast to OrderBusiness, so an oldObject of another
                            // non-null type throws InvalidCastException, which the catch below
                            // records.
                            res.AddReturnedValue(await OrderLogerAsync(system, contextGuid, sendToServer, token, action, order, (OrderBusiness)oldObject, tranName: tranName, awaitOnSemaphore: false));
                            break;
                        case ReceptionBusiness reception:
                            if (system == EnSystem.ForwardKeeper) return res;
                            res.AddReturnedValue(await ReceptionLogerAsync(contextGuid, system, sendToServer, token, type, action, reception, false, tranName));
                            break;
                        case PardakhtBusiness pardakht:
                            if (system == EnSystem.ForwardKeeper) return res;
                            res.AddReturnedValue(await PardakhtLogerAsync(contextGuid, system, sendToServer, token, type, action, pardakht, false));
                            break;
                        case ChequeMOperationBusiness chequeMOOperation:
                            // The cheque loggers take neither the database guard nor a cashier
                            // lookup; their cashier and date come from the operation itself.
                            res.AddReturnedValue(await ChequeMOperationLoggerAsync(contextGuid, system, sendToServer, token, action, chequeMOOperation, description));
                            break;
                        case ChequeShOperationBusiness chequeShOperation:
                            res.AddReturnedValue(await ChequeShOperationLoggerAsync(contextGuid, system, sendToServer, token, action, chequeShOperation, description));
                            break;
                        default:
                            if (system == EnSystem.ForwardKeeper) return res;
                            res.AddReturnedValue(await OtherLogsAsync(contextGuid, system, sendToServer, token, type, action, description, sanadGuid, false));
                            break;
                    }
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
        /// Gives the base class the cashier-log repository of this entry's cache context.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository;
        }


        /// <summary>
        /// Logs a free-text entry with no snapshot. It returns an empty, error-free result when
        /// there is no current cashier, so a missing cashier silently skips logging.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OtherLogsAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, EnLog type, ENAction action, string description, Guid? sanadGuid, bool awaitOnSemaphore = true, string tranName = "", TaskCompletionSource<bool> masterOperarationResult = null)
        {
            // Progress marker written to the error log so a failure can be placed at cashier
            // lookup, guard, construction or save.
            int line = 0;
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // The cashier lookup happens before the guard is taken, so it does not hold the
                // shared database semaphore.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                if (cashier == null)
                    return res;
                line = 1;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLog/OtherLogAsync", 6000, token))
                {
                    line = 2;
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    line = 3;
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
                    // The guard is already held here, so SaveAsync is told not to wait on it
                    // again. masterOperarationResult is passed on so that any server send waits
                    // for the outer operation.
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token, tryCount: 10, tranName: tranName,
                          masterOperarationResult: masterOperarationResult));
                }

            }
            catch (OperationCanceledException e)
            {
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, $"#Line_{line}");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Same as the non-generic OtherLogsAsync, but it can also attach a snapshot of the entity.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OtherLogsAsync<T>(string contextGuid, EnSystem system, T entity, bool sendToServer, CancellationToken token, EnLog type, ENAction action, string description, Guid? sanadGuid, bool awaitOnSemaphore = true, string tranName = "", TaskCompletionSource<bool> masterOperarationResult = null)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                if (cashier == null)
                    return res;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLog/OtherLogAsync", 6000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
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

                    // Only ProductBusiness is serialized; for any other T the data stays null and
                    // no snapshot is stored.
                    if (entity != null)
                    {
                        byte[] data = null;
                        if (entity is ProductBusiness productBusiness)
                        {
                            var product = productBusiness;
                            // The product is mapped to its web form and turned into JSON bytes,
                            // then compressed below. It goes into OldSerializedData even though it
                            // is the current state.
                            data = (await ProductMapper.Instance.MapAsync(contextGuid, product, new WebProduct(), tranName: tranName, token: token)).ToBytesJson();
                        }
                        if (data != null)
                            log.OldSerializedData = await GZip.Compress(data);

                    }




                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token, tryCount: 10, tranName: tranName,
                  masterOperarationResult: masterOperarationResult));
                }

            }
            catch (OperationCanceledException e)
            {
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Builds a payment entry whose title combines the display name of type, the payment's
        /// secondary id, its sum and the counterparty account name.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> PardakhtLogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, EnLog type, ENAction action, PardakhtBusiness pardakht, bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The transaction name is not passed to the cashier lookup here, unlike in the
                // generic loggers.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null)
                    return res;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/PardakhtLogAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    // The account is always fetched with EnSystem.Core, whatever system the entry
                    // is logged under.
                    var pardakhtTafsil = await pardakht.GetTafsilAsync(EnSystem.Core, token, tranName, true);
                    var tafsilName = pardakhtTafsil.Name;


                    var typeDisplay = PacketParser.Utilities.GetDisplay(type);
                    // N0 formatting gives thousands separators and no decimals under the current
                    // culture, e.g. 1234567.6 renders as "1,234,568".
                    var title = $"*{typeDisplay} ** شماره({await pardakht.GetId2Async(token, tranName)}) به مبلغ{pardakht.Sum:N0} ** از {tafsilName}";
                    // SanadType is fixed to TransactionReceived; the type argument only affects
                    // the title text.
                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = pardakht.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = EnLog.TransactionReceived,
                        Title = title,
                        System = system
                    };


                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token));
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;

        }
        /// <summary>
        /// Records a cheque operation using the operation's own cheque guid, cashier and timestamp.
        /// A null operation throws before the try block, so it reaches the caller instead of being
        /// returned in the result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ChequeMOperationLoggerAsync(string contextGuid, EnSystem system, bool sendToServer,
            CancellationToken token, ENAction action, ChequeMOperationBusiness operation, string desc)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (operation == null)
                throw new NullReferenceException(nameof(operation));
            try
            {
                // ChangeStatus marks the entry as coming from a cheque operation.
                var log = new CashiersLogBusiness(contextGuid)
                {
                    SanadGuid = operation.GuidCheque,
                    Action = action,
                    CashierGuid = operation.CashierGuid,
                    DateM = operation.DateM,
                    SanadType = EnLog.ChequeOperation,
                    Title = desc,
                    System = system,
                    ChangeStatus=EntityChangeSt.ChequeMOperation
                };

                // The guard is not taken here but LogerAsync already holds it, so SaveAsync skips
                // waiting.
                res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token));
            }
            catch (Exception e)
            {
                Log.Error(e, "1111");
                res.AddReturnedValue(e);
            }
            return res;

        }
        /// <summary>
        /// Mirrors ChequeMOperationLoggerAsync for the other cheque operation type, taking the
        /// cheque guid from operation.ChequeGuid.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ChequeShOperationLoggerAsync(string contextGuid, EnSystem system, bool sendToServer,
            CancellationToken token, ENAction action, ChequeShOperationBusiness operation, string desc)
        {
            // There is no explicit null check here; a null operation throws inside the try and is
            // logged and returned as an error.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var log = new CashiersLogBusiness(contextGuid)
                {
                    SanadGuid = operation.ChequeGuid,
                    Action = action,
                    CashierGuid = operation.CashierGuid,
                    DateM = operation.DateM,
                    SanadType = EnLog.ChequeOperation,
                    Title = desc,
                    System = system,
                    ChangeStatus=EntityChangeSt.ChequeMOperation
                };


                res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token));
            }
            catch (Exception e)
            {
                Log.Error(e, "22222");
                res.AddReturnedValue(e);
            }
            return res;

        }

        /// <summary>
        /// Builds a receipt entry like the payment logger, but SanadType is fixed to
        /// TransactionSenad and the account is looked up under the given system.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ReceptionLogerAsync(string contextGuid, EnSystem system, bool sendToServer, CancellationToken token, EnLog type, ENAction action, ReceptionBusiness reception, bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null)
                    return res;
                line = 1;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/RecptionLogAsync", 60000, token))
                {
                    line = 2;
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    line = 30;
                    // Checked only after the guard is acquired, so a null reception still waits
                    // for the guard and then fails with this message.
                    if (reception == null)
                        throw new NullReferenceException("Reception is null!!");
                    line = 31;
                    var typeDisplay = PacketParser.Utilities.GetDisplay(type);
                    // The ?. means a missing account leaves an empty name in the title instead of
                    // throwing.
                    var title = $"*{typeDisplay} ** شماره({await reception.GetId2Async(token, tranName)}) به مبلغ{reception.Sum:N0} ** از {(await reception.GetTafsilAsync(system, token, tranName))?.Name}";
                    line = 4;
                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = reception.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = EnLog.TransactionSenad,
                        Title = title,
                        System = system
                    };
                    line = 5;
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "#Line_" + line);
                res.AddReturnedValue(e);
            }
            return res;
        }


        /// <summary>
        /// Logs an order with its factor-type name in the title and gzip-compressed JSON snapshots
        /// of the new and, when given, the previous order.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> OrderLogerAsync(EnSystem system, string contextGuid, bool sendToServer, CancellationToken token, ENAction action, OrderBusiness order, OrderBusiness oldOrder = null, string tranName = "", bool awaitOnSemaphore = true)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null)
                    return res;
                // The disposable is not captured, so this method does not check the guard's
                // cancellation token before continuing.
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/OrderLogerAsync", 60000, token))
                {
                    var tafsil = await order.GetTafsilAsync(system, tranName, token, true);

                    var typeDisplay = PacketParser.Utilities.GetDisplay(order.FactorType);
                    // The title uses TotalSum and the order's own secondary id, formatted with N0
                    // like the other transaction titles.
                    var title = $"*{typeDisplay} ** شماره({await order.GetId2Async(system, tranName, token)}) به مبلغ{order.TotalSum:N0} ** از {tafsil?.Name}";


                    var log = new CashiersLogBusiness(contextGuid)
                    {
                        SanadGuid = order.Guid,
                        Action = action,
                        CashierGuid = cashier.Guid,
                        DateM = DateTime.Now,
                        SanadType = order.GetLogType(),
                        Title = title,
                        System = system
                    };

                    if (order != null)
                    {
                        // Each order is mapped to a new WebOrder, serialized to JSON bytes and
                        // compressed. This gives NewSerializedData the current state and
                        // OldSerializedData the prior state.
                        var obj = (await OrderMapper.Instance.MapAsync(contextGuid, order, new WebOrder(), tranName, token)).ToBytesJson();
                        log.NewSerializedData = await GZip.Compress(obj);

                    }

                    if (oldOrder != null)
                    {
                        var obj = (await OrderMapper.Instance.MapAsync(contextGuid, oldOrder, new WebOrder(), tranName, token)).ToBytesJson();
                        log.OldSerializedData = await GZip.Compress(obj);

                    }
                    res.AddReturnedValue(await log.SaveAsync(system, sendToServer, awaitOnSemaphore: false, token: token));
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;

        }
        /// <summary>
        /// Inserts this entry once. Without a tranName it opens its own transaction and settles it
        /// in finally using whether any error was recorded. After a save with no error it may start
        /// a background server send.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, bool awaitOnSemaphore = true, CancellationToken token = default, short tryCount = 10, string tranName = "", TaskCompletionSource<bool> masterOperarationResult = null)
        {
            bool autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                tranName = Guid.NewGuid().ToString();
                autoTran = true;
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            // These checks run before the try block, so a missing or disposed cache throws to the
            // caller and is not returned as an error result.
            var cache = ClsCache.GetCache(ContextGuid) ?? throw new NullReferenceException("cache is null!!");
            if (cache.IsDisposed)
                throw new ObjectDisposedException("cache is Disposed!");
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CashierLogBusiness/SaveAsync", 60000, token))
                {
                    // Logging under ActivationCore is only allowed when the cache itself is
                    // sourced from ActivationCore; otherwise an exception with a fixed message is
                    // thrown.
                    if (system == EnSystem.ActivationCore)
                        if (ClsCache.GetCache(ContextGuid).Source != ENSource.ActivationCore)
                            throw new Exception("از بیخ لاگ گیری رو برای این مورد غیر فعال کنید تا مرتبه سی پی یو بیخود نداشته باشیم");
                    // Entries are insert-only. An existing row with the same Guid is treated as
                    // already stored for ActivationCore, which makes repeated server pushes
                    // harmless, and is an error for any other system.
                    var ss = await GetFromDatabaseAsync(ContextGuid, this.Guid, token);
                    if (ss != null && system == EnSystem.ActivationCore)
                        return ret.AddInformation("لاگ قبلا ذخیره شده");
                    if (ss != null && system != EnSystem.ActivationCore)
                        throw new InvalidOperationException($"Log({this.Guid}) already exists on database. update log is not valid!");

                    // Sending is requested by the caller but only happens when the cache's buffer
                    // is enabled.
                    sendToServer = sendToServer && cache.BufferEnable;
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();


                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                    // Set even when an outer transaction is in use, but finally only settles the
                    // transaction when autoTran is true.
                    transactionHasBeenCreated = true;
                    // The system passed in overrides any System already set on the instance before
                    // it is persisted.
                    System = system;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository.SaveAsync(this, tryCount: tryCount, token: token, tranName: tranName));

                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs on both success and failure. The non-short-circuit & gives the same result
                // as && here because both operands are plain booleans.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
                // A server send starts only after a save with no error and after any own
                // transaction is settled. It is never started for an ActivationCore-sourced cache.
                if (ret.HasError == false && sendToServer == true)
                {
                    if (ClsCache.GetCache(ContextGuid).Source != ENSource.ActivationCore)
                        _ = Task.Run(() => Send2ServerAsync(token, system, masterOperarationResult));
                }

            }

            return ret;
        }
        /// <summary>
        /// Saves each entry separately, each waiting on the database guard and opening its own
        /// transaction. Errors returned by one save do not stop the loop, but an exception thrown
        /// by SaveAsync ends it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, List<CashiersLogBusiness> list, bool sendToServer, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var cashierLogs in list)
                {
                    ret.AddReturnedValue(await cashierLogs.SaveAsync(system, sendToServer, awaitOnSemaphore: true, token: token));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }



        /// <summary>
        /// Forwards the filter to the repository of the given context without further processing.
        /// </summary>
        public static Task<List<CashiersLogBusiness>> GetAllAsync(string contextGuid, CashierLogFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Stores the server's save reply for this entry, in its own transaction when no tranName
        /// is given; a null reply throws before any transaction is opened.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            if (item == null)
                throw new NullReferenceException("SaveResponse is null!!");
            bool autoTran = false;
            if (string.IsNullOrEmpty(tranName))
            {
                tranName = Guid.NewGuid().ToString();
                autoTran = true;
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CashiersLogRepository.SetSaveResult(item, token: token, tryCount: tryCount, tranName: tranName));
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The transaction is settled from ret.HasError, so a cancelled or failed
                // repository call decides the outcome the same way.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Guid.Empty short-circuits to a completed null task without touching the repository.
        /// </summary>
        public static Task<CashiersLogBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid != Guid.Empty)
                return ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetFromDatabaseAsync(guid, token, tranName);
            return Task.FromResult<CashiersLogBusiness>(null);
        }

        /// <summary>
        /// Instance wrapper around the static resend. Its contextGuid argument is used rather than
        /// this entry's ContextGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Retries delivery of every entry the repository reports as not sent, with at most
        /// maxParalelTask sends in flight. Nothing is resent for an ActivationCore-sourced cache or
        /// when no buffer token exists.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            var line = 0;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {

                if (ClsCache.GetCache(contextGuid).Source == ENSource.ActivationCore)
                    return res;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // A missing buffer token is reported as an error with a fixed message instead of
                // an exception.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return res.AddError(EnSystem.ActivationCore, "ارتباط با سرور برقرار نیست!");
                line = 50;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                line = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository == null)
                    throw new NullReferenceException($@"ClsCache.GetCache(contextGuid) .CacheRepository.CashiersLogRepository is null");
                line = 52;
                if (ClsCache.GetCache(contextGuid) == null)
                    throw new NullReferenceException($@"clsCahce.GetCache({contextGuid}) is null!!");

                line = 53;
                // A null list from the repository is replaced with an empty one, which leads to
                // the informational early return below.
                var notSents = await ClsCache.GetCache(contextGuid).CacheRepository.CashiersLogRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                line = 6;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                // When nothing is pending, an information entry with the count is returned and no
                // sends start.
                if (notSents == null || !notSents.Any())
                    return res.AddInformation($"لاگ کاربران سینک هستند تعداد لاگ سینک شده:{notSents?.Count ?? 0}");
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                List<Task<ReturnedSaveFuncInfo>> sendTasks = new List<Task<ReturnedSaveFuncInfo>>();
                int doneTask = 0;
                if (notSents != null && notSents.Any())
                    foreach (var notSent in notSents)
                    {
                        if (token.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();
                        doneTask++;
                        var item = await CashiersLogBusiness.GetFromDatabaseAsync(contextGuid, notSent, token, tranName);
                        // Entries already Delivered or ServerSaved are skipped with an information
                        // note; any other status is resent.
                        if (item.ServerStatus != ServerStatusForClient.Delivered && item.ServerStatus != ServerStatusForClient.ServerSaved)
                        {
                            if (token.IsCancellationRequested)
                                return res.AddErrorTokenIsCancelled();
                            // Resends use EnSystem.ActivationCore and no master operation, so they
                            // start at once without waiting on another result.
                            sendTasks.Add(Task.Run(() => item.Send2ServerAsync(token, EnSystem.ActivationCore, null), token));
                            // This is a sliding window. With 25 pending and a limit of 20, the
                            // 20th add waits for one task to finish and removes it, and each later
                            // add does the same, so no more than 20 run at once.
                            if (sendTasks.Count >= maxParalelTask)
                            {
                                var completedTask = await Task.WhenAny(sendTasks);
                                res.AddReturnedValue(await completedTask);
                                sendTasks.Remove(completedTask);
                            }
                        }
                        else
                            res.AddInformation("current status on database is delivered!\r\nEntityType: CashierLog \r\n" + $"EntityGuid:{item?.Guid ?? Guid.Empty}");
                    }

                // Waits for the tasks still in the window, up to maxParalelTask of them, and
                // merges their results.
                res.AddReturnedValue(await Task.WhenAll(sendTasks));
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                sendTasks = null;
            }
            catch (OperationCanceledException e)
            {
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Line:{line}");
                res.AddReturnedValue(e);
            }
            return res;
        }


        /// <summary>
        /// Pushes this entry to the server and records the reply. When a master operation result is
        /// given, it first waits for it and aborts if that operation reported false.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, TaskCompletionSource<bool> masterOperarationResult, Priority priority = Priority.High)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (masterOperarationResult != null)
                    if ((await masterOperarationResult.Task) == false)
                        return ret.AddError("master operation failed!");

                // Cancels any earlier send of this instance still holding or waiting on the send
                // guard, then creates a fresh source for this send.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var sendTokenCancellationToken = _sendToken.Token;
                // The guard observes both the caller's token and this send's own token, so either
                // can abort the wait.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, awaitOnSemaphore: true, "CashierLogBusiness/Send2ServerAsync", 60000, token, sendTokenCancellationToken))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The entry is mapped to its web form and wrapped in a one-item list, because
                    // the save request is generated from a list.
                    var webLog = new List<WebCashierLog>()
                  {
                     await CashierLogMapper.Instance.MapAsync( ContextGuid, this, new WebCashierLog(),"",token)
                  };
                    var paks = PacketParser.Entities.WebCashierLog.GenerateSaveRequest(webLog);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The waiter is keyed by this entry's Guid and created before the packets are
                    // sent below.
                    using (CashierLogWaiter waiter = new CashierLogWaiter(WebContextHolder.GetWebContextHolder(ContextGuid),this.Guid, dis.Token))
                    {
                        // Sending runs in the background while the current flow waits on the
                        // waiter for the server's reply.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var rr = await waiter.WaitForSaveResponse("cashierLogWaiter");
                        ret.AddReturnedValue(rr);

                        // The reply is stored locally only when waiting produced no error and the
                        // reply has a value.
                        if (ret.HasError == false)
                        {
                            if (rr?.value != null)
                                ret.AddReturnedValue(await SetSaveResultAsync(rr.value, token));
                        }

                    }
                }

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;

        }
        /// <summary>
        /// Maps this entry's SanadType to a Document, with the same exception for unmapped types as
        /// the static overload.
        /// </summary>
        public Document GetDocument()
        {
            return GetDocument(SanadType);
        }


        /// <summary>
        /// Maps nine EnLog values one-to-one onto the Document values of the same name. Any other
        /// value, such as the transaction or cheque log types used above, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Document GetDocument(EnLog factorType)
        {
            try
            {
                switch (factorType)
                {
                    case EnLog.SalesInvoice:
                        return Document.SalesInvoice;
                    case EnLog.Backing:
                        return Document.Backing;
                    case EnLog.Consumption:
                        return Document.Consumption;
                    case EnLog.ConsumptionBack:
                        return Document.ConsumptionBack;
                    case EnLog.PishFactor:
                        return Document.PishFactor;
                    case EnLog.ConsumptiveReturnPurchase:
                        return Document.ConsumptiveReturnPurchase;
                    case EnLog.PurchaseInvoice:
                        return Document.PurchaseInvoice;
                    case EnLog.ProductReturnPurchase:
                        return Document.ProductReturnPurchase;
                    case EnLog.WarehouseAllocation:
                        return Document.WarehouseAllocation;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(factorType));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }

}
