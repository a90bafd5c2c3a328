/*
 * Wraps ITafsilGroupRepository in SyncCacheRepository, so TafsilGroupBusiness gets the
 * sync-capable cache base along with a Guid-keyed TimingCache built from TafsilGroupMapper.
 * Searches, lookup by name, the code-range duplicate check, the next minimum code and bulk saving
 * of WebTafsilGroup items are forwarded to the database repository. The first three check
 * IsDisposed before forwarding. Dispose clears the typed reference once and then disposes the
 * base.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class TafsilGroupCacheRepository : SyncCacheRepository<TafsilGroupBusiness>, ITafsilGroupRepository
    {
        ITafsilGroupRepository dbRepository;

        public override bool HasStatus
        {
            get { return true; }
        }

        public override bool HasModified
        {
            get { return true; }
        }
        public override IItemAsyncMapper<TafsilGroupBusiness, TafsilGroupBusiness> Mapper { get { return TafsilGroupMapper.Instance; } }
        protected override TimingCache<Guid, TafsilGroupBusiness> TimingCache
        {
            get;
            set;
        }

        /// <summary>
        /// The true flag goes to the SyncCacheRepository constructor. TimingCache gets the same
        /// CachingTime lifetime as the base.
        /// </summary>
        public TafsilGroupCacheRepository(ITafsilGroupRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, TafsilGroupBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }

        /// <summary>
        /// A null status is passed on as it is, which leaves that filter open to the database
        /// repository.
        /// </summary>
        public Task<List<TafsilGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public Task<TafsilGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// Sends the codeMin and codeMax range with the group's own Guid. The result wraps the
        /// matching groups in a ReturnedSaveFuncInfoWithValue for the caller to inspect.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync(long codeMin, long codeMax, Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.IsDuplicateCodeAsync(codeMin, codeMax, guid, token, tranName);
        }

        /// <summary>
        /// Forwarded without a disposal check. The value is computed by the database repository.
        /// </summary>
        public Task<long> NextMinCodeAsync(CancellationToken token, string tranName)
        {
            return dbRepository.NextMinCodeAsync(token, tranName);
        }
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
        /// Takes WebTafsilGroup items rather than business objects and saves them through the
        /// database repository without touching the cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilGroup> items, CancellationToken token, string tranName)
        {
            return dbRepository.SaveRangeAsync(items, token, tranName);
        }
    }
}
