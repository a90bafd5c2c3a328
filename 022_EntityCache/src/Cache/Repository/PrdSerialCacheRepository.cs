/*
 * Wraps an IPrdSerialRepository in SyncCacheRepository, passing the base the repository, the
 * caching time and true. The constructor stores the repository and builds a Guid-keyed
 * TimingCache. Most methods check IsDisposed and forward to the wrapped repository.
 * RemoveByPrdGuidAsync is the only method here that changes TimingCache. It deletes through the
 * repository first and, only if that reports no error, evicts cached entries for the same product.
 * Dispose nulls the repository and then calls the base Dispose.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;
using EntityCache.Business.Products.ProductSerial;

namespace EntityCache.Cache.Repository
{
    public class PrdSerialCacheRepository : SyncCacheRepository<PrdSerialBusiness>
                                           , IPrdSerialRepository
                                           , IEditableDelivery
    {
        #region Fields

        /// <summary>
        /// Shared with the base through the constructor; Dispose sets it to null.
        /// </summary>
        private IPrdSerialRepository dbRepository;

        #endregion

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;
        
        public override PacketParser.Mapping.IItemAsyncMapper<PrdSerialBusiness,
                                                              PrdSerialBusiness> Mapper => PrdSerialMapper.Instance;

        protected override TimingCache<Guid, PrdSerialBusiness> TimingCache { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the repository after the base constructor has run, then builds TimingCache from
        /// ContextGuid, the mapper and CachingTime.
        /// </summary>
        public PrdSerialCacheRepository(IPrdSerialRepository dbRepository, int CachingTime)
                                              : base(dbRepository, CachingTime, true) 
        {
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, PrdSerialBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up by serial number string, which the Guid-keyed TimingCache cannot serve, so it
        /// forwards.
        /// </summary>
        public Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAsync(serialNumber, token, tranName);
        }

        /// <summary>
        /// The repository delete runs first and TimingCache is updated after it. If that delete
        /// reports an error, no cache entry is evicted. Exceptions are caught, logged and added to
        /// the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // AddReturnedValue merges the repository's result, so its errors show up in
                // ret.HasError.
                ret.AddReturnedValue(await dbRepository.RemoveByPrdGuidAsync(prdGuid, tryCount, token, tranName));

                if (ret.HasError)
                {
                    return ret;
                }

                // This GetAllAsync takes only a token and tranName, so it is neither of this
                // class's overloads; it resolves to the base class.
                IEnumerable<PrdSerialBusiness> cacheItems = await GetAllAsync(token, tranName);

                foreach (PrdSerialBusiness item in cacheItems)
                {
                    // Example: if two returned items have ProductGuid equal to prdGuid, each is
                    // removed by its own Guid and the rest stay cached.
                    if (item.ProductGuid == prdGuid)
                    {
                        // The removed value is discarded.
                        TimingCache.TryRemove(item.Guid, out _);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in ret, so the caller sees the failure through
                // ret.HasError instead of an exception.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// A repeated call returns at once; errors are logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The ProductSerialFilter overload returns business items from the wrapped repository.
        /// </summary>
        public Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// The string overload returns PrdSerialReportBusiness items matching the serial, also from
        /// the wrapped repository.
        /// </summary>
        public Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAllAsync(serial, token, tranName);
        }

        /// <summary>
        /// Forwards directly, with no IsDisposed check.
        /// </summary>
        public Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetAllWithoutDetailAsync(token, tranName);
        }

        #endregion
    }
}
