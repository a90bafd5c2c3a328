/*
 * Provides department categories through a cached repository. The constructor gives the database
 * repository to CacheRepository and builds a Guid-keyed TimingCache. The department lookup
 * forwards directly to the database repository without using that cache. The constructor and the
 * lookup both throw ObjectDisposedException once IsDisposed is true, and Dispose clears the stored
 * reference before calling base.Dispose.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class DepartmentCategoryCacheRepository : CacheRepository<DepartmentCategoryBusiness>, IDepartmentCategoryRepository
    {
        /// <summary>
        /// Cleared in Dispose; after that, only the IsDisposed guard keeps GetAllAsync from
        /// dereferencing null.
        /// </summary>
        private IDepartmentCategoryRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<DepartmentCategoryBusiness, DepartmentCategoryBusiness> Mapper =>
            DepartmentCategoryMapper.Instance;

        public DepartmentCategoryCacheRepository(IDepartmentCategoryRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, DepartmentCategoryBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, DepartmentCategoryBusiness> TimingCache { get; set; }

        public async Task<IEnumerable<DepartmentCategoryBusiness>> GetAllAsync(Guid depGuid, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Filters by the department Guid; status, including null, is passed on unchanged, and
            // the result is awaited and returned as is.
            return await dbRepository.GetAllAsync(depGuid, status, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                dbRepository = null;

                //make sure any derived resources are disposed of first             
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logs, then rethrows with throw;, so callers still see the original failure.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
