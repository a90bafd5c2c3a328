/*
 * Puts a timing cache keyed by Guid in front of a database repository of upload files. It also
 * exposes three lookups: by checksum, by file id, and whether sending is complete. These lookups
 * skip the cache and go straight to the database repository. Each lookup first rejects calls on a
 * disposed object, then casts DbRepository to IUploadFileRepository and returns that task
 * unawaited. Dispose is guarded against repeated calls.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class UploadFileCacheRepository : CacheRepository<UploadFileBusiness>, IUploadFileRepository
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

        public UploadFileCacheRepository(IRepository<UploadFileBusiness> dbRepository, int CachingTimeSeconds) : base(dbRepository, CachingTimeSeconds, true)
        {
            // CachingTime here is the inherited member and not the constructor parameter, which is
            // named CachingTimeSeconds. The cache therefore takes whatever value the base stored.
            TimingCache = new TimingCache<Guid, UploadFileBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, UploadFileBusiness> TimingCache { get; set; }



        /// <summary>
        /// The cast runs on every call. It throws InvalidCastException if the database repository
        /// does not implement IUploadFileRepository. The task is returned without await, so errors
        /// raised inside it reach the caller without being logged here.
        /// </summary>
        public Task<UploadFileBusiness> GetAsync(long crc, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFileRepository)DbRepository).GetAsync(crc, token, tranName);
        }

        /// <summary>
        /// This is a pass-through to the database, so the result is never read from or added to the
        /// timing cache.
        /// </summary>
        public Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFileRepository)DbRepository).GetByFileIdAsync(fileid, token, tranName);
        }

        /// <summary>
        /// This is also a pass-through, so it always reflects the database and never the cache.
        /// </summary>
        public Task<bool> IsSentCompleteAsync(Guid fileId, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFileRepository)DbRepository).IsSentCompleteAsync(fileId, token, tranName);
        }

        public override IItemAsyncMapper<UploadFileBusiness, UploadFileBusiness> Mapper
        {
            get
            {
                return UploadFileMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Stops repeated Dispose calls from reaching the base a second time.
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
