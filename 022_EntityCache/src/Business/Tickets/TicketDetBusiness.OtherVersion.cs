/*
 * Holds one ticket detail (a message on a master ticket) and runs its operations: validation, a
 * transactional save, lookups through the context's cache repository, and colouring of detail
 * lists by sender. SaveAsync runs under a static semaphore shared by every instance. It opens its
 * own transaction when the caller passes none, validates, saves the row, stores queued attachment
 * changes for the local system and can move the master ticket back to its part's start status.
 * Static readers resolve the cache from the context guid and hand the work to the TicketDet
 * repository. Attachments queued with AddFileAsync and RemoveFileAsync stay on the instance until
 * SaveAsync writes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Enums;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace EntityCache.Business.Tickets
{
    /// <summary>
    /// A ticket detail entity that also carries its persistence and query logic; every instance
    /// operation works on the cache selected by ContextGuid.
    /// </summary>
    public class TicketDetBusiness : BaseBusiness<TicketDetBusiness>, ITicketDet, IFileAttachment
    {
        /// <summary>
        /// Initial and maximum count of 1 lets one holder in at a time; the field is static, so
        /// saves from every instance and every context contend for the same slot.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Files queued by AddFileAsync, exposed read-only as AddedFiles and written out by
        /// SaveAsync after it stamps their EntityGuid.
        /// </summary>
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        /// <summary>
        /// Files queued by RemoveFileAsync, exposed as RemovedFiles and handed to the attachment
        /// save next to the added list.
        /// </summary>
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
        /// <summary>
        /// Set lazily by GetCashierAsync; once set, later calls return it without a new lookup,
        /// even if CashierGuid has changed since.
        /// </summary>
        private CashierBusiness _cashier;
        /// <summary>
        /// Raised through StatusChanged with a null sender and the list of affected details.
        /// </summary>
        public event Func<object, List<TicketDetBusiness>, Task> OnStatusChange;

        public Guid MasterGuid { get; set; }

        public override string ContextGuid { get; set; }

        public bool IsSeen { get; set; }

        public TicketTargetEnum SourceType { get; set; }

        public Guid SourceGuid { get; set; }

        public string Description { get; set; }

        public Guid TargetGuid { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Recomputed from DateM on every read through the calendar conversion, so it always
        /// matches DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        /// <summary>
        /// Each new instance gets a fresh identity at once, so attachments can be linked to it
        /// before the first save.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public DateTime Modified { get; set; } = DateTime.Now;

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public Guid? CashierGuid { get; set; }

        public TicketMetaData MetaData { get; set; }

        public bool Status { get; set; } = true;

        /// <summary>
        /// Display-only value derived from DateM and kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public string Time => Calendar.DateToFormatTime(DateM);

        /// <summary>
        /// Assigned only by CalculateColor; a detail that never went through it keeps the default
        /// Color.
        /// </summary>
        [JsonIgnore]
        public Color BackColor { get; private set; }

        [JsonIgnore]
        public Color ForeColor { get; private set; }

        /// <summary>
        /// The context guid picks the cache that DatabaseManager, GetRepository, SaveAsync and the
        /// other instance members resolve on each call.
        /// </summary>
        public TicketDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public FileManagement_Parts Part => FileManagement_Parts.Tiket;

        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;

        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;

        /// <summary>
        /// Resolved on each access, not stored, so it follows the current ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;

        public Task StatusChanged(List<TicketDetBusiness> detBusiness) => PacketParser.Utilities.RaiseEvent(OnStatusChange, null, detBusiness);

        /// <summary>
        /// Runs all four checks and adds every failure instead of stopping at the first, so a
        /// caller sees each missing field together; any exception goes into the result rather than
        /// being thrown.
        /// </summary>
        internal Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            using (var mon = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    if (SourceType == TicketTargetEnum.NotDefined)
                        res.AddError("لطفا جنس ارسال کننده را مشخص نمایید");
                    if (string.IsNullOrEmpty(Description))
                        res.AddError("لطفا شرح درخواست را وارد نمایید");
                    if (SourceGuid == Guid.Empty)
                        res.AddError("لطفا فرستنده را مشخص نمایید");
                    if (TargetGuid == Guid.Empty)
                        res.AddError("لطفا دریافت کننده ها را مشخص نمایید");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return Task.FromResult(res);
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool changeMaster, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            using (var monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                bool transactionHasBeenCreated = false;
                // An empty tranName means the caller has no open transaction, so this method opens
                // one under a fresh guid name and must also end it.
                var autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                    tranName = Guid.NewGuid().ToString();
                try
                {
                    // Waits up to 60000 ms for the shared semaphore; disposing the guard at the
                    // end of the using block gives the slot back.
                    using (var disp = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
                        "TiketDetBusiness/Send2ServerAsync", 60000, token))
                    {
                        // Leaves before any transaction is opened, so a cancelled call changes
                        // nothing.
                        if (disp.Token.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        // Set even when the caller's transaction is used; the finally block also
                        // checks autoTran, so a caller-owned transaction is never ended here.
                        transactionHasBeenCreated = true;
                        // Validation runs inside the transaction but before any write, so an
                        // invalid detail returns with nothing saved.
                        res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                        if (res.HasError)
                            return res;
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketDet.SaveAsync(this, 1, token, tranName));
                        if (res.HasError)
                            return res;
                        // Attachment changes are written only for EnSystem.Local; for any other
                        // system the queued files are left untouched.
                        if ((AddedFiles?.Any() ?? false) || (RemovedFiles?.Any() ?? false))
                        {
                            if (system == EnSystem.Local)
                            {
                                // Stamping EntityGuid ties each queued file to this detail's Guid
                                // before the attachment save.
                                if (AddedFiles?.Any() ?? false)
                                    foreach (var item in AddedFiles)
                                        item.EntityGuid = Guid;
                                if (RemovedFiles?.Any() ?? false)
                                    foreach (var item in RemovedFiles)
                                        item.EntityGuid = Guid;
                                res.AddReturnedValue(await BaseFileAttachmentBusiness.SaveAsync(ContextGuid, AddedFiles, RemovedFiles, token));
                            }
                        }
                        if (res.HasError)
                            return res;
                        // Reopens a closed ticket: when the master's StatusId equals its part's
                        // EndStatusId, the master is set back to StartStatusId. A missing master
                        // or part returns the current result with no error.
                        if (changeMaster)
                        {
                            var master = await TicketBusiness.GetAsync(ContextGuid, MasterGuid, token, tranName);
                            if (master == null)
                                return res;
                            var part = await master.GetPartAsync(token, tranName);
                            if (part == null)
                                return res;
                            if (master.StatusId == part.EndStatusId)
                                res.AddReturnedValue(await master.ChangeStatusAsync(part.StartStatusId, false, token, tranName));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // Ends only a transaction this call opened, passing whether any error was
                    // recorded, so the result of the whole save decides its outcome.
                    if (autoTran && transactionHasBeenCreated)
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
                }
                return res;
            }
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(EnSystem system, string customerUserName, string customerPassword, int timeout, CancellationToken token)
        {
            using (var mon = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    return res;
                }
                catch (OperationCanceledException cex)
                {
                    res.AddReturnedValue(cex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }

        /// <summary>
        /// Hands off to the static overload with the contextGuid argument, not this instance's
        /// ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// An empty guid returns null at once without touching the cache.
        /// </summary>
        public static Task<TicketDetBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
                return Task.FromResult<TicketDetBusiness>(null);
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// The finally block reports the outcome on the context's TicketDet sync consumer: Failed
        /// with a failure message when res has an error, otherwise Successful. If the cache or its
        /// sync instance is missing, consumerDet is null and nothing is reported.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            using (var mon = new JaegerMonitor())
            {
                var line = 0;
                var res = new ReturnedSaveFuncInfo();
                // Resolved before the try so the finally block can still reach it.
                var consumerDet = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.TicketDet;
                try
                {
                    return res;
                }
                catch (Exception b)
                {
                    Log.Error(b, $"The Line iS Error :{line} ,ClsCache.GetCache(contextGuid) : {ClsCache.GetCache(contextGuid) == null}");
                    res.AddReturnedValue(res);
                }
                finally
                {
                    if (consumerDet != null)
                    {
                        if (res.HasError)
                        {
                            consumerDet.ShortMessage = "با شکست مواجه شد";
                            consumerDet.Status = SyncStatus.Failed;
                        }
                        else
                        {
                            consumerDet.ShortMessage = "با موفقیت انجام شد.";
                            consumerDet.Status = SyncStatus.Successful;
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Returns the context's TicketDet repository as the editable-delivery store for the base
        /// class.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository
                .TicketDet;
        }

        /// <summary>
        /// Uses the same auto-transaction pattern as SaveAsync but does not take the semaphore; the
        /// repository call receives tryCount as given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            JaegerMonitor mon = new JaegerMonitor();

            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Beginning the transaction inside the try means a failure there is recorded in
                // ret instead of escaping.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketDet.
                   SetSaveResult(item, token, tryCount, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The monitor is disposed by hand because it is not in a using block; the
                // transaction is ended after it.
                mon.Dispose();
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.
                        TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Unlike GetFromDatabaseAsync, there is no empty-guid guard; the repository gets the guid
        /// as it is.
        /// </summary>
        public static Task<TicketDetBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAsync(guid, token, tranName);

        /// <summary>
        /// Only Cashier and Cheque senders resolve; a Cheque sender is looked up as a Tafsil entry.
        /// A missing entity gives null, and any other SourceType throws NotImplementedException,
        /// which is logged and rethrown.
        /// </summary>
        public async Task<string> GetSourceNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                switch (SourceType)
                {
                    case TicketTargetEnum.Cashier:
                        return (await CashierBusiness.GetAsync(ContextGuid, SourceGuid, token, tranName))?.Name;
                    case TicketTargetEnum.Cheque:
                        return (await TafsilBusiness.GetAsync(ContextGuid, system, SourceGuid, tranName, token))?.Name;
                    default:
                        throw new NotImplementedException();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A null or empty CashierGuid returns null without caching anything; otherwise the first
        /// successful lookup is kept in _cashier.
        /// </summary>
        public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if ((CashierGuid ?? Guid.Empty) == Guid.Empty)
                    return null;
                return _cashier ??= await CashierBusiness.GetAsync(ContextGuid, CashierGuid.Value, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Queues the file in _addedFileList through the shared attachment helper; nothing is
        /// stored until SaveAsync.
        /// </summary>
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.AddFileAsync(file, _addedFileList);
        }

        /// <summary>
        /// Queues the file in _removedFileList; the deletion takes effect on the next SaveAsync for
        /// the local system.
        /// </summary>
        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.RemoveFileAsync(file, _removedFileList);
        }

        /// <summary>
        /// Sorts the master's details by DateM ascending and colours them before returning. The
        /// sorted sequence is lazy, but colours are set on the item objects themselves, so they
        /// hold on every enumeration. A null repository result returns null.
        /// </summary>
        public static async Task<IEnumerable<TicketDetBusiness>> GetAllAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {

            try
            {
                var t = await ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(masterGuid, token, tranName);
                var d = t?.OrderBy(q => q.DateM);
                CalculateColor(d);
                return d;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// A report query by filter, passed straight to the repository with no sorting or
        /// colouring.
        /// </summary>
        public static Task<IEnumerable<TicketReportBusiness>> GetAllAsync(string contextGuid, TicketDetFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// Groups by SourceGuid in order of first appearance and gives the n-th group the colour
        /// whose Ordinal is n, starting at 1. For senders A, B, A, both A items get ordinal 1 and B
        /// gets ordinal 2. If there are more senders than ordinals, Single throws; the error is
        /// logged, earlier groups keep their colours and the rest keep the default.
        /// </summary>
        private static void CalculateColor(IEnumerable<TicketDetBusiness> list)
        {
            try
            {
                if (list == null || !list.Any())
                    return;
                var grouped = list.GroupBy(q => q.SourceGuid);
                var colorManagerList = new ColorHolder().ColorList;
                var i = 1;
                foreach (var grpItem in grouped)
                {
                    var color = colorManagerList.Single(q => q.Ordinal == i);
                    foreach (var item in grpItem)
                    {
                        item.BackColor = color.BackColor;
                        item.ForeColor = color.ForeColor;
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Filters by tafsil, then takes the report row with the latest DateM; no match gives null.
        /// </summary>
        public static async Task<TicketReportBusiness> GetLastTicketAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var t = await GetAllAsync(contextGuid, new TicketDetFilter() { TafsilGuid = tafsilGuid }, token, tranName);
                var d = t?.OrderByDescending(q => q.DateM).FirstOrDefault();
                return d;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
        /// <summary>
        /// Both counts come from the list the repository returns for the filter; a null list gives
        /// 0 for each.
        /// </summary>
        public static async Task<TicketDetCountFilter> GetCountAsync(string contextGuid, TicketDetFilter filter, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(filter, token, tranName);
                lst?.Where(q => q.CashierGuid == filter.CashierGuid);
                lst?.Where(q => q.CashierGuid == filter.TafsilGuid);
                var d = new TicketDetCountFilter
                {
                    TicketCount = lst?.Count() ?? 0
                    ,
                    TicketOpenCount = lst?.Count() ?? 0
                };
                return d;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
