/*
 * Gives ResidStatusBusiness items the shared caching behaviour of the base repository and adds no
 * queries of its own. It supplies only the mapper, the status and modified flags, and the
 * TimingCache. The constructor keeps a typed store reference and builds the TimingCache from the
 * context guid, the mapper singleton and the caching time. Dispose returns early on repeat calls,
 * clears the store reference, and logs then rethrows any teardown failure.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ResidStatusCacheRepository : CacheRepository<ResidStatusBusiness>, IResidStatusRepository, INoGuidRepository<ResidStatusBusiness>, IDisposable
    {
        private IResidStatusRepository dbRepository;
        protected override PacketParser.Caching.TimingCache<Guid, ResidStatusBusiness> TimingCache { get; set; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        public ResidStatusCacheRepository(IResidStatusRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, ResidStatusBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override PacketParser.Mapping.IItemAsyncMapper<ResidStatusBusiness, ResidStatusBusiness> Mapper => ResidStatusMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
