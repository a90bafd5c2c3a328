/*
 * Caches NoteBusiness items through SyncCacheRepository and forwards the INoteRepository queries
 * to the wrapped database repository, bypassing the TimingCache. Each query checks the inherited
 * IsDisposed flag first and throws ObjectDisposedException once it is set. Dispose clears
 * dbRepository and then disposes the base.
 */
using EntityCache.Business.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Note;
using EntityCache.Mapping.BusinessMappers.Accounting.Note;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Note
{
    public class NoteCacheRepository :
        SyncCacheRepository<NoteBusiness>,
        INoteRepository,
        IDisposable
    {
        #region properties
        private INoteRepository dbRepository;

        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        public override PacketParser.Mapping.IItemAsyncMapper<NoteBusiness, NoteBusiness> Mapper => NoteMapper.Instance;
        protected override TimingCache<Guid, NoteBusiness> TimingCache { get; set; }

        #endregion

        #region Ctor
        public NoteCacheRepository(
            INoteRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, NoteBusiness>(ContextGuid, Mapper, CachingTime);

        }
        #endregion

        #region INoteRepository
        public Task<int> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.CountNumbersInGroupAsync(groupGuid, token, tranName);
        }

        /// <summary>
        /// This overload takes the group Guid first and returns an IEnumerable. The other
        /// GetAllAsync takes the token first and returns a List, so the argument order picks the
        /// overload. A null status is forwarded as is.
        /// </summary>
        public Task<IEnumerable<NoteBusiness>> GetAllAsync(Guid groupGuid, NoteStatus? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(groupGuid, status, token, tranName);
        }

        public Task<List<NoteBusiness>> GetAllAsync(CancellationToken token, NoteFilter filter, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(token, filter, tranName);
        }
        #endregion
        #region IDisposable Support

        public override void Dispose()
        {

            try
            {
                // This override does not set IsDisposed itself, so whether a repeated call returns
                // here depends on the inherited flag.
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                // The exception is logged and rethrown, so a failing base.Dispose reaches the
                // caller after dbRepository has already been cleared.
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion
    }
}
