/*
 * Wraps a category repository in the base cache repository, keyed by Guid. It gives the base class
 * a mapper, a timing cache, and flags saying that items carry status and modified data. The
 * constructor passes the same repository to the base and also keeps it for the one query the base
 * does not cover. GetAllAsync forwards to that repository without touching the timing cache.
 * Dispose drops the reference before calling the base dispose, and it logs and rethrows any error.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Serilog;
using PacketParser.Mapping;
using PacketParser.Caching;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;

namespace EntityCache.Cache.Repository.Advertise
{
    public class AdvCategoryCacheRepository : CacheRepository<AdvCategoryBusiness>, IAdvCategoryRepository
    {
        #region Variables
        private IAdvCategoryRepository dbRepository;
        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<AdvCategoryBusiness, AdvCategoryBusiness> Mapper => AdvCategoryMapper.Instance;
        protected override TimingCache<Guid, AdvCategoryBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// The timing cache is built in the body, not in a field initializer, because it needs
        /// ContextGuid, which exists only once the base constructor has run.
        /// </summary>
        public AdvCategoryCacheRepository(IAdvCategoryRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, AdvCategoryBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Methods

        #endregion

        public Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(Guid parentGuid, AdvertiseType type, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The repository's task is returned unawaited, so any error reaches the caller only
            // when the caller awaits it.
            return dbRepository.GetAllAsync(parentGuid, type, status, tranName);
        }
        public override void Dispose()
        {
            try
            {
                // A repeated call stops here once the base reports disposed, so neither the
                // reference clearing nor the base disposal runs again.
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
