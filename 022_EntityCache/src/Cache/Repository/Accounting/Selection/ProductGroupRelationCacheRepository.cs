/*
 * Backs ProductGroupRelationBusiness items with a cache base keyed by strings. The constructor
 * stores the database repository and builds a string-keyed TimingCache. Both query methods call
 * that repository directly. Dispose marks the instance as disposed, clears the repository and
 * disposes the base, logging any exception rather than letting it escape.
 */
using EntityCache.Business.Accounting.Selection;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Selection;
using EntityCache.Mapping.BusinessMappers.Accounting.Selection;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Selection
{
    public class ProductGroupRelationCacheRepository : CacheRepositoryNoGuiId<ProductGroupRelationBusiness, string>, IProductGroupRelationRepository
    {
        private IProductGroupRelationRepository _dbRepository;
        public override IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelationBusiness> Mapper { get => ProductGroupRelationMapper.Instance; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// This class declares its own flag; only Dispose sets it, and the flag cannot be reset.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected override TimingCache<string, ProductGroupRelationBusiness> TimingCache { get; set; }

        public ProductGroupRelationCacheRepository(IProductGroupRelationRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            this._dbRepository = dbRepository;
            TimingCache = new TimingCache<string, ProductGroupRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// The flag is set before anything else, so a second call returns early even if the first
        /// failed during base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so a failure while disposing is never
                // reported to the caller.
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Either Guid may be null, and both are passed unchanged to the database repository, which
        /// decides what a null means.
        /// </summary>
        public Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(Guid? productGuid,
            Guid? groupGuid, CancellationToken token, string tranName = null) =>
            _dbRepository.GetAllAsync(productGuid, groupGuid, token, tranName);

        /// <summary>
        /// Removes by product Guid through the database repository; no string-keyed cache entry is
        /// evicted by this class.
        /// </summary>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, 
            CancellationToken token, string tranName = null) =>
            _dbRepository.RemoveRangeAsync(productGuid, token, tranName);
    }
}
