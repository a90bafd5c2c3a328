/*
 * Wraps an IBackupLogRepository store with a timed cache of BackupLogBusiness items keyed by Guid.
 * The constructor builds that cache from ContextGuid, the BackupLogMapper singleton and the
 * caching time. The lookup by file id and CRC does not use that cache, and neither does the bulk
 * removal: both cast DbRepository to IBackupLogRepository and pass the call straight to it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class BackupLogCacheRepository : CacheRepositoryNoGuiId<BackupLogBusiness, Guid>, IBackupLogRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public BackupLogCacheRepository(IBackupLogRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            TimingCache = new TimingCache<Guid, BackupLogBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, BackupLogBusiness> TimingCache { get; set; }
        /// <summary>
        /// Checks for disposal first and then forwards the call. If DbRepository does not implement
        /// IBackupLogRepository, the cast throws InvalidCastException.
        /// </summary>
        public Task<BackupLogBusiness> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return ((IBackupLogRepository)DbRepository).GetAsync(fileId, crc, token, tranName);
        }

        public override IItemAsyncMapper<BackupLogBusiness, BackupLogBusiness> Mapper => BackupLogMapper.Instance;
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

        /// <summary>
        /// Forwards the call to the store; this method does not clear TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, CancellationToken token, string tranName)
        {
            return ((IBackupLogRepository)DbRepository).RemoveAllAsync(tryCount, token, tranName);
        }
    }
}
