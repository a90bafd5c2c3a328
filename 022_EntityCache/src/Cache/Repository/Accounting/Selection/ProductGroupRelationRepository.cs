/*
 * Puts a timed in-memory cache, keyed by string, in front of a database repository for
 * product-to-group links. The constructor hands the database repository and the caching time to
 * the base class. It then builds the TimingCache from the base's ContextGuid, the shared mapper
 * and that time. The filtered GetAllAsync reads straight from the database. RemoveRangeAsync
 * deletes in the database first and touches the cache only after that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using Serilog;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Selection;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Mapping.BusinessMappers.Accounting.Selection;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository.Accounting.Selection
{
    public class ProductGroupRelationRepository : CacheRepositoryNoGuiId<ProductGroupRelationBusiness, string>, IProductGroupRelationRepository
    {
        #region CacheRepository Override

        /// <summary>
        /// Each read returns the shared ProductGroupRelationMapper.Instance, which the TimingCache
        /// also receives at construction.
        /// </summary>
        public override IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelationBusiness> Mapper { get => ProductGroupRelationMapper.Instance; }
        /// <summary>
        /// Both flags are fixed to true for every instance of this repository.
        /// </summary>
        public override bool HasStatus
        {
            get { return true; }
        }

        public override bool HasModified
        {
            get { return true; }
        }

        protected override TimingCache<string, ProductGroupRelationBusiness> TimingCache { get; set; }

        #endregion


        /// <summary>
        /// Kept as the typed interface so that the two filtered calls below can reach the database
        /// repository directly.
        /// </summary>
        IProductGroupRelationRepository _dbRepository = null;
        /// <summary>
        /// The default caching time is 3 * 60 * 60 = 10800; the same value goes to both the base
        /// class and the TimingCache.
        /// </summary>
        public ProductGroupRelationRepository(IProductGroupRelationRepository dbRepository, int CachingTime = 3 * 60 * 60) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, ProductGroupRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }
        public override void Dispose()
        {
            try
            {

                // A second call returns here, so base.Dispose runs once per instance; an exception
                // from it is logged and rethrown.
                if (IsDisposed)
                    return;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Links of a product and/or a group (a null Guid leaves that side open), from the database.
        /// </summary>
        public Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(Guid? productGuid, Guid? groupGuid, CancellationToken token, string tranName)
        {
            // The returned items are not put into the TimingCache.
            return _dbRepository.GetAllAsync(productGuid, groupGuid, token, tranName);
        }

        /// <summary>
        /// Removes every link of the product from the database; the cache is then emptied, as its
        /// keys do not tell which entries belong to the product.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            var ret = await _dbRepository.RemoveRangeAsync(productGuid, token, tranName);
            // When HasError is set the cache is left as it is, and the failing result is still
            // returned to the caller.
            if (!ret.HasError)
                TimingCache?.ClearAll();
            return ret;
        }
    }
}
