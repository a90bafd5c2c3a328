/*
 * Manages product price levels that belong to one context, which ContextGuid uses to pick the
 * cache, repository and database manager. Reads go through the cache repository. For the Gpoint
 * system they then pass through ApplyAccessAsync, which keeps only the levels the current
 * cashier's user may see. SaveAsync, SetSaveResultAsync and ChangeOrdinalAsync run under one
 * static semaphore, inside either their own transaction or the caller's. SaveAsync validates the
 * level, settles ordinals, writes it and can then start Send2ServerAsync. Send2ServerAsync maps
 * the level to packets, waits for the save response and records it through SetSaveResultAsync.
 * ResendNotSentsAsync sweeps unsent levels through Send2ServerAsync, with a cap on how many run at
 * once.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;
using EntityCache.Utilities;

//---------------------------------
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
//---------------------------------
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Product;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Products;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
//---------------------------------
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using System.Linq;
//---------------------------------

//---------------------------------
using System.Threading;

//---------------------------------
using System.Threading.Tasks;

// --------------------------------




namespace EntityCache.Business.Products
{
    using Utilities = PacketParser.Utilities;

    /// <summary>
    /// One instance is one price level row. Its ServerStatus and Delivery fields carry the sync
    /// state that the send and resend paths read and update.
    /// </summary>
    public class ProductPriceLevelBusiness : BaseBusiness<ProductPriceLevelBusiness>, IProductPriceLevel, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        #region [-Ctor-]

        public ProductPriceLevelBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
            // A new level starts marked New with a discount coefficient of exactly 1.
            DiscountCoefficient = decimal.One;
        }

        #endregion

        #region [-Properties-]

        /// <summary>
        /// Static, so every instance in the process shares this single-slot guard. Only one save,
        /// save-result write or ordinal change runs at a time, across all levels and contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public short Ordinal { get; set; }

        [JsonIgnore]
        public string TypeForDisplay
        {
            get { return Type.GetDisplay(); }
        }

        public EnPriceLevelType Type { get; set; }

        /// <summary>
        /// Stored as a plain decimal; the display string below is derived from it on each read.
        /// </summary>
        public decimal DiscountCoefficient { get; set; }

        [JsonIgnore]
        public string DiscountCoefficientForDisplay { get { return DiscountCoefficient.FixDecimal().ToString().Replace(".", "/"); } }

        public bool IsSystem { get; set; }

        public bool IsDefault { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        [JsonIgnore]
        public byte[] ServerStatusImage
        {
            get
            {
                // Maps the sync state to an image resource on each read; it is excluded from JSON,
                // so it is never serialized.
                switch (ServerStatus)
                {
                    case ServerStatusForClient.Delivered:
                    // Delivered and Received fall through to the same image.
                    case ServerStatusForClient.Received:
                        {
                            return EntityCache.Utilities.ImageResourceManager.ServerStatusDelivered;
                        }
                    case ServerStatusForClient.DeliverFailed:
                        {
                            return EntityCache.Utilities.ImageResourceManager.ServerStatusDeliveryFailed;
                        }
                    case ServerStatusForClient.Sent:
                        {
                            return EntityCache.Utilities.ImageResourceManager.ServerStatusSent;
                        }
                    // SentDelived is shown with the sent-error image.
                    case ServerStatusForClient.SentDelived:
                        {
                            return EntityCache.Utilities.ImageResourceManager.ServerStatusSentError;
                        }
                    default:
                        {
                            // Any other state, including the default enum value, shows the "none"
                            // image.
                            return EntityCache.Utilities.ImageResourceManager.ServerStatusNone;
                        }
                }
            }
        }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public override string ContextGuid { get; set; }


        [JsonIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Resolved on each access from the cache of the current ContextGuid, so changing
        /// ContextGuid redirects database work.
        /// </summary>
        public override IDatabaseManager DatabaseManager { get { return ClsCache.GetCache(ContextGuid).AccDatabaseManager; } }

        #endregion

        /// <summary>
        /// Per instance, unlike _databaseSemaphore, so sends of different levels can run in
        /// parallel while sends of the same level are serialized.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Replaced on every Send2ServerAsync call; the previous source is cancelled first so a
        /// newer send on this instance supersedes an older one.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        #region [-PublicFuncs-]

        public static async Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(string contextGuid, EnSystem system, ProductPriceLevelFilter filter, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // A null repository result is turned into an empty list, so callers never receive
                // null from this method.
                var appItems = (await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetAllAsync(filter, token, tranName).ConfigureAwait(false))?.ToList();
                if (appItems == null)
                {
                    appItems = new List<ProductPriceLevelBusiness>();
                }
                // With IsLoadDefault set, a pseudo-entry is appended. It has an empty Guid,
                // Ordinal -1 and a translated text as its name, so it sorts ahead of real levels.
                if (filter != null && filter.IsLoadDefault == true)
                {
                    if (appItems == null)
                    {
                        appItems = new List<ProductPriceLevelBusiness>();
                    }
                    appItems.Add(new ProductPriceLevelBusiness(contextGuid) { Ordinal=-1,Guid=Guid.Empty, Name = PacketParser.Utilities.GetTranslate("لطفا سطح قیمت را انتخاب نمایید ...") });
                }

                // Sorting happens before the access filter. Under Gpoint with a non-empty allowed
                // list, the pseudo-entry is removed unless that list contains Guid.Empty.
                return await ApplyAccessAsync(contextGuid, appItems?.OrderBy(q => q.Ordinal)?.ToList(), system, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike GetAllAsync, this returns null, not an empty sequence, when nothing matches.
        /// </summary>
        public static async Task<IEnumerable<ProductPriceLevelPercentModel>> GetAllPercentModelAsync(string contextGuid, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // Restricts the lookup to active levels of type PriceOwned.
                ProductPriceLevelFilter priceLevelFilter = new ProductPriceLevelFilter
                {
                    Status = true,
                    Type = EnPriceLevelType.PriceOwned
                };

                var appItems = await GetAllAsync(contextGuid, system, priceLevelFilter,  token, tranName).ConfigureAwait(false);
                if (appItems == null || !appItems.Any())
                {
                    return null;
                }

                // Projects only Guid, Name and Ordinal, so the percent model carries no type,
                // coefficient or sync fields.
                return appItems.Select(q => new ProductPriceLevelPercentModel() { Guid = q.Guid, Name = q.Name, Ordinal = q.Ordinal })?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Instance entry point that only forwards to the static ResendNotSentsAsync; this
        /// instance's own fields are not used.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Writes a server save response for this level to the repository and sets Modified to now.
        /// Send2ServerAsync calls it after a successful response. Failures are logged, recorded and
        /// rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this method owns the transaction: it makes a fresh Guid name
            // and settles the transaction in finally. With a caller name, settling is left to the
            // caller.
            bool autoTran = tranName.IsEmpty();
            bool transactionHasBeenCreated = false;
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            try
            {
                // Modified is set before the guard is taken, so it changes even if the wait for
                // the semaphore is cancelled.
                Modified = DateTime.Now;
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "ProductPriceLevelBusiness/SetSaveResultAsync", 60 * 1000, token).ConfigureAwait(false))
                {
                    // if transaction has not begin we must begin it
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000).ConfigureAwait(false));
                    transactionHasBeenCreated = true;
                    // The 10 passed here goes to the repository's SetSaveResult unchanged.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductPriceLevel.SetSaveResult(item, token, 10, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Marked so the finally block rolls the owned transaction back.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            finally
            {
                // we must commit transaction in finally part
                if (autoTran & transactionHasBeenCreated)
                {
                    // The error flag decides how the owned transaction is settled. The exception
                    // is added to ret before the rethrow so this flag sees it.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true).ConfigureAwait(false));
                }
            }
            return ret;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.ProductPriceLevel;
        }

        /// <summary>
        /// Saves this level in one guarded transaction. awaitOnSemaphore lets a caller that already
        /// holds _databaseSemaphore skip waiting on it. await4Send chooses between awaiting the
        /// server send and starting it in the background.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Same ownership rule as SetSaveResultAsync. Nested calls made below pass tranName on,
            // so they join this transaction and do not settle it.
            bool autoTran = tranName.IsEmpty();
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                // The wait on the shared guard is bounded by the token; the result's Token is
                // checked next, before any database work starts.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductPriceLevelBusiness/SaveAsync", 60 * 1000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    // if tranName is empty we must begin new transaction : tranName
                    // if transaction is created before ther is no need to begin
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60 * 1000).ConfigureAwait(false));
                    }
                    // Set even when a caller-supplied transaction is reused. finally still settles
                    // only when autoTran is also true.
                    transactionHasBeenCreated = true;

                    // check validation
                    res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                    // An early return here still passes through finally, which settles the owned
                    // transaction with the error flag set and skips the server send.
                    if (res.HasError)
                    {
                        return res;
                    }


                    // For data arriving as Server, this level's Ordinal and Status win. An
                    // existing cached level with the same Ordinal and Status but a different Guid
                    // is moved out of the way.
                    if (system == EnSystem.Server)
                    {
                        var andaze = await GetAsync(ContextGuid, EnSystem.Cache, Ordinal, Status, token, tranName).ConfigureAwait(false);
                        if (andaze != null && andaze.Guid != this.Guid)
                        {
                            // Ordinal 0 makes the nested save below reach its Ordinal <= 0 branch,
                            // which gives it the value from GetMaxOrdinalAsync. For example, if
                            // incoming level A has Ordinal 3 and local level B also has 3, B is
                            // saved with that value and A then takes 3.
                            andaze.Ordinal = 0;
                            // awaitOnSemaphore is false because this call already holds the
                            // single-slot guard, which is not re-entrant. sendToServer is false
                            // and tranName is passed, so the nested save neither sends nor settles
                            // the transaction.
                            res.AddReturnedValue(await andaze.SaveAsync(system, false, Priority.Normal, token, false, false, tranName).ConfigureAwait(false));
                            res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, false).ConfigureAwait(false));
                            // Any error from the nested save or the settle call becomes an
                            // exception. It is caught below, recorded in res, and makes finally
                            // settle with an error.
                            res.throwExceptionIfError();
                        }
                    }

                    // A missing or non-positive ordinal is replaced with the repository value from
                    // GetMaxOrdinalAsync before the row is written.
                    if (Ordinal <= 0)
                    {
                        short nextOrd = await GetMaxOrdinalAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                        Ordinal = nextOrd;
                    }

                    // The level is written first; gap closing for a deactivated level runs only
                    // after this write has succeeded.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductPriceLevel.SaveAsync(this, token, tranName).ConfigureAwait(false));
                    if (res.HasError)
                    {
                        return res;
                    }


                    // Deactivating a level under Gpoint closes the gap it leaves. Each active
                    // level with a higher ordinal moves down by one: with active ordinals 1, 2, 3,
                    // 4 and level 2 deactivated, 3 becomes 2 and 4 becomes 3.
                    if (!Status && system==EnSystem.Gpoint)
                    {
                        ProductPriceLevelFilter filter = new ProductPriceLevelFilter() { Status = true };
                        var appItems = (await GetAllAsync(ContextGuid, EnSystem.Cache, filter, token, tranName).ConfigureAwait(false))
                                                    ?.Where(q => q.Ordinal > Ordinal)?.OrderBy(q => q.Ordinal);
                        if (appItems == null || !appItems.Any())
                        {
                            return res;
                        }
                        List<ChangeOrdinalRecord> changeOrdinals = new List<ChangeOrdinalRecord>();
                        foreach (var c in appItems)
                        {
                            // The cast back to short is required because subtracting from a short
                            // yields an int.
                            changeOrdinals.Add(new ChangeOrdinalRecord(c.Guid, (short)(c.Ordinal - 1)));
                        }

                        if (changeOrdinals == null || !changeOrdinals.Any())
                        {
                            return res;
                        }

                        // awaitOnSemaphore is false because the guard is already held, and
                        // tranName puts the shifts in the same transaction as the deactivation.
                        res.AddReturnedValue(await ChangeOrdinalAsync(ContextGuid, changeOrdinals, false, token, tranName).ConfigureAwait(false));
                    }
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike cancellation, other exceptions are not rethrown here. They are logged and
                // returned in res, and finally then settles with the error flag.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
                // The send starts only after the local transaction is settled and without error.
                // Equalizer saves are never sent back, so data that came from sync does not echo
                // to the server. Under a caller-supplied tranName nothing is sent here; the level
                // stays for the resend pass.
                if (!res.HasError && sendToServer && system != EnSystem.Equalizer && autoTran)
                {
                    // When awaited, the send's result is merged into res. Otherwise the save
                    // returns at once, and send failures do not show in the returned result.
                    if (await4Send)
                    {
                        res.AddReturnedValue( await Send2ServerAsync(token, system, priority).ConfigureAwait(false));
                    }
                    else
                    {
                        SafeTask.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns errors rather than throwing for rule breaks. Only unexpected exceptions are
        /// logged and rethrown, and cancellation is rethrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                //-------------------- can't not save a system info!
                if (!Status && IsSystem)
                {
                    // This error and the usage-count error below can both be added for the same
                    // deactivation.
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("سطح قیمت پیش فرض سیستم قابل حذف شدن نمی باشد")).ConfigureAwait(false);
                }
                //--------------------
                //-------------------- check if it's deleting and is used or not
                if (!Status)
                {
                    // Counts the product price relations that reference this level's Guid. Any
                    // count above zero blocks the deactivation and puts the count in the message.
                    int count = await ProductPriceRelationBusiness.DbCountAsync(ContextGuid, null, Guid, token, tranName).ConfigureAwait(false);
                    if (count > 0)
                    {
                        await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("سطح قیمت ") + " " +
                            PacketParser.Utilities.GetTranslate(Name ?? "") + " " +
                            PacketParser.Utilities.GetTranslate(" برای ") + " " +
                            $"{count}" + " " +
                            PacketParser.Utilities.GetTranslate(" کالا درنظر گرفته شده است و شما مجاز به حذف آن نمی باشید"))
                            .ConfigureAwait(false);
                    }
                    // A deactivation stops here, so the name and duplicate checks apply only to
                    // active levels.
                    return res;
                }
                //--------------------


                //-------------------- check null
                if (string.IsNullOrEmpty(Name))
                {
                    // An empty name adds an error, but the duplicate lookup below still runs.
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا عنوان را وارد نمایید")).ConfigureAwait(false);
                }
                //--------------------


                //-------------------- check is duplicated Title
                var chk = await GetAsync(ContextGuid, Name, Type, EnSystem.Cache,token, tranName).ConfigureAwait(false);
                // A duplicate is another active level with the same name and type. A match with
                // this level's own Guid, or an inactive match, is allowed.
                if (chk != null && chk.Guid != Guid && chk.Status)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("عنوان ") + " " +
                        PacketParser.Utilities.GetTranslate(Name ?? "") + " " +
                        PacketParser.Utilities.GetTranslate(" تکراری می باشد"))
                        .ConfigureAwait(false);
                }
                //--------------------
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Saves a batch one level at a time. Each item uses its own transaction unless tranName is
        /// given, and each send starts in the background. A null item stops the loop with an
        /// exception that is logged and returned in ret. Items saved before it stay saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool sendToServer, CancellationToken token, IEnumerable<ProductPriceLevelBusiness> lst, Priority priority = Priority.Normal, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // A null or empty list returns an empty, successful result.
                if (lst == null || !lst.Any())
                {
                    return ret;
                }
                // Materialized with ToList, so ReOrdinal changes the same objects that are saved
                // afterwards.
                lst = lst.OrderBy(q => q.Ordinal).ToList();
                // Server and Equalizer data keep their incoming ordinals. Other sources are
                // renumbered 1..n in sorted order: ordinals 5, 2, 9 become 1, 2, 3 for the levels
                // that held 2, 5, 9.
                if (system != EnSystem.Server && system!= EnSystem.Equalizer)
                {
                    ReOrdinal(lst);
                } 

                token.ThrowIfCancellationRequested();

                foreach (var item in lst)
                {
                    // Checked per item inside the loop, so the error surfaces only when the loop
                    // reaches the null entry.
                    if (item == null)
                    {
                        throw new NullReferenceException("list contains null items!");
                    }

                    //-------------------- check if a task is cancelled then stop operation and return
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    //--------------------

                    //-------------------- save
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, token, true, false, tranName).ConfigureAwait(false));
                    //--------------------
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Assigns 1, 2, 3... in enumeration order, so callers must pass a list that is already
        /// sorted.
        /// </summary>
        private static void ReOrdinal(IEnumerable<ProductPriceLevelBusiness> list)
        {
            try
            {
                if (list == null || !list.Any())
                {
                    return;
                }
                int i = 0;
                foreach (var c in list)
                {
                    short st = (short)(++i);
                    // Only differing ordinals are assigned, so levels already in place keep their
                    // property untouched.
                    if (c.Ordinal != st)
                    {
                        c.Ordinal = st;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Loads all levels of the given status and any type, including system levels and the -1
        /// pseudo-entry, then takes the first with the requested ordinal. Asking for -1 therefore
        /// returns the pseudo-entry unless access filtering removed it.
        /// </summary>
        public static async Task<ProductPriceLevelBusiness> GetAsync(string contextGuid, EnSystem system, short ordinal, bool status,CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                ProductPriceLevelFilter filter = new ProductPriceLevelFilter()
                {
                    IsLoadDefault = true,
                    IsLoadSystem = true,
                    Status = status,
                    Type = null,
                };
                var appItems = await GetAllAsync(contextGuid, system, filter, token, tranName).ConfigureAwait(false);
                // The access filter runs once inside GetAllAsync and again on the single match. If
                // nothing matches, null goes in and null comes out.
                return await ApplyAccessAsync(contextGuid, appItems?.FirstOrDefault(p => p.Ordinal == ordinal), system, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<ProductPriceLevelBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                var repoItem = await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetAsync(guid, token, tranName).ConfigureAwait(false);
                // A missing row short-circuits to null before any access check.
                if (repoItem == null)
                {
                    return null;
                }
                return await ApplyAccessAsync(contextGuid, repoItem, system, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<ProductPriceLevelBusiness> GetAsync(string contextGuid, string name, EnPriceLevelType type, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // The name is normalized with FixString before the lookup; CheckValidationAsync
                // relies on this overload for its duplicate-title check.
                var repoItem = await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetAsync(name.FixString(), type, token, tranName).ConfigureAwait(false);
                if (repoItem == null)
                {
                    return null;
                }
                return await ApplyAccessAsync(contextGuid, repoItem, system, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #region [-PrivateFuncs-]

        /// <summary>
        /// Supplies the ordinal that SaveAsync assigns to levels saved with Ordinal &lt;= 0.
        /// </summary>
        private static Task<short> GetMaxOrdinalAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetMaxOrdinalAsync(token, tranName);
        }

        #endregion

        public static Task<ProductPriceLevelBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty Guid returns a completed null result without calling the repository, so the
            // pseudo-entry is never loaded from the database.
            if (guid != Guid.Empty)
            {
                return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetFromDatabaseAsync(guid, token, tranName);
            }
            return Task.FromResult<ProductPriceLevelBusiness>(null);
        }


        /// <summary>
        /// Resends every level the repository lists as not sent and reports progress on the
        /// context's sync status object. Cancellation and other failures are recorded in ret rather
        /// than thrown. At most maxParalelTask sends are in flight at once.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            ISendData2Server status = null;
            try
            {
                // The status object is optional; all progress updates below are skipped when the
                // context provides none.
                status = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ProductPriceLevel;
                if (status != null)
                {
                    status.ShortMessage = PacketParser.Utilities.GetTranslate("در حال ارسال سطح قیمت کالاها");
                    status.Status = SyncStatus.Sending;
                    // The status holds the same result object that is filled in below, so its
                    // final status reflects every message added later.
                    status.FinalStatus = ret;
                    //.................
                    status.Group = SyncPart.Sellers;
                    //.................
                }
                //-------------------- checks before calling
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // With no BufferCancellationToken on the cache, the method returns an error result
                // without reading any rows.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken is null)
                {
                    return ret.AddError(EnSystem.Server, PacketParser.Utilities.GetTranslate("ارتباط با سرور برقرار نیست!"));
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                //--------------------

                var repo = ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel;
                if (repo == null)
                {
                    throw new NullReferenceException("repo");
                }
                // A null list from the repository is replaced with an empty one, so TotalCount and
                // the empty check below are always well defined.
                var notsendGuids = await repo.GetAllNotSentAsync(token, tranName).ConfigureAwait(false) ?? new List<Guid>() { };
                if (status != null)
                {
                    status.TotalCount = notsendGuids?.Count ?? 0;
                }
                //-------------------- check if a task is cancelled then stop operation and return
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                //--------------------


                //------------------if count is 0.....
                if (notsendGuids == null || notsendGuids.Count == 0)
                {
                    //-------------------- check if a task is cancelled then stop operation and return
                    if (status != null)
                    {
                        // With nothing to send, the count shown is 0, and an information message
                        // is returned instead of an error.
                        status.ShortMessage = PacketParser.Utilities.GetTranslate("سطوح قیمت کالاها سینک هستند تعداد سینک شده") + " " + $":{notsendGuids?.Count ?? 0}";
                        status.Count = notsendGuids?.Count ?? 0;
                    }
                    return ret.AddInformation(PacketParser.Utilities.GetTranslate("سطوح قیمت کالاها سینک هستند تعداد سینک شده") + " " + $":{notsendGuids?.Count ?? 0}");
                    //--------------------
                }
                //--------------------

                //-------------------- check if a task is cancelled then stop operation and return
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                //--------------------

                var retWaiters = new List<Task<ReturnedSaveFuncInfo>>();

                // ii counts the Guids processed so far and feeds the status Count, including rows
                // later skipped.
                int ii = 0;
                if (notsendGuids != null && notsendGuids.Any())
                {
                    foreach (var guid in notsendGuids)
                    {
                        //-------------------- check if a task is cancelled then stop operation and return
                        token.ThrowIfCancellationRequested();
                        //--------------------
                        ++ii;
                        // Each row is reloaded by Guid, so the sync state checked next is the one
                        // currently stored.
                        var business = await ProductPriceLevelBusiness.GetFromDatabaseAsync(contextGuid, guid, token, tranName).ConfigureAwait(false);
                        if (status != null)
                        {
                            status.ShortMessage = PacketParser.Utilities.GetTranslate("سطح قیمت جاری") + ":" + PacketParser.Utilities.GetTranslate(business?.Name ?? "");
                            status.Count = ii;
                        }
                        //-------------------- check if a task is cancelled then stop operation and return
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // A Guid whose row no longer loads is skipped silently.
                        if (business == null)
                            continue;
                        //--------------------
                        // check status for not sent
                        if (business.ServerStatus == ServerStatusForClient.Delivered ||
                            business.ServerStatus == ServerStatusForClient.Received)
                        {
                            // there is no need to handle with deliveds or Receiveds
                            ret.AddInformation("current status on database is delivered!\r\n" +
                                "EntityType: TaxBusiness \r\n" +
                                $"EntityGuid:{business?.Guid ?? Guid.Empty}\r\n" +
                                "EntityDesc:" + business?.Name);
                            // Already delivered or received levels are only noted as information
                            // and are not sent again.
                            continue;
                        }

                        //-------------------- check if a task is cancelled then stop operation and return
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        //--------------------

                        // call send to Server
                        retWaiters.Add(business.Send2ServerAsync(token, EnSystem.Server, Priority.Normal));

                        //-------------------- check if retWaiters has max elements then we must wait for one of them and remove it from the list the continue the rest of work
                        if (retWaiters.Count >= maxParalelTask)
                        {
                            // Once the in-flight count reaches maxParalelTask, the first task to
                            // finish is awaited, merged and removed. With 5, the fifth send
                            // triggers a wait and leaves four running. A value of 0 or less makes
                            // every send wait right after it starts.
                            var ff = await Task.WhenAny(retWaiters).ConfigureAwait(false);
                            ret.AddReturnedValue(await ff.ConfigureAwait(false));
                            retWaiters.Remove(ff);
                        }
                        //--------------------
                    }
                }

                //-------------------- check unfinished tasks and add to finall list of messages
                ret.AddReturnedValue(await Task.WhenAll(retWaiters).ConfigureAwait(false));
                //--------------------
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded here rather than rethrown, so finally still writes a
                // final status.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The final status is Fail or Success according to whether any error was
                // collected.
                if (status != null)
                {
                    if (ret.HasError)
                    {
                        status.ShortMessage = PacketParser.Utilities.GetTranslate("با شکست مواجه شد");
                        status.Status = SyncStatus.Fail;
                    }
                    else
                    {
                        status.ShortMessage = PacketParser.Utilities.GetTranslate("با موفقیت انجام شد.");
                        status.Status = SyncStatus.Success;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends this level to the server and stores the response. It returns an empty result when
        /// the buffer is disabled. Cancellation and failures are recorded in ret rather than
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                //--------------------- if there is no buffer then no need to send data
                var cache = ClsCache.GetCache(ContextGuid);
                if (!cache.BufferEnable)
                {
                    return ret;
                }
                //--------------------

                // check if a task is already in progress the cancel that task
                _sendToken?.Cancel();
                // A fresh source for this call. A later call on the same instance cancels it,
                // which the guard below receives together with the caller's token.
                _sendToken = new CancellationTokenSource();
                CancellationToken _sendCancelToken = _sendToken.Token;

                //-------------------- create semaphore for hese file
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "ProductPriceLevelBusiness/Send2ServerAsync", 60 * 1000, token, _sendCancelToken).ConfigureAwait(false))
                {
                    // after semaphor if canceled we must stop operation and return
                    if (dis.Token.IsCancellationRequested)
                    {
                        // A send superseded or cancelled while waiting for the per-instance guard
                        // ends here, before any mapping or sending.
                        return ret.AddErrorTokenIsCancelled();
                    }
                    WebProductPriceLevel webtax = await ProductPriceLevelMapper.Instance.MapAsync(ContextGuid, this, new WebProductPriceLevel(), "", token).ConfigureAwait(false);
                    // Wraps the single mapped level in a list to build the save-request packets.
                    List<Packet> paks = WebProductPriceLevel.GenerateSaveRequest(new List<WebProductPriceLevel>() { webtax }, 0);
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter for this level's Guid is created before the packets are handed to
                    // SendData, and it uses the guard's token.
                    using (var waiter = new ProductPriceLevelWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // SendData runs in the background; this method waits only on the waiter's
                        // response, not on the send itself.
                        SafeTask.Run(() => cache.SendData(paks, priority), token);
                        // after saving data then we must handle save result of each items
                        var listSaveResult = await waiter.WaitForSaveResponse("ProductPriceLevelWaiter").ConfigureAwait(false);
                        ret.AddReturnedValue(listSaveResult);
                        // The response is stored only when it brings no error and carries a value.
                        // SetSaveResultAsync gets no tranName, so it uses its own transaction.
                        if (!ret.HasError)
                        {
                            //در صورتی که همه چیز موفقیت امیز باشد
                            if (listSaveResult?.value != null)
                            {
                                var resp = await SetSaveResultAsync(listSaveResult.value, token).ConfigureAwait(false);
                                ret.AddReturnedValue(resp);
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
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Applies a batch of ordinal changes under the shared guard and a transaction.
        /// awaitOnSemaphore false lets SaveAsync call it while it already holds the guard. Errors
        /// are logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(string contextGuid, List<ChangeOrdinalRecord> list, bool awaitOnSemaphore = true, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool autoTran = tranName.IsEmpty();
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                // An empty or null list returns before the guard or any transaction, so finally
                // has nothing to settle.
                if (list == null || !list.Any())
                {
                    return res;
                }
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductPriceLevelBusiness/ChangeOrdinalAsync", 60 * 1000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }
                    // if tranName is empty we must begin new transaction : tranName
                    // if transaction is created before ther is no need to begin
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60 * 1000).ConfigureAwait(false));
                    }
                    transactionHasBeenCreated = true;
                    // The new ordinal of each Guid comes as given in the list; no renumbering or
                    // gap checks happen here.
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.ChangeOrdinalAsync(list, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Settles only a transaction this call opened; with a caller tranName the changes
                // stay in the caller's transaction.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
            }
            return res;
        }

        
        #endregion
        #region [-SemiPrivateFuncs-]

        /// <summary>
        /// Filters levels by the current cashier's user access, and only for Gpoint. Other systems,
        /// or no current cashier, return the input unchanged. A user that does not load throws.
        /// </summary>
        private static async Task<IEnumerable<ProductPriceLevelBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<ProductPriceLevelBusiness> items, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                token.ThrowIfCancellationRequested();

                if (system != EnSystem.Gpoint)
                {
                    return items;
                }

                // Without a current cashier, the levels are returned unfiltered.
                var current = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
                if (current == null)
                {
                    return items;
                }

                token.ThrowIfCancellationRequested();
                var user = await current.GetUserAsync(token, tranName).ConfigureAwait(false) ?? throw new NullReferenceException("UserIs Null!!");
                //--------------------
                token.ThrowIfCancellationRequested();
                // An empty or missing allowed list means no restriction, so every level passes.
                if (user.UserAccess.PrdPriceLevelListGuid?.Any() ?? false)
                {
                    // Only levels whose Guid is in the user's allowed list are kept; null entries
                    // are dropped as well.
                    items = items?.Where(p => p != null && user.UserAccess.PrdPriceLevelListGuid.Contains(p.Guid));
                }
                //--------------------

                token.ThrowIfCancellationRequested();

                // Materializes the filter here, so the Where runs now, inside this try block.
                items = items?.ToList();
                return items;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion
        #region [-PrivateFuncs-]
        /// <summary>
        /// Wraps the item in a one-element list so Gpoint reuses the list filter. If the item is
        /// filtered out or null, SingleOrDefault gives null.
        /// </summary>
        private static async Task<ProductPriceLevelBusiness> ApplyAccessAsync(string contextGuid, ProductPriceLevelBusiness item, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                if (system == EnSystem.Gpoint)
                {
                    return (await ApplyAccessAsync(contextGuid, new List<ProductPriceLevelBusiness>() { item }, system, token, tranName).ConfigureAwait(false))?.SingleOrDefault();
                }
                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion
    }
}
