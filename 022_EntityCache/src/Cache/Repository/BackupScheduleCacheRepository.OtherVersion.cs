/*
 * Gives BackupScheduleBusiness items, keyed by Guid, a timed cache over an
 * IBackupScheduleRepository. The class adds only the mapper, the TimingCache built in the
 * constructor and a guarded Dispose; all other data access comes from the CacheRepository base.
 */
using System;
using PacketParser.Caching;
using PacketParser.Mapping;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using Serilog;
using EntityCache.Business;

namespace EntityCache.Cache.Repository
{
    public class BackupScheduleCacheRepository : CacheRepository<BackupScheduleBusiness>, IBackupScheduleRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public BackupScheduleCacheRepository(IBackupScheduleRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, BackupScheduleBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, BackupScheduleBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<BackupScheduleBusiness, BackupScheduleBusiness> Mapper => BackupScheduleMapper.Instance;
        /// <summary>
        /// Returns early when already disposed; otherwise any exception from base.Dispose is logged
        /// and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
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
