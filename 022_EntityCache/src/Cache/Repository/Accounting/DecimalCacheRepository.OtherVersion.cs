/*
 * Wraps a store repository of DecimalBusiness items with a time-limited cache, and adds a lookup
 * by name and country that tries already-loaded data before asking the store. The constructor
 * builds the TimingCache from the context guid, the mapper singleton and the caching time.
 * GetAsync first searches what GetAllAsync returns. On a miss it asks the store and puts any hit
 * into the TimingCache under its Guid. Dispose returns early on repeat calls and logs, then
 * rethrows, any teardown failure.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class DecimalCacheRepository : CacheRepository<DecimalBusiness>, IDecimalRepository, IRepository<DecimalBusiness>, INoGuidRepository<DecimalBusiness>, IDisposable
    {
        /// <summary>
        /// Has no initializer; the constructor assigns it after the base constructor has run.
        /// </summary>
        protected override PacketParser.Caching.TimingCache<Guid, DecimalBusiness> TimingCache { get; set; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        public DecimalCacheRepository(IRepository<DecimalBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            TimingCache = new PacketParser.Caching.TimingCache<Guid, DecimalBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override PacketParser.Mapping.IItemAsyncMapper<DecimalBusiness, DecimalBusiness> Mapper => DecimalMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Name and country are compared with ==, which is ordinal and case-sensitive. A request
        /// for "usd" does not match a cached "USD" and falls through to the store, and the first of
        /// several matching items wins.
        /// </summary>
        public async Task<DecimalBusiness> GetAsync(string name, string country, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The monitor is disposed when the block exits, whether by return or by the rethrown
            // exception.
            using (var monitor = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    var repositoryCache = (await GetAllAsync(token, tranName)).FirstOrDefault(x =>
                        x.Name == name && x.Country == country);
                    if (repositoryCache != null)
                        return repositoryCache;
                    // The cast requires the store repository to implement IDecimalRepository.
                    // Otherwise it throws InvalidCastException, which the catch logs and rethrows.
                    var res = await ((IDecimalRepository)DbRepository).GetAsync(name, country, token, tranName);
                    // Only a found item is cached. A null result is returned without touching the
                    // TimingCache, so the next miss for the same pair asks the store again.
                    if (res != null)
                        await TimingCache.UpdateTimeAsync(res.Guid, res);
                    return res;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }
    }
}
