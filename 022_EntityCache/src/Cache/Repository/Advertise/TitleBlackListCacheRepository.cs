/*
 * Wraps the title blacklist database repository in a cache repository with a Guid-keyed
 * TimingCache, and forwards its search query straight to the database. The query checks IsDisposed
 * before forwarding. Dispose clears the reference before calling base.Dispose, logging and
 * rethrowing any failure.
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

namespace EntityCache.Cache.Repository.Advertise
{
    public class TitleBlackListCacheRepository : CacheRepository<TitleBlackListBusiness>, ITitleBlackListRepository
    {

        /// <summary>
        /// Same object the base constructor receives; once Dispose clears it, only the IsDisposed
        /// guard prevents a null dereference in GetAllAsync.
        /// </summary>
        private ITitleBlackListRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public TitleBlackListCacheRepository(
            ITitleBlackListRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {

            this._dbRepository = dbRepository;

            // Mapper is read before its declaration appears, but it is an expression-bodied
            // property returning TitleBlackListMapper.Instance, so it is ready during
            // construction.
            TimingCache = new TimingCache<Guid, TitleBlackListBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, TitleBlackListBusiness> TimingCache { get; set; }

        public Task<List<TitleBlackListBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Returned without awaiting, so failures from the database repository reach the caller
            // through the task.
            return _dbRepository.GetAllAsync(search, token, status, tranName);
        }


        public override IItemAsyncMapper<TitleBlackListBusiness, TitleBlackListBusiness> Mapper =>
            TitleBlackListMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                _dbRepository = null;

                //make sure any derived resources are disposed of first             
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
