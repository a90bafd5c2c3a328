/*
 * Holds one placement record with a capacity, a number, a price and an optional list of attached
 * facilities, and persists it through the cache repository for its context. Price changes and
 * facility additions or removals raise OnSumChanged on the context's shared PlacementBusiness
 * instance, which is reached through ClsCache by ContextGuid, so listeners receive every
 * instance's changes in one place. SaveAsync takes a static semaphore, validates the record,
 * writes the placement and then replaces its facility relations, all under one transaction name.
 * The number must be set with SetNumber or GetNumberAsync before saving, because validation
 * rejects a number of zero or less. The static methods forward queries to the repository.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using PacketParser;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Hotel;
using Serilog;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Status;
using EntityCache.Business.Accounting.Person;
using EntityCache.Business.Accounting.Bill.Reports;
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.CustomAttribute.Accounting.Bill;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.BusinessLayer.Models.Eshterak;
using PacketParser.Filters.Person;
using PacketParser.Filters;
using PacketParser.BusinessLayer.Models.Booking;
using PacketParser.Filters.Hotel;
using PacketParser.Presentation.Users;
using static PacketParser.Common.RoomHelper;

namespace EntityCache.Business.Accounting.Bill
{
    public class PlacementBusiness : IPlacement
    {
        #region Properties
        /// <summary>
        /// Stays null until the first add. AddRengeFacilities can put null entries in it, and
        /// FacilitiesList filters them out.
        /// </summary>
        private List<FacilitiesBusiness> _facilitiesList;
        public event Func<object, EventArgs, Task> OnSumChanged;
        public Guid Guid { get; set; }
        public Guid? MasterGuid { get; set; }
        public Guid? GroupGuid { get; set; }
        private decimal _price;
        public decimal Price
        {
            get => _price;
            set
            {
                _price = value;
                // The event is raised on the context's shared instance with this object as sender.
                // The returned task is discarded, so the setter does not wait for handlers.
                _ = EventManager?.OnSumChanged?.RaiseEvent(this, EventArgs.Empty);
            }
        }
        public decimal ExtraPrice { get; set; }
        public int ItemCount { get; set; }
        public bool IsChecked { get; set; }
        private int _number;
        public int NumberForDisplay
        {
            get => _number;
        }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Builds a fresh filtered copy on each read, so changing the returned collection leaves
        /// _facilitiesList unchanged. It is null when no facility was ever added.
        /// </summary>
        public ICollection<FacilitiesBusiness> FacilitiesList => _facilitiesList?.Where(q => q != null).ToList();
        /// <summary>
        /// Example: a Price of 100 with facilities priced 20 and 30 gives 150. With no facility
        /// list the sum is just Price.
        /// </summary>
        public decimal SumPrice => Price + (FacilitiesList?.Sum(q => q.Price) ?? decimal.Zero);

        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; } = DateTime.Now;
        public string ContextGuid { get; set; }
        /// <summary>
        /// Looked up again on each access. Every instance that shares a ContextGuid resolves to the
        /// same event target.
        /// </summary>
        public PlacementBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.PlacementBusiness;
        #endregion
        //ساختارهای عمومی کلاس

        #region Constructors
        public PlacementBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        //متدهای عمومی

        #region Methods
        #region BusinessMethods
        public Task AddFacilitieslist(FacilitiesBusiness facilities)
        {
            try
            {
                // A null facility is ignored and OnSumChanged is not raised.
                if (facilities == null)
                    return Task.CompletedTask;

                if (_facilitiesList == null)
                    _facilitiesList = new List<FacilitiesBusiness>();

                _facilitiesList.Add(facilities);
                _ = EventManager?.OnSumChanged?.RaiseEvent(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                // Failures are logged and swallowed, so the caller gets a completed task either
                // way.
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }
        public Task AddRengeFacilities(IEnumerable<FacilitiesBusiness> facilites, bool clear = false)
        {
            try
            {
                // A null or empty input returns before the clear step, so clear=true with nothing
                // to add keeps the existing list.
                if (facilites == null || !facilites.Any())
                    return Task.CompletedTask;

                if (_facilitiesList == null)
                    _facilitiesList = new List<FacilitiesBusiness>();

                if (clear)
                    _facilitiesList.Clear();

                _facilitiesList.AddRange(facilites);
                return Task.CompletedTask;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Unlike the single add, a failure here is rethrown after it is logged.
                throw;
            }
        }
        public Task RemoveFacilitieslist(Guid guid)
        {
            try
            {
                // Searches the filtered copy. If two facilities share the guid, SingleOrDefault
                // throws, and the catch below logs the exception and swallows it.
                var item = FacilitiesList?.SingleOrDefault(q => q.Guid == guid);
                if (item == null)
                    return Task.CompletedTask;

                // The item taken from the copy is the same object that _facilitiesList holds, so
                // Remove finds it.
                _facilitiesList.Remove(item);
                _ = EventManager?.OnSumChanged?.RaiseEvent(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }

        #endregion

        #region RepositoryMethods
        public static Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(string contextGuid, RoomFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAllAsync(filter, token, tranName);
        }
        public static Task<IEnumerable<PlacementKardexViewModel>> GetAllKardexAsync(string contextGuid, PlacementKardexFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAllKardexAsync(filter, token, tranName);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            // An empty tranName means this call owns the transaction: it begins one under a new
            // name and ends it in finally. Otherwise the caller's transaction is used and left
            // open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;

            try
            {
                // The guard on the static semaphore lets one save run at a time across all
                // instances and waits up to 60000 ms.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "PlacementBusiness/SaveAsync", 60000, new[] { token }))
                {
                    // Returning here leaves transactionHasBeenCreated false, so finally does not
                    // end a transaction that was never begun.
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if (autoTran)
                    {
                        var retVal = await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                        res.AddReturnedValue(retVal);
                    }
                    transactionHasBeenCreated = true;

                    // The duplicate-number lookup inside validation runs under the same
                    // transaction name as the writes.
                    var retVal1 = await CheckValidationAsync(token, tranName);
                    res.AddReturnedValue(retVal1);
                    if (res.HasError)
                        return res;

                    // An empty Guid is stored as null, so Guid.Empty works as "no master".
                    if (MasterGuid == Guid.Empty)
                        MasterGuid = null;

                    var retVal2 = await ClsCache.GetCache(ContextGuid).CacheRepository.Placement.SaveAsync(this, token: token, tranName: tranName);
                    res.AddReturnedValue(retVal2);
                    if (res.HasError)
                        return res;

                    // Facility relations are replaced rather than merged. All existing rows for
                    // this placement are removed and the current list is written back, so an empty
                    // list leaves no relations.
                    var retVal3 = await ClsCache.GetCache(ContextGuid).CacheRepository.PlacementFacilities.RemoveRangeAsync(Guid, token: token, tranName: tranName);
                    res.AddReturnedValue(retVal3);
                    if (res.HasError)
                        return res;

                    if (FacilitiesList?.Any() == true)
                    {
                        var fls = new List<PlacementFacilitiesRelationBusiness>();
                        foreach (var item in FacilitiesList)
                        {
                            fls.Add(new PlacementFacilitiesRelationBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                FacilitiesGuid = item.Guid,
                                PlacementGuid = Guid
                            });
                        }
                        var retVal4 = await ClsCache.GetCache(ContextGuid).CacheRepository.PlacementFacilities.SaveRangeAsync(fls, token: token, tranName: tranName);
                        res.AddReturnedValue(retVal4);
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Only an owned transaction is ended here. TransactionDestiny is told whether any
                // error was collected, including errors from the early returns and the catch
                // blocks.
                if (autoTran & transactionHasBeenCreated)
                {
                    var retVal = await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError);
                    res.AddReturnedValue(retVal);
                }
            }

            return res;
        }
        public static Task<PlacementBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAsync(guid, token, tranName);
        }
        public static Task<PlacementBusiness> GetAsync(string contextGuid, int number, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAsync(number, token, tranName);
        }
        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetNextNumber(token, tranName);
        }

        public async Task<int> GetNumberAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // For any system other than Hotel, the stored number is returned as is, even when
                // it is zero.
                if (system != EnSystem.Hotel)
                {
                    return _number;
                }
                if (_number <= 0)
                {
                    // Example: with _number at 0 and the repository's next number at 15, the first
                    // call stores and returns 15. Later calls return 15 without a lookup.
                    _number = await GetNextNumberAsync(ContextGuid, token, tranName);
                }
                return _number;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        public void SetNumber(int number)
        {
            _number = number;
        }
        #endregion
        #endregion

        //متدها و توابع استفاده شده در داخل کلاس
        #region PrivateMethods
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // All checks run and their errors accumulate, so one save can report several
                // problems at once.
                if (ItemCount <= 0)
                {
                    await ret.AddErrorAsync("لطفا ظرفیت را وارد نمایید");
                }
                if (_number <= 0)
                {
                    await ret.AddErrorAsync("شماره وارد شده معتبر نمی باشد");
                }
                var placement = await GetAsync(ContextGuid, _number, token, tranName);
                // A record found under this number counts as a duplicate only when its Guid
                // differs. Finding this same Guid means the record is being edited.
                if (placement != null && placement.Guid != Guid)
                {
                    await ret.AddErrorAsync("شماره وارد شده تکراری می باشد");
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        public static Task<List<Guid>> GetTypePlacementListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetTypePlacementListAsync(token, tranName);
        }
        public static Task<List<RoomTypeModel>> GetTypeRoomCount(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetTypeRoomCount(token, tranName);
        }
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, List<PlacementBusiness> lst, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list gives a result with no error.
                if (lst?.Any() != true)
                {
                    return ret;
                }
                foreach (var item in lst)
                {
                    if (item == null)
                    {
                        // The throw is caught below and added to the result. Items after the null
                        // one are not saved, while earlier ones stay saved.
                        throw new NullReferenceException("list contains null items!");
                    }
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // No tranName is passed, so each item is saved in its own transaction. An
                    // error on one item is collected, the loop goes on, and earlier saves are not
                    // undone.
                    var retVal = await item.SaveAsync(system, token);
                    ret.AddReturnedValue(retVal);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }
        /// <summary>
        /// This semaphore is shared by every instance, so saves in different contexts also wait on
        /// each other.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion
    }
}
