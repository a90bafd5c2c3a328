/*
 * Caches offline lock records per context on top of the generic sync cache, keyed by Guid in a
 * TimingCache, while lookups by serial go straight to the underlying database repository. It
 * supplies the base class with the identity mapper and its status and modified flags, and drops
 * the database repository on Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Caching;
using PacketParser.Mapping;
using EntityCache.Business.Department;
using EntityCache.Core;
using EntityCache.Core.Repository.Department;
using EntityCache.Mapping.BusinessMappers.Department;
using Serilog;

namespace EntityCache.Cache.Repository.Department
{
    public class LkInfoOfflineCacheRepository : SyncCacheRepository<LkInfoOffLineBusiness> , ILkInfoOfflineRepository
    {
        private  ILkInfoOfflineRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; } = false;


        protected override TimingCache<Guid, LkInfoOffLineBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<LkInfoOffLineBusiness, LkInfoOffLineBusiness> Mapper => LkInfoOfflineMapper.Instance;




        /// <summary>
        /// The base constructor runs first and supplies the ContextGuid and CachingTime used here;
        /// any exception is only logged, so the instance is still created, possibly with unset
        /// fields.
        /// </summary>
        public LkInfoOfflineCacheRepository( ILkInfoOfflineRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime , true)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);


                _dbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, LkInfoOffLineBusiness>(ContextGuid,Mapper, CachingTime);

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }






        /// <summary>
        /// Repeated calls return at once; the repository reference is cleared before the base class
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #region Gets
        /// <summary>
        /// Bypasses TimingCache entirely; must not be called after Dispose, which sets
        /// _dbRepository to null.
        /// </summary>
        public Task<LkInfoOffLineBusiness> GetAsync(string contextGuid, long serial, CancellationToken token, string tranName = "") => _dbRepository.GetAsync(contextGuid,serial, token, tranName);

        #endregion

    }
}
