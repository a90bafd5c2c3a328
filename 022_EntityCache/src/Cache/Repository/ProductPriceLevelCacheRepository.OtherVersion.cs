/*
 * Caches product price levels by Guid on top of SyncCacheRepository, passing the name lookup, the
 * max-ordinal query and the filtered queries straight to the database repository.
 * ChangeOrdinalAsync is the one method that keeps the cache in step. After the database reorders
 * the levels, it reloads each affected level that is currently cached and hands that fresh copy to
 * the mapper together with the cached object. Errors in that method are logged and returned inside
 * the ReturnedSaveFuncInfo instead of being thrown.
 */
using EntityCache.Business.Products;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting.Product;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class ProductPriceLevelCacheRepository : SyncCacheRepository<ProductPriceLevelBusiness>, IProductPriceLevelRepository
    {
        private IProductPriceLevelRepository _dbRepository;

        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override PacketParser.Mapping.IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevelBusiness> Mapper => ProductPriceLevelMapper.Instance;
        protected override PacketParser.Caching.TimingCache<Guid, ProductPriceLevelBusiness> TimingCache { get; set; }
        
        public ProductPriceLevelCacheRepository(IProductPriceLevelRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;          
            TimingCache = new PacketParser.Caching.TimingCache<Guid, ProductPriceLevelBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = default;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        #endregion     
        public  Task<ProductPriceLevelBusiness> GetAsync(string name, EnPriceLevelType type, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, type, token, tranName);
        }
        public Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetMaxOrdinalAsync(token, tranName);
        }
        /// <summary>
        /// A null or empty list returns an empty ReturnedSaveFuncInfo without calling the database.
        /// The disposed check throws inside the try, so a call after Dispose does not throw to the
        /// caller; the ObjectDisposedException is logged and added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(List<ChangeOrdinalRecord> list, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                if (!list?.Any() ?? true)
                    return res;

                res.AddReturnedValue(await _dbRepository.ChangeOrdinalAsync(list, token, tranName).ConfigureAwait(false));
                // Only levels already in TimingCache are refreshed, each with one extra GetAsync.
                // For example, a list of three records where only one is cached causes one reload
                // from the database.
                foreach (var item in list)
                {
                    TimingCache.TryGetValue(item.Guid, out ProductPriceLevelBusiness temp);
                    if (temp != default)
                    {
                        var business = await _dbRepository.GetAsync(item.Guid, token, tranName).ConfigureAwait(false);
                        // The reloaded level and the cached instance are passed to Mapper.MapAsync
                        // with the context Guid, and the cached object is not swapped out in
                        // TimingCache. The mapping is skipped when the two compare equal.
                        if(business != temp)
                            await Mapper.MapAsync(Context.Guid, business, temp).ConfigureAwait(false);
                    }
                    temp = default;
                }
                
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(ProductPriceLevelFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
    }
}
