/*
 * Puts a string-keyed, time-limited cache in front of the database repository for
 * moein–tafsil-group relations. The constructor creates the TimingCache from the context Guid, the
 * singleton relation mapper and the caching time. The query, remove and GetAsync methods shown
 * here forward to the database repository without reading or updating that cache. Dispose clears
 * the repository reference before handing off to the base class.
 */
namespace EntityCache.Cache.Repository.Accounting
{
    using Core.Repository.Accounting;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business.Accounting;
    using EntityCache.Mapping.BusinessMappers.Accounting;
    using PacketParser.BusinessLayer;
    using PacketParser.Caching;
    using PacketParser.Mapping;
    using Serilog;

    public class MoeinTafsilGroupRelationsCacheRepository : CacheRepositoryNoGuiId<MoeinTafsilGroupRelationsBusiness, string>, IMoeinTafsilGroupRelationsRepository
    {
        #region properties
        private IMoeinTafsilGroupRelationsRepository dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        public override IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelationsBusiness> Mapper { get { return MoeinTafsilGroupRelationMapper.Instance; } }
        #endregion
        #region constructor
        public MoeinTafsilGroupRelationsCacheRepository(IMoeinTafsilGroupRelationsRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<string, MoeinTafsilGroupRelationsBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion

        protected override TimingCache<string, MoeinTafsilGroupRelationsBusiness> TimingCache { get; set; }


        /// <summary>
        /// Either Guid may be null; the filtering is done by the database repository.
        /// </summary>
        public Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilGui, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllAsync(moeinGuid, tafsilGui, token, tranName);
        }

        /// <summary>
        /// Removal happens only in the database, and this method does not evict any entry from
        /// TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, CancellationToken token, string tranName)
        {
            return dbRepository.RemoveAsync(moeinGuid, tafsilGroupGuid, tryCount, token, tranName);
        }


        /// <summary>
        /// Returns at once when the object is already disposed; failures during base disposal are
        /// logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the database repository's ReturnedSaveFuncInfo result unchanged and does not
        /// consult the cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> GetAsync(Guid MoeinGuid, short tryCount, string tranName)
        {
            return dbRepository.GetAsync(MoeinGuid, tryCount, tranName);
        }
    }
}
