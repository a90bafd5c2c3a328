/*
 * Exposes IOrderAbadRepository through the CacheRepository base, with a Guid-keyed TimingCache
 * built from the static OrderAbadMapper. Lookup by DetailGuid and Document type goes straight to
 * the wrapped repository after a disposed check. Disposal clears the inner reference before
 * disposing the base.
 */
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class OrderAbadCacheRepository : CacheRepository<OrderAbadBusiness>, IOrderAbadRepository
    {
        private IOrderAbadRepository dbRepository;
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public OrderAbadCacheRepository(IOrderAbadRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            this.dbRepository = dbRepository;
            // Mapper is a static singleton, so it is already available while the constructor
            // builds the cache.
            TimingCache = new TimingCache<Guid, OrderAbadBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, OrderAbadBusiness> TimingCache { get; set; }

        public Task<OrderAbadBusiness> GetAsync(Guid DetailGuid, Document OrderType, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Returned unawaited; this method neither reads nor fills TimingCache, so each lookup
            // reaches the wrapped repository.
            return dbRepository.GetAsync(DetailGuid, OrderType, token, tranName);
        }

        public override IItemAsyncMapper<OrderAbadBusiness, OrderAbadBusiness> Mapper => OrderAbadMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // A repeated Dispose returns at once, so the base is disposed at most once through
                // this path.
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Here the exception is logged but not rethrown, so Dispose returns normally even
                // when base.Dispose throws.
                Log.Error(ex, "");
            }
        }
    }
}
