/*
 * Caches ResidStatusBusiness items through the generic CacheRepository, adding no queries of its
 * own. The constructor stores the database repository and builds a Guid-keyed TimingCache from
 * ContextGuid, this class's Mapper and the caching time; HasStatus and HasModified both report
 * true. Dispose drops the repository and disposes the base, logging and rethrowing any error.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ResidStatusCacheRepository : CacheRepository<ResidStatusBusiness>,
       IResidStatusRepository
    {
        private IResidStatusRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public ResidStatusCacheRepository(IResidStatusRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Mapper returns ResidStatusMapper.Instance; ContextGuid is ready because the base
            // constructor has already run.
            TimingCache = new TimingCache<Guid, ResidStatusBusiness>(ContextGuid, Mapper, CachingTime);

        }

        protected override TimingCache<Guid, ResidStatusBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<ResidStatusBusiness, ResidStatusBusiness> Mapper => ResidStatusMapper.Instance;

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
    }

   
}
