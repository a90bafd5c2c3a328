/*
 * Puts a timing cache keyed by Guid in front of a database repository of backup times. It passes
 * an extra true flag to the base constructor. Its constructor then builds the cache from
 * ContextGuid, the shared BackupTimeMapper and the given caching time. Dispose skips the base call
 * once the object is already disposed and logs and rethrows any failure.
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
    public class BackupTimeCacheRepository : CacheRepository<BackupTimeBusiness>, IBackupTimeRepository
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

        public BackupTimeCacheRepository(IRepository<BackupTimeBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            // The key type is Guid, unlike the int-keyed settings cache, so this class derives
            // from the Guid-based CacheRepository.
            TimingCache = new TimingCache<Guid, BackupTimeBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, BackupTimeBusiness> TimingCache { get; set; }



        public override IItemAsyncMapper<BackupTimeBusiness, BackupTimeBusiness> Mapper
        {
            get
            {
                return BackupTimeMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {

                // Returns early on repeated calls, so base.Dispose runs at most once from this
                // override.
                if (IsDisposed)
                {
                    return;
                }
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
