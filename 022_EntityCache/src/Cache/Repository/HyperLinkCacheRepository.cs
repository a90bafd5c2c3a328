/*
 * Wraps a hyperlink repository with a time-limited cache. The constructor builds the TimingCache
 * from the context guid, the shared HyperLinkMapper and the caching time. The category query goes
 * straight to the wrapped database repository.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class HyperLinkCacheRepository : CacheRepository<HyperLinkBusiness>, IHyperLinkRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public HyperLinkCacheRepository(IRepository<HyperLinkBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            // Mapper is an expression-bodied property returning a singleton, so it can be used
            // here even though it is declared below the constructor.
            TimingCache = new TimingCache<Guid, HyperLinkBusiness>(ContextGuid, Mapper, CachingTime);
        }


        protected override TimingCache<Guid, HyperLinkBusiness> TimingCache { get; set; }
        public Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string Category, int top, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            // The category lookup skips the cache, and the wrapped repository must also implement
            // IHyperLinkRepository for this cast to give a usable instance.
            return (DbRepository as IHyperLinkRepository).GetByCategoryAsync(Category, top, status, token, tranName);
        }

        public override IItemAsyncMapper<HyperLinkBusiness, HyperLinkBusiness> Mapper => HyperLinkMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // Once IsDisposed is set, repeated calls return here before the base cleanup runs
                // again.
                if (IsDisposed) return;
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
