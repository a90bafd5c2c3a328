/*
 * Wraps an IAghsatM_GroupRepository in the generic CacheRepository for AghsatM_GroupBusiness and
 * adds no queries of its own. The constructor hands the database repository to the base with
 * caching enabled and keeps its own reference to it. It then builds the Guid-keyed TimingCache
 * from Context.Guid, the shared mapper and the caching time. Dispose drops that reference and then
 * disposes the base.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Accounting.Aghsat
{
    public class AghsatM_GroupCacheRepository :
        CacheRepository<AghsatM_GroupBusiness>,
        IAghsatM_GroupRepository,
        IDisposable
    {
        #region Property
        private IAghsatM_GroupRepository dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        #endregion

        #region Ctor
        public AghsatM_GroupCacheRepository(
            IAghsatM_GroupRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // This runs after the base constructor, so TimingCache is still null while the base
            // constructor executes.
            TimingCache = new TimingCache<Guid, AghsatM_GroupBusiness>(Context.Guid, Mapper, CachingTime);


        }
        protected override TimingCache<Guid, AghsatM_GroupBusiness> TimingCache { get; set; }
        public override PacketParser.Mapping.IItemAsyncMapper<AghsatM_GroupBusiness, AghsatM_GroupBusiness> Mapper => AghsatMGroupMapper.Instance; 
        #endregion

        #region IDisposable Support

        public bool IsDisposed { get; private set; }


        public override void Dispose()
        {
            try
            {
                // Because the flag is set before base.Dispose, a second call returns here even if
                // the first one threw.
                if (IsDisposed) return;
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }
        #endregion
    }
}
