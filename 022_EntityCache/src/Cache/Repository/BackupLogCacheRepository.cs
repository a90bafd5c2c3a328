/*
 * Puts a time-based cache in front of an IBackupLogRepository for BackupLogBusiness records keyed
 * by Guid, and reports HasStatus and HasModified as true to the base class. The constructor passes
 * the store and the caching time to the base, then builds TimingCache from ContextGuid, the mapper
 * and the same caching time. Reads by file id and CRC, and removal of all records, skip the cache
 * and call the store directly.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityModel = EntityCache.Business.BackupLogBusiness;
using Repository = EntityCache.Core.Repository.IBackupLogRepository;

namespace EntityCache.Cache.Repository
{
    public class BackupLogCacheRepository : CacheRepositoryNoGuiId<EntityModel, Guid>, IBackupLogRepository
    {
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        public BackupLogCacheRepository(IBackupLogRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            TimingCache = new TimingCache<Guid, EntityModel
                >(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, EntityModel> TimingCache { get; set; }
        public Task<EntityModel> GetAsync(Guid fileId, long crc, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return ((IBackupLogRepository)DbRepository).GetAsync(fileId, crc, token, tranName);
        }

        /// <summary>
        /// Expression-bodied over a static singleton, so it already returns the mapper when the
        /// constructor reads it to build TimingCache.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<EntityModel, EntityModel> Mapper => BackupLogMapper.Instance;
        /// <summary>
        /// A second call stops at the IsDisposed check and does not run base.Dispose again. Any
        /// exception is logged and rethrown.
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

        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(int tryCount, CancellationToken token, string tranName)
        {
            return ((IBackupLogRepository)DbRepository).RemoveAllAsync(tryCount, token, tranName);
        }
    }
}
