/*
 * Caches advertise items by Guid through the base cache repository, with the status and modified
 * flags both true. Its one extra query lists items by group with an optional status filter and is
 * forwarded to the stored repository. There is no Dispose override in this class, so disposal is
 * entirely the base class's.
 */
using System;
using PacketParser.Mapping;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser.Caching;
using Serilog;

namespace EntityCache.Cache.Repository.Advertise
{
    public class AdvertiseCacheRepository : CacheRepository<AdvertiseBusiness>, IAdvertiseRepository
    {

        #region Variables
        private IAdvertiseRepository dbRepository;
        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<AdvertiseBusiness, AdvertiseBusiness> Mapper => AdvertiseMapper.Instance;
        protected override TimingCache<Guid, AdvertiseBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// The constructor throws if the base reports disposed; otherwise it keeps the repository
        /// and builds the timing cache from ContextGuid and the caching time.
        /// </summary>
        public AdvertiseCacheRepository(IAdvertiseRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, AdvertiseBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Methods

        #endregion

        #region Async
        /// <summary>
        /// A null status is passed on unchanged; any filtering it causes happens in the repository,
        /// not here.
        /// </summary>
        public async Task<IEnumerable<AdvertiseBusiness>> GetAllAsync(Guid groupGuid, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetAllAsync(groupGuid, status, tranName);
        }
        #endregion


    }
}
