/*
 * ContactUsBusiness holds one contact record tied to a cache context through ContextGuid, and
 * every string setter normalizes its value with FixString. SaveAsync writes the record through the
 * context's contact repository inside a transaction, under a semaphore shared by all instances. If
 * buffering is enabled, SaveAsync then pushes the record to the server with Send2ServerAsync.
 * Send2ServerAsync maps the record to WebContactUs, queues the request packets and waits on a
 * ContactUsWaiter for the reply, which SetSaveResultAsync can later store under the same shared
 * semaphore. ResendNotSentsAsync walks the ids the repository reports as not sent, skips delivered
 * records, sends the rest with a bounded number of parallel tasks, and reports progress on the
 * context's sync status object.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using EntityCache.Business.Core;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public class ContactUsBusiness : BaseBusiness<ContactUsBusiness>, IContactUs, IDeliverableEntity
    {
        #region Fields

        /// <summary>
        /// The backing fields from here through _ip each hold the value a property setter got back
        /// from FixString, so they start null and the getters return them unchanged.
        /// </summary>
        private string _adddress;

        private string _codeMeli;

        private string _description;

        private string _email;

        private string _family;

        private string _fax;

        private string _message;

        private string _mob;

        private string _mob2;

        private string _nahveAshnaee;

        private string _name;

        private string _ostan;

        private string _sabegheKari;

        private string _senf;

        private string _shahrestan;

        private string _shoghl;

        private string _subject;

        private string _tahsilat;

        private string _tel;

        private string _tel2;

        private string _webSite;

        private string _zip;

        private string _ip;

        /// <summary>
        /// This semaphore belongs to one instance and has a count of 1, so each contact object runs
        /// only one Send2ServerAsync body at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Each Send2ServerAsync call cancels this source and replaces it. A newer send of the same
        /// object therefore signals cancellation to an older send that is still waiting or running.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Static, so it is shared by every ContactUsBusiness instance. SaveAsync and
        /// SetSaveResultAsync of any contact in the process pass through this single-count gate one
        /// at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion

        #region Properties

        /// <summary>
        /// Looked up on every access from the cache registered under ContextGuid, so ContextGuid
        /// must be set, as the constructor does, before this is used.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public override string ContextGuid { get; set; }

        public int ReferencedId { get; set; }

        public Guid Guid { get; set; }

        public string Address
        {
            get => _adddress;
            // Every string setter below stores the result of FixString rather than the raw value,
            // so reading a property back can differ from what was assigned.
            set => _adddress = value.FixString();
        }

        public string CodeMeli
        {
            get => _codeMeli;
            set => _codeMeli = value.FixString();
        }

        public DateTime? DateBirth { get; set; }

        public DateTime Modified { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Computed on each read by converting DateM with Calendar.MiladiToShamsi. Nothing is
        /// stored, so changing DateM changes this value at once.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string Description
        {
            get => _description;
            set => _description = value.FixString();
        }

        public string Email
        {
            get => _email;
            set => _email = value.FixString();
        }

        public string Family
        {
            get => _family;
            set => _family = value.FixString();
        }

        public string Fax
        {
            get => _fax;
            set => _fax = value.FixString();
        }

        public bool Jensiat { get; set; }

        public string JensiatString
        {
            get
            {
                // The false value maps to the first label and any true value to the second.
                if (Jensiat == false)
                    return "خانم";
                return "آقا";
            }
        }

        public string Message
        {
            get => _message;
            set => _message = value.FixString();
        }

        public string Mob
        {
            get => _mob;
            set => _mob = value.FixString();
        }

        public string Mob2
        {
            get => _mob2;
            set => _mob2 = value.FixString();
        }

        public string NahveAshnaee
        {
            get => _nahveAshnaee;
            set => _nahveAshnaee = value.FixString();
        }

        public string Name
        {
            get => _name;
            set => _name = value.FixString();
        }

        public string Ostan
        {
            get => _ostan;
            set => _ostan = value.FixString();
        }

        public string SabegheKari
        {
            get => _sabegheKari;
            set => _sabegheKari = value.FixString();
        }

        public string Senf
        {
            get => _senf;
            set => _senf = value.FixString();
        }

        public string Shahrestan
        {
            get => _shahrestan;
            set => _shahrestan = value.FixString();
        }

        public string Shoghl
        {
            get => _shoghl;
            set => _shoghl = value.FixString();
        }

        public string Subject
        {
            get => _subject;
            set => _subject = value.FixString();
        }

        public string Tahsilat
        {
            get => _tahsilat;
            set => _tahsilat = value.FixString();
        }

        public string Tel
        {
            get => _tel;
            set => _tel = value.FixString();
        }

        public string Tel2
        {
            get => _tel2;
            set => _tel2 = value.FixString();
        }

        public TypeContact Type { get; set; }

        public string WebSite
        {
            get => _webSite;
            set => _webSite = value.FixString();
        }

        public string Zip
        {
            get => _zip;
            set => _zip = value.FixString();
        }

        public string Ip
        {
            get => _ip;
            set => _ip = value.FixString();
        }

        /// <summary>
        /// The system argument is not used in this body. Errors and cancellation are collected into
        /// the returned ReturnedSaveFuncInfo rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Urgent)

        {
            using var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Cancelling the previous source before creating a new one means a later call
                // supersedes an earlier send of the same object that has not yet finished.
                _sendToken?.Cancel();
                _sendToken = new();
                var localToken = _sendToken.Token;

                // The guard gets both the caller's token and this call's local token. After each
                // await, the code checks dis.Token and stops with a cancelled error when it is
                // set.
                using (var dis = await _sendToServerSemaphore.GaurdAsync(true, $"{nameof(ContactUsBusiness)}/{nameof(Send2ServerAsync)}",
                           tokens: new[] { token, localToken }))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // The request packets are built from a one-item list holding this object
                    // mapped to WebContactUs.
                    var paks =
                        WebContactUs.GenerateSaveRequest(new List<WebContactUs> { await this.toWebItemAsync(token) });

                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter is keyed on this object's Guid and is created before the packets
                    // are queued below. Its wait observes dis.Token.
                    using (var waiter = new ContactUsWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid, dis.Token))
                    {
                        // The send is started with Task.Run and not awaited, so its own outcome is
                        // not observed here. The result that counts is the save response the
                        // waiter receives.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        ret.AddReturnedValue(await waiter.WaitForSaveResponse(nameof(ContactUsWaiter)));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without logging, while any other
                // exception is also logged.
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
        /// Builds a new WebContactUs from this object's fields through ContactUsMapper in this
        /// object's context.
        /// </summary>
        private Task<WebContactUs> toWebItemAsync(CancellationToken token)
        {
            return ContactUsMapper.Instance.MapAsync(ContextGuid, this, new WebContactUs(), token: token);
        }

        /// <summary>
        /// Saves this record and may then send it. The flow is: take the shared database semaphore,
        /// begin a transaction if none was supplied, save through the contact repository, end the
        /// owned transaction, and on success optionally send to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token,
            Priority priority, bool sendToServer, bool awaitOnSemaphore = true, int timeout = 60000,
            short tryCount = 10, string tranName = "",bool await4Send=false)

        {

            // An empty tranName means this call owns a transaction named with a fresh Guid and
            // finishes it in finally. A supplied name joins the caller's transaction, which this
            // method neither begins nor ends.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The send request is dropped when the context's buffer is disabled, so the
                // caller's flag alone does not trigger a send.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"ContactusBusiness/{nameof(SaveAsync)}",
                           tokens: new[] { token }))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                    // Set only once the guard has been passed. A cancellation caught at the first
                    // check therefore skips TransactionDestiny for a transaction that was never
                    // begun.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.SaveAsync(this, tryCount,
                        token, tranName));

                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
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
                // Whether any error was collected is passed along, so the owned transaction ends
                // according to the whole save result, including a failed begin.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName,
                            ret.HasError));


                // Sending happens only after the transaction has ended and only if no error was
                // collected, including one from ending the transaction. With await4Send the send
                // result is merged into ret; otherwise it runs in the background and its result is
                // discarded.
                if (!ret.HasError && sendToServer)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes the record by Guid. Unlike SaveAsync, this method does not take the shared
        /// database semaphore, and it uses the same owned-transaction rule based on an empty
        /// tranName.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default,
            string tranName = "")
        {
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

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.RemoveAsync(this.Guid, tryCount,
                    token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName,
                            ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Items are saved one after another, with no send awaited. An error on one item is merged
        /// into ret and the loop continues. Cancellation between items returns early, and items
        /// already saved stay saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token,
            Priority priority, IEnumerable<ContactUsBusiness> lst, bool sendtoServer,
            short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // A null or empty list returns an empty result with no error.
                if (lst == null || lst.Any() == false)
                    return ret;

                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendtoServer, tryCount: tryCount,
                 tranName: tranName,await4Send:false));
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
        /// Forwards straight to the contact repository of the given context, filtered by status.
        /// </summary>
        public static Task<IEnumerable<ContactUsBusiness>> GetAllAsync(string contextGuid, bool? status,
            CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAllAsync(status, token, tranName);

        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call site fails to compile. The body
        /// follows the same owned-transaction pattern as RemoveAsync.
        /// </summary>
        [Obsolete("Apply access implemented on client side",true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid,
            IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default,
            string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IContact.KeepRangeAsync(items,
                    tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(contextGuid, tranName,
                            ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Forwards to the repository's GetAsync. ResendNotSentsAsync uses GetFromDatabaseAsync
        /// instead.
        /// </summary>
        public static Task<ContactUsBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
            string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<ContactUsBusiness>> GetAllAsync(string contextGuid, TypeContact type,
            bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAllAsync(type, status, token, tranName);
        }

        /// <summary>
        /// A null status, the default, is passed to the repository unchanged as the filter.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid,
            bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IContact.DbCountAsync(status,
                token, tranName);
        }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
     
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        /// <summary>
        /// New instances start with Status set to true.
        /// </summary>
        public bool Status { get; set; } = true;
        #endregion

        /// <summary>
        /// Binds the instance to a cache context. DatabaseManager, ContextGuid-based lookups and
        /// the save methods all depend on this value.
        /// </summary>
        public ContactUsBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Save & Remove

        /// <summary>
        /// Exposes the context's contact repository as the IEditableDelivery used by the base
        /// class.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IContact;

        /// <summary>
        /// Stores a server SaveResponse for this record through the repository. It serializes with
        /// SaveAsync on the same static semaphore and follows the same owned-transaction rule based
        /// on an empty tranName.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token,
            short tryCount, string tranName)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, $"{nameof(ContactUsBusiness)}/{nameof(SetSaveResultAsync)}",
                           tokens: new[] { token }))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.SetSaveResult(item,token,tryCount:tryCount,tranName:tranName));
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
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName,
                            ret.HasError));
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Instance wrapper over the static method. It uses the contextGuid argument, not this
        /// object's ContextGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,
            string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// An empty Guid returns a completed null task without touching the repository.
        /// </summary>
        public static Task<ContactUsBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty
                ? Task.FromResult((ContactUsBusiness)null)
                : ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Resends every record the repository reports as not sent. The final result collects each
        /// send result, and the context's ContactUs sync object, when present, shows progress and
        /// the final success or failure state.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token,
            string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
            // A progress marker written into the error log message to show how far the method got
            // before an exception.
            var description = 0;
            var ret = new ReturnedSaveFuncInfo();
            // Null-conditional lookups leave this null when the cache or its sync objects are
            // absent, and every progress update below is then skipped.
            var sendDataInstance = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ContactUs;
            try
            {
                // The not-sent query lives on the sync repository interface, so the contact
                // repository is cast to it. A null result is treated as an empty list.
                var lstAllItems = await ((ISyncRepository<ContactUsBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IContact).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                // TotalCount counts all not-sent ids, including ones later skipped as missing or
                // delivered.
                if (sendDataInstance != null)
                    sendDataInstance.TotalCount = lstAllItems?.Count ?? 0;
                description = 6;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // Nothing to send yields an information entry, not an error.
                if (lstAllItems == null || lstAllItems.Any() == false)
                {
                    return ret.AddInformation($"تماس با ما سینک هستند تعداد سینک شده:{lstAllItems?.Count ?? 0}");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                description = 6;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();


                var i = 0;

                if (lstAllItems != null && lstAllItems.Any())
               
                    foreach (var id in lstAllItems)
                    {
                        var item = await GetFromDatabaseAsync(contextGuid, id, token, tranName);
                        // The counter advances for every id, even ones skipped next. The checked
                        // addition throws on overflow, and that exception reaches the general
                        // catch.
                        i = checked(i + 1);
                        // Ids whose record no longer loads are skipped silently.
                        if (item == null) continue;
                        if (sendDataInstance != null)
                        {
                            sendDataInstance.ShortMessage = $"تماس با ما: {item.Name} {item.Family}";
                            sendDataInstance.Count = i;
                        }

                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Records already marked Delivered or DuplicateDelivered are not sent
                        // again; an information entry names each one.
                        if (item.ServerStatus is ServerStatusForClient.Delivered or ServerStatusForClient.DuplicateDelivered)
                        {
                            ret.AddInformation("current status on database is delivered!\r\n" +
                                               "EntityType: ContactUs \r\n" +
                                               $"EntityGuid:{item?.Guid ?? System.Guid.Empty}\r\n" +
                                               "EntityName:" + item?.Name);
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each send runs on the thread pool with system EnSystem.Cache and the
                        // default Urgent priority.
                        tasks.Add(Task.Run(() => item.Send2ServerAsync(token, EnSystem.Cache), token));
                                             
                        // Throttle. With maxParalelTask 20, the first 19 ids just queue tasks.
                        // When the 20th is added, one finished task is awaited, merged and
                        // removed, leaving 19, so at most 20 sends are pending at once.
                        if (tasks.Count < maxParalelTask) continue;
                        var result = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await result);
                        tasks.Remove(result);
                    }

                // Waits for the sends still pending after the loop and merges all their results.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                description = 21;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{description}, ClsCache.GetCache(contextGuid): {ClsCache.GetCache(contextGuid) == null}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The progress object's final state reflects only ret.HasError, so one failed send
                // or a cancellation marks the whole resend as failed.
                if (sendDataInstance != null)
                {
                    if (ret.HasError)
                    {
                        sendDataInstance.ShortMessage = "با شکست مواجه شد";
                        sendDataInstance.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sendDataInstance.ShortMessage = "با موفقیت انجام شد.";
                        sendDataInstance.Status = SyncStatus.Success;
                    }
                }
            }
            return ret;
        }
    }
}
