/*
 * Represents a hall record kept in a per-context cache, reached through
 * ClsCache.GetCache(ContextGuid).CacheRepository.Hall for lookups and saves. Listing loads the
 * halls, fills each one's display path from its ancestors, and can append a placeholder entry for
 * no selection. Saving runs under one static semaphore shared by all instances. It opens a
 * transaction when the caller supplies none, validates the title and deactivation rules, writes
 * the row, then passes the transaction and the collected error state to
 * ClsCache.TransactionDestiny. Save and validation add caught exceptions to a
 * ReturnedSaveFuncInfo, while listing logs and rethrows.
 */
using EntityCache.Business.Accounting.Bill;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Filters.Hotel;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Hotel
{
    public class HallBusiness : IHall, IHasContext, IDeliverableEntity, IHasJustGuid
    {
        #region Properties
        public Guid Guid { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Set once at construction; nothing in this class refreshes it on save.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// New halls start active. Setting it to false makes CheckValidationAsync refuse the save
        /// while the hall still has child halls or active placements.
        /// </summary>
        public bool Status { get; set; } = true;

        [JsonIgnore]
        public string FullName { get; set; }

        /// <summary>
        /// Parent hall. GetFullNameAsync treats null and Guid.Empty alike, as a top-level hall.
        /// </summary>
        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// Selects which ClsCache instance every lookup, transaction and save on this object uses.
        /// </summary>
        public string ContextGuid { get; set; }

        [JsonIgnore]
        public bool IsChecked { get; set; }

        // Delivery to the server, as the Acc_Hall row records it.
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// Single-slot and static, so it is shared by SaveAsync calls on every HallBusiness
        /// instance, whatever their context.
        /// </summary>
        private static System.Threading.SemaphoreSlim _databaseSemaphore = new System.Threading.SemaphoreSlim(1, 1);

        public HallBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Fetch
        public static Task<HallBusiness> GetAsync(string contextGuid, Guid guid, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository
                .Hall.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// CheckValidationAsync uses this lookup to find an existing hall with the same title.
        /// </summary>
        public static Task<HallBusiness> GetAsync(string contextGuid, string title, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository
                .Hall.GetAsync(title, token, tranName);
        }

        public static async Task<System.Collections.Generic.IEnumerable<HallBusiness>> GetAllAsync(string contextGuid, HallFilter filter, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository
                                            .Hall.GetAllAsync(filter, token, tranName);

                // Null or empty results are returned as they are, so no placeholder is added in
                // that case even when IsLoadGuidEmpty is set.
                if (list == null || !list.Any())
                {
                    return list;
                }

                // Fills FullName on every hall concurrently. Each call does its own parent lookups
                // and swallows errors other than cancellation, so a failed lookup leaves a shorter
                // path instead of failing the list.
                await Task.WhenAll(list.Select(q => q.GetFullNameAsync(token)));

                // Copies the results into a new list and appends an active entry with Guid.Empty
                // at the end, as a no-selection choice.
                if (filter?.IsLoadGuidEmpty == true)
                {
                    var items = list?.ToList() ?? new System.Collections.Generic.List<HallBusiness>();
                    items.Add(new HallBusiness(contextGuid)
                    {
                        ContextGuid = contextGuid,
                        Guid = Guid.Empty,
                        Status = true,
                        Title = "[انتخاب نشده]",
                    });
                    list = items;
                }
                return list;
            }
            catch (Exception ex)
            {
                // Logs, then rethrows the original exception unchanged.
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Saves the halls one by one, each in its own transaction, when saveToDatabase is set;
        /// otherwise nothing is written.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool saveToDatabase, System.Threading.CancellationToken token, System.Collections.Generic.IEnumerable<HallBusiness> items)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null collection acts as empty, and null entries are skipped.
            foreach (var item in (items ?? Enumerable.Empty<HallBusiness>()).Where(q => q != null))
            {
                // Cancellation is checked only between items. Halls saved before the check keep
                // the outcome of their own transactions.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.SaveAsync(system, saveToDatabase, token));
            }
            return ret;
        }

        /// <summary>
        /// Saves this hall when saveToDatabase is set; otherwise nothing is written.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool saveToDatabase, System.Threading.CancellationToken cancellationToken)
        {
            // With saveToDatabase false, the caller gets a fresh result with nothing added and
            // nothing written.
            return saveToDatabase ? SaveAsync(system, cancellationToken) : Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// ذخیره سالن
        /// </summary>
        /// <param name="system">سیستم</param>
        /// <param name="token">توکن لغو عملیات</param>
        /// <param name="tranName">شماره تراکنشی که می توان دستورات را به صورت متمرکز مدیریت کرد</param>
        /// <returns>اطلاعات بازگشتی</returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            // An empty tranName means this call owns the transaction: it creates one under a fresh
            // Guid name and settles it in finally. When a name is supplied, the caller's
            // transaction is used and left for the caller to end.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var transactionHasBeenCreated = false;
            try
            {
                // Begin, validation and write all run inside the guard taken on the shared
                // semaphore, with the method name, a 60000 limit and the token.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "HallBusiness/SaveAsync", 60000, token))
                {
                    // Checks the guard's token, not only the caller's.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));
                    }

                    // Set even when the caller owns the transaction. Finally also checks autoTran,
                    // so only self-created transactions are settled here.
                    transactionHasBeenCreated = true;
                    // Validation receives tranName, so its lookups run in the same transaction as
                    // the write.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    // Returning here still runs finally, which settles a self-created transaction
                    // with HasError true.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    #region Save
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .CacheRepository
                            .Hall.SaveAsync(this, 1, token, tranName));
                    #endregion
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded in the result without logging. Other exceptions are
                // logged as well.
                ret.AddReturnedValue(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // ret.HasError tells TransactionDestiny how to close the transaction, so any
                    // error gathered in validation, in the write or in the catch blocks decides
                    // the outcome.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        #endregion

        #region Private Methods
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(System.Threading.CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The checks accumulate. An empty title does not stop the duplicate and
                // deactivation checks, so one result can carry several messages.
                if (String.IsNullOrEmpty(Title))
                {
                    await ret.AddErrorAsync("عنوان وارد شده معتبر نمی باشد");
                }

                var hall = await GetAsync(ContextGuid, Title, token, tranName);
                // A match with the same Guid is this hall itself, so re-saving an unchanged title
                // passes.
                if (hall != null && hall.Title == Title && hall.Guid != Guid)
                {
                    await ret.AddErrorAsync("عنوان " + Title + " تکراری می باشد");
                }

                if (Status == false)
                {
                    var hallFilter = new HallFilter() { MasterGuid = Guid };
                    // Finds halls whose MasterGuid is this hall. The filter sets no Status, and
                    // GetAllAsync also builds each child's FullName along the way.
                    var halls = await GetAllAsync(ContextGuid, hallFilter, token, tranName);
                    if (halls != null && halls.Any())
                    {
                        await ret.AddErrorAsync($"سالن {Title} به علت داشتن {halls?.Count() ?? 0} سالن زیرمجموعه فعال، قادر به حذف نمی باشد");
                    }

                    // Only placements with Status true block deactivation.
                    var roomFilter = new RoomFilter() { MasterGuid = Guid, Status = true };
                    var placements = await PlacementBusiness.GetAllAsync(ContextGuid, roomFilter, token, tranName);
                    if (placements != null && placements.Any())
                    {
                        await ret.AddErrorAsync($"سالن {Title} به علت داشتن {placements?.Count() ?? 0} محل پذیرایی فعال، قادر به حذف نمی باشد");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is returned in the result instead of thrown.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        private async Task GetFullNameAsync(System.Threading.CancellationToken token)
        {
            try
            {
                // A FullName that is already filled is kept, so later list loads don't query the
                // parents again.
                if (!string.IsNullOrEmpty(FullName))
                {
                    return;
                }
                FullName = Title;
                // Walks up at most two ancestors. The parent is prefixed first, then the inner
                // loop prefixes the grandparent if there is one and sets halCheck to null in
                // either case, which ends both loops. Example: C under B under A under Z gives "A
                // / B / C"; Z is not included.
                if ((MasterGuid ?? Guid.Empty) != Guid.Empty)
                {
                    HallBusiness halCheck = await GetAsync(ContextGuid, MasterGuid.Value, token);
                    while (halCheck != null)
                    {
                        FullName = halCheck.Title + " / " + FullName;

                        while (halCheck != null)
                        {
                            if ((halCheck.MasterGuid ?? Guid.Empty) == Guid.Empty)
                            {
                                halCheck = null;
                            }
                            else
                            {
                                halCheck = await GetAsync(ContextGuid, halCheck.MasterGuid.Value, token);
                                if (halCheck != null)
                                {
                                    FullName = halCheck.Title + " / " + FullName;
                                }

                                halCheck = null;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates to the Task.WhenAll in GetAllAsync.
                throw;
            }
            catch (Exception ex)
            {
                // Other errors are logged and swallowed, and FullName keeps whatever prefix was
                // built so far.
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
