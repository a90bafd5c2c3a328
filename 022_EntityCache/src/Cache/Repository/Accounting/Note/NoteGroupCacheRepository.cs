/*
 * Internal CacheRepository for NoteGroupBusiness whose INoteGroupRepository queries all go
 * straight to the wrapped database repository and never through the TimingCache. Each query guards
 * on the inherited IsDisposed flag and throws ObjectDisposedException once it is set. The
 * constructor assigns TimingCache after the base constructor has run. Dispose clears dbRepository
 * before disposing the base.
 */
using EntityCache.Business.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Note;
using EntityCache.Mapping.BusinessMappers.Accounting.Note;
using PacketParser.Caching;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Note
{
    internal class NoteGroupCacheRepository :
        CacheRepository<NoteGroupBusiness>,
        INoteGroupRepository,
        IDisposable
    {
        #region Properties

        private INoteGroupRepository dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        public override PacketParser.Mapping.IItemAsyncMapper<NoteGroupBusiness, NoteGroupBusiness> Mapper => NoteGroupMapper.Instance;

        public NoteGroupCacheRepository(
            INoteGroupRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // Mapper is an expression-bodied property over the shared NoteGroupMapper instance, so
            // it can be used here before any instance field is set.
            TimingCache = new TimingCache<Guid, NoteGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, NoteGroupBusiness> TimingCache { get; set; }
        #endregion

        #region INoteGroupRepository

        /// <summary>
        /// Passes the Guid and Name unchanged, and the returned NoteGroupBusiness comes from the
        /// database repository, not from the cache.
        /// </summary>
        public Task<NoteGroupBusiness> CheckNameAsync(Guid guid, string Name, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.CheckNameAsync(guid, Name, token, tranName);
        }

        public Task<int> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.CountGroupChildsAsync(groupGuid, token, tranName);
        }

        public Task<List<NoteGroupBusiness>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(parentGuid, token, tranName);
        }
        #endregion
        #region IDisposable Support
        public override void Dispose()
        {
            try
            {
                // IsDisposed is not set in this override, so the early return relies on the
                // inherited flag. A failure below is logged and then rethrown.
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        } 
        #endregion
    }
}
