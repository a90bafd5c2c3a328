/*
 * Reads compact product records from an Entity Framework Core context and shapes them into
 * ProductCompactBusiness objects. Each read method asks the shared context holder for a context by
 * transaction name, projects Product rows straight into business objects inside the query, and
 * disposes the context only when no transaction name was given. Single-item lookups are built on
 * the abstract filtered GetAllAsync, which subclasses supply, and run one at a time behind a
 * semaphore. The per-item mapper always throws, so results come only from query projections.
 * Dispose releases the semaphore and the mapper reference once and then defers to the base
 * repository.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Enums;
using JallaLio.Mapper;
using JallaLio.Mapper.AccSettings;
using JallaLio.Mapper.UserSettings;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using JetBrains.Annotations;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Helper;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories;

/// <summary>
/// Abstract base: subclasses must supply the filtered listing, group update, price changes, price
/// report and empty slug/SKU queries, while this class supplies lookups, existence checks and the
/// fixed projection queries.
/// </summary>
internal abstract class ProductCompactPersistenceRepositoryBase :
    PersistenceCompactRepository<ProductCompactBusiness, Product>,
    IProductCompactRepository
{
    /// <summary>
    /// Starts with one free slot, so GetAsync calls on the same repository run strictly one after
    /// another. Dispose sets this to null, so GetAsync after Dispose fails when it reaches
    /// WaitAsync.
    /// </summary>
    private SemaphoreSlim _getSemaphore = new SemaphoreSlim(1, 20);
    /// <summary>
    /// The async and non-async mapper properties each get their own mapper instance. Neither can
    /// turn a Product into a business object.
    /// </summary>
    public override IItemAsyncMapper<Product, ProductCompactBusiness> MapFromDatabase { get; set; } =
        new mapper();
    public override IItemMapper<Product, ProductCompactBusiness> MapFromDatabase_nonAsync { get; set; } =
        new mapper();

    public ProductCompactPersistenceRepositoryBase(ContextHolder dbContext) : base(dbContext)
    {
    }


    /// <summary>
    /// Both Map and MapAsync throw, so converting one Product into a ProductCompactBusiness is
    /// refused. Callers must project in the query, as the Select blocks further down do.
    /// </summary>
    private class mapper : IItemAsyncMapper<Product, ProductCompactBusiness>,
        IItemMapper<Product, ProductCompactBusiness>
    {
        public ProductCompactBusiness Map(string contextGuid, Product source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            throw new Exception("Please use projection !");
        }

        public Task<ProductCompactBusiness> MapAsync(string contextGuid, Product source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            throw new Exception("Please use projection !");
        }

        /// <summary>
        /// Passes the list, the context key and this mapper to MapperUtilities.MapListAsync
        /// together with the value 20, and returns that task as is.
        /// </summary>
        public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<Product> source, List<ProductCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return
                MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }

    /// <summary>
    /// The main filtered query behind GetAsync and the status-only GetAllAsync. A null depotGuid or
    /// guid is passed through as "not given".
    /// </summary>
    public abstract Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid = null, Guid? guid = null, Document Type = default,
      CancellationToken token = default, ProductCompactFilter filter = default, [CanBeNull] string tranName = "");


    public abstract Task<ProductCompactBusiness> GetAsync(Guid? depotGuid = null, string code = null, bool status = true, CancellationToken token = default, string tranName = "");


    /// <summary>
    /// There is no synchronous lookup by guid, so callers must use one of the GetAsync overloads.
    /// </summary>
    public override ProductCompactBusiness Get(Guid guid, CancellationToken token = default, [CanBeNull] string tranName = "")
    {
        throw new NotSupportedException("please use asyncOverLoad...");
    }

    /// <summary>
    /// Adds a null depot and forwards to the overload below.
    /// </summary>
    public Task<ProductCompactBusiness> GetAsync(Guid guid, bool? status, CancellationToken token = default, string tranName = "") =>
        GetAsync(null, guid, status, token, tranName);

    /// <summary>
    /// Looks up one product by guid by running GetAllAsync with a status-only filter, then taking
    /// SingleOrDefault of the result. A null list or no match gives null, and two or more matches
    /// throw. A status of null is copied into the filter unchanged.
    /// </summary>
    public async Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, bool? status = default, CancellationToken token = default, string tranName = "")
    {
        // The wait takes no cancellation token, so a caller queued behind another GetAsync cannot
        // cancel while it waits.
        await _getSemaphore.WaitAsync();
        try
        {
            using var monitor = new JaegerMonitor();
            // The context comes from the holder under tranName. It is cast to the concrete model
            // context so it can be disposed in the finally block below.
            JallaLio.Model.Acc_ModelContext dbContext = (JallaLio.Model.Acc_ModelContext)
                await this.dbContext.GetContextAsync(tranName);
            try
            {
                // Search location, search option and sort are left at their defaults.
                // LoadJustParents is false, so child products are not filtered out by that flag.
                var filter = new EntityCache.Filters.ProductCompactFilter()
                {
                    SearchLocation = default(PacketParser.Entities.SearchLocation),
                    ProductSearchOption = default(PacketParser.Entities.ProductSearchOption),
                    Sort = default(PacketParser.Entities.ProductSort),
                    Status = status,
                    LoadJustParents = false
                };

                // An empty guid returns null without querying. The finally blocks still run, so
                // the context is disposed and the semaphore slot is freed.
                if (guid == Guid.Empty)
                    return null;
                else
                    return (await GetAllAsync(depotGuid, guid, default, token, filter, tranName))?.SingleOrDefault();
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown unchanged, so callers still see the original
                // exception.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here. A named
                // transaction's context stays open for later calls under that name.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }
        finally
        {
            // Runs on every path, including the early null return and rethrown errors, so the next
            // waiting caller is let in.
            _getSemaphore.Release();
        }
    }


    /// <summary>
    /// Lists all products filtered only by status, with no depot or guid and the same default
    /// search and sort settings that GetAsync uses.
    /// </summary>
    public override Task<List<ProductCompactBusiness>> GetAllAsync(bool? status, CancellationToken token = default, [CanBeNull] string tranName = "") =>
        GetAllAsync(null, null, default, token, new ProductCompactFilter()
        {
            Status = status,
            SearchLocation = default(PacketParser.Entities.SearchLocation),
            ProductSearchOption = default(PacketParser.Entities.ProductSearchOption),
            Sort = default(PacketParser.Entities.ProductSort)
        }, tranName);

    public abstract Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount = 120,
      CancellationToken token = default, [CanBeNull] string tranName = "");

    /// <summary>
    /// Set on the first Dispose call so that later calls return at once.
    /// </summary>
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // Checked before any cleanup, so a second Dispose does not dispose the semaphore
            // twice.
            if (IsDisposed) return;
            IsDisposed = true;

            // The semaphore is disposed and cleared. A GetAsync still waiting on it at that moment
            // may fail.
            _getSemaphore?.Dispose();
            _getSemaphore = null;

            MapFromDatabase = null;

            // The base repository is disposed last, after this class's own state is cleared.
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Failures during Dispose are logged and swallowed, so Dispose itself never throws.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Returns the subset of the given guids that exist as Product rows, or null when the input is
    /// null or empty or when none of them exist. For example, [A, B, C] with only A and C stored
    /// gives [A, C], in whatever order the database returns them.
    /// </summary>
    public async Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token, string tranName = "")
    {
        JallaLio.Model.Acc_ModelContext dbContext =
            (JallaLio.Model.Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
        try
        {
            // The context has already been fetched here, so the finally block still disposes it on
            // this early return.
            if (lst?.Any() != true) return null;
            // Contains over the local list becomes an IN-style filter in the database query. Whole
            // Product rows are loaded before only their Guid values are kept.
            var res = await dbContext.Products.Where(q => lst.Contains(q.Guid)).ToListAsync(token);
            if (res == null || !res.Any()) return null;
            return res.Select(q => q.Guid).ToList();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }
    }

    public abstract Task<int> IncreasPricesAsync(ProductSetSellPricesIncrease sellPrices, Guid prdGroupGuid,
        short tryCount = 120, CancellationToken token = default, [CanBeNull] string tranName = "");

    public abstract Task<int> SetPricesAsync(ProductSetSellPrices sellPrices, int refrenceId,
        short tryCount = 120, CancellationToken token = default, [CanBeNull] string tranName = "");

    public abstract Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId,
        bool isKardexMeyar = false, CancellationToken token = default, [CanBeNull] string tranName = "");


    public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token = default, [CanBeNull] string tranName = "");

    public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token = default, [CanBeNull] string tranName = "");

    public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token = default, [CanBeNull] string tranName = "");

    /// <summary>
    /// Not implemented; any call throws.
    /// </summary>
    public void ResetCache([CanBeNull] string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Both picture checks throw, so whether a picture exists has to be answered by another source.
    /// </summary>
    public Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, CancellationToken token = default, [CanBeNull] string tranName = "")
    {
        throw new NotImplementedException("Please Get Data From Cache");
    }

    public Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName, CancellationToken token = default, [CanBeNull] string tranName = "")
    {
        throw new NotImplementedException("Please Get Data From Cache");
    }

    /// <summary>
    /// Joins products to attribute relations on ProductGuid and keeps rows whose relation points at
    /// prdGuid. Each result is the product at prdGuid, repeated once for every matching relation.
    /// </summary>
    public async Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        JallaLio.Model.Acc_ModelContext dbContext = (JallaLio.Model.Acc_ModelContext)
            await this.dbContext.GetContextAsync(tranName);
        try
        {
            // The projection is built as a query and then materialised with a synchronous ToList.
            // The context therefore stays in use until the list is complete, before the finally
            // block can dispose it.
            return dbContext.Products
                .Join(dbContext.ProductAttributeRelations,
                    prd => prd.Guid,
                    varRel => varRel.ProductGuid,
                    (prd, varRel) => new { prd, varRel })
                .Where(joined => joined.varRel.ProductGuid == prdGuid)
                .Select(joined => joined.prd)
                .Select(source => new ProductCompactBusiness(this.ContextGuid)
                {
                    ContextGuid = this.ContextGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    Amount = source.PrdAnbarRelations.Where(q => q.PrdGuid == prdGuid)
                        .Sum(q => q.Amount),
                    BuyLast = source.BuyLast,
                    Code = source.Code,
                    Description = source.Description,
                    DiscountPercent = source.DiscountPercent,
                    IdProduct = source.IdProduct,
                    IsTax = source.IsTax,
                    Tags = source.Tags,
                    Name = source.Name,
                    Pic = source.Pic,
                    Sell1 = source.Sell1,
                    Sell1Qt = source.Sell1Qt,
                    Sell2 = source.Sell2,
                    Sell2Qt = source.Sell2Qt,
                    Sell3 = source.Sell3,
                    Sell3Qt = source.Sell3Qt,
                    Sell4 = source.Sell4,
                    Sell4Qt = source.Sell4Qt,
                    Sell5 = source.Sell5,
                    Sell5Qt = source.Sell5Qt,
                    Sell6 = source.Sell6,
                    Sell6Qt = source.Sell6Qt,
                    Sell7 = source.Sell7,
                    Sell7Qt = source.Sell7Qt,
                    Sell8 = source.Sell8,
                    Sell8Qt = source.Sell8Qt,
                    Special = source.Special,
                    Status = source.Status,
                    V2Qt = source.V2Qt,
                    GuidGroup = source.GuidGroup,
                    GuidVahed = source.GuidVahed,
                    V2Guid = source.V2Guid,
                    OrderPoint = source.OrderPoint,
                    ServerStatus = source.ServerStatus,
                    ImageListData = source.ImageList.SplitString(","),
                })?.ToList();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }
    }

    /// <summary>
    /// Returns up to 20 active products, newest CreateDate first, projected into the same shape as
    /// GetVariationProductAsync but without Amount.
    /// </summary>
    public async Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        JallaLio.Model.Acc_ModelContext dbContext = (JallaLio.Model.Acc_ModelContext)
            await this.dbContext.GetContextAsync(tranName);
        try
        {
            // Filter, sort, take and projection are all part of one query, and ToListAsync honours
            // the token. Fewer than 20 active products gives a shorter list, and none gives an
            // empty list.
            return await dbContext.Products.AsQueryable()
                .Where(x => x.Status)
                .OrderByDescending(x => x.CreateDate)
                .Take(20)
                .Select(source => new ProductCompactBusiness(this.ContextGuid)
                {
                    ContextGuid = this.ContextGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    BuyLast = source.BuyLast,
                    Code = source.Code,
                    Description = source.Description,
                    DiscountPercent = source.DiscountPercent,
                    IdProduct = source.IdProduct,
                    IsTax = source.IsTax,
                    Tags = source.Tags,
                    Name = source.Name,
                    Pic = source.Pic,
                    Sell1 = source.Sell1,
                    Sell1Qt = source.Sell1Qt,
                    Sell2 = source.Sell2,
                    Sell2Qt = source.Sell2Qt,
                    Sell3 = source.Sell3,
                    Sell3Qt = source.Sell3Qt,
                    Sell4 = source.Sell4,
                    Sell4Qt = source.Sell4Qt,
                    Sell5 = source.Sell5,
                    Sell5Qt = source.Sell5Qt,
                    Sell6 = source.Sell6,
                    Sell6Qt = source.Sell6Qt,
                    Sell7 = source.Sell7,
                    Sell7Qt = source.Sell7Qt,
                    Sell8 = source.Sell8,
                    Sell8Qt = source.Sell8Qt,
                    Special = source.Special,
                    Status = source.Status,
                    V2Qt = source.V2Qt,
                    GuidGroup = source.GuidGroup,
                    GuidVahed = source.GuidVahed,
                    V2Guid = source.V2Guid,
                    OrderPoint = source.OrderPoint,
                    ServerStatus = source.ServerStatus,
                    ImageListData = source.ImageList.SplitString(","),
                })?.ToListAsync(token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }
    }

    /// <summary>
    /// Picks up to 50 products that have never been sent to the server, or that were modified after
    /// their last send. Returns null when there are none.
    /// </summary>
    public async Task<IEnumerable<ProductCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        JallaLio.Model.Acc_ModelContext dbContext = (JallaLio.Model.Acc_ModelContext)
            await this.dbContext.GetContextAsync(tranName);
        try
        {
            // Ordering by Guid.NewGuid() takes a random batch each call, so repeated calls spread
            // over all pending products instead of always picking the same 50.
            var query = dbContext.Products?
                .Where(q => q.SendToServerDate == null || q.SendToServerDate < q.Modified)?
                .OrderBy(q => Guid.NewGuid())?
                .Take(50);
            // Any() runs its own query before the projection runs, and an empty result gives null
            // rather than an empty list.
            if (query == null || !query.Any()) return null;

            // Unlike the other projections, this one uses the type with an empty constructor and
            // also fills the group name, the unit name and the product Type from related rows.
            return await query
                .Select(source => new ProductCompactBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    BuyLast = source.BuyLast,
                    Code = source.Code,
                    Description = source.Description,
                    DiscountPercent = source.DiscountPercent,
                    IdProduct = source.IdProduct,
                    IsTax = source.IsTax,
                    Tags = source.Tags,
                    Name = source.Name,
                    Pic = source.Pic,
                    Sell1 = source.Sell1,
                    Sell1Qt = source.Sell1Qt,
                    Sell2 = source.Sell2,
                    Sell2Qt = source.Sell2Qt,
                    Sell3 = source.Sell3,
                    Sell3Qt = source.Sell3Qt,
                    Sell4 = source.Sell4,
                    Sell4Qt = source.Sell4Qt,
                    Sell5 = source.Sell5,
                    Sell5Qt = source.Sell5Qt,
                    Sell6 = source.Sell6,
                    Sell6Qt = source.Sell6Qt,
                    Sell7 = source.Sell7,
                    Sell7Qt = source.Sell7Qt,
                    Sell8 = source.Sell8,
                    Sell8Qt = source.Sell8Qt,
                    Special = source.Special,
                    Status = source.Status,
                    V2Qt = source.V2Qt,
                    GuidGroup = source.GuidGroup,
                    GuidVahed = source.GuidVahed,
                    V2Guid = source.V2Guid,
                    OrderPoint = source.OrderPoint,
                    ServerStatus = source.ServerStatus,
                    ImageListData = source.ImageList.SplitString(","),
                    GroupName = source.GroupItem.Name,
                    Type = source.Type,
                    VahedName = source.VahedItem.Name,
                }).ToListAsync(token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync();
        }
    }
}
