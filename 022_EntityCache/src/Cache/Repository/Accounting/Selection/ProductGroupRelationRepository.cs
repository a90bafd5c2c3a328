using System;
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

        public override IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelationBusiness> Mapper { get => ProductGroupRelationMapper.Instance; }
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


        IProductGroupRelationRepository _dbRepository = null;
        /// <summary>
        /// CachingTime is in the same unit the base and TimingCache take; the default 3 * 60 * 60
        /// is 10800, three hours if that unit is seconds.
        /// </summary>
        public ProductGroupRelationRepository(IProductGroupRelationRepository dbRepository, int CachingTime = 3 * 60 * 60) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            // Built after base construction so ContextGuid and Mapper are available to the cache.
            TimingCache = new TimingCache<string, ProductGroupRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }
        public override void Dispose()
        {
            try
            {

                // Repeated Dispose calls return early and leave the base untouched.
                if (IsDisposed)
                    return;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
