/*
 * Caches BackupScheduleBusiness entities by Guid over an IBackupScheduleRepository. Beyond the
 * base class, it supplies only the status and modified flags, the BackupScheduleMapper and the
 * TimingCache.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;
using System;
using EntityModel = EntityCache.Business.BackupScheduleBusiness;

namespace EntityCache.Cache.Repository
{
    public class BackupScheduleCacheRepository : CacheRepository<EntityModel>, IBackupScheduleRepository
    {

        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        public BackupScheduleCacheRepository(IBackupScheduleRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            // Built after base construction from ContextGuid and the Mapper property, which
            // returns a static instance and so can be used here. Entries live for the same
            // CachingTime that was given to the base.
            TimingCache = new TimingCache<Guid, EntityModel
                >(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, EntityModel> TimingCache { get; set; }
        public override PacketParser.Mapping.IItemAsyncMapper<EntityModel, EntityModel> Mapper => BackupScheduleMapper.Instance;
        /// <summary>
        /// Repeated calls return at the IsDisposed check; an exception from base.Dispose is logged
        /// and rethrown.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
