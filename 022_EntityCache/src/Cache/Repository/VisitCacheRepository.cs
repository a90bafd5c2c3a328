/*
 * Puts a synchronous cache in front of a Visit repository: the base class gets the database
 * repository and caching time, and this class builds a Guid-keyed timing cache that uses the
 * shared visit mapper.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using System;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository
{
    public class VisitCacheRepository : SyncCacheRepository<VisitBusiness>, IVisitRepository
    {
        #region Variables
        private IVisitRepository dbRepository;
        #endregion

        #region Properties overrided
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        #endregion

        #region Constructors
        public VisitCacheRepository(IVisitRepository _dbRepository, int CachingTime) : base(_dbRepository, CachingTime, true)
        {
            dbRepository = _dbRepository;
            // Context?.Guid passes null when Context is null; the cache lifetime comes from the
            // same CachingTime given to the base.
            TimingCache = new TimingCache<Guid, VisitBusiness>(Context?.Guid, Mapper, CachingTime);
        }
        #endregion

        #region Visual properties
        protected override TimingCache<Guid, VisitBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<VisitBusiness, VisitBusiness> Mapper
        {
            get { return VisitMapper.Instance; }
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            try
            {
                // The early return on repeated calls keeps base disposal from running twice.
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch(Exception ex)
            {
                // The error is logged with an empty message, then rethrown with its original stack
                // trace.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
