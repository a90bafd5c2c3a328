/*
 * Caches ResidBusiness items with a Guid-keyed TimingCache built from ContextGuid, the ResidMapper
 * instance and the caching time, and forwards the resid-specific lookups to the database
 * repository. None of those lookups touches TimingCache; GetAsync by Id2 and GetNextId2Async check
 * IsDisposed first, while the compact list, the order and reception lookups and the suggestion
 * list call the repository directly. Dispose drops the repository and disposes the base, logging
 * failures without rethrowing.
 */
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ResidCacheRepository : CacheRepository<ResidBusiness>, IResidRepository
    {
        private IResidRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<ResidBusiness, ResidBusiness> Mapper => ResidMapper.Instance;

        protected override TimingCache<Guid, ResidBusiness> TimingCache { get; set; }

        public  ResidCacheRepository(IResidRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime: CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this._dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, ResidBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public Task<ResidBusiness> GetAsync(long Id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // Returns the database task without await; for an Id2 with no row, the result is
            // whatever the repository returns.
            return _dbRepository.GetAsync(Id2, token, tranName);
        }

        /// <summary>
        /// Has no IsDisposed guard; after Dispose, _dbRepository is null. The filter goes to the
        /// repository unchanged.
        /// </summary>
        public Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(ResidFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllCompactAsync(filter, token, tranName);
        }

        /// <summary>
        /// statusId may be null and is passed on as is; the next Id2 value is worked out by the
        /// database repository.
        /// </summary>
        public Task<long> GetNextId2Async(int? statusId, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return _dbRepository.GetNextId2Async(statusId, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged only; Dispose returns normally even if base.Dispose throws.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Like the two members below, it has no IsDisposed guard and reads nothing from
        /// TimingCache.
        /// </summary>
        public Task<ResidBusiness> GetByOrderGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByOrderGuidAsync(guid, token, tranName);
        }

        public Task<ResidBusiness> GetByReceptionGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByReceptionGuidAsync(guid, token, tranName);
        }

        public Task<List<string>> GetSuggestionListAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetSuggestionListAsync(token, tranName);
        }
    }
}
