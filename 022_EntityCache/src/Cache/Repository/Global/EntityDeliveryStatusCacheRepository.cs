/*
 * Caches entity delivery status records under string keys through the generic no-Guid base. It
 * also exposes two extra operations, a remove and a list by entity part and temp flag, that pass
 * straight to the database repository held in _dbRepository. The constructor hands that repository
 * to the base, then builds the TimingCache from the base's ContextGuid, the mapper and
 * cachingTime.
 */
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Global
{
    public class EntityDeliveryStatusCacheRepository : CacheRepositoryNoGuiId<EntityDeliveryStatusBusiness, string>, IEntityDeliveryStatusRepository
    {
        public override IItemAsyncMapper<EntityDeliveryStatusBusiness, EntityDeliveryStatusBusiness> Mapper
        { get { return EntityDeliveryStatusMapper.Instance; } }

        public override bool HasStatus => false;

        public override bool HasModified => false;

        protected override TimingCache<string, EntityDeliveryStatusBusiness> TimingCache { get; set; }

        /// <summary>
        /// کش مربوط به وضعیت فایل
        /// </summary>
        /// <param name="dbRepository">کش مربوط به دسترسی به اطلاعات دیتاینرتس</param>
        /// <param name="cachingTime">زمان باقی ماندم اطلاعات کش شده</param>
        public EntityDeliveryStatusCacheRepository(IEntityDeliveryStatusRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            // The cache receives the base's ContextGuid and the same mapper instance that Mapper
            // returns.
            TimingCache = new TimingCache<string, EntityDeliveryStatusBusiness>(ContextGuid, Mapper, cachingTime);
        }

        public override void Dispose()
        {
            try
            {
                // IsDisposed comes from the base and is not set in this method; any exception
                // thrown during cleanup is logged, not rethrown.
                if (IsDisposed)
                    return;

                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both forwarders skip the TimingCache and need _dbRepository, which Dispose sets to null,
        /// so they work only before disposal.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid entityGuid, EntityPart entityPart, bool isTemp, CancellationToken token, string tranName)
            => _dbRepository.RemoveAsync(entityGuid, entityPart, isTemp, token, tranName);

        public Task<IEnumerable<EntityDeliveryStatusBusiness>> GetAllAsync(EntityPart entityPart, bool isTemp, CancellationToken token, string tranName) =>
           _dbRepository.GetAllAsync(entityPart, isTemp, token, tranName);

        private IEntityDeliveryStatusRepository _dbRepository;
    }
}
