/*
 * Wraps a database repository of upload file parts with a timing cache keyed by Guid. Most of the
 * work is plain delegation. Every public method first throws ObjectDisposedException on a disposed
 * object, then forwards to the database repository and returns its task unawaited. Some methods
 * forward through a field that holds the database repository cast once in the constructor. The
 * rest cast DbRepository again on each call. Dispose clears that field before calling
 * base.Dispose. Because of that order, the field-based methods count on the IsDisposed check to
 * stop them before they use the cleared field.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Upload;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class UploadFilePartCacheRepository : CacheRepository<UploadFilePartBusiness>, IUploadFilePartRepository
    {
        /// <summary>
        /// Holds DbRepository cast to the part-specific interface. It is set once in the
        /// constructor and set to null in Dispose.
        /// </summary>
        private IUploadFilePartRepository dbRepository;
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

        public UploadFilePartCacheRepository(IRepository<UploadFilePartBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            // Runs right after the base constructor and throws if the object already counts as
            // disposed.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The cast fails with InvalidCastException during construction if the repository
            // passed in does not implement IUploadFilePartRepository. Because of this, the later
            // per-call casts of the same object cannot fail in that way.
            this.dbRepository = (IUploadFilePartRepository)DbRepository;
            // This uses Context.Guid, whereas the other repositories use ContextGuid. The mapper
            // and caching time are passed in the same way.
            TimingCache = new TimingCache<Guid, UploadFilePartBusiness>(Context.Guid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, UploadFilePartBusiness> TimingCache { get; set; }

        /// <summary>
        /// The top count, status filter and transaction name go to the database repository
        /// unchanged. No items come from or go into the timing cache.
        /// </summary>
        public Task<IEnumerable<UploadFilePartBusiness>> GetLastFilePartAsync(int top, bool? status, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).GetLastFilePartAsync(top, status, token, traName);
        }

        /// <summary>
        /// Forwards the file id and try count. It returns a plain Task with no result, and any
        /// failure surfaces only when the caller awaits it.
        /// </summary>
        public Task ResetSentAsync(Guid fileId, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).ResetSentAsync(fileId, tryCount, token, tranName);
        }

        /// <summary>
        /// This count and the sent count below are two separate database calls, so reading both
        /// gives no single consistent snapshot.
        /// </summary>
        public Task<int> GetTotalPartCountAsync(Guid fileId, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).GetTotalPartCountAsync(fileId, token, traName);
        }

        public Task<int> GetPartSentCountAsync(Guid fileId, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).GetPartSentCountAsync(fileId, token, traName);
        }

        /// <summary>
        /// The ordering of the returned strings is whatever the database repository produces.
        /// </summary>
        public Task<List<string>> GetFileOrderAsync(Guid fileId, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).GetFileOrderAsync(fileId, token, traName);
        }

        /// <summary>
        /// Removal goes to the database directly. Entries already in the timing cache are not
        /// touched here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid fileid, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).RemoveAllAsync(fileid, tryCount, token, tranName);
        }

        /// <summary>
        /// Returns the database repository's ReturnedSaveFuncInfo unchanged, so the caller must
        /// inspect it for the outcome.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSentAsync(Guid filePart, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).SetSentAsync(filePart, tryCount, token, tranName);
        }

        public Task<Guid> GetFileIdAsync(Guid filePart, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return ((IUploadFilePartRepository)DbRepository).GetFileIdAsync(filePart, token, traName);
        }

        /// <summary>
        /// This method and the next two use the cached field instead of casting DbRepository. A
        /// call after Dispose would find the field null, so they depend on the IsDisposed check
        /// above.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(UploadFilePartBusiness item, byte[] bytes, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.SaveAsync(item, bytes, tryCount, token, tranName);
        }
        /// <summary>
        /// Returns the raw byte array from the database repository for the given part id.
        /// </summary>
        public Task<byte[]> GetBytesAsync(Guid guid, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.GetBytesAsync(guid, token, traName);
        }
        /// <summary>
        /// The DateTime argument is passed through unchanged.
        /// </summary>
        public Task SetRetryAsync(DateTime addMinutes, Guid guid, System.Threading.CancellationToken token, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return dbRepository.SetRetryAsync(addMinutes, guid, token, traName);
        }

        public override IItemAsyncMapper<UploadFilePartBusiness, UploadFilePartBusiness> Mapper
        {
            get
            {
                return UploadFilePartMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The field is cleared before base.Dispose. If the base throws, the field stays
                // null even though the failure is logged and rethrown.
                dbRepository = null;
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
