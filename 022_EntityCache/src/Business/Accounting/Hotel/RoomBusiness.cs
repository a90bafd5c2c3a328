/*
 * Stores a hotel room together with a product and a depot that share the room's Guid and carry its
 * number as their name. SaveAsync runs under a single static semaphore that all instances share.
 * It uses either a caller-supplied transaction or one it opens itself. It validates the room, then
 * creates or updates the product and depot, saves the room, and replaces its facility links,
 * stopping at the first step that reports an error. The static methods pass straight through to
 * the context's cached room repository.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Hotel
{
    public class RoomBusiness : IRoom, IHasContext
    {
        public RoomBusiness(string contextGuid) => ContextGuid = contextGuid;
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public int Number { get; set; }
        public int BedCount { get; set; }
        public EnRoomType Type { get; set; }
        public string TypeForDisplay => Type.GetDisplay();
        public string ContextGuid { get; set; }
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; } = DateTime.Now;
        public decimal PricePerNight { get; set; }
        public decimal ExtraPrice { get; set; }
        /// <summary>
        /// The product and depot loaded by Guid are kept here after the first non-null lookup and
        /// reused on later saves.
        /// </summary>
        ProductBusiness _prd = null;
        DepotBusiness _depot = null;
        RoomBusiness _room = null;
        /// <summary>
        /// This and the other static readers forward to the Room repository of the ClsCache context
        /// named by contextGuid.
        /// </summary>
        public static Task<IEnumerable<RoomBusiness>> GetAllAsync(string contextGuid, RoomFilter filter, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetAllAsync(filter, tranName);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, List<Guid> faciliesGuidList, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means SaveAsync owns the transaction: it makes a new name, begins
            // the transaction and ends it in finally. A given name is used as is and left for the
            // caller to finish.
            var autoTran = String.IsNullOrEmpty(tranName);
            bool transactionHasBeenCreated = false;
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            try
            {
                // The semaphore is static with a count of 1, so only one SaveAsync in the process
                // runs this block at a time, across all contexts.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "RoomBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    // Room checks run first, so a bad number or missing hall stops the save before
                    // any product or depot is touched.
                    ret.AddReturnedValue(await CheckValidationAsync(tranName));
                    if (ret.HasError)
                        return ret;

                    var prd = await GetProductAsync(tranName);
                    var depot = await GetDepotAsync(tranName);

                    // A new product takes the room's Guid, the first group matching the system,
                    // and the first unit; if none is found, it uses Guid.Empty.
                    if (prd == null)
                    {
                        var group = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { System = system, LoadJustParents = false, LoadParentWithGuidEmpty = false }, default, "");
                        var vahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, "");

                        prd = new ProductBusiness(ContextGuid)
                        {
                            Guid = Guid,
                            Type = EnProductType.Room,
                            GuidGroup = group?.FirstOrDefault()?.Guid ?? Guid.Empty,
                            GuidVahed = vahed?.FirstOrDefault()?.Guid ?? Guid.Empty,
                        };
                    }
                    if (depot == null)
                        depot = new DepotBusiness(ContextGuid)
                        {
                            Guid = Guid
                        };

                    // The room number becomes the product and depot name and code; for example,
                    // room 105 gives Name "105", Code 105 and IdProduct "105".
                    prd.Name = Number.ToString();
                    prd.Code = Number;
                    prd.IdProduct = Number.ToString();
                    prd.Description = "";
                    prd.Status = Status;

                    depot.Name = Number.ToString();
                    depot.Description = "";
                    depot.Status = Status;

                    ret.AddReturnedValue(await prd.CheckValidationAsync(system));

                    ret.AddReturnedValue(await depot.CheckValidationAsync(system, token, tranName));

                    if (ret.HasError)
                        return ret;

                    // Saves run in the order product, depot, room; the first error returns early,
                    // and finally then passes the error flag to TransactionDestiny when the
                    // transaction is owned.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.SaveAsync(prd, 1, token, tranName));
                    if (ret.HasError)
                        return ret;


                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.SaveAsync(depot, 1, token, tranName));
                    if (ret.HasError)
                        return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Room.SaveAsync(this, 1, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // Facility links are replaced rather than merged. Old links are removed first,
                    // so a null or empty list leaves the room with none.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.RoomFacilities.RemoveRangeAsync(Guid, tranName));
                    if (ret.HasError)
                        return ret;

                    if (faciliesGuidList?.Any() == true)
                    {
                        var saveList = new List<RoomFacilitiesBusiness>();
                        foreach (var item in faciliesGuidList)
                        {
                            saveList.Add(new RoomFacilitiesBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                FacilitiesGuid = item,
                                RoomGuid = Guid
                            });
                        }

                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.RoomFacilities.SaveRangeAsync(saveList, 1, token, tranName));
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
                // This only runs when this call opened the transaction, passing whether ret has an
                // error; a cancelled wait or early return still reaches it.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;

        }
        /// <summary>
        /// Rooms can be looked up by Guid or by room number.
        /// </summary>
        public static Task<RoomBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetAsync(guid, default, tranName);

        public static Task<RoomBusiness> GetAsync(string contextGuid, int number, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetAsync(number, tranName);
        public static Task<int> GetNextNumberAsync(string contextGuid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetNextNumber(tranName);
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Room numbers must be positive, and MasterGuid must name the hall the room
                // belongs to.
                if (Number <= 0)
                    ret.AddError("شماره اتاق وارد شده معتبر نمی باشد");
                if (MasterGuid == Guid.Empty)
                    ret.AddError("سالن را انتخاب کنید ");

                // The number is unique only across other rooms: finding this same Guid under the
                // number passes, so re-saving a room is allowed.
                var getByNumber = await GetAsync(ContextGuid, Number, tranName);
                if (getByNumber != null && getByNumber.Guid != Guid)
                    ret.AddError("شماره وارد شده تکراری می باشد");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        private async Task<ProductBusiness> GetProductAsync(string tranName)
        {
            try
            {
                // Only a non-null result is cached, so a missing product is looked up again on the
                // next call.
                if (_prd != null)
                    return _prd;
                _prd = await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.GetAsync(Guid, default, tranName);
                return _prd;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        private async Task<DepotBusiness> GetDepotAsync(string tranName)
        {
            try
            {
                if (_depot != null)
                    return _depot;
                // Same caching as the product: a null depot is not kept and is fetched again next
                // time.
                _depot = await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.GetAsync(Guid, default, tranName);
                return _depot;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static Task<List<EnRoomType>> GetTypeRoomListAsync(string contextGuid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetTypeRoomListAsync(tranName);
        public static Task<List<PacketParser.BusinessLayer.Models.Hotel.RoomTypeModel>> GetTypeRoomCount(string contextGuid, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Room.GetTypeRoomCount(tranName);
        /// <summary>
        /// This is shared by every RoomBusiness instance and context, which serialises all saves.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
