/*
 * Caches placement–order relations in a TimingCache keyed by string instead of Guid, using
 * CacheRepositoryNoGuiId as its base. Report queries through GetAllModelAsync and bulk removal
 * through RemoveRangeAsync go straight to the database repository. Dispose clears the repository
 * reference and then delegates to the base, logging any exception instead of throwing it.
 */
using EntityCache.Business.OrderDepot.OpenInvoices;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class PlacementOrderRelationCacheRepository : CacheRepositoryNoGuiId<PlacementOrderRelationBusiness, string>, IPlacementOrderRelationRepository
    {
        private IPlacementOrderRelationRepository _dbRepository;

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<string, PlacementOrderRelationBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelationBusiness> Mapper => EntityCache.Mapping.BusinessMappers.OrderDepot.PlacementOrderRelationMapper.Instance;

        public PlacementOrderRelationCacheRepository(IPlacementOrderRelationRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            // The string key type here has to match both the TimingCache property declared above
            // and the base class's second type argument.
            TimingCache = new TimingCache<string, PlacementOrderRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = default;
                base.Dispose();
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        /// <summary>
        /// Either Guid may be null; how a null filter value is applied is left to the database
        /// repository.
        /// </summary>
        public Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllModelAsync(Guid? placementGuid, Guid? orderGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllModelAsync(placementGuid, orderGuid, token, tranName);
        }
        /// <summary>
        /// The removal goes to the database only; this method removes nothing from TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<PlacementOrderRelationBusiness> list, CancellationToken token, string tranName)
        {
            return _dbRepository.RemoveRangeAsync(list, token, tranName);
        }
    }
}
