/*
 * Caches wages keyed by Guid in a TimingCache on the CacheRepository base. Three wage-specific
 * queries, a filtered list, a duplicate check and a lookup by server guid, are forwarded to the
 * wrapped repository. The constructor passes the repository, CachingTime and cachingEnable (true
 * by default) to the base, then builds the TimingCache and stores the repository. None of the
 * forwarding methods reads or fills TimingCache, and there is no Dispose override to clear the
 * stored repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Caching;
using PacketParser.BusinessLayer;

using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using PacketParser.Mapping;

using Serilog;

namespace EntityCache.Cache.Repository.Global
{
    public class WageCacheRepository : CacheRepository<WageBusiness>, IWageRepository
    {
        #region Properties
        #region Mapping
        public override IItemAsyncMapper<WageBusiness, WageBusiness> Mapper
        {
            get
            {
                return Mapping.Global.WageMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, WageBusiness> TimingCache { get; set; }
        #endregion
        private IWageRepository _dbRepository;
        #endregion Properties

        #region Ctor
        public WageCacheRepository(IWageRepository dbRepository, int CachingTime, bool cachingEnable = true) 
            : base(dbRepository, CachingTime, cachingEnable)
        {
            #region TimingCache
            // Built from the same CachingTime as the base, even when cachingEnable is false.
            TimingCache = new TimingCache<Guid, WageBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
            _dbRepository = dbRepository;
        }
        #endregion

        /// <summary>
        /// Extended method to get wage with filter
        /// </summary>
        /// <param name="filter">WageFilter</param>
        /// <param name="token">CancellationToken</param>
        /// <param name="tranName">TransactionName</param>
        /// <returns></returns>
        public Task<IEnumerable<WageBusiness>> GetAllAsync(WageFilter filter, CancellationToken token, string tranName)
        {
            // The WageFilter is passed through unchanged, and the matching rows come back from the
            // wrapped repository without passing through the mapper or TimingCache.
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Checks the Database for duplicate wages
        /// </summary>
        /// <param name="master"></param>
        /// <param name="typeEnteghal"></param>
        /// <param name="minPrice"></param>
        /// <param name="maxPrice"></param>
        /// <param name="guid"></param>
        /// <param name="calcMethod"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice, Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token, string tranName)
        {
            // All eight arguments go through in the same order; minPrice and maxPrice are passed
            // as given, with no check here that minPrice is not above maxPrice. Whatever
            // WageBusiness list the wrapped repository reports comes back inside the
            // ReturnedSaveFuncInfoWithValue.
            return _dbRepository.IsDuplicateCodeAsync(master, typeEnteghal, minPrice, maxPrice, guid, calcMethod, token, tranName);
        }

        /// <summary>
        /// Gets Business with ServerGuid from database
        /// </summary>
        /// <param name="serverGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<WageBusiness> GetByServerGuidAsync(Guid serverGuid, CancellationToken token, string tranName)
        {
            // Looks up by serverGuid rather than by the key TimingCache uses, and always calls the
            // wrapped repository.
            return _dbRepository.GetByServerGuidAsync(serverGuid, token, tranName);
        }
    }
}
