/*
 * Models a placement with a number, a MasterGuid, a price and a list of facilities, and saves it
 * together with a product and a depot that share its Guid. SaveAsync takes a static semaphore, may
 * begin its own transaction, and validates. It then finds or builds the product and depot, names
 * them after the number, and writes product, depot and placement before replacing the
 * placement-facility relations. Price and facility changes notify the context's aggregator
 * instance through OnSumChanged. Before saving, the number must be set by SetNumber, or by
 * GetNumberAsync for the hotel system, because validation rejects zero or below.
 */
using EntityCache.Business.Accounting.Bill.Reports;
using EntityCache.Business.Accounting.Hotel;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Bill
{
    public class PlacementBusiness : IPlacement, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        /// <summary>
        /// Static, so it is shared by every PlacementBusiness instance, and saves from all contexts
        /// run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private decimal _price;

        public event Func<object, EventArgs, Task> OnSumChanged;

        public Guid Guid { get; set; }

        public Guid MasterGuid { get; set; }

        public Guid GroupGuid { get; set; }

        public string Title { get; set; }

        public string ContextGuid { get; set; }

        public decimal Price
        {
            get => _price;
            set
            {
                _price = value;
                // The event is raised on the aggregator's shared PlacementBusiness for this
                // context, not on this instance's own event. Subscribers there hear about every
                // placement's price change, and nothing is raised when EventManager or its handler
                // is null.
                EventManager?.OnSumChanged?.RaiseEvent(this, new EventArgs());
            }
        }

        public decimal ExtraPrice { get; set; }

        public int ItemCount { get; set; }

        public bool IsChecked { get; set; }

        public bool Status { get; set; } = true;

        public DateTime Modified { get; set; } = DateTime.Now;

        // Columns of Acc_Placement the repository maps both ways: the description and the delivery to the server.
        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Filled by GetProductAsync after the first repository lookup and reused by later saves of
        /// this instance; _depot works the same way through GetDepotAsync.
        /// </summary>
        private ProductBusiness _prd;

        private DepotBusiness _depot;

        private List<FacilitiesBusiness> _facilitiesList;

        /// <summary>
        /// Backing value for the placement number; read through NumberForDisplay and
        /// GetNumberAsync, written by SetNumber or GetNumberAsync.
        /// </summary>
        private int _number;

        public int NumberForDisplay
        {
            get { return _number; }

        }

        public ICollection<FacilitiesBusiness> FacilitiesList
        {
            get
            {
                // Builds a new list on every read and drops null entries, so changes to the
                // returned collection never reach _facilitiesList. It returns null until a
                // facility has been added.
                return _facilitiesList?.Where(q => q != null).ToList();
            }
        }

        public decimal SumPrice
        {
            get
            {
              // Price plus every facility price, e.g. Price 100 with facilities of 20 and 30 gives
              // 150. With no list the facility sum falls back to 0, giving 100.
              return Price + (FacilitiesList?.Sum(q => q.Price) ?? 0);
            }
        }

        public PlacementBusiness EventManager
        {
            get
            {

                // Resolved through ClsCache on every access, so it follows whichever instance the
                // context's BusinessAggregator holds at that moment.
                return ClsCache.GetCache(ContextGuid).BusinessAggregator.PlacementBusiness;
            }
        }

        public PlacementBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Task AddFacilitieslist(FacilitiesBusiness facilities)
        {

            try
            {
                if (facilities == null)
                    return Task.CompletedTask;
                // Created lazily, so a placement never given facilities keeps FacilitiesList null.
                _facilitiesList ??= new List<FacilitiesBusiness>();
                _facilitiesList.Add(facilities);
                // Adding changes SumPrice, so listeners are told here; AddRengeFacilities raises
                // nothing.
                EventManager?.OnSumChanged?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.CompletedTask;

        }
        public Task AddRengeFacilities(IEnumerable<FacilitiesBusiness> facilites, bool clear = false)
        {
            try
            {
                // A null or empty input returns before clear is applied, so clear=true with
                // nothing to add leaves the old facilities in place.
                if (facilites == null || !facilites.Any())
                    return Task.CompletedTask;
                _facilitiesList ??= new List<FacilitiesBusiness>();
                if (clear)
                    _facilitiesList.Clear();
                _facilitiesList.AddRange(facilites);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Unlike the single add and remove, errors here are logged and rethrown.
                throw;
            }

        }
        
        public Task RemoveFacilitieslist(Guid guid)
        {
            try
            {
                // Searches the filtered copy, then removes that same instance from the backing
                // list. If two entries share the Guid, SingleOrDefault throws; the error is logged
                // and the list is left unchanged.
                var p = FacilitiesList?.SingleOrDefault(q => q.Guid == guid);
                if (p is null)
                    return Task.CompletedTask;
                _facilitiesList.Remove(p);
                EventManager?.OnSumChanged?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.CompletedTask;
        }
        public static Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(string contextGuid, RoomFilter filter, CancellationToken token = default, string tranName = "")
        {


            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAllAsync(filter, token, tranName);
        }

        #region Save
        /// <summary>
        /// Saves the placements one by one, each in its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<PlacementBusiness> items, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null sequence or null entries are skipped. No transaction name is passed, so each
            // item opens and settles its own transaction. A failed item adds its errors to ret but
            // the loop goes on; cancellation stops before the next item, and earlier saves stay.
            foreach (var item in (items ?? Enumerable.Empty<PlacementBusiness>()).Where(q => q != null))
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.SaveAsync(system, token));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "PlacementBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("", "", "SaveAsync");
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000, "SaveAsync"));
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                if (ret.HasError)
                    return ret;

                // Both lookups use this placement's own Guid, so the product, depot and placement
                // share one key.
                var prd = await GetProductAsync(token, tranName);
                var depot = await GetDepotAsync(token, tranName);
                if (prd == null)
                {
                    var filter = new ProductGroupFilter()
                    {
                        System = system,
                        LoadJustParents = false,
                        LoadParentWithGuidEmpty = false,
                    };
                    // A new product goes into the first group this filter returns and the first
                    // unit group returned. When either list is empty, its Guid falls back to
                    // Guid.Empty, which then passes through prd.CheckValidationAsync below.
                    var group = await PrdGroupBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                    var unitGroup = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, token, tranName);
                    prd = new ProductBusiness(ContextGuid)
                    {
                        Guid = Guid,
                        Type = EnProductType.Service2,
                        GuidGroup = group?.FirstOrDefault()?.Guid ?? Guid.Empty,
                        GuidVahed = unitGroup?.FirstOrDefault()?.Guid ?? Guid.Empty
                    };
                }
                if (depot == null)
                {
                    depot = new DepotBusiness(ContextGuid)
                    {
                        Guid = Guid
                    };
                }

                // The product and depot are renamed from the number on every save; e.g. number 105
                // gives Name "105", Code 105 and IdProduct "105". Renumbering a placement
                // therefore renames its product and depot too.
                prd.Name = _number.ToString();
                prd.Code = _number;
                prd.IdProduct = _number.ToString();
                prd.Description = "";
                prd.Status = Status;
                depot.Name = _number.ToString();
                depot.Description = "";
                depot.Status = Status;
                // Both are validated before any repository write, so a failure here returns with
                // nothing written. The writes then go product, depot, placement, each stopping at
                // the first error.
                ret.AddReturnedValue(await prd.CheckValidationAsync(system, token, 0, tranName: tranName));
                ret.AddReturnedValue(await depot.CheckValidationAsync(system, token, tranName: tranName));
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.SaveAsync(prd, 1, token, tranName));
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.SaveAsync(depot, 1, token, tranName));
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Placement.SaveAsync(this, 1, token, tranName));
                if (ret.HasError)
                    return ret;
                // Relations are replaced, not merged: every existing relation for this placement
                // is removed, then one is written per current facility. An empty facility list
                // leaves the placement with none.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PlacementFacilities.RemoveRangeAsync(Guid, token, tranName));
                if (ret.HasError)
                    return ret;
                if (FacilitiesList?.Any() ?? false)
                {

                    var z = new List<PlacementFacilitiesRelationBusiness>();
                    foreach (var q in FacilitiesList)
                    {
                        z.Add(new PlacementFacilitiesRelationBusiness(ContextGuid)
                        {
                            ContextGuid = ContextGuid,
                            FacilitiesGuid = q.Guid,
                            PlacementGuid = Guid,
                        });
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PlacementFacilities.SaveRangeAsync(z, 1, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded without logging; other exceptions are logged before
                // being added.
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e, "", "SaveAsync");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true, "SaveAsync"));
            }
            return ret;
        }
        #endregion Save

        public static Task<PlacementBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAsync(guid, token, tranName);
        }
        public static Task<PlacementBusiness> GetAsync(string contextGuid, int number, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetAsync(number, token, tranName);
        }
        internal static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetNextNumber(token, tranName);
        }
        public async Task<int> GetNumberAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Only the hotel system draws a number automatically. Other systems get the stored
                // value, which stays 0 until SetNumber is called and otherwise fails validation.
                if (system != EnSystem.Hotel)
                    return _number;
                if (_number <= 0)
                    _number = await GetNextNumberAsync(ContextGuid, token, tranName);
                return _number;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        public void SetNumber(int number)
        {
            _number = number;
        }

        #region CheckValidation
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // None of the checks return early, so every failing rule adds its own error.
                if (_number <= 0)
                    ret.AddError("شماره اتاق وارد شده معتبر نمی باشد");
                if (MasterGuid == Guid.Empty)
                    ret.AddError("سالن را انتخاب کنید ");
                // Looks up the placement holding this number. Finding one with a different Guid is
                // a clash; finding itself is allowed, so a re-save keeps its number.
                var number = await GetAsync(ContextGuid, _number, token, tranName);
                if (number != null && number.Guid != Guid)
                    ret.AddError("شماره وارد شده تکراری می باشد");


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion CheckValidation

        private async Task<ProductBusiness> GetProductAsync(CancellationToken token, string tranName)
        {
            try
            {
                // Only a non-null result is cached; a null lookup is repeated on the next call.
                // The product that SaveAsync builds when none exists is not stored here.
                if (_prd != null)
                    return _prd;
                _prd = await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.GetAsync(Guid, token, tranName);
                return _prd;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        private async Task<DepotBusiness> GetDepotAsync(CancellationToken token, string tranName)
        {
            try
            {
                if (_depot != null)
                    return _depot;
                _depot = await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.GetAsync(Guid, token, tranName);
                return _depot;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public static Task<List<Guid>> GetTypePlacementListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetTypePlacementListAsync(token, tranName);
        }
        public static Task<List<RoomTypeModel>> GetTypeRoomCount(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Placement.GetTypeRoomCount(token, tranName);
        }
    }
}
