/*
 * Caches advertise group items by Guid on top of the base cache repository, giving it the mapper,
 * a timing cache and the status and modified flags. It adds four queries: a name check, a lookup
 * by parent, a list by parent and a lookup by name. Each of them checks the disposed state and
 * then awaits the stored repository, so none of them consult the timing cache. Dispose returns if
 * already disposed and otherwise calls only the base disposal, logging and rethrowing errors.
 */
using System;
using System.Collections.Generic;
using PacketParser.Mapping;
using PacketParser.Caching;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository.Advertise
{
    public class AdvGroupCacheRepository : CacheRepository<AdvGroupBusiness>, IAdvGroupRepository
    {
        #region Variables
        private IAdvGroupRepository _dbRepository;
        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<AdvGroupBusiness, AdvGroupBusiness> Mapper => AdvGroupMapper.Instance;
        protected override TimingCache<Guid, AdvGroupBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// The parameter is named cachingTime, but the timing cache below reads the inherited
        /// CachingTime property rather than the parameter.
        /// </summary>
        public AdvGroupCacheRepository(IAdvGroupRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, AdvGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion
        #region Methods

        #endregion

        /// <summary>
        /// The disposed check comes before the call, so a disposed instance throws
        /// ObjectDisposedException instead of reaching the repository.
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await _dbRepository.CheckNameAsync(name, guid, tranName);
        }

        /// <summary>
        /// Returns a single item for the parent Guid exactly as the repository gives it; nothing is
        /// cached.
        /// </summary>
        public async Task<AdvGroupBusiness> GetAsyncByParent(Guid parentGuid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await _dbRepository.GetAsyncByParent(parentGuid, tranName);
        }
        /// <summary>
        /// Returns a List, which is the repository's own return type, so callers receive whatever
        /// collection the repository built.
        /// </summary>
        public async Task<List<AdvGroupBusiness>> GetAllAsync(Guid parentGuid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await _dbRepository.GetAllAsync(parentGuid, tranName);
        }
        /// <summary>
        /// Name lookup goes straight to the repository, the same way as the department repository's
        /// lookup.
        /// </summary>
        public async Task<AdvGroupBusiness> GetAsync(string name, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await _dbRepository.GetAsync(name, tranName);
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Only the base disposal runs here; the stored repository field is not cleared in
                // this method.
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
