/*
 * Caches posts keyed by Guid in a TimingCache on the CacheRepository base. It adds a query by post
 * kind and a bulk removal that keeps the cache in step with the database. The constructor takes
 * the general IRepository<PostBusiness> and casts it to IPostRepository to reach these extra
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Entities;
using Serilog;
using EntityCache.Core.Repository.Global;

namespace EntityCache.Cache.Repository.Global
{
    public class PostCacheRepository : CacheRepository<PostBusiness>, IPostRepository
    {
        #region Properties
        #region Mapping
        public override IItemAsyncMapper<PostBusiness, PostBusiness> Mapper
        {
            get
            {
                return Mapping.Global.PostMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, PostBusiness> TimingCache { get; set; }
        #endregion
        private IPostRepository _dbRepository;
        #endregion Properties

       public PostCacheRepository(IRepository<PostBusiness> dbRepository, int CachingTime, bool cachingEnable = true)
            : base(dbRepository, CachingTime, cachingEnable)
        {
            // Throws InvalidCastException unless the repository passed in also implements
            // IPostRepository; the base receives the uncast reference.
            _dbRepository = (IPostRepository)dbRepository;
            #region Initialize

            TimingCache = new TimingCache<Guid, PostBusiness>(ContextGuid, Mapper, CachingTime);

            #endregion
        }

        /// <summary>
        /// Posts of one kind, read from the database.
        /// </summary>
        public Task<List<PostBusiness>> GetAllAsync(EnPostKind kind, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(kind, token, tranName);
        }

        /// <summary>
        /// Removes the posts from the database, then drops them from the cache.
        /// </summary>
        public async Task RemoveRangeAsync(List<Guid> guids, CancellationToken token, string tranName)
        {
            // The database removal runs first; if it throws, the cache is left untouched and still
            // holds those posts.
            await _dbRepository.RemoveRangeAsync(guids, token, tranName);
            // A null list is still handed to the wrapped repository, but it skips the cache clear.
            if (guids != null)
                TimingCache?.Clear(guids);
        }
    }
}
