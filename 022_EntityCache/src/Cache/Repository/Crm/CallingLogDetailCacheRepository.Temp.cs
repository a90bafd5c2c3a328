/*
 * Caches call-log detail records in a TimingCache keyed by a string rather than a Guid, through
 * the CacheRepositoryNoGuiId base. The lookup by uuid and the filtered list query are forwarded to
 * the wrapped repository. Construction passes the repository and CachingTime to the base, then
 * stores the repository and builds the TimingCache. Dispose clears the stored reference before the
 * base disposes.
 */
using EntityCache.Business.Crm.Calling;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using PacketParser.Caching;
using PacketParser.Filters.Crm;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Crm
{
    /// <summary>
    /// CallingLogDetail Cache Repository
    /// </summary>
    public class CallingLogDetailCacheRepository : CacheRepositoryNoGuiId<CallingLogDetailBusiness, string>, ICallingLogDetailRepository
    {
        #region Mapping
        public override IItemAsyncMapper<CallingLogDetailBusiness, CallingLogDetailBusiness> Mapper
        {
            get
            {
                return CallingLogDetailMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<string, CallingLogDetailBusiness> TimingCache { get; set; }
        #endregion

        /// <summary>
        /// Set in the constructor and nulled by Dispose; both forwarding methods dereference it.
        /// </summary>
        private ICallingLogDetailRepository _dbRepository;

        public CallingLogDetailCacheRepository(ICallingLogDetailRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            try
            {
                // Throws ObjectDisposedException, carrying the runtime type name, if the base
                // already reports disposal at this point.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                _dbRepository = dbRepository;
                #region TimingCache
                TimingCache = new TimingCache<string, CallingLogDetailBusiness>(ContextGuid, Mapper, CachingTime);
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in the body, including that one, is logged and not rethrown, so
                // the constructor still returns an instance whose _dbRepository and TimingCache
                // may be unset.
                Log.Error(ex, "");
            }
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
                // Unlike the constructor, Dispose rethrows after logging.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<CallingLogDetailBusiness> GetAsync(string uuid, CancellationToken token, string tranName)
        {            
            // The uuid goes straight to the wrapped repository; TimingCache is neither checked nor
            // filled.
            return _dbRepository.GetAsync(uuid, token, tranName);            
        }

        public Task<IEnumerable<CallingLogDetailBusiness>> GetAllAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
                return _dbRepository.GetAllAsync(filter, token, tranName);
        }
    }
}
