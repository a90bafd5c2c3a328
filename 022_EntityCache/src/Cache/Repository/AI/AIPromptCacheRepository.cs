/*
 * Caches AI prompt records in a Guid-keyed timing cache on the sync repository base, while
 * GetMaxOrdinalAsync goes straight to the wrapped database repository. The constructor builds
 * TimingCache from ContextGuid, Mapper and the caching time once the base constructor has run.
 */
using EntityCache.Business.AI;
using EntityCache.Core.Repository.AI;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.AI
{
    public class AIPromptCacheRepository : SyncCacheRepository<AIPromptBusiness>, IAIPromptRepository
    {
        private IAIPromptRepository _dbRepository;
        public override IItemAsyncMapper<AIPromptBusiness, AIPromptBusiness> Mapper => EntityCache.Mapping.AI.AIPromptMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, AIPromptBusiness> TimingCache { get; set; }

        public AIPromptCacheRepository(IAIPromptRepository dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepo;
            TimingCache = new TimingCache<Guid, AIPromptBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Returns at once when IsDisposed is already true; otherwise drops the database repository
        /// reference before base cleanup. Any exception is written to WebErrorLog and not rethrown,
        /// so callers of Dispose do not see it.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Not cached: each call queries the database repository. After Dispose the reference is
        /// null, and the call throws NullReferenceException.
        /// </summary>
        public Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetMaxOrdinalAsync(token, tranName);
        }
    }
}
