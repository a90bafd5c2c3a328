/*
 * Caches push notifications keyed by Guid in a TimingCache on the CacheRepository base, always
 * with caching enabled because the constructor passes true to the base. A last-modified-date query
 * and an active-by-source query are forwarded to the wrapped repository. Both HasStatus and
 * HasModified report false for this type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

using Serilog;
using System.Collections.Generic;

namespace EntityCache.Cache.Repository.Global
{
    public class PushNotificationCacheRepository : CacheRepository<PushNotificationBusiness>, IPushNotificationRepository
    {
       
        #region TimingCache
        protected override TimingCache<Guid, PushNotificationBusiness> TimingCache { get; set; }
        #endregion
        #region Mapping
        public override IItemAsyncMapper<PushNotificationBusiness, PushNotificationBusiness> Mapper
        {
            get
            {
                return Mapping.Global.PushNotificationMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => false;

        public override bool HasModified => false;
        #endregion

        #region Constructor

        private IPushNotificationRepository dbRepository;

        /// <summary>
        /// There is no Dispose override here, so this class never clears the dbRepository
        /// reference.
        /// </summary>
        public PushNotificationCacheRepository(IPushNotificationRepository dbRepository, int CachingTime)
                   : base(dbRepository, CachingTime, true)
        {
            #region TimingCache
            TimingCache = new TimingCache<Guid, PushNotificationBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion

            this.dbRepository = dbRepository;
        }

        #endregion
        #region GetAll
        /// <summary>
        /// Get lastModifiedDate from Database
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<DateTime> GetLastModifiedDate(CancellationToken token, string tranName)
        {
            // The date comes straight from the wrapped repository, not from anything held in
            // TimingCache.
            return dbRepository.GetLastModifiedDate(token, tranName);
        }

        /// <summary>
        /// Returns active Notifications by Source
        /// </summary>
        /// <param name="source"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(ENSource source, CancellationToken token, string tranName)
        {
            // Results go straight from the wrapped repository to the caller; TimingCache is
            // neither consulted nor filled.
            return dbRepository.GetActiveNotifcation(source, token, tranName);

        }
        #endregion
    }
}
