using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.BusinessLayer.Models.WordPressLog;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using EntityCache.Business.Products;
using EntityCache.Models.Accounting.Prd;
using Microsoft.Extensions.Logging;
using PacketParser.Entities.Accounting;
using JallaLio.Entities.Accounting;
using PacketParser.Settings.Accounting;

namespace JallaLio.Persistence.Repositories
{

    /// <summary>
    /// Read-only product repository that projects rows straight into compact or micro business
    /// views in the query. Each method gets its context from dbContext by tranName and disposes it
    /// only when tranName is empty; a named transaction keeps using the same context after the call
    /// returns.
    /// </summary>
    internal abstract partial class ProductCompactPersistenceRepositoryBase : PersistenceCompactRepository<ProductCompactBusiness, Product>, IProductCompactRepository
    {
        /// <summary>
        /// Initial count 1, so only one GetAsync call at a time runs past WaitAsync; the others
        /// wait their turn.
        /// </summary>
        private SemaphoreSlim _getSemaphore = new(1, 20);

        public override IItemAsyncMapper<Product, ProductCompactBusiness> MapFromDatabase { get; set; } = new mapper();
        public override IItemMapper<Product, ProductCompactBusiness> MapFromDatabase_nonAsync { get; set; } = new mapper();

        /// <summary>
        /// Entity-to-view mapping is not supported here. Every read builds its view inside the LINQ
        /// Select, so only the columns it needs are fetched.
        /// </summary>
        private class mapper : IItemAsyncMapper<Product, ProductCompactBusiness>, IItemMapper<Product, ProductCompactBusiness>
        {
            /// <summary>
            /// Always throws, so the non-async mapper cannot be used for this type.
            /// </summary>
            public ProductCompactBusiness Map(string contextGuid, Product source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                throw new Exception("Please use projection !");
            }

            public Task<ProductCompactBusiness> MapAsync(string contextGuid, Product source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                throw new Exception("Please use projection !");
            }

            /// <summary>
            /// Goes through MapAsync for each item, so a non-empty source ends in the same
            /// exception.
            /// </summary>
            public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<Product> source,
                List<ProductCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        public ProductCompactPersistenceRepositoryBase(ContextHolder dbContext) : base(dbContext) { }

        /// <summary>
        /// The sync lookup is blocked; use GetAsync, which goes through the filtered GetAllAsync
        /// path.
        /// </summary>
        public override ProductCompactBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotSupportedException("please use asyncOverLoad...");
        }
        /// <summary>
        /// No depot is given, so GetAllAsync is not limited to one depot.
        /// </summary>
        public Task<ProductCompactBusiness> GetAsync(Guid guid, bool? status, CancellationToken token, string tranName)
        {
            return GetAsync(null, guid, status, token, tranName);
        }

