/*
 * Keeps lk info records in a TimingCache keyed by a long serial, on the CacheRepositoryNoGuiId
 * base. The serial lookup, the LkModel filter query and the not-sent list are forwarded to the
 * wrapped repository. The class declares its own IsDisposed flag, which only its Dispose sets.
 * Dispose marks that flag, drops the repository and then disposes the base, logging any exception
 * without rethrowing it.
 */
using EntityCache.Business.Department;
using EntityCache.Core.Repository.Department;
using EntityCache.Mapping.BusinessMappers.Department;
using PacketParser.Caching;
using PacketParser.DepartmentApiModel;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Department
{
    public class LkInfoCacheRepository : CacheRepositoryNoGuiId<LkInfoBusiness, long>, ILkInfoRepository
    {
        #region Mapping
        public override IItemAsyncMapper<LkInfoBusiness, LkInfoBusiness> Mapper
        {
            get
            {
                return LkInfoMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The base also exposes an IsDisposed member; this declaration hides it, so code in this
        /// class reads this flag, which stays false until Dispose sets it.
        /// </summary>
        public bool IsDisposed {get; private set; }
        #endregion
        #region TimingCache
        protected override TimingCache<long, LkInfoBusiness> TimingCache { get; set; }
        #endregion
        private ILkInfoRepository dbRepository;
        public LkInfoCacheRepository(ILkInfoRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;
            #region TimingCache
            TimingCache = new TimingCache<long, LkInfoBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
        }

        /// <summary>
        /// Disposes the objects
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set before the teardown, so a second call returns early even if the base
                // disposal below throws.
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from the teardown are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Get data from DataBase
        /// </summary>
        /// <param name="lkSerial"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public Task<LkInfoBusiness> GetAsync(long lkSerial, string transaction)
        {
            // Takes no CancellationToken, unlike the other lookups here; the result is not placed
            // in TimingCache.
            return dbRepository.GetAsync(lkSerial, transaction);
        }

        /// <summary>
        /// get Lk Infos by filter from DataBase
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<List<LkInfoBusiness>> GetAllAsync(LkModel filters, CancellationToken token, string tranName)
        {
            // The filters go through unchanged, and the List comes back from the wrapped
            // repository as is.
            return dbRepository.GetAllAsync(filters, token, tranName);
        }

        #region Dont Use

        public async Task<int> GetAllGuidsDontLock()
        {
            return 1;
        }

        public async Task<int> GetAllGuidsHasLock()
        {
            return 1;
        }

        /// <summary>
        /// returns all Lk InfoBusiness that is not sent
        /// </summary>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<List<long>> GetAllNotSentAsync(string tranName)
        {
            // Returns bare long serials rather than business objects; these are the same type as
            // the TimingCache key.
            return dbRepository.GetAllNotSentAsync(tranName);
        }

        #endregion
    }
}
