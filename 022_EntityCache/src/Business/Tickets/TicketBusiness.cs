/*
 * Represents a ticket (title, description, sender, part, status and priority) and runs its
 * validation, persistence and server synchronisation against the per-context cache that
 * ClsCache.GetCache resolves from ContextGuid. Save, status change and detail save each take the
 * process-wide _databaseSemaphore. Each opens a transaction of its own when no transaction name is
 * passed and hands the outcome to ClsCache.TransactionDestiny in a finally block. SaveDetailAsync
 * is the combined path: it loads and validates the master ticket, validates the detail, saves the
 * master, applies file changes to the detail and saves the detail. After the transaction it may
 * push the master to the server. Most operations gather results and caught exceptions in
 * ReturnedSaveFuncInfo, while the lookup helpers log and rethrow.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using EntityCache.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Ticket;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Tickets
{
    public partial class TicketBusiness : BaseBusiness<TicketBusiness>, ITicket, ISyncFromClient2Server<TicketBusiness>, IFileAttachment, PacketParser.Entities.Interfaces.IDeliverableEntity
    {

        #region Event


        /// <summary>
        /// Raised through TicketChanged; subscribers receive a null sender and the list of changed
        /// tickets, and return a Task.
        /// </summary>
        public event Func<object, List<TicketBusiness>, Task> OnTicketChanged;

        /// <summary>
        /// Passes null as the sender to PacketParser.Utilities.RaiseEvent, so callers await
        /// whatever that helper returns for the subscribers.
        /// </summary>
        public Task TicketChanged(List<TicketBusiness> detBusiness, CancellationToken token = default)
            => PacketParser.Utilities.RaiseEvent(OnTicketChanged, null, detBusiness, token);

        #endregion
        /// <summary>
        /// Static with a count of one, so it is shared by every TicketBusiness instance and by the
        /// static methods. SaveAsync, ChangeStatusAsync and SaveDetailAsync hold it one at a time
        /// across all tickets and contexts in the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Files queued by AddFileAsync, exposed read-only through AddedFiles; only this instance's
        /// methods change the list.
        /// </summary>
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        /// <summary>
        /// Files queued by RemoveFileAsync, exposed read-only through RemovedFiles.
        /// </summary>
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
        public Guid Guid { get; set; }

        /// <summary>
        /// Key passed to ClsCache.GetCache by the members that reach the database, repository or
        /// buffer, so it must be set before any of them run; the constructor sets it.
        /// </summary>
        public override string ContextGuid { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of Newtonsoft serialisation; SaveAsync and SetSaveResultAsync
        /// reset it to DateTime.Now.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public DateTime Modified { get; set; } = DateTime.Now;


        /// <summary>
        /// Formats only the time of day of DateM on a 24-hour clock, for example 14:05 for five
        /// past two in the afternoon; not serialised.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DateM2Time
        {
            get
            {
                return DateM.ToString("HH:mm");
            }
        }


        [Newtonsoft.Json.JsonIgnore]
        public bool Status { get; set; } = true;

        public TicketTargetEnum SourceType { get; set; }

        public Guid SourceGuid { get; set; }

        public string Title { get; set; }
        public int Number { get; set; }

        public DateTime DateM { get; set; } = DateTime.Now;

        /// <summary>
        /// Recomputed from DateM through Calendar.MiladiToShamsi on every read; nothing is stored.
        /// </summary>
        public string DateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }
        public string Description { get; set; }

        public Guid PartGuid { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public short StatusId { get; set; }

        public Guid? ReferenceGuid { get; set; }

        public Priority Priority { get; set; }

        /// <summary>
        /// Always Targets, whatever the ticket's own fields hold.
        /// </summary>
        public FileManagement_Parts Part
        {
            get
            {
                return FileManagement_Parts.Targets;
            }
        }

        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;

        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;

        /// <summary>
        /// Looked up on each access, so it follows whatever cache ClsCache currently holds for
        /// ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;


        public TicketBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        #region IEditable

        /// <summary>
        /// Returns the ticket repository of this ticket's context cache, the same object the save
        /// and read methods below use.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.Ticket;
        }

        #endregion


        #region Validation
        /// <summary>
        /// Checks the fields in turn and records every failure instead of stopping at the first, so
        /// one call can report several errors at once. It runs synchronously and returns an already
        /// completed task.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();
                try
                {
                    // The cache source decides whether the status rule at the end applies.
                    var s = ClsCache.GetCache(ContextGuid).Source;

                    if (SourceType == TicketTargetEnum.Unknown)
                    {
                        returnedInfo.AddError("لطفا جنس ارسال کننده را مشخص نمایید");
                    }
                    if (string.IsNullOrEmpty(Title))
                    {
                        returnedInfo.AddError("لطفا عنوان را وارد نمایید");
                    }
                    if (PartGuid == Guid.Empty)
                    {
                        returnedInfo.AddError("لطفا بخش را مشخص نمایید");
                    }
                    if (string.IsNullOrEmpty(Description))
                    {
                        returnedInfo.AddError("لطفا شرح درخواست را وارد نمایید");
                    }
                    if (SourceGuid == Guid.Empty)
                    {
                        returnedInfo.AddError("لطفا فرستنده را مشخص نمایید");
                    }
                    // StatusId must be positive only when the cache source is Customer; other
                    // sources may save with a zero status.
                    if (StatusId <= 0 && s == ENSource.Customer)
                    {
                        returnedInfo.AddError("وضعیت جاری معتبر نمی باشد");
                    }
                }
                catch (Exception ex)
                {
                    // An unexpected exception is logged and folded into the result, so callers see
                    // HasError instead of an exception.
                    Log.Error(ex, "");
                    returnedInfo.AddReturnedValue(ex);
                }
                return Task.FromResult(returnedInfo);
            }
        }

        #endregion
        #region Save

        /// <summary>
        /// Validates this ticket and writes it through the ticket repository. An empty tranName
        /// makes the method own a fresh transaction named by a new Guid. A supplied name means the
        /// caller owns the transaction, and nothing begins or finishes it here. Pass
        /// awaitOnSemaphore false only when the caller already holds _databaseSemaphore, as
        /// SaveDetailAsync does.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            using (new JaegerMonitor())
            {
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    using (var returnedSemaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore: awaitOnSemaphore, token: token))
                    {
                        // A cancelled token is reported as an error result rather than thrown.
                        if (returnedSemaphore.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        // Modified is stamped before validation, so it changes even when
                        // validation then fails.
                        Modified = DateTime.Now;
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                        // Validation errors stop the write. With an owned transaction, the finally
                        // block then passes HasError true to TransactionDestiny.
                        if (res.HasError)
                        {
                            return res;
                        }

                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Ticket.SaveAsync(this, 1, token, tranName));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on success, on failure and on early return alike. It hands the error
                    // state to ClsCache.TransactionDestiny, so the owned transaction is finished
                    // according to res.
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
                    }
                }
                return res;
            }
        }
        /// <summary>
        /// Instance shortcut that forwards this ticket's ContextGuid and Guid to the static
        /// overload.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeStatusAsync(short statusId, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            return ChangeStatusAsync(this.ContextGuid, Guid, statusId, awaitOnSemaphore, token, tranName);
        }

        /// <summary>
        /// Passes guid and statusId to the repository's ChangeStatusAsync without loading or
        /// validating the ticket. It follows the same semaphore, cancellation and owned-transaction
        /// rules as SaveAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, Guid guid, short statusId, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            using (new JaegerMonitor())
            {
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    using (var returnedSemaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore: awaitOnSemaphore, token: token))
                    {
                        if (returnedSemaphore.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Ticket.ChangeStatusAsync(guid, statusId, token, tranName));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
                    }
                }
                return res;
            }
        }
        /// <summary>
        /// Saves a ticket detail together with its master ticket in one transaction, then
        /// optionally sends the master to the server. Every option (semaphore waiting, sending,
        /// credentials, timeout, priority, file changes) comes from config.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveDetailAsync(string contextGuid
            , TicketDetailSaveConfig config
            , CancellationToken token = default, string tranName = "")
        {
            // A null config is rejected before any transaction or semaphore is taken, so this case
            // throws instead of returning an error result.
            if (config == null)
            {
                throw new ArgumentException("config");
            }

            using (new JaegerMonitor())
            {
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    // Sending is switched off here when the cache buffer is disabled, so the later
                    // send check needs only this flag and the login state.
                    config.SendToServer = config.SendToServer && ClsCache.GetCache(contextGuid).BufferEnable;
                    using (var returnedSemaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore: config.AwaitOnSemaphore, token: token))
                    {
                        if (returnedSemaphore.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        // When only the detail's MasterGuid is known, the master is loaded; a
                        // MasterTicket already set in config is kept as given.
                        if (config.TicketDetail.MasterGuid != Guid.Empty && config.MasterTicket == null)
                        {
                            config.MasterTicket = await TicketBusiness.GetAsync(contextGuid, config.TicketDetail.MasterGuid, token, tranName);
                        }
                        // Covers both an empty MasterGuid and a lookup that found nothing. The
                        // exception is caught below and becomes an error in res.
                        if (config.MasterTicket == null)
                        {
                            throw new ArgumentException("MasterTicket");
                        }
                        // Master and detail are both validated before anything is written, so an
                        // invalid detail does not leave a saved master behind.
                        res.AddReturnedValue(await ((TicketBusiness)config.MasterTicket).CheckValidationAsync(token, tranName));
                        if (res.HasError)
                        {
                            return res;
                        }

                        res.AddReturnedValue(await ((TicketDetBusiness)config.TicketDetail).CheckValidationAsync(token, tranName));
                        if (res.HasError)
                        {
                            return res;
                        }

                        // awaitOnSemaphore is false because this method already holds
                        // _databaseSemaphore, which admits only one holder. The shared tranName
                        // keeps the master and detail writes in one transaction.
                        res.AddReturnedValue(await ((TicketBusiness)config.MasterTicket).SaveAsync(config.System, awaitOnSemaphore: false, token: token, tranName: tranName));
                        if (res.HasError)
                        {
                            return res;
                        }
                        // File additions and removals are applied to the detail before its save,
                        // so they are in place when the detail is written.
                        if (config.AddedFiles?.Any() == true)
                        {
                            foreach (var file in config.AddedFiles)
                            {
                                await ((TicketDetBusiness)config.TicketDetail).AddFileAsync((FileInfoBusiness)file);
                            }
                        }
                        if (config.RemovedFiles?.Any() == true)
                        {
                            foreach (var file in config.RemovedFiles)
                            {
                                await ((TicketDetBusiness)config.TicketDetail).RemoveFileAsync((FileInfoBusiness)file);
                            }
                        }
                        // The detail is saved with changeMaster true, again without waiting on the
                        // semaphore already held here.
                        res.AddReturnedValue(await ((TicketDetBusiness)config.TicketDetail).SaveAsync(config.System, changeMaster: true, awaitOnSemaphore: false, token: token, tranName: tranName));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // The owned transaction is finished first; any sending below happens only
                    // after that.
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
                    }
                    // Sends only when nothing failed, sending survived the buffer check above, and
                    // the buffer login reports Success.
                    if (!res.HasError && config.SendToServer && ClsCache.GetCache(contextGuid).BufferLoginState.Status == EnLoginResult.Success)
                    {
                        if (config.AwaitForSendToServer)
                        {
                            res.AddReturnedValue(await ((TicketBusiness)config.MasterTicket).Send2ServerAsync(config.CustomerUserName, config.CustomerPassword, config.Timeout, token, config.PriorityOfSendToServer));
                        }
                        else
                        {
                            // Fire-and-forget: the send's result is not added to res, and this
                            // method returns without waiting for it.
                            _ = Task.Run(() => ((TicketBusiness)config.MasterTicket).Send2ServerAsync(config.CustomerUserName, config.CustomerPassword, config.Timeout, token, config.PriorityOfSendToServer));
                        }
                    }
                }

                return res;
            }
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(string customerUserName, string customerPassword, int timeout, CancellationToken token, Priority priority)
        {
            using (new JaegerMonitor())
            {
                await Task.CompletedTask;
                return new ReturnedSaveFuncInfo();
            }
        }

        /// <summary>
        /// Queues the record for the server on the company's own buffer; the answer comes back
        /// through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                // A missing cache or a disabled buffer returns an error result instead of
                // throwing.
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError(system, "کش آنلاین نیست");
                // Maps this ticket to a WebTicket, wraps it as the only item of a save request and
                // queues it with the given priority. Mapping or sending exceptions are logged and
                // returned in ret.
                ret.AddReturnedValue(await cache.SendData(WebTicket.GenerateSaveRequest(new List<WebTicket> { await ToWebItemAsync(token) }), priority));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Uses the shared TicketMapper instance to fill a new WebTicket from this ticket for its
        /// context.
        /// </summary>
        public Task<WebTicket> ToWebItemAsync(CancellationToken token)
        {
            return TicketMapper.Instance.MapAsync(ContextGuid, this, new WebTicket(), token: token);
        }

        /// <summary>
        /// Instance entry that forwards to the static ResendNotSentsAsync with the supplied
        /// contextGuid, not this ticket's own ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// An empty guid returns null without touching the repository; any other guid goes to the
        /// repository's database read.
        /// </summary>
        public static Task<TicketBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid != Guid.Empty)
            {
                return ClsCache.GetCache(contextGuid).CacheRepository.Ticket.GetFromDatabaseAsync(guid, token, tranName);
            }
            return Task.FromResult((TicketBusiness)null);
        }

        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                // A missing cache or sync instance leaves this null rather than throwing, and the
                // finally block then skips the status update.
                ISendData2Server trmSent2ServerInstance = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Ticket;
                try
                {
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // Sets the sync instance's status and short message from res: Fail when an
                    // error was recorded, Done otherwise.
                    if (trmSent2ServerInstance != null)
                    {
                        if (res.HasError)
                        {
                            trmSent2ServerInstance.ShortMessage = "با شکست مواجه شد";
                            trmSent2ServerInstance.Status = SyncStatus.Fail;
                        }
                        else
                        {
                            trmSent2ServerInstance.ShortMessage = "با موفقیت انجام شد.";
                            trmSent2ServerInstance.Status = SyncStatus.Done;
                        }
                    }
                }
                return res;
            }
        }

        #endregion
        #region Set Save Result

        /// <summary>
        /// Stores the server's answer to an earlier send through the repository's ISyncRepository
        /// SetSaveResult, passing tryCount (10 by default) straight through.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                bool autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                try
                {
                    // Modified is stamped before the result is stored.
                    Modified = DateTime.Now;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ((ISyncRepository<TicketBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.Ticket).SetSaveResult(item, token, tryCount, tranName));
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is returned in ret without being logged; other exceptions are
                    // logged first.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Only an owned transaction is finished here, with ret's error state deciding
                    // its outcome.
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    }
                }
                return ret;
            }
        }

        #endregion
        #region GetRelated

        /// <summary>
        /// Builds an unsaved ticket for a new request: a fresh Guid, the current time for DateM and
        /// Modified, Normal priority, and an Employee source with the given sourceGuid. Title,
        /// Description and PartGuid are left empty, so CheckValidationAsync rejects the ticket
        /// until they are filled.
        /// </summary>
        public static TicketBusiness GenerateDefault(string contextGuid, Guid sourceGuid)
        {
            try
            {
                return new TicketBusiness(contextGuid)
                {
                    ChangeStatus = EntityChangeSt.None,
                    ContextGuid = contextGuid,
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    Priority = Priority.Normal,
                    SourceType = TicketTargetEnum.Employee,
                    SourceGuid = sourceGuid,
                    Status = true
                };
            }
            catch (Exception ex)
            {
                // Construction failures are logged and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Resolves the sender's display name from SourceType: Cashier reads CashierBusiness and
        /// Employee reads TafsilBusiness. A record that is not found yields null.
        /// </summary>
        public async Task<string> GetSourceNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                switch (SourceType)
                {
                    case TicketTargetEnum.Cashier:
                        return (await CashierBusiness.GetAsync(ContextGuid, SourceGuid, token, tranName))?.Name;
                    case TicketTargetEnum.Employee:
                        return (await TafsilBusiness.GetAsync(ContextGuid, system, SourceGuid, tranName, token))?.Name;
                    // Any other SourceType, Unknown included, throws NotSupportedException, which
                    // the catch block logs and rethrows.
                    default:
                        throw new NotSupportedException();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Reads through the cache repository's GetAsync; unlike GetFromDatabaseAsync, it passes an
        /// empty guid straight on.
        /// </summary>
        public static Task<TicketBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Ticket.GetAsync(guid, token, tranName);
        }



        /// <summary>
        /// Returns null without a lookup when no part is set; lookup errors are logged and
        /// rethrown.
        /// </summary>
        public async Task<TicketPartBusiness> GetPartAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (PartGuid == Guid.Empty)
                {
                    return null;
                }
                return await TicketPartBusiness.GetAsync(ContextGuid, PartGuid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Delegates to BaseFileAttachmentBusiness with the pending-add list that AddedFiles
        /// exposes.
        /// </summary>
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.AddFileAsync(file, _addedFileList);
        }

        /// <summary>
        /// Delegates to BaseFileAttachmentBusiness with the pending-remove list that RemovedFiles
        /// exposes.
        /// </summary>
        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.RemoveFileAsync(file, _removedFileList);
        }

        /// <summary>
        /// Returns report rows matching the TicketFilter, straight from the context's ticket
        /// repository.
        /// </summary>
        public static Task<IEnumerable<TicketReportBusiness>> GetAllAsync(string contextGuid, TicketFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Ticket.GetAllAsync(filter, token, tranName);
        }
    }
        #endregion
}
