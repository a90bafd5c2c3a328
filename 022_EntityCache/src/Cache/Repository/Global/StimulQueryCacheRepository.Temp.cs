/*
 * Caches StimulQuery items keyed by Guid in a TimingCache on the CacheRepository base, always with
 * caching enabled. A next-reference query is forwarded to the wrapped repository, and a truncate
 * also empties the cache. Dispose returns early once disposed; otherwise it drops the reference
 * and disposes the base, logging and rethrowing any exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;

using Serilog;

namespace EntityCache.Cache.Repository.Global
{
    public class StimulQueryCacheRepository : CacheRepository<StimulQueryBusiness>, IStimulQueryRepository
    {
        #region Mapping
        public override IItemAsyncMapper<StimulQueryBusiness, StimulQueryBusiness> Mapper
        {
            get
            {
                return StimulQueryMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, StimulQueryBusiness> TimingCache { get; set; }
        #endregion
        private IStimulQueryRepository _dbRepository;
        public StimulQueryCacheRepository(IStimulQueryRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            #region TimingCache
            TimingCache = new TimingCache<Guid, StimulQueryBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
            _dbRepository = dbRepository;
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
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Gets a New Refrence Id from DataBase
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrenced(CancellationToken token, string tranName)
        {
            // The value comes from the wrapped repository on every call, so no call is served a
            // cached number.
            return _dbRepository.GetNextRefrenced(token, tranName);
        }

        /// <summary>
        /// Empties the table; the cached queries go with it once the database has done so.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TruncateAsync(CancellationToken token, string tranName)
        {
            // The database step runs first, and the cache is cleared only on success, so a failed
            // truncate leaves the cached queries matching the rows still present.
            var ret = await _dbRepository.TruncateAsync(token, tranName);
            if (!ret.HasError)
                TimingCache?.ClearAll();
            // The result is returned whether or not it carries an error, so callers must check
            // HasError themselves.
            return ret;
        }
    }
}
