/*
 * Wraps the content blacklist database repository in a cache repository with a Guid-keyed
 * TimingCache, and forwards its search query straight to the database. Neither the class nor its
 * constructor is public, so instances are created only inside this assembly. Dispose delegates to
 * base.Dispose and leaves _dbRepository as it is.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise {
    class ContentBlackListCacheRepository : CacheRepository<ContentBlackListBusiness>, IContentBlackListRepository
    {

        /// <summary>
        /// Same object the base constructor receives, held under IContentBlackListRepository for
        /// the search overload.
        /// </summary>
        private IContentBlackListRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<ContentBlackListBusiness, ContentBlackListBusiness> Mapper =>
            ContentBlackListMapper.Instance;

        internal ContentBlackListCacheRepository(
            IContentBlackListRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            // The cache shares this repository's ContextGuid and Mapper and takes the same
            // CachingTime passed to the base.
            TimingCache = new TimingCache<Guid, ContentBlackListBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, ContentBlackListBusiness> TimingCache { get; set; }

        public Task<List<ContentBlackListBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The token is handed through untouched, so cancellation goes only as far as the
            // database repository honours it; the task is returned without awaiting.
            return _dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //make sure any derived resources are disposed of first             
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logs and then rethrows with throw;, keeping the original exception for the
                // caller.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
