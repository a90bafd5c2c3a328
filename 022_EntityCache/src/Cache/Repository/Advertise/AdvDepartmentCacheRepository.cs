/*
 * Caches department items by Guid through the base cache repository, which gets the mapper, a
 * timing cache and the status and modified flags from here. The name check and the lookup by
 * department name are forwarded to the stored repository and bypass the timing cache. Each runs
 * only after a disposed check. Dispose returns early when already disposed, and otherwise clears
 * the stored repository and then runs the base disposal, logging and rethrowing any failure.
 */
using System;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Mapping;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository.Advertise
{
    public class AdvDepartmentCacheRepository : CacheRepository<AdvDepartmentBusiness>, IAdvDepartmentRepository
    {
        #region Variables
        private IAdvDepartmentRepository dbRepository;
        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartmentBusiness> Mapper => AdvDepartmentMapper.Instance;
        protected override TimingCache<Guid, AdvDepartmentBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// The disposed check runs right after the base constructor and before any field of this
        /// class is assigned.
        /// </summary>
        public AdvDepartmentCacheRepository(IAdvDepartmentRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // ContextGuid comes from the base class, so the timing cache can only be built once
            // the base constructor has finished.
            TimingCache = new TimingCache<Guid, AdvDepartmentBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Methods

        #endregion

        public Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Passed through unawaited, so the answer comes only from the stored repository and is
            // never looked up in the timing cache.
            return dbRepository.CheckNameAsync(name, guid, tranName);
        }

        public async Task<AdvDepartmentBusiness> GetAsync(string depName, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Lookup by name always reaches the stored repository; the result is neither read from
            // nor added to the timing cache here.
            return await dbRepository.GetAsync(depName, tranName);
        }
        public override void Dispose()
        {
            try
            {
                // Once the base reports disposed, later calls end here and skip both the clearing
                // and the base disposal.
                if (IsDisposed)
                    return;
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
