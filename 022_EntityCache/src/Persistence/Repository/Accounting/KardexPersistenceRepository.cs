/*
 * Serves Kardex ledger rows from a local SQLite database through PersistenceNoGuidRepository, with
 * a private two-way mapper between Kardex entities and KardexBusiness objects. The filtered
 * listing and the newest-date lookup read the whole Kardex table and filter, sort or pick in
 * memory. Product amounts come from a PrdAnbarRelationPersistenceRepository created on the same
 * connection and context. Overloads that take a CancellationToken forward to the token-less forms
 * of the same name. The report methods at the end complete at once with empty results. The mapper
 * is shared by MapFromDatabase and MapToDatabase and is cleared on Dispose.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using EntityCache.Models.Accounting.Prd;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Public ledger repository implementing IKardexRepository. Its rows have no Guid key of their
    /// own, hence the no-Guid base.
    /// </summary>
    public class KardexPersistenceRepository : PersistenceNoGuidRepository<KardexBusiness, EntityCache.Entities.Accounting.Kardex>, IKardexRepository
    {
        private SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// Created in the constructor on the same connection and context as this repository.
        /// GetPrdAmountAsync reads its product and depot relations.
        /// </summary>
        private PrdAnbarRelationPersistenceRepository _anbarRelation;

        public KardexPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            connectionAync = asyncConnection;
            // The relation repository is created once per Kardex repository and kept for its
            // lifetime. This Dispose does not dispose it.
            _anbarRelation = new PrdAnbarRelationPersistenceRepository(asyncConnection,context);
        }

        public async Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, string tranName)
        {
            try
            {

                return 0;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }

      

        public Task<List<KardexBusiness>> GetLastRecordsByDateAsync(DateTime date, string tranName)
        {
            return Task.FromResult(new List<KardexBusiness>());
        }

        public async Task<IEnumerable<KardexBusiness>> GetAllAsync(KardexFilter filter, string tranName)
        {
            return null;
        }

        public Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>> GetAllInvalidated_PrdId_DepotId_Async(string tranName)
        {
            return Task.FromResult(new ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>());
        }

        public Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, string tranName)
        {
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate, string tranName)
        {
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Same pattern as the other repositories: an IsDisposed guard, then clearing Mapper, then
        /// the base Dispose. Exceptions are logged and swallowed, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;


                IsDisposed = true;


                // After this, MapFromDatabase is null. GetAllAsync checks IsDisposed first, so it
                // throws ObjectDisposedException instead of reaching a null mapper.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Adds up Amount over the relation rows for this product and depot. The date argument is
        /// not part of the lookup.
        /// </summary>
        public async Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, string tranName)
        {
            try
            {
                var list = await _anbarRelation.GetAnbarRelationsAsync(prdGuid, depotGuid, tranName);
                // With relation amounts 4 and 6.5 the result is 10.5. A null list gives 0.
                return (double)(list?.Sum(q => q.Amount) ?? 0);
            }
            catch (Exception e)
            {
                // A failure in the relation lookup is logged through Serilog and reported as 0, so
                // callers cannot tell it apart from an empty depot.
                Serilog.Log.Error(e, "");
                return 0;
            }
        }

        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Kardex, KardexBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<KardexBusiness, EntityCache.Entities.Accounting.Kardex> MapToDatabase => Mapper;

        /// <summary>
        /// The one mapper instance behind MapFromDatabase and MapToDatabase, set to null by
        /// Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>
        /// Two-way field copier for ledger rows. No Guid is copied, in line with the no-Guid base.
        /// The product link goes through the SetProductGuid and GetProductGuid accessors instead of
        /// a plain property.
        /// </summary>
        private class mapper : IItemAsyncMapper<KardexBusiness, EntityCache.Entities.Accounting.Kardex>, IItemAsyncMapper<EntityCache.Entities.Accounting.Kardex, KardexBusiness>
        {
            /// <summary>
            /// Business to ledger entity: a null source gives null. A missing destination is
            /// created, and a supplied one is overwritten field by field.
            /// </summary>
            public async Task<EntityCache.Entities.Accounting.Kardex> MapAsync(string contextGuid, KardexBusiness source, EntityCache.Entities.Accounting.Kardex destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) destination = new EntityCache.Entities.Accounting.Kardex();

                    destination.Modified = source.Modified;
                    // The product Guid is set synchronously on the entity side. The business-side
                    // counterpart is asynchronous.
                    destination.SetProductGuid(source.GetProductGuid());
                    destination.DepotGuid = source.DepotGuid;
                    destination.DateM = source.DateM;
                    destination.Discount = source.Discount;
                    destination.Fare = source.Fare;
                    destination.VisitorPrice = source.VisitorPrice;
                    destination.Tax = source.Tax;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.DetailGuid = source.DetailGuid;
                    destination.VorodQT = source.VorodQT;
                    destination.KhorojQT = source.KhorojQT;
                    destination.UnitPrice = source.UnitPrice;
                    destination.RemQT = source.RemQT;
                    destination.UnitSood = source.UnitSood;
                    destination.TotalSood = source.TotalSood;
                    destination.RowSood = source.RowSood;
                    destination.RemUnitPrice = source.RemUnitPrice;
                    destination.RowSum = source.RowSum;
                    destination.RemTotalPrice = source.RemTotalPrice;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.RDescription = source.RDescription;
                    destination.ID2 = source.ID2;
                    destination.TotalHazine = source.TotalHazine;
                    destination.Serial = source.Serial;
                    destination.Avarez = source.Avarez;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                }
                catch (Exception e)
                {
                    // Errors are logged, and the partly copied destination is still returned
                    // instead of null.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            /// <summary>
            /// Ledger entity to business: a null source gives null. ContextGuid is set even on a
            /// reused destination, so the object carries the context of the latest call.
            /// </summary>
            public async Task<KardexBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Kardex source, KardexBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) destination = new KardexBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.Modified = source.Modified;
                    // Awaited so the product is set on the business object before the remaining
                    // fields and the return. It receives the transaction name of this call.
                    await destination.SetProductGuid(source.GetProductGuid(),0, tranName);
                    destination.DepotGuid = source.DepotGuid;
                    destination.DateM = source.DateM;
                    destination.Discount = source.Discount;
                    destination.Fare = source.Fare;
                    destination.VisitorPrice = source.VisitorPrice;
                    destination.Tax = source.Tax;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.DetailGuid = source.DetailGuid;
                    destination.VorodQT = source.VorodQT;
                    destination.KhorojQT = source.KhorojQT;
                    destination.UnitPrice = source.UnitPrice;
                    destination.RemQT = source.RemQT;
                    destination.UnitSood = source.UnitSood;
                    destination.TotalSood = source.TotalSood;
                    destination.RowSood = source.RowSood;
                    destination.RemUnitPrice = source.RemUnitPrice;
                    destination.RowSum = source.RowSum;
                    destination.RemTotalPrice = source.RemTotalPrice;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.RDescription = source.RDescription;
                    destination.ID2 = source.ID2;
                    destination.TotalHazine = source.TotalHazine;
                    destination.Serial = source.Serial;
                    destination.Avarez = source.Avarez;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                }
                catch (Exception e)
                {
                    // As in the other direction, a failure leaves a partly filled business object,
                    // which is returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }



            /// <summary>
            /// List forms delegate each item to the single-item MapAsync above through
            /// MapperUtilities. The token is not passed along.
            /// </summary>
            public Task<List<EntityCache.Entities.Accounting.Kardex>> MapListAsync(string contextGuid,
                IEnumerable<KardexBusiness> source, List<EntityCache.Entities.Accounting.Kardex> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<KardexBusiness, EntityCache.Entities.Accounting.Kardex>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<KardexBusiness>> MapListAsync(string contextGuid,
                IEnumerable<EntityCache.Entities.Accounting.Kardex> source, List<KardexBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<EntityCache.Entities.Accounting.Kardex, KardexBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate, CancellationToken token, string tranName = null) => FillAsync(sanadGuid, sanadType, newDate, tranName);
        public Task<IEnumerable<KardexBusiness>> GetAllAsync(KardexFilter filter, CancellationToken token, string tranName = null) => GetAllAsync(filter, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>> GetAllInvalidated_PrdId_DepotId_Async(CancellationToken token, string tranName = null) => GetAllInvalidated_PrdId_DepotId_Async(tranName);
        public Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token, string tranName = null) => ProgressRemAsync(prdGuid, dptGuid, tranName);
        // The newer contract adds kardexAffective; this local ledger keeps only affecting rows, so it is not a filter here.
        public Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, bool? kardexAffective, CancellationToken token, string tranName) => LastVorodPriceAvgAsync(prdGuid, Date, depotGuid, tranName);
        /// <summary>
        /// Forwards to the four-argument GetPrdAmountAsync. kardexAffective and the token are not
        /// used there.
        /// </summary>
        public Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, bool? kardexAffective, CancellationToken token, string tranName) => GetPrdAmountAsync(prdGuid, depotGuid, date, tranName);

        /// <summary>
        /// Ledger rows by product, depot, voucher type, user, date and unit-price range, newest first;
        /// each unset part of the filter is skipped and CountForDisplay caps the rows.
        /// </summary>
        public async Task<IEnumerable<KardexBusiness>> GetAllAsync(PacketParser.Filters.KardexFilter filter, CancellationToken token, string tranName)
        {
            // Checked before anything else, so a disposed repository throws instead of mapping
            // with a cleared Mapper.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // A null filter becomes an empty KardexFilter, so every condition below is skipped and
            // all rows are returned, newest first.
            filter = filter ?? new PacketParser.Filters.KardexFilter();
            // The whole table is loaded first. Every condition below runs in memory as a deferred
            // LINQ filter over that list.
            var rows = (await AsyncConnection.Table<EntityCache.Entities.Accounting.Kardex>().ToListAsync()).AsEnumerable();
            if (filter.PrdGuid.HasValue) rows = rows.Where(x => x.GetProductGuid() == filter.PrdGuid.Value);
            if (filter.DepotGuid.HasValue) rows = rows.Where(x => x.DepotGuid == filter.DepotGuid.Value);
            if (filter.FactorType.HasValue) rows = rows.Where(x => x.SanadType == filter.FactorType.Value);
            // Rows with a null UserGuid never match a set UserGuid filter.
            if (filter.UserGuid.HasValue) rows = rows.Where(x => x.UserGuid == filter.UserGuid);
            if (filter.Date1.HasValue) rows = rows.Where(x => x.DateM >= filter.Date1.Value);
            if (filter.Date2.HasValue) rows = rows.Where(x => x.DateM <= filter.Date2.Value);
            if (filter.UnitPrice1.HasValue) rows = rows.Where(x => x.UnitPrice >= filter.UnitPrice1.Value);
            if (filter.UnitPrice2.HasValue) rows = rows.Where(x => x.UnitPrice <= filter.UnitPrice2.Value);
            // The filter text is trimmed, and string.Contains compares ordinally and
            // case-sensitively. A row with a null Description is treated as empty and matches only
            // if the trimmed text is empty, which the IsNullOrWhiteSpace check already excludes.
            if (!string.IsNullOrWhiteSpace(filter.Description)) rows = rows.Where(x => (x.Description ?? "").Contains(filter.Description.Trim()));
            // Sorting comes before Take so the cap keeps the newest rows. With 50 matches and
            // CountForDisplay 20, the 20 latest by DateM are returned.
            rows = rows.OrderByDescending(x => x.DateM);
            // A null CountForDisplay compares false against 0, as do 0 and negative values, so all
            // of these return every matching row.
            if (filter.CountForDisplay > 0) rows = rows.Take(filter.CountForDisplay.Value);
            // The list is materialized before mapping, and the token is passed to the mapper here.
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.ToList(), null, tranName, token);
        }

        /// <summary>
        /// Date of the newest ledger row, or null when the ledger is empty.
        /// </summary>
        public async Task<DateTime?> GetLastRecordDateAsync(bool? kardexAffective, CancellationToken token, string tranName)
        {
            // Throws once disposed. kardexAffective plays no part in the query.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Takes the row with the greatest DateM. If several rows share that date, any one of
            // them may be returned, but only its date is used.
            var row = await AsyncConnection.Table<EntityCache.Entities.Accounting.Kardex>().OrderByDescending(x => x.DateM).FirstOrDefaultAsync();
            return row?.DateM;
        }

        // Like GetLastRecordsByDateAsync above, the report queries are not computed in this local
        // store: each completes with an empty result, never with null.
        public Task<KardexSumModel> GetSummaryInfoAsync(PacketParser.Filters.KardexSummaryFilter filter, CancellationToken token, string tranName) => Task.FromResult(new KardexSumModel());
        public Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool GardeshManfi, bool NoghteSefaresh, bool? kardexAffective, string tranName) => Task.FromResult(new List<KardexViewModel>());
        public Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token, DateTime date1, DateTime date2, bool? kardexAffective, string tranName) => Task.FromResult(new List<KardexCustomerModel>());
        public Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token, PacketParser.Filters.TajmieeProductFilter filter, string tranName) => Task.FromResult(new List<KardexTajmieReportBusiness>());
        public Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, bool? kardexAffective, CancellationToken token, string tranName) => Task.FromResult(new List<KardexTajmieReportBusiness>());
        public Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token, string tranName) => Task.FromResult(new List<OrderMoghayeratModel>());
        public Task<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>> GetAllConflictsAsync(MaliYearSanadType sanadType, CancellationToken token, string tranName) => Task.FromResult<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>>(new List<PacketParser.Records.Kardex.KardexConflictRecord>());
        public Task<IEnumerable<KardexLinkedOrder>> GetAllLinkSellAsync(Guid tafsilGuid, Guid productGuid, DateTime dateM, CancellationToken token, string tranName) => Task.FromResult<IEnumerable<KardexLinkedOrder>>(new List<KardexLinkedOrder>());

    }
}
