/*
 * Caches SarNakhBusiness items by wrapping a database repository. The constructor keeps the inner
 * repository and builds a Guid-keyed TimingCache from the base context Guid, the mapper and the
 * caching time. The report filter, the state and city lists and the single-item GetAsync all pass
 * straight to the inner repository. Dispose runs its work once, then disposes the inner
 * repository, clears it and calls the base Dispose.
 */
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using EntityCache.Business.Global.Tasks;
using EntityCache.Mapping.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using System.Collections;
using EntityCache.Business.Global.Tasks.SarNakh;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using System.Threading;

namespace EntityCache.Cache.Repository.Global.Tasks
{
    internal class SarNakhCacheRepository : CacheRepository<SarNakhBusiness>, ISarNakhRepository
    {

        /// <summary>
        /// Inner repository that every query method here calls; it is set in the constructor and
        /// cleared to null by Dispose.
        /// </summary>
        ISarNakhRepository _dbRepository;
        /// <summary>
        /// Set by the first Dispose call, so any later call returns before doing anything.
        /// </summary>
        bool _isDisposed = false;

        public override IItemAsyncMapper<SarNakhBusiness, SarNakhBusiness> Mapper => SarNakhMapper.Instance;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, SarNakhBusiness> TimingCache { get; set; }

        public SarNakhCacheRepository(ISarNakhRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            try
            {
                _dbRepository = dbRepository;
                // This runs after the base constructor, so ContextGuid comes from the base;
                // CachingTime is the same value passed to the base.
                TimingCache = new TimingCache<Guid, SarNakhBusiness>(ContextGuid, Mapper, CachingTime);

            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex, "",".ctor");
                // The error is logged and then rethrown, so the caller still sees a failed
                // construction.
                throw;
            }
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set before disposing, so a repeat call returns early even if the
                // disposal below throws.
                _isDisposed = true;
                _dbRepository?.Dispose();
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {

                // Errors during disposal are only logged; they are not rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex, "","Dispose");
            }
        }
        public Task<IEnumerable<SarNakhReportBusiness>> GetAllAsync(SarNakhFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter: filter, token, tranName);
        }

        public Task<List<string>> GetStateListAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetStateListAsync(token, tranName);
        }

        public Task<List<string>> GetCityListAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetCityListAsync(token, tranName: tranName);
        }

        public override Task<SarNakhBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // This override reads from the inner repository directly and does not use TimingCache.
            return _dbRepository.GetAsync(guid, token, tranName);
        }
    }
}
