/*
 * Holds one product price level and moves it between the per-context cache repository, the local
 * database and the server. Static lookups resolve the context's repository through
 * ClsCache.GetCache with the given context key. SaveAsync validates, assigns an ordinal, persists
 * inside a transaction and, after the transaction is settled, may push the level to the server
 * through Send2ServerAsync. Send2ServerAsync waits for the server's reply and writes it back
 * through SetSaveResultAsync. ResendNotSentsAsync replays unsent levels with bounded parallelism.
 * Database work from all instances is serialized by one static semaphore, while sends are
 * serialized per instance.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Core;
using PacketParser.Entities;
using PacketParser.Entities.Exceptions;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Product;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Records.Products;
using PacketParser.SecurityEntities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Interfaces.IWebControl;

namespace EntityCache.Business.Products {
    /// <summary>
    /// Entity and business object in one: the properties are the stored fields, and the methods
    /// implement save, validation, ordering and server delivery for price levels of a single
    /// context.
    /// </summary>
    public class ProductPriceLevelBusiness : Core.BaseBusiness<ProductPriceLevelBusiness>, IProductPriceLevel, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductPriceLevelBusiness>, IDeliverableEntity, IEditableDelivery {
        #region properties
        /// <summary>
        /// Declared with new, so code that sees this object through the base type reads the base
        /// member, not this one.
        /// </summary>
        public new Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public short Ordinal { get; set; }
        public EnPriceLevelType Type { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string TypeForDisplay => Type.GetDisplay();
        public decimal DiscountCoefficient { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string DiscountCoefficientForDisplay => DiscountCoefficient.FixDecimal(18, 3).ToString().Replace(".", "/");
        public bool IsSystem { get; set; }
        public bool IsDefault { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public override string ContextGuid { get; set; }

        /// <summary>
        /// Delivered and Read share one icon; None and any value not listed fall through to the
        /// default icon.
        /// </summary>
        public byte[] ServerStatusImage {
            get {
                switch (ServerStatus) {
                    case ServerStatusForClient.Delivered:
                    case ServerStatusForClient.Read:
                        return ImageResourceManager.ServerStatusDelivered;
                    case ServerStatusForClient.DeliveryFailed:
                        return ImageResourceManager.ServerStatusDeliveryFailed;
                    case ServerStatusForClient.Sent:
                        return ImageResourceManager.ServerStatusSent;
                    case ServerStatusForClient.SentError:
                        return ImageResourceManager.ServerStatusSentError;
                    case ServerStatusForClient.None:
                    default:
                        return ImageResourceManager.ServerStatusNone;
                }
            }
        }
        #endregion

        #region database layer
        /// <summary>
        /// Per-instance lock, so two sends of the same object run one after the other, while
        /// different objects may send at the same time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call; the previous source is cancelled first, so an
        /// earlier send of this same object that still holds the old token sees cancellation.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Resolved again on each access from the context key, so it follows whatever database
        /// manager that context currently holds.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        #endregion

        /// <summary>
        /// A new object starts in the New change state; the context key must be set before any
        /// member that reaches ClsCache is used.
        /// </summary>
        public ProductPriceLevelBusiness(string contextGuid) {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        /// <summary>
        /// Returns the repository's list sorted by Ordinal; exceptions are logged and rethrown,
        /// unlike the save methods, which fold them into the result.
        /// </summary>
        public static async Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(string contextGuid, ProductPriceLevelFilter filter, CancellationToken token = default, string tranName = "") {
            try {
                var lst = (await ClsCache
                    .GetCache(contextGuid)
                    .CacheRepository
                    .ProductPriceLevel
                    .GetAllAsync(filter, token, tranName))?
                    .ToList();
                // Adds an in-memory entry that is never saved: Ordinal -1 and Guid.Empty, so
                // sorting puts it before any level with a non-negative ordinal, and
                // GetFromDatabaseAsync returns null for its Guid.
                if (filter?.IsLoadDefault ?? false)
                    lst.Add(new ProductPriceLevelBusiness(contextGuid) { Ordinal = -1, Guid = Guid.Empty, Name = "اعمال تخفیفات ثبت شده کالاها" });

                // Sorting happens after the optional entry is added, which is what moves it to the
                // front.
                return lst?
                    .OrderBy(q => q.Ordinal)
                    .ToList();
            } catch (Exception ex) {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Projects the active percent-type levels into light models holding only Guid, Name and
        /// Ordinal; an empty or null result gives null, not an empty list.
        /// </summary>
        public static async Task<IEnumerable<ProductPriceLevelPercentModel>> GetAllPercentModelAsync(string contextGuid,
                                                                                              CancellationToken token = default,
                                                                                              string tranName = "")
        {
            try {
                var filter = new ProductPriceLevelFilter() {
                    Status = true,
                    Type = EnPriceLevelType.Percent
                };
                var lst = await GetAllAsync(contextGuid, filter, token, tranName);
                // Jumps past the projection to the null return at TheEnd.
                if (lst is null || !lst.Any())
                    goto TheEnd;

                var @out = lst.Select(q => new ProductPriceLevelPercentModel() {
                    Guid = q.Guid,
                    Name = q.Name,
                    Ordinal = q.Ordinal
                });

                return @out?.ToList();
            } catch (Exception ex) {
                Log.Error(ex, "");
                throw;
            }
            TheEnd:
            return null;
        }

        ///send notSents
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask) {
            // Forwards to the static ResendNotSentsAsync using the given contextGuid, not this
            // object's ContextGuid.
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }
        /// <summary>
        /// Stores the server's save response for this level through the repository, under the
        /// shared database semaphore and inside a transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
                                                                  CancellationToken token,
                                                                  short tryCount = 10,
                                                                  string tranName = "") {
            var ret = new ReturnedSaveFuncInfo();
            // With no transaction name from the caller, a fresh Guid names a transaction that this
            // method also settles in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            try {
                // Modified is stamped before the lock is taken, so it changes even when the wait
                // is cancelled.
                Modified = DateTime.Now;
                using (await _databaseSemaphore.GaurdAsync(true, "ProductPriceLevelBusiness/SetSaveResultAsync", 60000, token)) {
                    // The transaction is begun here even when the caller supplied tranName.
                    var info = await ClsCache
                        .GetCache(ContextGuid)
                        .AccDatabaseManager
                        .BeginTransactionAsync(tranName);

                    ret.AddReturnedValue(info);
                    var rett = await ClsCache
                        .GetCache(ContextGuid)
                        .CacheRepository
                        .ProductPriceLevel
                        .SetSaveResult(item, token, tryCount, tranName);

                    ret.AddReturnedValue(rett);
                }
            } catch (OperationCanceledException iex) {
                ret.AddReturnedValue(iex);
            } catch (Exception ex) {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            } finally {
                // Commits or rolls back according to ret.HasError; an error may come from the
                // repository call or from an exception caught above.
                if (autoTran) {
                    var info = await ClsCache
                        .TransactionDestiny(ContextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(info);
                }
            }
            return ret;
        }

        /// <summary>
        /// Exposes the context's price level repository as the delivery-editing interface.
        /// </summary>
        public override IEditableDelivery GetRepository() {
            return ClsCache
                .GetCache(ContextGuid)
                .CacheRepository
                .ProductPriceLevel
                ;
        }


        /// <summary>
        /// Saves this level and may send it to the server; every outcome, including exceptions, is
        /// gathered in the returned result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
                                                          bool sendToServer,
                                                          Priority priority = Priority.Normal,
                                                          CancellationToken token = default,
                                                          bool awaitOnSemaphore = true,
                                                          bool await4Send = false,
                                                          string tranName = "") {
            var res = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Guards the finally block so a transaction is only settled after it was begun; a
            // cancellation while waiting on the semaphore leaves this false.
            bool transactionHasBeenCreated = false;
            try {
                // Takes the static semaphore shared by every instance, so saves, ordinal changes
                // and save-result writes of price levels never overlap.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "ProductPriceLevelBusiness/SaveAsync", 60000, token)) {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();


                    // When the caller supplies tranName, no transaction is begun here; the level
                    // joins the caller's transaction, and the caller settles it.
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache
                                .GetCache(ContextGuid)
                                .AccDatabaseManager
                                .BeginTransactionAsync(tranName)
                        );
                    transactionHasBeenCreated = true;

                    // Validation reads the database inside the same transaction, so it sees rows
                    // written earlier in it, which matters when SaveRangeAsync passes one tranName
                    // for many items.
                    res.AddReturnedValue(
                        await CheckValidationAsync(token, tranName)
                    );
                    if (res.HasError)
                        return res;

                    // A missing or non-positive ordinal is replaced by the value the repository's
                    // GetMaxOrdinalAsync returns.
                    if (Ordinal <= 0)
                        Ordinal = await GetMaxOrdinalAsync(ContextGuid, token, tranName);

                    // The early return on error that follows skips the ordinal shift, and the
                    // finally block then rolls back.
                    res.AddReturnedValue(
                        await ClsCache
                            .GetCache(ContextGuid)
                            .CacheRepository
                            .ProductPriceLevel
                            .SaveAsync(this, 1, token, tranName)
                    );
                    if (res.HasError)
                        return res;

                    /// اگر حذف شده بود باعث می شویم سطوحی که اورینال بزرگتر از حذف شده دارن یک واحد از اورینالشون کم بشه
                    if (!Status && system == EnSystem.Accounting) {
                        // Only active levels take part, so the level just marked inactive is not
                        // shifted with the others.
                        var filter = new ProductPriceLevelFilter() { Status = true };
                        // Example: removing the level with ordinal 2 from 1, 2, 3, 4 selects 3 and
                        // 4, which become 2 and 3.
                        var lst = (await GetAllAsync(ContextGuid, filter, token, tranName))?
                            .Where(q => q.Ordinal > Ordinal)?
                            .OrderBy(q => q.Ordinal);
                        if (lst is null || !lst.Any())
                            goto TheEnd;
                        // Each record pairs a level's Guid with its new ordinal, one less than
                        // before.
                        var list = new List<ChangeOrdinalRecord>();
                        foreach (var item in lst) {
                            list.Add(new ChangeOrdinalRecord(item.Guid, (short)(item.Ordinal - 1)));
                        }

                        if (list is null || !list.Any())
                            goto TheEnd;
                        // The semaphore is already held here and admits one holder at a time, so
                        // false is passed for awaitOnSemaphore; passing tranName keeps the shift
                        // inside this save's transaction instead of a separate one.
                        res.AddReturnedValue(
                            await ChangeOrdinalAsync(ContextGuid, list, false, token, tranName)
                        );
                    }
                }

            } catch (OperationCanceledException ouex) {
                res.AddReturnedValue(ouex);
            } catch (Exception ex) {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            } finally {
                if (autoTran & transactionHasBeenCreated) {
                    var info = await ClsCache
                        .TransactionDestiny(ContextGuid, tranName, res.HasError);
                    res.AddReturnedValue(info);

                }


                // Runs in finally, after TransactionDestiny, so sending only starts once the
                // transaction outcome has been settled. A goto TheEnd from inside the try still
                // passes through here. EnSystem.Server never sends, nor does a caller-supplied
                // tranName; the level then stays for the resend pass.
                if (!res.HasError && sendToServer && system != EnSystem.Server && autoTran) {
                    // By this point the using block has released the database semaphore, which
                    // matters because Send2ServerAsync ends in SetSaveResultAsync, which takes
                    // that same semaphore.
                    if (await4Send) {
                        res.AddReturnedValue(
                            await Send2ServerAsync(token, system, priority)
                        );
                    } else {
                        // Fire-and-forget: the result of the send is not added to res, and the
                        // caller's token still reaches the send.
                        Task
                            .Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }
            TheEnd:
            return res;
        }

        /// <summary>
        /// Gathers every rule violation instead of stopping at the first, so a single result can
        /// carry several messages.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "") {
            var res = new ReturnedSaveFuncInfo();
            try {
                // A system level cannot be deactivated; the relation check below still runs, so
                // both errors may be reported.
                if (!Status && IsSystem)
                    await res.AddErrorAsync("سطح قیمت پیش فرض سیستم قابل حذف شدن نمی باشد");

                // Status false means the save is a delete; a level still related to products is
                // refused, and the count is shown in the message.
                if (!Status) { ///delete
                    var count = await ProductPriceRelationBusiness.DbCountAsync(ContextGuid, null, Guid, token, tranName);
                    if (count > 0)
                        await res.AddErrorAsync($"سطح قیمت {Name} برای {count} کالا درنظر گرفته شده است و شما مجاز به حذف آن نمی باشید");

                    // Deletes skip the name checks below.
                    goto TheEnd;
                }
                if (string.IsNullOrEmpty(Name))
                    await res.AddErrorAsync("لطفا عنوان را وارد نمایید");

                // Looks up by normalized name and type; a hit with another Guid is a duplicate,
                // while a hit with this Guid is the object itself being edited.
                var instance = await GetAsync(ContextGuid, Name, Type, token);
                if (instance != null && instance.Guid != Guid)
                    await res.AddErrorAsync("عنوان " + Name + " تکراری می باشد");
            } catch (Exception ex) {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
        TheEnd:
            return res;
        }
        /// <summary>
        /// Saves a batch after renumbering it; a null or empty batch returns an empty result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system,
                                                                     bool sendToServer,
                                                                     CancellationToken token,
                                                                     IEnumerable<ProductPriceLevelBusiness> lst,
                                                                     Priority priority = Priority.Normal,
                                                                     string tranName = "") {
            var ret = new ReturnedSaveFuncInfo();
            try {
                // Both a null list and an empty list take this branch.
                if (!lst?.Any() ?? true)
                    goto TheEnd;
                // ToList copies only references, so the renumbering below changes the caller's
                // objects.
                lst = lst.OrderBy(q => q.Ordinal).ToList();

                // Example: ordinals 5, 2, 9 are sorted to 2, 5, 9 and renumbered 1, 2, 3.
                ReOrdinal(lst);
                if (token.IsCancellationRequested)
                    goto TheEnd;

                // Items are saved one by one; a null item throws, and the exception is caught
                // below, while earlier items stay saved.
                foreach (var item in lst) {
                    if (item is null)
                        throw new NullReferenceException("list contains null items!");
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // await4Send is false, so each send runs in the background; when the caller
                    // gives tranName, SaveAsync does not send at all.
                    ret.AddReturnedValue(
                        await item.SaveAsync(system, sendToServer, priority, token, true, false, tranName)
                    );
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

        TheEnd:
            return ret;
        }

        /// <summary>
        /// Renumbers the items 1, 2, 3, … in enumeration order, writing only ordinals that differ;
        /// errors are logged and swallowed.
        /// </summary>
        static void ReOrdinal(IEnumerable<ProductPriceLevelBusiness> list) {
            try {
                if (list is null || !list.Any())
                    return;

                var i = 0;
                foreach (var item in list) {
                    // The short cast is unchecked by default, so positions beyond 32767 would wrap
                    // to negative values.
                    var ordi = (short)(++i);
                    if (item.Ordinal != ordi)
                        item.Ordinal = ordi;
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
        }

        #region public methode
        /// <summary>
        /// Reads one level by Guid from the context's repository.
        /// </summary>
        public static Task<ProductPriceLevelBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") {
            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ProductPriceLevel
                .GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Name is normalized with FixString before the lookup, so the duplicate check compares
        /// normalized names.
        /// </summary>
        public static Task<ProductPriceLevelBusiness> GetAsync(string contextGuid, string name, EnPriceLevelType type, CancellationToken token = default, string tranName = "") {
            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ProductPriceLevel
                .GetAsync(name.FixString(), type, token, tranName);
        }
        /// <summary>
        /// Supplies the ordinal that SaveAsync assigns to levels without one.
        /// </summary>
        static Task<short> GetMaxOrdinalAsync(string contextGuid, CancellationToken token = default, string tranName = "") {
            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ProductPriceLevel
                .GetMaxOrdinalAsync(token, tranName);
        }
        /// <summary>
        /// Reads straight from the database by Guid; Guid.Empty gives null without touching the
        /// repository.
        /// </summary>
        public static Task<ProductPriceLevelBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") {
            // Guid.Empty is the Guid of the in-memory entry that GetAllAsync adds.
            if (guid == Guid.Empty)
                return Task.FromResult<ProductPriceLevelBusiness>(null);

            return ClsCache
                .GetCache(contextGuid)
                .CacheRepository
                .ProductPriceLevel
                .GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Static, so it is shared by every instance and every context in the process.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region server methode
        /// <summary>
        /// Re-sends every level the repository reports as not sent, running at most maxParalelTask
        /// sends at once and reporting progress through the context's sync status object when one
        /// exists.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
                                                                            CancellationToken token,
                                                                            string tranName = "",
                                                                            short maxParalelTask = 5) {
            using (new JaegerMonitor("ResendNotSentsAsync")) {
                var ret = new ReturnedSaveFuncInfo();
                // Null-conditional access means a missing cache or missing send instance only
                // turns off progress reporting.
                ISendData2Server send2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ProductPriceLevel;
                try {
                    if (send2Server != null) {
                        send2Server.ShortMessage = "در حال ارسال سطح قیمت کالاها";
                        send2Server.Status = SyncStatus.Sending;
                        // The status object holds the same result instance that is filled below,
                        // so whoever watches it sees results as they are added.
                        send2Server.FinalStatus = ret;
                        send2Server.Group = SyncPart.Checks;
                    }

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // A null buffer cancellation token is treated as no server connection.
                    if (ClsCache.GetCache(contextGuid) == null || ClsCache.GetCache(contextGuid).BufferCancellationToken == null)
                        return ret.AddError(EnSystem.Shop, "ارتباط با سرور برقرار نیست!");

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel == null)
                        throw new NullReferenceException("repo");

                    // Returns Guids; each level is then reloaded from the database so the send
                    // uses its current state.
                    var lstId = await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetAllNotSentAsync(token, tranName);
                    if (send2Server != null)
                        send2Server.TotalCount = lstId?.Count ?? 0;

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // With nothing pending, the method reports an informational message and
                    // returns without error.
                    if (!(lstId?.Any() ?? false)) {
                        ret.AddInformation($"سطوح قیمت کالاها سینک هستند تعداد سینک شده:{lstId?.Count ?? 0}");
                        return ret;
                    }

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();


                    var lstTask = new List<Task<ReturnedSaveFuncInfo>>();
                    var index = 0;
                    if (lstId is null || !lstId.Any())
                        goto here;

                    foreach (var id in lstId) {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        index++;

                        // The object is loaded before the null check, so the progress message may
                        // show an empty name.
                        var obj = await GetFromDatabaseAsync(contextGuid, id, token, tranName);
                        if (send2Server != null) {
                            send2Server.ShortMessage = "سطح قیمت جاری:" + obj?.Name;
                            send2Server.Count = index;
                        }

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Ids whose row no longer loads are skipped.
                        if (obj == null)
                            continue;
                        // A level already delivered or read on the database side is skipped with
                        // only an informational note.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Read) {
                            ret.AddInformation("current status on database is delivered!" +
                                "\r\nEntityType: " + "TaxBusiness " +
                                $"\r\nEntityGuid:{(obj?.Guid ?? Guid.Empty)}\r\n" +
                                $"EntityDesc:" + obj?.Name);
                            continue;
                        }

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Each send runs on its own task as EnSystem.Shop with normal priority.
                        lstTask.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Shop)));

                        // Example with maxParalelTask 5: the first four sends start without
                        // waiting; after the fifth, the loop waits for whichever finishes first.
                        // With 1 or less, sends run one after another.
                        if (lstTask.Count < maxParalelTask)
                            continue;

                        // The finished task is awaited for its result and removed, which frees a
                        // slot for the next id.
                        var completedTask = await Task.WhenAny(lstTask);

                        ret.AddReturnedValue(await completedTask);
                        lstTask.Remove(completedTask);
                    }
                    here:
                    ret.AddReturnedValue(await Task.WhenAll(lstTask));
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    lstTask = null;
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                } finally {
                    // Runs on every path, including the early cancellation returns, so the final
                    // status always matches ret.HasError.
                    if (send2Server != null) {
                        if (ret.HasError) {
                            send2Server.ShortMessage = "با شکست مواجه شد";
                            send2Server.Status = SyncStatus.Unsuccessful;
                        } else {
                            send2Server.ShortMessage = "با موفقیت انجام شد.";
                            send2Server.Status = SyncStatus.Successful;
                        }
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Maps this level to a web request, queues it on the context's buffer, waits for the
        /// server's save response and stores that response locally.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal) {
            var ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor("Send2ServerAsync")) {
                try {
                    var cache = ClsCache.GetCache(ContextGuid);
                    // With buffering turned off, nothing is sent and an empty result comes back.
                    if (!cache.BufferEnable)
                        return ret;
                    // Cancelling before replacing is what lets a newer send of the same object
                    // supersede one still waiting.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    CancellationToken sendToken = _sendToken.Token;
                    // Both the caller's token and this call's own send token are passed to the
                    // guard; dis.Token is what the rest of the method checks.
                    using (var dis = await _sendToServerSemaphore.GaurdAsync(true, "ProductPriceLevelBusiness/Send2ServerAsync", 60000, token, sendToken)) {
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The database token is the caller's token, not the send token.
                        var resModel = await ProductPriceLevelMapper
                            .Instance
                            .MapAsync(ContextGuid, this, new WebProductPriceLevel(), dbToken: token);

                        // The batch holds just this one mapped level.
                        var pak = WebProductPriceLevel
                            .GenerateSaveRequest(new List<WebProductPriceLevel>() { resModel }, 0);

                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The waiter is built with this level's Guid and is in place before the
                        // packet is queued below.
                        using (var waiter = new ProductPriceLevelWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token)) {
                            _ = Task.Run(() =>
                                cache.SendData(pak, priority),
                              token
                            );

                            // The queueing task is not awaited; this call only waits for the
                            // matching response.
                            var res = await waiter.WaitForSaveResponse("ProductPriceLevelWaiter");
                            ret.AddReturnedValue(res);

                            // The response is written back only when no error has been gathered so
                            // far and it carries a value.
                            if (!ret.HasError) {
                                if (res?.value != null)
                                    ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                            }
                        }
                    }
                } catch (OperationCanceledException opex) {
                    ret.AddReturnedValue(opex);
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        #endregion

        #region change ordinal
        /// <summary>
        /// Applies a list of Guid-to-ordinal changes through the repository under the shared
        /// database semaphore, inside the caller's transaction or its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(string contextGuid,
                                                                          List<ChangeOrdinalRecord> list,
                                                                          bool awaitOnSemaphore = true,
                                                                          CancellationToken token = default,
                                                                          string tranName = "") {
            var res = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            bool transactionHasBeenCreated = false;
            try {
                // A null or empty list returns at once, without taking the semaphore or a
                // transaction.
                if (!list?.Any() ?? true)
                    goto theEnd;

                // awaitOnSemaphore is passed through to the guard; SaveAsync passes false because
                // it already holds this semaphore.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "ProductPriceLevelBusiness/ChangeOrdinalAsync", 60000, token)) {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    // As in SaveAsync, a caller-supplied tranName means no transaction is begun or
                    // settled here.
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache
                                .GetCache(contextGuid)
                                .AccDatabaseManager
                                .BeginTransactionAsync(tranName)
                        );

                    // Set even when the caller owns the transaction; the finally check also needs
                    // autoTran, so only transactions begun here are settled.
                    transactionHasBeenCreated = true;

                    res.AddReturnedValue(
                        await ClsCache
                            .GetCache(contextGuid)
                            .CacheRepository
                            .ProductPriceLevel
                            .ChangeOrdinalAsync(list, token, tranName)
                    );
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            } finally {
                // Commits or rolls back according to res.HasError.
                if (autoTran && transactionHasBeenCreated) {
                    var info = await ClsCache
                        .TransactionDestiny(contextGuid, tranName, res.HasError);
                    res.AddReturnedValue(info);

                }
            }
        theEnd:
            return res;
        }
        #endregion
    }
}
