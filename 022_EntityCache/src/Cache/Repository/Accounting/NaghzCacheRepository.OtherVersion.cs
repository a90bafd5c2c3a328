/*
 * Caches NaghzBusiness items through the generic CacheRepository with a TimingCache keyed by Guid
 * and built from ContextGuid, the NaghzMapper instance and the caching time. GetAsync takes no key
 * and returns whatever single item the database repository gives, bypassing the cache after the
 * IsDisposed guard. Dispose drops the repository and disposes the base, logging and rethrowing any
 * error.
 */
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class NaghzCacheRepository : CacheRepository<NaghzBusiness>, INaghzRepository
    {
        private INaghzRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<NaghzBusiness, NaghzBusiness> Mapper => NaghzMapper.Instance;

        public NaghzCacheRepository(INaghzRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Set after the base constructor has run, since it needs ContextGuid.
            TimingCache = new TimingCache<Guid, NaghzBusiness>(ContextGuid, Mapper, CachingTime);

        }

        protected override TimingCache<Guid, NaghzBusiness> TimingCache { get; set; }

        /// <summary>
        /// The result, null included, is returned as is and not stored in TimingCache.
        /// </summary>
        public async Task<NaghzBusiness> GetAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.GetAsync(token, tranName);
        }

        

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

                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
