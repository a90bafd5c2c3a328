/*
 * Wraps an IPrdTechnicalRepository in CacheRepository, passing the base the repository, the
 * caching time and true. The constructor stores the repository and builds a Guid-keyed TimingCache
 * inside a try block. Any failure there is logged and not rethrown, so the object is still
 * constructed. Every query and removal method forwards straight to the wrapped repository, with no
 * IsDisposed check and no use of TimingCache. Dispose nulls the repository, calls the base Dispose
 * and logs any exception without rethrowing it.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class PrdTechnicalCacheRepository : CacheRepository<PrdTechnicalBusiness>
                                              , IPrdTechnicalRepository
    {
        /// <summary>
        /// Starts as null and stays null if the constructor's try block fails before the
        /// assignment; Dispose resets it to null.
        /// </summary>
        private IPrdTechnicalRepository _dbRepository = null;
        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, PrdTechnicalBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<PrdTechnicalBusiness,
                                                               PrdTechnicalBusiness> Mapper => PrdTechnicalMapper.Instance;

        #endregion

        #region Constructors

        public PrdTechnicalCacheRepository(IPrdTechnicalRepository dbRepository, int CachingTime)
                                          : base(dbRepository, CachingTime, true)
        {
            // An exception here is logged only, so construction completes and TimingCache may be
            // left unset.
            try
            {
                this._dbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, PrdTechnicalBusiness>(ContextGuid, Mapper, CachingTime);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A repeated call returns early. Failures are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The short technicalType, as opposed to the Guid in the next overload, selects this
        /// method. Status null is forwarded as is.
        /// </summary>
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return _dbRepository.GetAllAsync(technicalType, status, token, tranName);
        }

        /// <summary>
        /// Filters by product Guid; the result comes from the wrapped repository.
        /// </summary>
        public Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return _dbRepository.GetAllAsync(prdGuid, status, token, tranName);
        }

        /// <summary>
        /// Only forwards the delete. Unlike RemoveByPrdGuidAsync in the serial repository, it does
        /// not evict any TimingCache entries.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveByProductGuidAsync(Guid prdGuid, CancellationToken token = default, string tranName = "")
        {
            return _dbRepository.RemoveByProductGuidAsync(prdGuid, token, tranName);
        }

        /// <summary>
        /// Needs both the Guid and technicalType, so it goes to the wrapped repository rather than
        /// the Guid-keyed cache.
        /// </summary>
        public Task<PrdTechnicalBusiness> GetAsync(Guid guid, short technicalType, CancellationToken token = default, string tranName = "")
        {
            return _dbRepository.GetAsync(guid, technicalType, token, tranName);
        }
        #endregion
    }
}
