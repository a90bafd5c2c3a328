/*
 * Holds one contact record that is stored through the cache repository of its context and can be
 * pushed to a server. SaveAsync, RemoveAsync and SetSaveResultAsync each open their own
 * transaction when no transaction name is given, then settle it through
 * ClsCache.TransactionDestiny based on whether any error was recorded. SaveAsync and
 * SetSaveResultAsync take a static semaphore shared by all instances. After a successful save,
 * Send2ServerAsync maps the record to a WebContactUs packet, queues it on a background task and
 * waits for the reply through a ContactUsWaiter. ResendNotSentsAsync reloads unsynced records and
 * resends them with bounded parallelism while updating a progress object.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Interfaces.Sync;
using EntityCache.Core;

namespace EntityCache.Business
{
    /// <summary>
    /// Every operation resolves its cache through ContextGuid, so the constructor's context string
    /// decides which database and repository an instance uses.
    /// </summary>
    public class ContactUsBusiness : Core.BaseBusiness<ContactUsBusiness>, IContactUs, ISyncFromClient2Server<ContactUsBusiness>
    {
        #region Core
        /// <summary>
        /// Looked up again on every read rather than cached, so it follows whatever cache ClsCache
        /// currently holds for ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager { get { return ClsCache.GetCache(ContextGuid).AccDatabaseManager; } }
        public int ReferencedId { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// The result reflects only the waiter's save response and any exception; the packet send
        /// itself is not awaited, so a failed send shows up only as a missing or failed response.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            using var je = new Entities.JaegerMonitor(nameof(Send2ServerAsync));
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // Cancels the token source of any earlier send still running on this same
                // instance, then installs a fresh one, so a newer call supersedes an older one.
                this._sendToken?.Cancel();
                this._sendToken = new CancellationTokenSource();
                var lToken = this._sendToken.Token;
                // Waits up to 60000 ms for this instance's send semaphore, observing both the
                // caller's token and the local one. Cancellation is then read from dis.Token
                // instead of relying on an exception.
                using var dis = await PacketParser.Utilities.GaurdAsync(this._sendToServerSemaphore, true, $"ContactUsBusiness/{nameof(Send2ServerAsync)}", 60000, token, lToken);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(Send2ServerAsync)}");
                // GenerateSaveRequest takes a list, so the single mapped record is wrapped in a
                // one-item list.
                var paks = PacketParser.Entities.WebContactUs.GenerateSaveRequest(new List<PacketParser.Entities.WebContactUs>
                {
                    await Mapping.BusinessMappers.ContactUsMapper.Instance.MapAsync( ContextGuid, this, new PacketParser.Entities.WebContactUs(), "", token)
                });
                // Cancellation is checked again because mapping is awaited and the token may have
                // fired meanwhile.
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(Send2ServerAsync)}");
                // The waiter is keyed on this.Guid and is created before the packets are queued on
                // the next line, so it already exists when the reply can arrive. It uses
                // dis.Token, so superseding or caller cancellation ends the wait.
                using var waiter = new ContactUsWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid, dis.Token);
                // Fire-and-forget: SendData runs on the thread pool and its outcome is not
                // observed here.
                Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ContactUsWaiter"));
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }
        /// <summary>
        /// Performs the same mapping that Send2ServerAsync does inline, producing a fresh
        /// WebContactUs filled from this record.
        /// </summary>
        Task<PacketParser.Entities.WebContactUs> toWebItemAsync(CancellationToken token) => Mapping.BusinessMappers.ContactUsMapper.Instance.MapAsync(ContextGuid, this, new PacketParser.Entities.WebContactUs(), "", token);
        /// <summary>
        /// Static, so one save or save-result update at a time across every ContactUsBusiness in
        /// the process, regardless of context.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// With await4Send false, the server send is started after the transaction is settled, and
        /// its result is not added to the returned info.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
                        CancellationToken token, Priority priority, bool sendToServer,
                        bool awaitOnSemaphore = true, int timeout = 60000, short tryCount = 10, string tranName = "", bool await4Send = false)
        {
            // An empty tranName means this call owns the transaction and must settle it itself.
            // With a caller-supplied name, the caller is responsible for committing or rolling
            // back.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is dropped unless the context's buffer is enabled, whatever the caller
                // asked for.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // With awaitOnSemaphore false, the guard is asked not to wait for the shared
                // semaphore. The method's timeout argument is not passed; the wait is fixed at
                // 60000 ms.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"ContactusBusiness/{nameof(SaveAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(SaveAsync)}");
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // Set once the transaction step has been reached. It is only consulted together
                // with autoTran, so a cancellation before this point leaves no transaction to
                // settle.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.SaveAsync(this, tryCount: tryCount, token, tranName));
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(SaveAsync)}");
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                // Runs even after an exception, passing ret.HasError so the owned transaction is
                // settled according to the errors gathered so far, including the outcome of the
                // repository save.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                // The send happens only when nothing has failed, including the transaction
                // settlement on the line above. await4Send chooses between awaiting the send and
                // merging its result, or starting it in the background and discarding the result.
                if (!ret.HasError & sendToServer) if(await4Send) ret.AddReturnedValue(await Send2ServerAsync(token, system, priority)); else Task.Run(() => Send2ServerAsync(token, system, priority));
            }
            return ret;
        }
        /// <summary>
        /// Removes by this.Guid through the repository. Unlike SaveAsync, it does not take the
        /// static database semaphore.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // Any failure here is recorded in ret rather than thrown, so the finally block can
                // still settle an owned transaction.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Saves items one after another, never in parallel, each with await4Send false, so sends
        /// for earlier items may still be running when later saves start. The same tranName goes to
        /// every item: with an empty name, each item opens and settles its own transaction.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, Priority priority, IEnumerable<ContactUsBusiness> lst, bool sendtoServer, short tryCount = 10, string tranName = "")
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no error.
                if (lst == null || !lst.Any()) return ret;
                foreach (var item in lst)
                {
                    // Items saved before cancellation stay saved; the loop only stops before the
                    // next item.
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(SaveRangeAsync)}");
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendtoServer, tryCount: tryCount, tranName: tranName, await4Send: false));
                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }
        #endregion Core
        #region Properties
        /// <summary>
        /// As with every string property below, the setter stores the value after
        /// PacketParser.Text.FixString, and the getter returns that normalized value.
        /// </summary>
        public string Address
        {
            get => _adddress;
            set => _adddress = PacketParser.Text.FixString(value);
        }
        private string _adddress;
        public string CodeMeli
        {
            get => _codeMeli;
            set => _codeMeli = PacketParser.Text.FixString(value);
        }
        private string _codeMeli;
        public DateTime? DateBirth { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Recomputed from DateM on every read, so it always matches the current DateM and is never
        /// stored separately.
        /// </summary>
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(this.DateM);
        public string Description
        {
            get => _description;
            set => _description = PacketParser.Text.FixString(value);
        }
        private string _description;
        public string Email
        {
            get => _email;
            set => _email = PacketParser.Text.FixString(value);
        }
        private string _email;
        public string Family
        {
            get => _family;
            set => _family = PacketParser.Text.FixString(value);
        }
        private string _family;
        public string Fax
        {
            get => _fax;
            set => _fax = PacketParser.Text.FixString(value);
        }
        private string _fax;
        public bool Jensiat { get; set; }
        /// <summary>
        /// Returns one fixed label when Jensiat is false and the other when it is true.
        /// </summary>
        public string JensiatString => this.Jensiat == false ? "خانم" : "آقا";
        public string Message
        {
            get => _message;
            set => _message = PacketParser.Text.FixString(value);
        }
        private string _message;
        public string Mob
        {
            get => _mob;
            set => _mob = PacketParser.Text.FixString(value);
        }
        private string _mob;
        public string Mob2
        {
            get => _mob2;
            set => _mob2 = PacketParser.Text.FixString(value);
        }
        private string _mob2;
        public string NahveAshnaee
        {
            get => _nahveAshnaee;
            set => _nahveAshnaee = PacketParser.Text.FixString(value);
        }
        private string _nahveAshnaee;
        public string Name
        {
            get => _name;
            set => _name = PacketParser.Text.FixString(value);
        }
        private string _name;
        public string Ostan
        {
            get => _ostan;
            set => _ostan = PacketParser.Text.FixString(value);
        }
        private string _ostan;
        public string SabegheKari
        {
            get => _sabegheKari;
            set => _sabegheKari = PacketParser.Text.FixString(value);
        }
        private string _sabegheKari;
        public string Senf
        {
            get => _senf;
            set => _senf = PacketParser.Text.FixString(value);
        }
        private string _senf;
        public string Shahrestan
        {
            get => _shahrestan;
            set => _shahrestan = PacketParser.Text.FixString(value);
        }
        private string _shahrestan;
        public string Shoghl
        {
            get => _shoghl;
            set => _shoghl = PacketParser.Text.FixString(value);
        }
        private string _shoghl;
        public string Subject
        {
            get => _subject;
            set => _subject = PacketParser.Text.FixString(value);
        }
        private string _subject;
        public string Tahsilat
        {
            get => _tahsilat;
            set => _tahsilat = PacketParser.Text.FixString(value);
        }
        private string _tahsilat;
        public string Tel
        {
            get => _tel;
            set => _tel = PacketParser.Text.FixString(value);
        }
        private string _tel;
        public string Tel2
        {
            get => _tel2;
            set => _tel2 = PacketParser.Text.FixString(value);
        }
        private string _tel2;
        public TypeContact Type { get; set; }
        public string WebSite
        {
            get => _webSite;
            set => _webSite = PacketParser.Text.FixString(value);
        }
        private string _webSite;
        public string Zip
        {
            get => _zip;
            set => _zip = PacketParser.Text.FixString(value);
        }
        private string _zip;
        public string Ip
        {
            get => _ip;
            set => _ip = PacketParser.Text.FixString(value);
        }
        private string _ip;
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Filters only by status, with no type filter; null is passed through to the repository as
        /// is.
        /// </summary>
        public static Task<IEnumerable<ContactUsBusiness>> GetAllAsync(string contextGuid, bool? status, CancellationToken token, string tranName) => ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAllAsync(status: status, token: token, tranName: tranName);

        /// <summary>
        /// Marked obsolete with error set to true, so any call to it is a compile-time error. The
        /// body follows the same owned-transaction pattern as RemoveAsync.
        /// </summary>
        [Obsolete("Apply access implemented on client side", true)]
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IContact.KeepRangeAsync(items, tryCount: tryCount, token, tranName));
            }
            catch (Exception ex) { Serilog.Log.Error(ex, "");ret.AddReturnedValue(ex); }
            finally { if (autoTran) { ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError)); } }
            return ret;
        }

        /// <summary>
        /// Goes through the cache repository. GetFromDatabaseAsync is the variant that reads from
        /// the database.
        /// </summary>
        public static Task<ContactUsBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAsync(guid, token, tranName);
        /// <summary>
        /// Status defaults to true here, matching the default of the Status property.
        /// </summary>
        public static Task<IEnumerable<ContactUsBusiness>> GetAllAsync(string contextGuid, TypeContact type, bool? status = true, CancellationToken token = new CancellationToken(), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAllAsync(type, status, token, tranName);
        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = new CancellationToken(), string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.IContact.DbCountAsync(status, token, tranName);
        #endregion Properties
        #region NotCoded
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Defaults to true, so new records count as active unless a caller clears it.
        /// </summary>
        public bool Status { get; set; } = true;
        public override string ContextGuid { get; set; }
        /// <summary>
        /// The only constructor. Every instance needs a context string, since all repository and
        /// cache lookups go through it.
        /// </summary>
        public ContactUsBusiness(string contextGuid) => ContextGuid = contextGuid;
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(this.ContextGuid).CacheRepository.IContact;

        /// <summary>
        /// Per instance, unlike _databaseSemaphore, so sends of different records can run at the
        /// same time while sends of one record are serialized.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call after the previous one is cancelled.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Records a server SaveResponse for a contact. It takes the same static semaphore as
        /// SaveAsync, so a save result cannot interleave with a save.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"ContactUsBusiness/{nameof(SetSaveResultAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(SetSaveResultAsync)}");
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IContact.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Instance wrapper that ignores this record's state and forwards to the static
        /// ResendNotSentsAsync with the given context.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20) => await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);

        public static Task<ContactUsBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty Guid short-circuits to a completed null result without touching the
            // repository.
            if (guid == Guid.Empty) return Task.FromResult<ContactUsBusiness>(null);
            return ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Returns information, not an error, when nothing is pending. Skipped delivered or
        /// observed records add information entries, and each resend's result is merged into the
        /// returned info.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            using var je = new Entities.JaegerMonitor(nameof(ResendNotSentsAsync));
            var lTotal = 0;
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // The progress object is optional: every update below is guarded by a null check, so
            // resending works without it.
            var send2ServerInstance = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ContactUs;
            try
            {
                // A null from the repository becomes an empty list, so the counts and the early
                // return below see zero.
                var ids = await ClsCache.GetCache(contextGuid).CacheRepository.IContact.GetAllNotSyncsAsync(token, tranName) ?? new List<Guid>();
                if (send2ServerInstance != null) send2ServerInstance.TotalCount = ids?.Count() ?? 0;
                // lTotal only marks how far the method got; it is written into the error log
                // message in the catch block.
                lTotal = 6;
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(ResendNotSentsAsync)}");
                if (ids == null || !ids.Any()) return ret.AddInformation($"تماس با ما سینک هستند تعداد سینک شده:{ids?.Count() ?? 0}", "", $"{nameof(ResendNotSentsAsync)}");
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(ResendNotSentsAsync)}");
                lTotal = 6;
                var tasks = new List<Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>>();
                var count = 0;
                if (ids != null && ids.Any())
                {
                    foreach (var item in ids)
                    {
                        // count advances for every id, including ones later skipped, so the
                        // progress count matches the position in ids.
                        count += 1;
                        var obj = await ContactUsBusiness.GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        // An id that no longer loads is skipped silently, with nothing added to
                        // ret.
                        if (obj == null) continue;
                        if (send2ServerInstance != null)
                        {
                            send2ServerInstance.ShortMessage = $"تماس با ما: {obj.Name} {obj.Family}";
                            send2ServerInstance.Count = count;
                        }
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(ResendNotSentsAsync)}");
                        // Records whose stored status is already Delivered or Observed are not
                        // resent.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Observed)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\n" +
                                $"EntityType: ContactUs \r\n" +
                                $"EntityGuid:{obj?.Guid}\r\n" +
                                $"EntityName:{obj?.Name}");
                            continue;
                        }
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(ResendNotSentsAsync)}");
                        // Each send gets the fixed EnSystem.Client value and the default Normal
                        // priority.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Client), token));
                        // Caps outstanding sends at maxParalelTask. With 20, adding the 20th task
                        // fails the check, so the loop waits for any one task, merges its result
                        // and removes it, leaving 19 before the next id is read.
                        if (tasks.Count < maxParalelTask) continue;
                        var lTask = (await Task.WhenAny(tasks));
                        var lRes = await lTask;
                        ret.AddReturnedValue(lRes);
                        tasks.Remove(lTask);
                    }
                }
                // Waits for the sends still outstanding after the loop and merges all their
                // results.
                var items = await Task.WhenAll(tasks);
                ret.AddReturnedValue(items);
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", $"{nameof(ResendNotSentsAsync)}");
                lTotal = 21;
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex) { Serilog.Log.Error(ex, $"Line:{lTotal}, ClsCache.GetCache(contextGuid): {ClsCache.GetCache(contextGuid) == null}"); ret.AddReturnedValue(ex); }
            finally
            {
                // Runs whether the method returned early, completed or threw, so the progress
                // object always ends as either Error or Ended, depending on ret.HasError.
                if (send2ServerInstance != null)
                {
                    if (ret.HasError)
                    {
                        send2ServerInstance.ShortMessage = "با شکست مواجه شد";
                        send2ServerInstance.Status = SyncStatus.Error;
                    }
                    else
                    {
                        send2ServerInstance.ShortMessage = "با موفقیت انجام شد.";
                        send2ServerInstance.Status = SyncStatus.Ended;
                    }
                }
            }
            return ret;
        }
        #endregion NotCoded
    }
}
