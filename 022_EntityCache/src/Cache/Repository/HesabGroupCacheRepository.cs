/*
 * Connects an IHesabGroupRepository to CacheRepository, passing the base the repository, the
 * caching time and true. The constructor stores the repository and creates a Guid-keyed
 * TimingCache from ContextGuid, the mapper and the caching time. The three query methods forward
 * straight to the wrapped repository. They have no IsDisposed check of their own and do not read
 * TimingCache. Dispose nulls the repository before calling the base Dispose.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Caching;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding.ReportsT;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;

namespace EntityCache.Cache.Repository
{
    public class HesabGroupCacheRepository : CacheRepository<HesabGroupBusiness>
                                                                 , IHesabGroupRepository
    {
        #region Fields

        /// <summary>
        /// Also handed to the base constructor; Dispose sets it to null.
        /// </summary>
        private IHesabGroupRepository dbRepository;

        #endregion

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, HesabGroupBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<HesabGroupBusiness,
                                                              HesabGroupBusiness> Mapper => HesabGroupMapper.Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs after the base constructor, so this check throws only if that constructor left the
        /// instance disposed.
        /// </summary>
        public HesabGroupCacheRepository(IHesabGroupRepository dbRepository, int CachingTime)
                                          : base(dbRepository, CachingTime, true) 
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, HesabGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// A repeated call returns at once. Errors are logged and then rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                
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
        /// The nullable Guid, as opposed to the HesabGroupFilter below, selects this overload.
        /// hesabTypeGuid and status are forwarded as given, null included.
        /// </summary>
        public Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(Guid? hesabTypeGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetAllAsync(hesabTypeGuid, status, token, tranName);
        }

        /// <summary>
        /// Computes nothing here; the next code comes from the wrapped repository for typeGuid.
        /// </summary>
        public Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetNextCodeHesabGroupAsync(typeGuid, token, tranName);
        }

        /// <summary>
        /// Yields HesabGroupReportBusiness rather than the cached type, taken from the wrapped
        /// repository.
        /// </summary>
        public Task<IEnumerable<HesabGroupReportBusiness>> GetAllAsync(HesabGroupFilter filter, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetAllAsync(filter, token, tranName);
        }
        
        #endregion
    }
}
