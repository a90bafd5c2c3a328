/*
 * Keeps a timed, Guid-keyed cache of SuggestedBankBusiness entities in front of an
 * ISuggestedBankRepository, visible only within its assembly. Besides the members CacheRepository
 * requires, it adds GetAsync by name, which the store answers on every call.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    internal class SuggestedBankCacheRepository : CacheRepository<SuggestedBankBusiness>, ISuggestedBankRepository
    {
        private ISuggestedBankRepository dbRepository;
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        public SuggestedBankCacheRepository(ISuggestedBankRepository _dbRepository, int CachingTime)
            : base(_dbRepository, CachingTime, true)
        {
            dbRepository = _dbRepository;
            // Mapper is read here, but it returns a static singleton, so it does not depend on
            // anything this constructor sets.
            TimingCache = new TimingCache<Guid, SuggestedBankBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, SuggestedBankBusiness> TimingCache { get; set; }
        public override PacketParser.Mapping.IItemAsyncMapper<SuggestedBankBusiness, SuggestedBankBusiness> Mapper => SuggestedBankMapper.Instance;

        public override void Dispose()
        {

            try
            {

                // Makes repeated disposal a no-op.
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

        /// <summary>
        /// No disposal check and no cache step; the result comes straight from the store.
        /// </summary>
        public Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            return dbRepository.GetAsync(name, token, tranName);
        }
    }
}
