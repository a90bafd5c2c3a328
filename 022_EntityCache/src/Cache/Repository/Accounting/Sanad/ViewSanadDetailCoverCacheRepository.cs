/*
 * Puts ViewSanadDetailCoverBusiness items behind the general cache base, with a TimingCache keyed
 * by Guid. The constructor passes the database repository and an optional caching switch to the
 * base and keeps the repository for the three article methods. Removing, saving and listing
 * invalid relations all call that repository directly, so the TimingCache in this class sees none
 * of those changes.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Sanad;
using EntityCache.Mapping.BusinessMappers.Accounting.Sanad;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository.Accounting.Sanad
{
    public class ViewSanadDetailCoverCacheRepository :
        CacheRepository<ViewSanadDetailCoverBusiness>, IViewSanadDetailCoverRepository
    {
        private IViewSanadDetailCoverRepository _dbRepository;
        public override IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCoverBusiness> Mapper { get => ViewSanadDetailCoverMapper.Instance; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, ViewSanadDetailCoverBusiness> TimingCache { get; set; }

        /// <summary>
        /// cachingEnable defaults to true and is forwarded to the base; the TimingCache is still
        /// created either way.
        /// </summary>
        public ViewSanadDetailCoverCacheRepository(IViewSanadDetailCoverRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, ViewSanadDetailCoverBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Removes the articles matching both the Guid and the Document value by asking the
        /// database repository directly; no cached item is evicted here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveArticlesAsync(Guid asGuid, Document asType, CancellationToken token, string tranName = null) =>
            _dbRepository.RemoveArticlesAsync(asGuid, asType, token, tranName);

        /// <summary>
        /// The sequence goes to the database repository as given, and saved items are not added to
        /// the TimingCache in this class.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveArticlesAsync(IEnumerable<ViewSanadDetailCoverBusiness> lst, CancellationToken token, string tranName = null) =>
            _dbRepository.SaveArticlesAsync(lst, token, tranName);

        /// <summary>
        /// Reads from the database repository on every call; nothing is served from or stored in
        /// the cache.
        /// </summary>
        public Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(
            CancellationToken token, string tranName = null) =>
            _dbRepository.GetAllInvalidRelationsAsync(token, tranName);
    }
}
