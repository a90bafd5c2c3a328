/*
 * Serves product technical records through the generic CacheRepository base, with a TimingCache
 * built from ContextGuid, the PrdTechnical mapper and the caching time. The specific queries and
 * RemoveByProductGuid forward directly to the DbRepository field without checking IsDisposed. The
 * constructor and Dispose log any exception and swallow it instead of rethrowing.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class PrdTechnicalCacheRepository : CacheRepository<PrdTechnicalBusiness>, IPrdTechnicalRepository
    {
        #region Properties

        /// <summary>
        /// Declared in this class as a field typed IPrdTechnicalRepository and set from the
        /// constructor argument that is also passed to the base.
        /// </summary>
        IPrdTechnicalRepository DbRepository;

        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, PrdTechnicalBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnicalBusiness> Mapper => PrdTechnicalMapper.Instance;

        public PrdTechnicalCacheRepository(IPrdTechnicalRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            // An exception while setting up is logged and not rethrown, so construction still
            // succeeds and the object may be left without a TimingCache.
            try
            {
                DbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, PrdTechnicalBusiness>(ContextGuid, Mapper, CachingTime);
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }



        #endregion
        public override void Dispose()
        {
            try
            {

                if (IsDisposed)
                    return;


                // Cleared before base.Dispose, so every forwarding method below must only be
                // called before Dispose.
                DbRepository = null;


                base.Dispose();
            }

            catch (Exception ex)
            {

                // Logged without rethrowing, so a failure in the base Dispose is invisible to the
                // caller.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Overload chosen by a short technicalType. The nullable status filter is passed on as
        /// given.
        /// </summary>
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllAsync(technicalType, status, token, tranName);
        }

        /// <summary>
        /// Overload chosen by a product Guid, with the same status filter.
        /// </summary>
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllAsync(prdGuid, status, token, tranName);
        }
        /// <summary>
        /// Only the database removal is forwarded, and no TimingCache entries are removed in this
        /// method.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveByProductGuid(Guid prdGuid, CancellationToken token, string tranName)
        {
            return DbRepository.RemoveByProductGuid(prdGuid, token, tranName);
        }

        /// <summary>
        /// Looks up one record by both its Guid and its technical type, straight from the database.
        /// </summary>
        public Task<PrdTechnicalBusiness> GetAsync(Guid guid, short technicalType, CancellationToken token, string tranName)
        {
            return DbRepository.GetAsync(guid, technicalType, token, tranName);
        }
    }
}
