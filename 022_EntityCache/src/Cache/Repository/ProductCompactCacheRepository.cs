/*
 * Wraps a product repository with a guid-keyed TimingCache inherited from CompactCacheRepository.
 * Single-product lookups by guid or by code are served from memory when present; otherwise they
 * are read from DbRepository and stored. Most list, report and variation queries go straight to
 * DbRepository without caching. Price updates that change rows call ResetCache, which empties
 * TimingCache and clears isCached so LoadCacheAsync reloads all active products on its next call.
 * GetLast20Async keeps its own separate list with a twenty-minute lifetime, and the methods that
 * check IsDisposed throw ObjectDisposedException after Dispose.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping;

using Newtonsoft.Json;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;

using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    /// <summary>
    /// Implements IProductCompactRepository by delegating to the database repository given to the
    /// constructor and caching only the lookups that return a single product.
    /// </summary>
    public class ProductCompactCacheRepository : CompactCacheRepository<ProductCompactBusiness>, IProductCompactRepository
    {
        /// <summary>
        /// Last result of GetLast20Async, kept apart from TimingCache; a null or empty list means
        /// the next call queries the database.
        /// </summary>
        private List<ProductCompactBusiness> _getLast20;
        /// <summary>
        /// Time _getLast20 was last filled; its starting value has no effect on the first call
        /// because _getLast20 starts null.
        /// </summary>
        private DateTime _getLast20CachedTime = DateTime.Now;

        /// <summary>
        /// cachingTime is passed unchanged to the base class together with the shared ProductMapper
        /// instance.
        /// </summary>
        public ProductCompactCacheRepository(IProductCompactRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, Mapping.BusinessMappers.ProductMapper.Instance)
        {
        }

        public Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdguid, CancellationToken token, string tranName)
        {
            return DbRepository.GetVariationProductAsync(prdguid, token, tranName);
        }

        /// <summary>
        /// A TimingCache hit is returned as stored, and status is passed only to the database query
        /// on a miss. A null database result is not cached, so an unknown guid reaches the database
        /// on every call.
        /// </summary>
        public async Task<ProductCompactBusiness> GetAsync(Guid guid, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                ProductCompactBusiness ret;
                if (TimingCache.TryGetValue(guid, out ret))
                {
                    return ret;
                }
                else
                {
                    ret = await DbRepository.GetAsync(guid, status, token, tranName);
                    if (ret != null)
                    {
                        // The entry is stored under ret.Guid, the guid carried by the loaded
                        // product.
                        await TimingCache.UpdateTimeAsync(ret.Guid, ret, tranName);
                    }
                    return ret;
                }
            }
            catch (Exception ex)
            {
                // A missing context cache is logged as disposed through the ?? true fallback, and
                // the exception is then rethrown unchanged.
                Log.Error(ex, "Get By Guid \r\n" + $"CacheIsNullOrDispose:{ClsCache.GetCache(this.ContextGuid)?.IsDisposed ?? true}");
                throw;
            }
        }

        /// <summary>
        /// The base-class guid lookup always asks for status true on a cache miss.
        /// </summary>
        public override Task<ProductCompactBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, true, token,tranName);
        }
        /// <summary>
        /// A lookup that includes a depot guid bypasses the cache entirely.
        /// </summary>
        public Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, bool? status, CancellationToken token, string tranName)
        {
            return DbRepository.GetAsync(depotGuid, guid, status, token, tranName);
        }

        public Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId, bool isKardexMeyar,
            CancellationToken token, string tranName)
        {
            return DbRepository.GetAllProductPriceModelAsync(refId, isKardexMeyar, token, tranName);
        }

        /// <summary>
        /// Repeated Dispose calls return at once, and an exception from base.Dispose is logged and
        /// not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                base.Dispose();
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return;
            }
        }

        /// <summary>
        /// Hides the base property with the product-specific interface type; the cast throws
        /// InvalidCastException if the base holds a repository of another type.
        /// </summary>
        public IProductCompactRepository DbRepository
        {
            get
            {
                return (IProductCompactRepository)base.DbRepository;
            }
        }
        /// <summary>
        /// Fills TimingCache with every product returned by GetAllAsync(true), at most once until
        /// ResetCache clears isCached. The outer check lets callers skip the semaphore once loading
        /// has begun. The inner check stops a caller that was waiting on the semaphore from loading
        /// a second time.
        /// </summary>
        protected async Task LoadCacheAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // Progress marker written into the error log to show how far loading got.
            int line = -1;
            try
            {
                using (PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor("LoadCacheAsync", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedEntityCache\Cache\Repository\ProductCompactCacheRepository.cs", 60000))
                {
                    if (!isCached)
                    {
                        await Locks.DbReadSemaphore.WaitAsync();
                        try
                        {
                            if (!isCached)
                            {
                                // The flag is set before the database read, so callers that check
                                // it during the load return without waiting on the semaphore.
                                isCached = true;
                                List<ProductCompactBusiness> rets = await DbRepository.GetAllAsync(true, token, tranName);
                                line = 20;
                                if (rets != null)
                                {
                                    foreach (var ret in rets)
                                    {
                                        await TimingCache.UpdateTimeAsync(ret.Guid, ret, tranName);
                                    }
                                }
                                line = 30;
                            }
                        }
                        finally
                        {
                            // Release runs in finally so that a failed read does not leave the
                            // semaphore held for later loaders.
                            Locks.DbReadSemaphore.Release();
                            line = 40;
                        }
                    }

                }
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown ahead of the general handler, so it is not
                // logged as a load error.
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"new desc line:{line}");
                throw;
            }
        }
        /// <summary>
        /// Filtered list queries go straight to the database, and no cache entries are added.
        /// </summary>
        public Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid,
            Guid? guid,
            PacketParser.Entities.Document Type,
            CancellationToken token,
            Filters.ProductCompactFilter filter, 
            string tranName
            )
        {
            return DbRepository.GetAllAsync(depotGuid, guid, Type, token, filter, tranName);
        }

        /// <summary>
        /// Overrides the base list query so that it reads from the database each time;
        /// HasPicImageAsync and HasOtherPicImageAsync depend on this.
        /// </summary>
        public override Task<List<ProductCompactBusiness>> GetAllAsync(bool? status, CancellationToken token,
            string tranName)
        {
            return DbRepository.GetAllAsync(status, token, tranName);
        }
        /// <summary>
        /// The code is lowercased and passed through PacketParser.Text.FixString, and null is
        /// returned if it is empty before or after that step. Cached products are scanned linearly
        /// for an exact IdProduct match. Only on a miss is the database queried with the normalized
        /// code, depot and status, and a found product is added to TimingCache under its guid.
        /// </summary>
        public async Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor("GetAsync", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedEntityCache\Cache\Repository\ProductCompactCacheRepository.cs", 60000))
            {
                int line = 0;
                try
                {
                    if (string.IsNullOrEmpty(code))
                    {
                        return null;
                    }
                    line = 1;
                    code = PacketParser.Text.FixString(code.ToLower());
                    line = 2;
                    if (string.IsNullOrEmpty(code))
                    {
                        return null;
                    }
                    line = 3;
                    // If GetAll returns null, the ?. operator yields null and the lookup falls
                    // through to the database.
                    ProductCompactBusiness res = TimingCache.GetAll()?.FirstOrDefault(c => c.IdProduct == code);
                    if (res != null)
                    {
                        return res;
                    }
                    line = 5;
                    ProductCompactBusiness temp = await DbRepository.GetAsync(depotGuid, code, status, token, tranName);
                    line = 6;
                    if (temp == null)
                    {
                        return null;
                    }
                    await TimingCache.UpdateTimeAsync(temp.Guid, temp, tranName);
                    line = 7;
                    return temp;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The progress marker in the message shows which step failed before the
                    // exception is rethrown.
                    Serilog.Log.Error(ex, $" byCode// #Line_{line}\r\n" +
                        $"Cache is null or disposed:{ClsCache.GetCache(this.ContextGuid)?.IsDisposed ?? true}");
                    throw;
                }
            }
        }

        /// <summary>
        /// Serves a stored list for up to twenty minutes. For example, a list filled at 10:00 is
        /// returned by a call at 10:15, while a call at 10:25 measures 25 minutes, drops the list
        /// and queries again. A null or empty list is never served from memory, so such results are
        /// fetched again on each call. ResetCache does not clear this list.
        /// </summary>
        public async Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor("GetLast20Async", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedEntityCache\Cache\Repository\ProductCompactCacheRepository.cs", 60000))
            {
                try
                {
                    DateTime now = DateTime.Now;
                    TimeSpan Duration = now.Subtract(_getLast20CachedTime);
                    if (Duration.TotalMinutes > 20)
                    {
                        _getLast20 = null;
                    }
                    // ?? false treats a null list the same as an empty one.
                    if (_getLast20?.Any() ?? false)
                    {
                        return _getLast20;
                    }
                    IEnumerable<ProductCompactBusiness> ret = await DbRepository.GetLast20Async(token, tranName);
                    _getLast20 = ret?.ToList();
                    _getLast20CachedTime = DateTime.Now;
                    return _getLast20;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// A null or empty list, or an empty group guid, produces an error result instead of an
        /// exception. For each listed product that GetAsync finds, GuidGroup is changed on the
        /// returned object before the database update runs. The database result is then appended to
        /// ret, and any exception is logged and returned inside ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lstprd == null || !lstprd.Any() || groupGuid == Guid.Empty)
                {
                    ret.AddReturnedValue(PacketParser.Entities.ReturnedState.ErrorNullOrinvalidValue, "List is null or empty");
                    return ret;
                }
                foreach (var item in lstprd)
                {
                    // GetAsync can return null for an unknown or inactive guid; such items are
                    // skipped here and left to the database update.
                    ProductCompactBusiness itemrow = await GetAsync(item, token, tranName);
                    if (itemrow != null)
                        itemrow.GuidGroup = groupGuid;

                }
                ret.AddReturnedValue(await DbRepository.UpdateGroupOfProductsAsync(lstprd, groupGuid, tryCount, token, tranName));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The database update runs first, and the cache is reset only when rows were changed;
        /// exceptions are logged and then rethrown.
        /// </summary>
        public async Task<int> IncreasPricesAsync(PacketParser.Settings.Accounting.UserSettings.Model.ProductSetSellPricesIncrease sellPrices, Guid prdGroupGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            try
            {
                int ret = await DbRepository.IncreasPricesAsync(sellPrices, prdGroupGuid, tryCount, token, tranName);
                // Only a change to one or more rows clears isCached, which lets LoadCacheAsync
                // load again. TimingCache entries are cleared as well.
                if (ret >= 1)
                {
                    ResetCache(tranName);
                }
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A result of 1 or more empties TimingCache and clears isCached, while a result of 0
        /// leaves both as they are.
        /// </summary>
        public async Task<int> SetPricesAsync(PacketParser.Settings.Accounting.UserSettings.Model.ProductSetSellPrices sellPrices, int refrenceId, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                int ret = await DbRepository.SetPricesAsync(sellPrices, refrenceId, tryCount, token, tranName);
                if (ret >= 1)
                {
                    ResetCache(tranName);
                }
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads the full active product list from the database and reports whether any product's
        /// Pic equals fileName. Errors, including the disposed case thrown inside the try, are
        /// logged and returned in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                ret.value = (await GetAllAsync(true, token, tranName)).Any(x => x.Pic == fileName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Works like HasPicImageAsync, but tests each product's ImageListData with Contains
        /// instead of comparing Pic.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                ret.value = (await GetAllAsync(true, token, tranName)).Any(x => x.ImageListData.Contains(fileName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Copies Value from source into destination and returns destination, and a null source
        /// yields null. A null destination with a non-null source throws, and that exception is
        /// logged and rethrown.
        /// </summary>
        public MapperItemContainer<Guid> MapAsync(string contextGuid, MapperItemContainer<Guid> source, MapperItemContainer<Guid> destination)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                destination.Value = source.Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }


        /// <summary>
        /// Empties TimingCache if it exists and clears isCached, so LoadCacheAsync loads again on
        /// its next call.
        /// </summary>
        public void ResetCache(string tranName)
        {
            TimingCache?.ClearAll();
            isCached = false;
        }

        /// <summary>
        /// The remaining queries pass straight through to DbRepository and add nothing to the
        /// cache.
        /// </summary>
        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllEmptySlugAsync(token, tranName);
        }

        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllEmptySkuAsync(token, tranName);
        }
        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllEmptySkuOrSlugAsync(token, tranName);
        }

        public Task<IEnumerable<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>> GetAllWordPressLogAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllWordPressLogAsync(token, tranName);
        }

        public Task<IEnumerable<ProductMicroBusiness>> GetAllDiscountDateConflictAsync(DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllDiscountDateConflictAsync(startDate, endDate, token, tranName);
        }

        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetInvalidParentProductKardexAsync(token, tranName);
        }

        public Task<IEnumerable<ProductCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName)
        {
            return DbRepository.GetAllForSendToServerSniftsAsync(token, tranName);
        }
        public Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token, string tranName)
        {
            return DbRepository.CheckExistAsync(lst, token, tranName);
        }

        public Task<PacketParser.BusinessLayer.Models.ProductInfoModel> GetPrdInfoModelAsync(Guid guid, CancellationToken token, string tranName)
        {
            return DbRepository.GetPrdInfoModelAsync(guid, token, tranName);
        }
    }
}
