/*
 * Wraps the sanad-print database repository in a CacheRepository whose Guid-keyed TimingCache is
 * built from the context Guid, SanadPrintMapper and the caching time. Reading a print record by
 * Guid and document type goes straight to the database repository. Dispose drops that reference
 * before the base class disposes.
 */
namespace EntityCache.Cache.Repository.Accounting
{
    using Core.Repository.Accounting;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business.Accounting;
    using EntityCache.Core.Repository;
    using EntityCache.Mapping.BusinessMappers.Accounting;
    using PacketParser.Caching;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using Serilog;

    public class SanadPrintCacheRepository : CacheRepository<SanadPrintBusiness>, ISanadPrint
    {
        #region properties
        private ISanadPrint dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        #endregion
        #region constructor
        public SanadPrintCacheRepository(ISanadPrint dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, SanadPrintBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion
        protected override TimingCache<Guid, SanadPrintBusiness> TimingCache { get; set; }

        /// <summary>
        /// The constructor reads this singleton mapper to build the TimingCache.
        /// </summary>
        public override IItemAsyncMapper<SanadPrintBusiness, SanadPrintBusiness> Mapper => SanadPrintMapper.Instance;

        /// <summary>
        /// A repeated call returns early; any exception is logged and rethrown.
        /// </summary>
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
        /// get sanad by guid
        /// </summary>
        /// <returns>SanadPrint entity</returns>
        public Task<SanadPrintBusiness> GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            // The document type is passed on together with the Guid. The result is neither looked
            // up in TimingCache nor added to it.
            return dbRepository.GetAsync(asGuid, asType, token, tranName);
        }
    }
}
