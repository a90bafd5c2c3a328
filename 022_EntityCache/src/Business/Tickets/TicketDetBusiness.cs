/*
 * Holds one message (a detail entry) of a ticket and handles its validation, save, server sync and
 * attachment lists. A save takes a static semaphore, opens a transaction when no name is supplied,
 * validates and writes the entry, attaches any pending files, and may reopen the parent ticket,
 * all in that transaction. The reply path saves first and sends to the server only after that
 * transaction has finished without errors. Server answers come back through SetSaveResultAsync in
 * a transaction of their own. The static readers load entries for a ticket or a filter, and
 * GetAllAsync orders a ticket's entries by date and colors them by sender.
 */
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
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Tickets
{
    public class TicketDetBusiness : BaseBusiness<TicketDetBusiness>, ITicketDet, ISyncFromClient2Server<TicketDetBusiness>, IFileAttachment
    {

        #region Field

        /// <summary>
        /// Cache for GetCashierAsync: it is filled on the first successful lookup and never
        /// refreshed, so a later change to CashierGuid is not reflected here.
        /// </summary>
        private CashierBusiness _cashier;
        /// <summary>
        /// Pending attachment changes, filled by AddFileAsync and RemoveFileAsync and written by
        /// SaveAsync only when the system is Main.
        /// </summary>
        readonly List<FileInfoBusiness> _addedFileList = [];
        readonly List<FileInfoBusiness> _removedFileList = [];
        #endregion

        #region Event
        /// <summary>
        /// Raised by StatusChanged with a null sender and the list of entries passed to it.
        /// </summary>
        public event Func<object, List<TicketDetBusiness>, Task> OnStatusChange;

        #endregion


        #region Properties


        public Guid MasterGuid { get; set; }


        public Guid Guid { get; set; } = Guid.NewGuid();
        public override string ContextGuid { get; set; }


        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;


        public bool IsSeen { get; set; }




        public TicketTargetEnum SourceType { get; set; }
        public Guid SourceGuid { get; set; }
        public string Description { get; set; }
        public Guid TargetGuid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on every read; it has no setter, so change DateM to change it.
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToShamsi(DateM); } }
        public ServerStatusForClient ServerStatus { get; set; }



        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
        public Guid? CashierGuid { get; set; }


        public TicketMetaData MetaData { get; set; }

        [JsonIgnore]
        public string Time => Calendar.DateToFormatTime(DateM);


        /// <summary>
        /// Set only by CalculateColor and left out of JSON, so an entry that is not loaded through
        /// the per-ticket GetAllAsync keeps the default colors.
        /// </summary>
        [JsonIgnore]
        public Color BackColor { get; private set; }

        [JsonIgnore]

        public Color ForeColor { get; private set; }


        public FileManagement_Parts Part => FileManagement_Parts.Ticket;

        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;

        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;

        /// <summary>
        /// Looked up from the context cache on every access instead of being stored on the entry.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;


        #endregion

        #region public Function
        public TicketDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public Task StatusChanged(List<TicketDetBusiness> detBusiness)
        {
            return PacketParser.Utilities.RaiseEvent(OnStatusChange, null, detBusiness);
        }

        #endregion

        #region private Functions

        /// <summary>
        /// Checks every rule and does not stop at the first failure, so the result can carry up to
        /// four errors, one per empty field. It always returns a completed task and never awaits.
        /// </summary>
        internal Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var returnValue = new ReturnedSaveFuncInfo();
            try
            {
                if (SourceType == TicketTargetEnum.None)
                    returnValue.AddError("لطفا جنس ارسال کننده را مشخص نمایید");

                if (string.IsNullOrEmpty(Description))
                    returnValue.AddError("لطفا شرح درخواست را وارد نمایید");

                if (SourceGuid == Guid.Empty)
                    returnValue.AddError("لطفا فرستنده را مشخص نمایید");

                if (TargetGuid == Guid.Empty)
                    returnValue.AddError("لطفا دریافت کننده ها را مشخص نمایید");


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnValue.AddReturnedValue(ex);
            }
            // Any exception is logged and stored in the result, so callers only need to check
            // HasError.
            return Task.FromResult(returnValue);
        }

        /// <summary>The reply window's check (033 FrmTicketDet): the same rules as the save runs.</summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool showMessage)
            => CheckValidationAsync(CancellationToken.None, "");
        #endregion

        #region Save

        /// <summary>
        /// The reply window's save (033 FrmTicketDet): the message is filed under the ticket, saved with the
        /// ticket's reopening (changeMaster), then queued for the server when send2server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, Guid ticketGuid, bool send2server, CancellationToken token)
        {
            MasterGuid = ticketGuid;
            // Passes changeMaster = true and awaitOnSemaphore = true with no transaction name, so
            // the save opens its own transaction and finishes it before this method goes on.
            var res = await SaveAsync(system, true, true, token);
            // The send comes after the save's transaction has been finished, so a send error is
            // added to the result but does not undo the save.
            if (!res.HasError && send2server)
                res.AddReturnedValue(await Send2ServerAsync(token, system, Priority.Normal));
            return res;
        }

        /// <summary>
        /// With an empty tranName this method owns its transaction. Given a name, it joins the
        /// caller's transaction and leaves committing or rolling back to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool changeMaster, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            try
            {


                // One static semaphore guards every save in the process. The guard is declared
                // inside the try block, so it is released before the finally's transaction call
                // runs.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "TiketDetBusiness/Send2ServerAsync", token: token);
                if (dis.Token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                // Set once the guard is held and the token is not cancelled, so a cancelled wait
                // returns without the finally touching any transaction.
                transactionHasBeenCreated = true;


                // Validation runs inside the transaction, so a failure returns early and the
                // finally gets HasError = true.
                res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketDet.SaveAsync(this, 1, token, tranName));
                if (res.HasError)
                {
                    return res;
                }
                // The file lists are stamped with this entry's Guid only after the entry has been
                // written, so the attachments point to a saved record. On other systems the
                // pending lists are left unsaved.
                if (AddedFiles?.Any() == true || RemovedFiles?.Any() == true)
                {
                    if (system == EnSystem.Main)
                    {
                        if (AddedFiles?.Any() == true)
                            foreach (var item in AddedFiles)
                            {
                                item.EntityGuid = Guid;
                            }

                        if (RemovedFiles?.Any() == true)
                            foreach (var item in RemovedFiles)
                            {
                                item.EntityGuid = Guid;
                            }
                        res.AddReturnedValue(await BaseFileAttachmentBusiness.SaveAsync(ContextGuid, AddedFiles, RemovedFiles, token));
                    }
                }

                if (res.HasError)
                {
                    return res;
                }

                // Reopens the parent ticket. For example, if the ticket's StatusId equals its
                // part's EndStatusId, the ticket is moved to StartStatusId. A ticket in any other
                // status is left unchanged.
                if (changeMaster)
                {

                    var master = await TicketBusiness.GetAsync(ContextGuid, MasterGuid, token, tranName);
                    // A missing ticket or part ends the save without an error, so the entry itself
                    // is still committed.
                    if (master == null)
                        return res;
                    var part = await master.GetPartAsync(token, tranName);
                    if (part == null)
                        return res;
                    if (master.StatusId == part.EndStatusId)
                    {
                        // The flag passed here is the inverse of awaitOnSemaphore, and the call
                        // joins the same transaction through tranName.
                        res.AddReturnedValue(await master.ChangeStatusAsync(part.StartStatusId, !awaitOnSemaphore, token, tranName));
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
                // Only an owned transaction is finished here. Its outcome follows res.HasError,
                // which includes errors from validation, saving, files, the status change or a
                // caught exception.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));

                }
            }
            return res;
        }



        #endregion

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
                // Returns an error and sends nothing when the context has no cache or its buffer
                // is disabled.
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError(system, "کش آنلاین نیست");
                // Maps this entry to a WebTicketDet, wraps it as the only item of a save request
                // and hands it to the cache's send queue with the given priority.
                ret.AddReturnedValue(await cache.SendData(WebTicketDet.GenerateSaveRequest(new List<WebTicketDet> { await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketDetMapper.Instance.MapAsync(ContextGuid, this, new WebTicketDet(), token: token) }), priority));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #region Send to server

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(EnSystem system, string customerUserName, string customerPassword, int timeout, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Instance wrapper that forwards to the static version; it does not read the instance's
        /// own state.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        #endregion

        #region New Functions
        public static Task<TicketDetBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Returns null for an empty Guid without touching the cache.
            if (guid == Guid.Empty)
            {
                return Task.FromResult(default(TicketDetBusiness));
            }
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Created with one permit, so only one holder at a time across all instances and contexts.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new(1, 1);
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor();
            var tryCount = 0;
            var retFunc = new ReturnedSaveFuncInfo();

            // Both ?. operators can yield null here; the finally then skips the status update.
            var sendData2ServerInstance = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.TicketDet;
            try
            {
                // Returns with no error, so the finally marks the sync instance as a success.
                return retFunc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Line iS Error :{tryCount} ,ClsCache.GetCache(contextGuid) : {ClsCache.GetCache(contextGuid) == null}");
                retFunc.AddReturnedValue(retFunc);
            }
            finally
            {
                // Records the outcome on the shared sync instance: failure when HasError is set,
                // success otherwise.
                if (sendData2ServerInstance != null)
                {
                    if (retFunc.HasError)
                    {
                        sendData2ServerInstance.ShortMessage = "با شکست مواجه شد";
                        sendData2ServerInstance.Status = SyncStatus.Fail;
                    }
                    else
                    {
                        sendData2ServerInstance.ShortMessage = "با موفقیت انجام شد.";
                        sendData2ServerInstance.Status = SyncStatus.Success;
                    }
                }

            }
            return retFunc;
        }
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.TicketDet;
        }
        /// <summary>
        /// Opens its own transaction when tranName is empty and passes tryCount straight to the
        /// repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var mon = new JaegerMonitor();

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketDet.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                // The monitor is not a using declaration, so it is disposed here, before the owned
                // transaction is finished.
                mon.Dispose();
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        public static Task<TicketDetBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAsync(guid, token, tranName);
        }
        public async Task<string> GetSourceNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Only Cashier and Tafsil sources resolve. Any other SourceType throws
                // NotImplementedException, which is logged and rethrown. A lookup that finds
                // nothing yields null.
                switch (SourceType)
                {
                    case TicketTargetEnum.Cashier:
                        return (await CashierBusiness.GetAsync(ContextGuid, SourceGuid, token, tranName))?.Name;
                    case TicketTargetEnum.Tafsil:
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

        public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // A null or empty CashierGuid returns null without a lookup. A lookup that returns
                // null is not cached, so the next call tries again.
                if ((CashierGuid ?? Guid.Empty) == Guid.Empty)
                    return null;
                if (_cashier == null)
                {
                    _cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid.Value, token, tranName);
                }
                return _cashier;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Adding and removing only update the pending lists; nothing is stored until SaveAsync.
        /// </summary>
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.AddFileAsync(file, _addedFileList);
        }
        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return BaseFileAttachmentBusiness.RemoveFileAsync(file, _removedFileList);
        }


        public static async Task<IEnumerable<TicketDetBusiness>> GetAllAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(masterGuid, token, tranName);

                // Sorting by DateM before coloring means the sender of the earliest message gets
                // the first color.
                var calulatedList = list?.OrderBy(q => q.DateM);
                CalculateColor(calulatedList);
                return calulatedList;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static Task<IEnumerable<TicketReportBusiness>> GetAllAsync(string contextGuid, TicketDetFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(filter, token, tranName);
        }


        /// <summary>
        /// Gives every entry from the same SourceGuid the same colors. GroupBy keeps the order in
        /// which senders first appear, so for senders A, B, A, sender A gets ordinal 1 and B gets
        /// ordinal 2.
        /// </summary>
        static void CalculateColor(IEnumerable<TicketDetBusiness> list)
        {

            try
            {
                // A null or empty list is left as it is.
                if (list == null || !list.Any())
                    return;
                var items = list.GroupBy(q => q.SourceGuid);
                var colorList = new ColorHolder().ColorList;
                int startIndex = 1;
                foreach (var item in items)
                {
                    // Single throws when no color has this ordinal or more than one does. The
                    // catch logs the exception, and later groups keep their default colors.
                    var cm = colorList.Single(q => q.Ordinal == startIndex);
                    foreach (var item2 in item)
                    {
                        item2.BackColor = cm.BackColor;
                        item2.ForeColor = cm.ForeColor;
                    }
                    startIndex++;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public static async Task<TicketReportBusiness> GetLastTicketAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {

                var list = await GetAllAsync(contextGuid, new TicketDetFilter { TafsilGuid = tafsilGuid }, token, tranName);
                // Returns the entry with the latest DateM, or null when the filter matches nothing
                // or the repository returns null.
                var lastItem = list?.OrderByDescending(q => q.DateM)?.FirstOrDefault();
                return lastItem;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public static async Task<TicketDetCountFilter> GetCountAsync(string contextGuid, TicketDetFilter filter, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.TicketDet.GetAllAsync(filter, token, tranName);
                list?.Where(q => q.CashierGuid == filter.CashierGuid);
                list?.Where(q => q.CashierGuid == filter.TafsilGuid);
                // Both counts take the length of the repository's result and fall back to 0 when
                // that result is null.
                return new TicketDetCountFilter
                {
                    TicketCount = list?.Count() ?? 0,
                    TicketOpenCount = list?.Count() ?? 0,

                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