        /// <summary>
        /// Image checks are answered from the cache layer, never from this repository.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Please Get Data From Cache");
        }

        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Please Get Data From Cache");
        }

        /// <summary>
        /// Returns the products joined to ProductAttributeRelations rows whose ProductGuid equals
        /// prdGuid.
        /// </summary>
        public async Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var query = modelContext.Products
                            .Join(modelContext.ProductAttributeRelations, prd => prd.Guid, varRel => varRel.ProductGuid, (prd, varRel) => new { prd, varRel })
                            .Where(h => h.varRel.ProductGuid == prdGuid)
                            .Select(h => h.prd)
                            .Select(source => new ProductCompactBusiness(ContextGuid, source.VahedName)
                            {
                                ContextGuid = ContextGuid,
                                Guid = source.Guid,
                                Modified = source.Modified,
                                Code = source.Code,
                                Description = source.Description,
                                DiscountPercent = source.DiscountPercent,
                                IdProduct = source.IdProduct,
                                IsTax = source.IsTax,
                                Name = source.Name,
                                Pic = source.Pic,
                                Special = source.Special,
                                Status = source.Status,
                                V2Qt = source.V2Qt,
                                GuidVahed = source.GuidVahed,
                                V2Guid = source.V2Guid,
                                OrderPoint = source.OrderPoint,
                                ServerStatus = source.ServerStatus,
                                ImageListData = Text.SplitString(source.ImageList, ","),
                                Amount = source.PrdAnbarRelations.Where(q => q.PrdGuid == prdGuid).Sum(q => q.Amount)
                            })
                        ?.ToList();
                    return query;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // Only a context created for this call is disposed; a context tied to a
                    // transaction name belongs to that transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads ScaleSt for the product with this primary key. FindAsync checks the tracked
        /// entities before it queries the database.
        /// </summary>
        public async Task<bool> GetScaleStatusAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var product = await modelContext.Products.FindAsync(new object[] { guid }, token).ConfigureAwait(false);
                    return product?.ScaleSt ?? false;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up one product through the full GetAllAsync path, so depot stock and the filter
        /// rules apply the same way as in list reads.
        /// </summary>
        public async Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, bool? status, CancellationToken token, string tranName)
        {
            // WaitAsync is called without the token, so a cancelled caller still waits here for
            // its turn.
            await _getSemaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                using (new JaegerMonitor())
                {
                    var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    try
                    {
                        // An empty guid returns null before the settings or the database are read.
                        if (guid == Guid.Empty)
                        {
                            return null;
                        }

                        var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);

                        // This filter uses the Sell document type and has no text search.
                        // LoadJustParents is false, so child products can be found as well, and
                        // the barcode-or-code choice comes from the local settings.
                        var filterIfNull = new ProductCompactFilter
                        {
                            SearchLocation = SearchLocation.All,
                            ProductSearchOption = ProductSearchOption.Anywhere,
                            Sort = ProductSort.Default,
                            Status = status,
                            LoadJustParents = false,
                            LoadBarcodeInsteadOfCode = setting.Products.LoadBarcodeInsteadOfCode,
                        };

                        var result = await GetAllAsync(depotGuid, guid, Document.Sell, token, filterIfNull, tranName).ConfigureAwait(false);
                        // SingleOrDefault throws if more than one row comes back for this guid.
                        return result?.SingleOrDefault();
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        if (e.Message.Contains("Operation cancelled by user.") ||
                            e.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                    finally
                    {
                        if (string.IsNullOrEmpty(tranName))
                        {
                            await modelContext.DisposeAsync().ConfigureAwait(false);
                        }
                    }
                }
            }
            finally
            {
                _getSemaphore?.Release();
            }
        }

        /// <summary>
        /// Returns products of every depot for the Sell document, filtered only by status.
        /// </summary>
        public override Task<List<ProductCompactBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(null, null, Document.Sell, token, new ProductCompactFilter { Status = status, SearchLocation = SearchLocation.All, ProductSearchOption = ProductSearchOption.Anywhere, Sort = ProductSort.Default }, tranName);
        }

        /// <summary>
        /// Safe to call more than once: IsDisposed is set first, so a second call returns at once.
        /// Errors are logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;

                _getSemaphore?.Dispose();
                _getSemaphore = null;
                MapFromDatabase = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Returns the guids from lst that exist as products. It returns null, not an empty list,
        /// when lst is null or empty or when none of them match.
        /// </summary>
        public async Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token, string tranName)
        {
            var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                if (!(lst?.Any() ?? false))
                {
                    return default;
                }

                // lst.Contains becomes a SQL IN list, so a very long lst turns into one parameter
                // per element.
                var lstProducts = await modelContext.Products.Where(q => lst.Contains(q.Guid)).ToListAsync(token).ConfigureAwait(false);
                if (lstProducts == null || !lstProducts.Any())
                {
                    return default;
                }

                return lstProducts.Select(q => q.Guid).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await modelContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public void ResetCache(string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the 20 newest active products, newest CreateDate first.
        /// </summary>
        public async Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var query = await modelContext.Products.Where(x => x.Status).OrderByDescending(x => x.CreateDate).Take(20)
                        .Select(source => new ProductCompactBusiness(ContextGuid, source.VahedName)
                        {
                            ContextGuid = ContextGuid,
                            Guid = source.Guid,
                            Modified = source.Modified,
                            Code = source.Code,
                            Description = source.Description,
                            DiscountPercent = source.DiscountPercent,
                            IdProduct = source.IdProduct,
                            IsTax = source.IsTax,
                            Name = source.Name,
                            Pic = source.Pic,
                            Special = source.Special,
                            Status = source.Status,
                            V2Qt = source.V2Qt,
                            GuidVahed = source.GuidVahed,
                            V2Guid = source.V2Guid,
                            OrderPoint = source.OrderPoint,
                            ServerStatus = source.ServerStatus,
                            ImageListData = Text.SplitString(source.ImageList, ",")
                        }).ToListAsync(token).ConfigureAwait(false);

                    return query;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Picks products never sent (SendToServerDate null) or changed since the last send
        /// (Modified later than SendToServerDate).
        /// </summary>
        public async Task<IEnumerable<ProductCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var productsToSendToServer = modelContext.Products?
                        .Where(q => q.SendToServerDate == null ||
                                    q.SendToServerDate < q.Modified)
                        ?.OrderBy(q => Guid.NewGuid())
                        ?.Take(50);

                    // Any runs its own query on the database. When nothing is pending the method
                    // returns null, not an empty list.
                    if (productsToSendToServer == null || !productsToSendToServer.Any())
                    {
                        return null;
                    }

                    return await productsToSendToServer
                        .Select(source => new ProductCompactBusinessWithEmptyConstructor
                        {
                            ContextGuid = ContextGuid,
                            Guid = source.Guid,
                            Modified = source.Modified,
                            Code = source.Code,
                            Description = source.Description,
                            DiscountPercent = source.DiscountPercent,
                            IdProduct = source.IdProduct,
                            IsTax = source.IsTax,
                            Name = source.Name,
                            Pic = source.Pic,
                            VahedName = source.VahedName,
                            Special = source.Special,
                            Status = source.Status,
                            V2Qt = source.V2Qt,
                            GuidVahed = source.GuidVahed,
                            V2Guid = source.V2Guid,
                            OrderPoint = source.OrderPoint,
                            ServerStatus = source.ServerStatus,
                            ImageListData = Text.SplitString(source.ImageList, ","),
                            Type = source.Type
                        })
                        .ToListAsync(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the extra product fields (percentages, serial, scale, extra units, formula and
        /// Mojodi) from the row found by primary key.
        /// </summary>
        public async Task<ProductInfoModel> GetPrdInfoModelAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var src = await modelContext.Products.FindAsync(new object[] { guid }, token).ConfigureAwait(false);
                    if (src == null)
                    {
                        return null;
                    }
                    var prdInfo = new ProductInfoModel
                    {
                        BPercent1 = src.BPercent1,
                        BPercent2 = src.BPercent2,
                        BPercent3 = src.BPercent3,
                        BPercent4 = src.BPercent4,
                        IsSerial = src.IsSerial,
                        ScaleSt = src.ScaleSt,
                        V3Guid = src.V3Guid,
                        V3Qt = src.V3Qt,
                        V4Guid = src.V4Guid,
                        V4Qt = src.V4Qt,
                        TolidFormulaGuid = src.TolidFormulaGuid,
                        Mojodi = src.Mojodi,
                    };

                    return prdInfo;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no product has this guid. Guid is set from the argument, which equals
        /// the key of the row found.
        /// </summary>
        public async Task<ProductMicroBusiness> GetMicroAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // FindAsync here is called without the token, so this lookup cannot be
                    // cancelled.
                    var src = await modelContext.Products.FindAsync(new object[] { guid }).ConfigureAwait(false);
                    return src == null
                        ? null
                        :
                        new ProductMicroBusiness(ContextGuid, src.VahedName)
                        {
                            Code = src.Code,
                            ContextGuid = ContextGuid,
                            Description = src.Description,
                            DiscountPercent = src.DiscountPercent,
                            Guid = guid,
                            IdProduct = src.IdProduct,
                            Kind = src.Kind,
                            MasterGuid = src.MasterGuid,
                            Modified = src.Modified,
                            Name = src.Name,
                            Special = src.Special,
                            Status = src.Status,
                            Type = src.Type,
                            V2Guid = src.V2Guid,
                            V2Qt = src.V2Qt
                        };
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Codes of zero or less are treated as "no code" and return null without a query.
        /// </summary>
        public async Task<ProductMicroBusiness> GetMicroByCodeAsync(long code, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (code <= 0)
                    {
                        return null;
                    }
                    // SingleOrDefault throws if two products share the same code.
                    var src = await modelContext.Products.SingleOrDefaultAsync(q => q.Code == code).ConfigureAwait(false);
                    return src == null
                        ? null
                        :
                        new ProductMicroBusiness(ContextGuid, src.VahedName)
                        {
                            Code = src.Code,
                            ContextGuid = ContextGuid,
                            Description = src.Description,
                            DiscountPercent = src.DiscountPercent,
                            Guid = src.Guid,
                            IdProduct = src.IdProduct,
                            Kind = src.Kind,
                            MasterGuid = src.MasterGuid,
                            Modified = src.Modified,
                            Name = src.Name,
                            Special = src.Special,
                            Status = src.Status,
                            Type = src.Type,
                            V2Guid = src.V2Guid,
                            V2Qt = src.V2Qt
                        };
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// A product conflicts when its discount starts before startDate or ends after endDate.
        /// Either bound alone is enough, and a null date never counts as a conflict.
        /// </summary>
        public async Task<IEnumerable<ProductMicroBusiness>> GetAllDiscountDateConflictAsync(DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // The whole rows are loaded and the views are built in memory, because this
                    // projection runs after ToListAsync.
                    var srcList = await modelContext.Products.Where(q => (q.DiscountStartDate != null && q.DiscountStartDate.Value < startDate) || (q.DiscountEndDate != null && q.DiscountEndDate.Value > endDate)).ToListAsync(token).ConfigureAwait(false);
                    // Returns null when nothing conflicts. Otherwise the Select runs lazily over
                    // the loaded list, so the context being disposed later does not affect it.
                    return srcList == null || !srcList.Any()
                        ? null
                        : srcList.Select(prd => new ProductMicroBusiness(ContextGuid, prd.VahedName)
                        {
                            Code = prd.Code,
                            ContextGuid = ContextGuid,
                            Description = prd.Description,
                            DiscountPercent = prd.DiscountPercent,
                            Guid = prd.Guid,
                            IdProduct = prd.IdProduct,
                            Kind = prd.Kind,
                            MasterGuid = prd.MasterGuid,
                            Modified = prd.Modified,
                            Name = prd.Name,
                            Special = prd.Special,
                            Status = prd.Status,
                            Type = prd.Type,
                            V2Guid = prd.V2Guid,
                            V2Qt = prd.V2Qt
                        });
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Main list query for derived repositories. depotGuid and guid narrow the result when set,
        /// and Type chooses the document kind.
        /// </summary>
        public abstract Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, Document Type, CancellationToken token, ProductCompactFilter filter, string tranName);

        public abstract Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string code, bool? status, CancellationToken token, string tranName);

        public abstract Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> groups, List<Guid> products, CancellationToken token, string tranName);

        public abstract Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(
            ProductPriceReportConfig config,
            CancellationToken token, string tranName);
        public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token, string tranName);
        public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token, string tranName);
        public abstract Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token, string tranName);
#if false // another version: nothing overrides or calls this list of micro products
        public abstract Task<List<ProductMicroBusiness>> GetAllAsync(ProductCompactFilter filter, Guid? guid, Guid? depotGuid, CancellationToken token, string tranName);
#endif

        /// <summary>
        /// Derived repositories that support this report override it; otherwise it throws.
        /// </summary>
        public virtual Task<IEnumerable<ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(CancellationToken token, string tranName) => throw new NotImplementedException();
        public virtual Task<IEnumerable<clsProuctWordPressLogModel>> GetAllWordPressLogAsync(CancellationToken token, string tranName) => throw new NotImplementedException();

        public bool IsDisposed { get; private set; }
    }
}
