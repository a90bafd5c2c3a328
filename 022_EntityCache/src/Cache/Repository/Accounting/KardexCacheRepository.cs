/*
 * Fronts a kardex database repository with a cache keyed by string rather than Guid, built on
 * CacheRepositoryNoGuiId. The constructor takes the general INoGuidRepository<KardexBusiness> and
 * casts it to IKardexRepository, so the object passed in must implement both. Every kardex query,
 * report, fill and progress operation defined here forwards unchanged to that repository. None of
 * them reads or writes the TimingCache, which is only created here for the base class.
 * LastVorodPriceAvgAsync and GetAllAsync throw ObjectDisposedException after disposal, while the
 * remaining methods forward without that check.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Models.Accounting.Prd;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    /// <summary>
    /// The second type argument makes string the key type for both the base class and the
    /// TimingCache.
    /// </summary>
    public class KardexCacheRepository : CacheRepositoryNoGuiId<KardexBusiness, string>, IKardexRepository
    {
        /// <summary>
        /// This is a typed view of the same object given to the base constructor. Dispose sets it
        /// to null.
        /// </summary>
        private IKardexRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<string, KardexBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<KardexBusiness, KardexBusiness> Mapper => KardexMapper.Instance;

        public KardexCacheRepository(INoGuidRepository<KardexBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The explicit cast throws InvalidCastException when the repository does not implement
            // IKardexRepository, so construction fails rather than a later call.
            this.dbRepository = (IKardexRepository)dbRepository;
            // The cache is built after the base constructor because it needs ContextGuid and
            // Mapper, and it uses string keys to match the base class.
            TimingCache = new TimingCache<string, KardexBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #region NoGuidRepository

        /// <summary>
        /// The nullable date, depot and kardexAffective arguments are handed over as they are. How
        /// a null value is interpreted is decided by the database repository.
        /// </summary>
        public Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, bool? kardexAffective, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.LastVorodPriceAvgAsync(prdGuid, Date, depotGuid, kardexAffective, token, tranName);
        }

        public Task<IEnumerable<KardexBusiness>> GetAllAsync(KardexFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// The result comes back wrapped in a save-info object that carries the list of invalidated
        /// product and depot pairs.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>> GetAllInvalidated_PrdId_DepotId_Async(CancellationToken token, string tranName)
        {
            return dbRepository.GetAllInvalidated_PrdId_DepotId_Async(token, tranName);
        }

        #endregion


        /// <summary>
        /// This write goes straight to the database, and no cache entry is added, changed or
        /// removed here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token, string tranName)
        {
            return dbRepository.ProgressRemAsync(prdGuid, dptGuid, token, tranName);
        }

        /// <summary>
        /// Like ProgressRemAsync, this changes data only through the database repository and leaves
        /// the TimingCache as it is.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate, CancellationToken token, string tranName)
        {
            return dbRepository.FillAsync(sanadGuid, sanadType, newDate, token, tranName);
        }

        public Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token, DateTime date1, DateTime date2, bool? kardexAffective, string tranName)
        {
            return dbRepository.GetAllCustomerGardeshBetweenAsync(token, date1, date2, kardexAffective, tranName);
        }

        public Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token, TajmieeProductFilter filter, string tranName)
        {
            return dbRepository.GetAllTajmieProductAsync(token, filter, tranName);
        }

        /// <summary>
        /// A repeated call returns early. Exceptions are logged and swallowed, unlike the Kol and
        /// fare-order-credit repositories, which rethrow.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The summary is computed entirely by the database repository from the filter.
        /// </summary>
        public Task<KardexSumModel> GetSummaryInfoAsync(KardexSummaryFilter filter, CancellationToken token, string tranName)
        {
            return dbRepository.GetSummaryInfoAsync(filter, token, tranName);
        }

        /// <summary>
        /// The two boolean report flags and the optional date range are forwarded unchanged.
        /// </summary>
        public Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool GardeshManfi, bool NoghteSefaresh, bool? kardexAffective, string tranName)
        {
            return dbRepository.GetAllViewModelAsync(token, date1, date2, GardeshManfi, NoghteSefaresh, kardexAffective, tranName);
        }

        /// <summary>
        /// The amount is computed by the database repository for the given product, depot and date.
        /// </summary>
        public Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, bool? kardexAffective, CancellationToken token, string tranName)
        {
            return dbRepository.GetPrdAmountAsync(prdGuid, depotGuid, date, kardexAffective, token, tranName);
        }

        public Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, bool? kardexAffective, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllGardeshProductAsync(date1, date2, kardexAffective, token, tranName);
        }

        public Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token, string tranName)
        {
            return dbRepository.GetAllOrderMoghayeratAsync(token, tranName);
        }

        /// <summary>
        /// The returned conflict records are defined in the parser library, not as business types.
        /// </summary>
        public Task<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>> GetAllConflictsAsync(MaliYearSanadType sanadType, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllConflictsAsync(sanadType, token, tranName);
        }

        public Task<DateTime?> GetLastRecordDateAsync(bool? kardexAffective, CancellationToken token, string tranName)
        {
            return dbRepository.GetLastRecordDateAsync(kardexAffective, token, tranName);
        }

        public Task<IEnumerable<KardexLinkedOrder>> GetAllLinkSellAsync(Guid tafsilGuid, Guid productGuid, DateTime dateM, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllLinkSellAsync(tafsilGuid, productGuid, dateM, token, tranName);
        }
    }
}
