/*
 * Puts a timing cache keyed by int in front of a database repository of backup settings. The base
 * constructor receives the database repository and the caching time. The constructor then builds
 * the cache from the base's ContextGuid, the shared BackupSettingMapper and the same caching time.
 * Dispose is guarded so that a repeated call does nothing.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository
{
    public class BackupSettingCacheRepository : CacheRepositoryNoGuiId<BackupSettingsBusiness, int>, IBackupSettingRepository
    {
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        public BackupSettingCacheRepository(INoGuidRepository<BackupSettingsBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            // The cache is created only after the base constructor has run, so ContextGuid comes
            // from the base and has its value by this point.
            TimingCache = new TimingCache<int, BackupSettingsBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<int, BackupSettingsBusiness> TimingCache { get; set; }



        public override IItemAsyncMapper<BackupSettingsBusiness, BackupSettingsBusiness> Mapper
        {
            get
            {
                return BackupSettingMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {

                // A second Dispose call returns here and never reaches base.Dispose again.
                if (IsDisposed)
                {
                    return;
                }
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logs the failure with an empty message, then the bare throw rethrows it with its
                // original stack trace.
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
