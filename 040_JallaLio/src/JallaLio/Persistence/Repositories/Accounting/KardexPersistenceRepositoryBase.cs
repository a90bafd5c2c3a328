/*
 * Reads and writes kardex rows through an Entity Framework Core context and converts them between
 * the database entity `Kardex` and `KardexBusiness` with one nested mapper used in both
 * directions. Each query method gets its context from `dbContext.GetContextAsync(tranName)` and
 * disposes it only when `tranName` is empty, so a context belonging to a caller's transaction
 * stays open for later calls. `GetAllAsync` builds a filtered query, keeps the newest rows and
 * hands them to `GenerateListAsync`, which attaches per-product-group access taken from the
 * current cashier's user before mapping. Summary, invalidated-pair and last-date queries run
 * directly against the context, and `SaveRangeAsync` saves items one at a time inside a named
 * transaction. The remaining report and stock calculations are abstract, so a derived class
 * supplies them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using JallaLio.Entities;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Models.Accounting.Prd;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;

namespace JallaLio.Persistence.Repositories.Accounting;

internal abstract class KardexPersistenceRepositoryBase : PersistenceNoGuidRepository<KardexBusiness, Kardex>, IKardexRepository
{
    /// <summary>
    /// A single mapper instance serves both mapping directions; `Dispose` sets it to null, so
    /// `MapFromDatabase` and `MapToDatabase` return null once the repository is disposed.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    /// <summary>
    /// Returns the same mapper object as `MapToDatabase`, seen through its entity-to-business
    /// interface.
    /// </summary>
    public override IItemAsyncMapper<Kardex, KardexBusiness> MapFromDatabase
    {
        get { return Mapper; }
    }

    public override IItemAsyncMapper<KardexBusiness, Kardex> MapToDatabase
    {
        get { return Mapper; }
    }

    /// <summary>
    /// Set on the first `Dispose` call so that later calls return at once.
    /// </summary>
    public bool IsDisposed { get; private set; }

    internal KardexPersistenceRepositoryBase(ContextHolder context) : base(context)
    {
    }


    /// <summary>
    /// The flag is set before the mapper is cleared and the base is disposed, and any exception is
    /// logged and swallowed, so this method does not throw to its caller.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            //Code to dispose the managed resources of the class

            if (IsDisposed)
                return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }

    /// <summary>
    /// Each filter field narrows the query only when it is set; Guid filters are skipped when null
    /// or `Guid.Empty`, and price bounds are skipped when null or not above zero. `Date1` is
    /// inclusive and `Date2` exclusive, and both price bounds are strict, so `UnitPrice1 = 100`
    /// keeps only rows priced above 100.
    /// </summary>
    public async Task<IEnumerable<KardexBusiness>> GetAllAsync(KardexFilter filter, CancellationToken token,
        string tranName)
    {
        using var monitor = new JaegerMonitor();
        // The context is disposed in the `finally` block only when no transaction name was given.
        var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName);
        try
        {
            IQueryable<Kardex> query = context.Kardex;
            if (filter.TafsilGuid.HasValue && filter.TafsilGuid != Guid.Empty)
                query = query.Where(p => p.TafsilGuid == filter.TafsilGuid);
            if (filter.FactorType != null)
                query = query.Where(p => p.SanadType == filter.FactorType.Value);
            if (filter.Date1 != null)
                query = query.Where(p => p.DateM >= filter.Date1);
            if (filter.Date2 != null)
                query = query.Where(p => p.DateM < filter.Date2);
            if (filter.MoeinGuid.HasValue && filter.MoeinGuid != Guid.Empty)
                query = query.Where(p => p.MoeinGuid == filter.MoeinGuid);
            if (filter.PrdGuid.HasValue && filter.PrdGuid != Guid.Empty)
                query = query.Where(p => p.ProductGuid == filter.PrdGuid);
            if (filter.PrdGroupGuid.HasValue && filter.PrdGroupGuid != Guid.Empty)
                query = query.Where(p => p.Product.GuidGroup == filter.PrdGroupGuid);
            if (filter.DepotGuid.HasValue && filter.DepotGuid != Guid.Empty)
                query = query.Where(p => p.DepotGuid == filter.DepotGuid);
            if (filter.UserGuid.HasValue && filter.UserGuid != Guid.Empty)
                query = query.Where(p => p.UserGuid == filter.UserGuid);
            if (!string.IsNullOrEmpty(filter.Serial))
                query = query.Where(p => EF.Functions.Like(p.Serial, string.Format("%{0}%", filter.Serial)));
            if (filter.UnitPrice1 != null && filter.UnitPrice1 > 0)
                query = query.Where(p => p.UnitPrice > filter.UnitPrice1);
            if (filter.UnitPrice2 != null && filter.UnitPrice2 > 0)
                query = query.Where(p => p.UnitPrice < filter.UnitPrice2);

            // The description is split into words, and each cleaned word adds its own `Where`. The
            // conditions are combined with AND, so every word must appear, in any order, in either
            // `Description` or `RDescription`.
            foreach (var word in PacketParser.Text.SplitString(filter.Description,
                         " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
            {
                // Each word is reduced to the characters allowed by the second argument and then
                // passed through `FixString`; a word that ends up empty adds no condition.
                var desc = PacketParser.Text.FixString(PacketParser.Utilities.RemoveCharactersForLinkSearch(word,
                    "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,"));
                if (!string.IsNullOrEmpty(desc))
                    query = query.Where(p => EF.Functions.Like(p.Description, string.Format("%{0}%", desc)) ||
                                             EF.Functions.Like(p.RDescription, string.Format("%{0}%", desc)));
            }

            // Sorting newest first before `Take` makes `CountForDisplay` keep the most recent
            // rows. For example, with 200 matches and a count of 50, the 50 latest by `DateM` and
            // `Ordinal` remain.
            query = query.OrderByDescending(p => p.DateM)
                .ThenByDescending(p => p.Ordinal);
            if (filter.CountForDisplay != null)
                query = query.Take(filter.CountForDisplay.Value);

            // `GenerateListAsync` returns null for an empty result, so this method also returns
            // null rather than an empty list when nothing matches.
            var ret = await GenerateListAsync(context, await query.ToListAsync(token), token, tranName);
            if (ret == null)
                return null;

            // The rows kept above are put back into ascending date and ordinal order before they
            // are returned.
            var ordered = ret.OrderBy(p => p.DateM).ThenBy(p => p.Ordinal).ToList();

            return ordered;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            // The exception is logged and rethrown unchanged; the `finally` block still runs
            // first.
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Maps database rows to business objects and gives each one the kardex access entry of its
    /// product's group. The access list comes from the current cashier's user; without a cashier or
    /// user it stays empty, so every row gets a null access entry.
    /// </summary>
    private async Task<List<KardexBusiness>> GenerateListAsync(Acc_ModelContext context, IEnumerable<Kardex> dbList,
        CancellationToken token, string tranName)
    {
        try
        {
            var ret = new List<KardexBusiness>();
            // A null or empty input yields null, not an empty list.
            if (dbList?.Any() != true)
                return null;

            var kardexAccessList = new List<clsKardexAccess>();
            var c = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
            // `Products` is queried once per row below, on the same context and one query at a
            // time, because a single `DbContext` does not support concurrent operations.
            var prdList = context.Products;
            if (c != null)
            {
                var m = await c.GetUserAsync(token, tranName);
                if (m != null)
                    kardexAccessList = m.UserAccess.KardexAccessList;
            }


            foreach (var item in dbList)
            {
                var prd = await prdList.FirstOrDefaultAsync(
                    q => q.Guid == item.ProductGuid
                    , token);

                // When the product is not found, the lookup uses `Guid.Empty`, and that matches an
                // access entry only if one has that Guid.
                var p = kardexAccessList?.FirstOrDefault(q => q.Guid == (prd?.GuidGroup ?? Guid.Empty));
                var business = new KardexBusiness(ContextGuid, p);

                ret.Add(await MapFromDatabase.MapAsync(ContextGuid, item, business, tranName, token));
            }

            return ret;
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            throw;
        }
    }

    /// <summary>
    /// Returns each distinct product and depot pair that has at least one invalidated kardex row.
    /// Query errors are recorded in the returned result instead of being thrown, but a failure
    /// while getting the context occurs before the `try` block and does propagate.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>> GetAllInvalidated_PrdId_DepotId_Async(CancellationToken token, string tranName)
    {
        var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>();
        try
        {

            // Grouping by the pair and projecting the key gives one model per pair, however many
            // invalidated rows it has.
            ret.value = await context.Kardex.Where(p => p.Invalidated).GroupBy(p => new
            {
                p.ProductGuid,
                p.DepotGuid
            }).Select(p => new KardexInvalidatedModel
            {
                DepotGuid = p.Key.DepotGuid,
                ProductGuid = p.Key.ProductGuid
            }).ToListAsync(token);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
            return ret;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }

        return ret;
    }

    public abstract Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, bool? kardexAffective,
        CancellationToken token, string tranName);


    public abstract Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token,
        string tranName);

    // The base's token form; tryCount is not used by these saves.
    public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<KardexBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, 0, token, tranName);
    
    /// <summary>
    /// A transaction name is required, so a range is always saved inside the caller's transaction;
    /// a null or empty name throws `ArgumentNullException`.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<KardexBusiness> items, short tryCount,
        CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        var ret = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor();
        try
        {
            // Items are saved in order and every per-item result is merged into `ret`. An
            // exception stops the remaining items and is recorded in `ret` rather than thrown.
            foreach (var item in items)
                ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }

        return ret;
    }

    public abstract Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate,
        CancellationToken token, string tranName);

    /// <summary>
    /// Aggregates the matching kardex rows into one `KardexSumModel`. A null filter summarizes
    /// every row.
    /// </summary>
    public async Task<KardexSumModel> GetSummaryInfoAsync(KardexSummaryFilter filter, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        Acc_ModelContext context = null;

        try
        {
            context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName);

            var dbSet = context.Kardex;
            IQueryable<Kardex> where = dbSet;

            if (filter != null)
            {
                where = where?.Where(w => w.SanadType == filter.FactorType);
                if (filter.MoeinGuid.HasValue && filter.MoeinGuid != Guid.Empty)
                    where = where.Where(w => w.MoeinGuid == filter.MoeinGuid);
                if (filter.TafsilGuid.HasValue && filter.TafsilGuid != Guid.Empty)
                    where = where.Where(w => w.TafsilGuid == filter.TafsilGuid);
                if (filter.ProductGuid.HasValue && filter.ProductGuid != Guid.Empty)
                    where = where.Where(w => w.ProductGuid == filter.ProductGuid);
                if (filter.DepotGuid.HasValue && filter.DepotGuid != Guid.Empty)
                    where = where.Where(w => w.DepotGuid == filter.DepotGuid);
            }

            // Grouping by a constant puts every remaining row into one group, so the sums are
            // computed by the database in a single row. When no rows match, `FirstOrDefaultAsync`
            // returns null.
            var finalQuery = where.GroupBy(g => 1).Select(s => new KardexSumModel
            {
                AvarezSum = s.Sum(d => d.Avarez),
                Bazaryab1Sum = s.Sum(d => d.VisitorPrice),
                CountOfOrders = s.Count(),
                SumHazine1 = s.Sum(d => d.TotalHazine),
                RowDiscount = s.Sum(f => f.Discount),
                SumOfRowSumExcept_TaxAvarez = s.Sum(s => s.RowSum),
                SumQuantity = (float)(s.Sum(d => d.KhorojQT) + s.Sum(d => d.VorodQT)),
                TaxSum = s.Sum(d => d.Tax),
                TotalSood = s.Sum(d => d.RowSood)
            });


            return await finalQuery.FirstOrDefaultAsync(token);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        finally
        {
            // The context is fetched inside `try`, so it can still be null here if fetching
            // failed.
            if (string.IsNullOrEmpty(tranName) && context != null)
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Returns the latest `DateM` among rows whose `KardexAffective` matches, or among all rows
    /// when the argument is null. Returns null when there are no matching rows.
    /// </summary>
    public async Task<DateTime?> GetLastRecordDateAsync(bool? kardexAffective, CancellationToken token, string tranName)
    {
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        
        try
        {
            // When `kardexAffective` is null, the first condition in the lambda is true for every
            // row, so no row is excluded.
            var dbr = context.Kardex?.Where(q => kardexAffective == null || q.KardexAffective == kardexAffective.Value).OrderByDescending(q => q.DateM)?.FirstOrDefaultAsync(token);
            var fdb = await dbr;
            if (fdb == null)
                return null;

            return fdb.DateM;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    /// <summary>
    /// The report and stock queries declared here are left to the derived class.
    /// </summary>
    public abstract Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token, DateTime? date1,
        DateTime? date2, bool GardeshManfi, bool NoghteSegaresh, bool? kardexAffective, string tranName);

    public abstract Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token,
        DateTime date1, DateTime date2, bool? kardexAffective, string tranName);


    public abstract Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token,
        TajmieeProductFilter filter ,string tranName);

    public abstract Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, bool? kardexAffective, CancellationToken token, string tranName);

    public abstract Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, bool? kardexAffective, CancellationToken token,string tranName);

    public abstract Task<IEnumerable<KardexLinkedOrder>> GetAllLinkSellAsync(Guid tafsilGuid, Guid productGuid, DateTime dateM, CancellationToken token, string tranName);

    public abstract Task<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>> GetAllConflictsAsync(MaliYearSanadType sanadType, CancellationToken token, string tranName);

    public abstract Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token,
        string tranName);

    /// <summary>
    /// Converts in both directions between `Kardex` and `KardexBusiness`, copying the same set of
    /// fields each way.
    /// </summary>
    private class mapper : IItemAsyncMapper<KardexBusiness, Kardex>, IItemAsyncMapper<Kardex, KardexBusiness>
    {
        /// <summary>
        /// A null source maps to null, and a missing destination is created. This direction does
        /// not copy `Guid`, so a new entity does not get its key from this method.
        /// </summary>
        public Task<Kardex> MapAsync(string contextGuid, KardexBusiness source, Kardex destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new();
                destination.Modified = source.Modified;
                // The product Guid is read through `GetProductGuid()` here; the reverse direction
                // sets it through the async `SetProductGuidAsync`.
                destination.ProductGuid = source.GetProductGuid();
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
                // The business ordinal is explicitly narrowed to `short` for the entity.
                destination.Ordinal = (short)source.Ordinal;
                destination.AmaniCount = source.AmaniCount;
                destination.V2Guid = source.V2Guid;
                destination.V2Qt = source.V2Qt;
                destination.DiscountPercent = source.DiscountPercent;
                destination.DiscountPercentString = source.DiscountPercentString;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The caller must pass a destination object, because the `KardexBusiness` constructor
        /// takes the context Guid and access entry. A null destination throws before any mapping,
        /// and a null source returns null.
        /// </summary>
        public async Task<KardexBusiness> MapAsync(string contextGuid, Kardex source, KardexBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor("ابتدا شی مقصد را new کنید");
            
            if (destination is null)
                throw new();

            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                // Unlike the other direction, this sets `ContextGuid` and `Guid` on the business
                // object.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // The product is set through an async setter that receives the system kind, the
                // token and the transaction name.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName);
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
                destination.Ordinal = source.Ordinal;
                destination.AmaniCount = source.AmaniCount;
                // `V2Guid` is likewise assigned through an async setter that receives the token
                // and the transaction name.
                await destination.SetV2GuidAsync(source.V2Guid,token, tranName);
                destination.V2Qt = source.V2Qt;
                destination.DiscountPercent = source.DiscountPercent;
                destination.DiscountPercentString = source.DiscountPercentString;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// List mapping delegates to `MapperUtilities` with this mapper; the cancellation token is
        /// not passed on.
        /// </summary>
        public Task<List<Kardex>> MapListAsync(string contextGuid, IEnumerable<KardexBusiness> source,
            List<Kardex> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<KardexBusiness>> MapListAsync(string contextGuid, IEnumerable<Kardex> source,
            List<KardexBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
