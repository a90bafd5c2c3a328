/*
 * Caches PrdSelectedBusiness items in a TimingCache and forwards a search by title and description
 * to the store repository. The constructor keeps a typed store reference and builds the
 * TimingCache from the context guid, the mapper singleton and the caching time. The search result
 * is returned as the store gives it and is not cached.
 */
using System;
using System.Collections.Generic;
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
    public class PrdSelectedListCacheRepository : CacheRepository<PrdSelectedBusiness>, IPrdSelectedListRepository, IRepository<PrdSelectedBusiness>, INoGuidRepository<PrdSelectedBusiness>, IDisposable
    {
        protected override PacketParser.Caching.TimingCache<Guid, PrdSelectedBusiness> TimingCache { get; set; }
        /// <summary>
        /// Typed view of the same store passed to the base constructor. It is used for the
        /// title-and-description query, which the base type does not offer.
        /// </summary>
        private IPrdSelectedListRepository _dbRepositiry;

        public override PacketParser.Mapping.IItemAsyncMapper<PrdSelectedBusiness, PrdSelectedBusiness> Mapper => PrdSelectedMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public PrdSelectedListCacheRepository(IPrdSelectedListRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            _dbRepositiry = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, PrdSelectedBusiness>(ContextGuid, Mapper, CachingTime);
        }
        /// <summary>
        /// The disposed check runs inside an async body, so a disposed instance yields a faulted
        /// task rather than throwing at the call.
        /// </summary>
        public async Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await _dbRepositiry.GetAllAsync(title, description, token, tranName);
        }

        /// <summary>
        /// A second call returns at once. A failure in the base teardown is logged and rethrown.
        /// </summary>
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
    }
}
