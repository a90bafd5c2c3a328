/*
 * Updates columns of the Product table row by row and reads the table for the discount, indexing,
 * web-shop and lookup lists. Writes pass (guid, values) pairs to UpdateEachAsync, which holds
 * Locks.DbSemaphore and runs one Update per pair inside a single RunInTransactionAsync call. Most
 * writes also set Modified and ServerStatus Original; the index-type and send-date writes leave
 * both as they are. Most readers load the whole table through RowsAsync and filter and project it
 * in memory, logging any error and returning null or an empty collection.
 */
using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer IProductRepository contract: batch column updates over the Product
    /// table, the lists for the web shop and the full-text index, and saving rows from the server.
    /// </summary>
    partial class ProductPersistenceRepository
    {
        /// <summary>
        /// Runs one update statement per product guid inside a single transaction.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateEachAsync(IEnumerable<Guid> guids, string setSql, params object[] values)
            => await UpdateEachAsync(guids?.Select(g => (g, values)), setSql);

        /// <summary>
        /// setSql must hold exactly as many placeholders as each row has values, because the guid
        /// is appended last to fill the where clause.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateEachAsync(IEnumerable<(Guid guid, object[] values)> rows, string setSql)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var res = new ReturnedSaveFuncInfo();
            // The rows are enumerated once here, so a lazy Select with side effects runs once per
            // row. ReNewAllCodesAsync relies on this, since its code++ would hand out new numbers
            // on a second pass.
            var list = rows?.ToList() ?? new List<(Guid guid, object[] values)>();
            // An empty or null input returns a result with no error and never takes the semaphore.
            if (list.Count == 0)
                return res;
            // The shared DbSemaphore puts this write in line with the other writers; the wait
            // ignores any cancellation token.
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                // Every statement runs in one transaction, and an exception from any of them is
                // logged and added to the result instead of being thrown.
                await AsyncConnection.RunInTransactionAsync(tran =>
                {
                    foreach (var row in list)
                        tran.Execute($"Update Product set {setSql} where Guid = ?", row.values.Concat(new object[] { row.guid }).ToArray());
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The release sits in finally, so the semaphore is freed even when the transaction
                // fails.
                Locks.DbSemaphore.Release();
            }
            return res;
        }

        /// <summary>
        /// Loads every Product row. The callers below then filter in memory, so their cost grows
        /// with the whole table.
        /// </summary>
        private async Task<List<Product>> RowsAsync()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await AsyncConnection.Table<Product>().ToListAsync();
        }

        /// <summary>
        /// The product table keeps only whether a product is taxed: a product is taxed when either
        /// percent is above zero.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent, CancellationToken token = default, string tranName = "")
            => UpdateEachAsync(productGuidList, "IsTax = ?, Modified = ?, ServerStatus = ?", taxPercent + avarezPercent > 0, DateTime.Now, ServerStatusForClient.Original);

        public async Task<List<ProductBusiness>> GetAllAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                return await MapFromDatabase.MapListAsync(ContextGuid, await RowsAsync(), null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A failure gives null rather than an empty list.
                return null;
            }
        }

        /// <summary>
        /// Price, discount and profit of every product; the base price is the kardex price when
        /// KardexStandard is set, else the last buy price.
        /// </summary>
        public async Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(bool KardexStandard, CancellationToken token = default, string tranName = "")
        {
            try
            {
                return (await RowsAsync()).Select(x =>
                {
                    // Example: Sell1 1000 with DiscountPercent 10 gives a sell price of 900. With
                    // a cost of 750, Prefit is 150 and PrefitPercent is 20.
                    var cost = KardexStandard ? x.KardexPrice : x.BuyLast;
                    var sell = x.Sell1 * (100 - x.DiscountPercent) / 100;
                    // A cost of zero yields PrefitPercent 0 rather than a division by zero.
                    return new ProductDiscountModel
                    {
                        Guid = x.Guid,
                        IdProduct = x.IdProduct,
                        Name = x.Name,
                        VahedName = x.VahedName,
                        KardexPrice = cost,
                        Sell1 = x.Sell1,
                        DiscountPercent = x.DiscountPercent,
                        Prefit = sell - cost,
                        PrefitPercent = cost == 0 ? 0 : (sell - cost) * 100 / cost,
                        GroupGuid = x.GuidGroup,
                    };
                }).ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<ProductDiscountModel>();
            }
        }

        /// <summary>
        /// Up to count products that wait for the given index (set by UpdateIndexTypeAsync).
        /// </summary>
        public async Task<HashSet<Guid>> GetAllForIndexingAsync(EnProductIndex mode, int count, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // IndexType is compared as an int, which matches how UpdateIndexTypeAsync stores
                // it. Only Guid is selected, and LIMIT caps the batch at count rows.
                var rows = await AsyncConnection.QueryAsync<Product>("SELECT Guid FROM Product WHERE IndexType = ? LIMIT ?", (int)mode, count);
                return new HashSet<Guid>(rows.Select(x => x.Guid));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new HashSet<Guid>();
            }
        }

        public async Task<IEnumerable<ProductForIndexingModel>> GetAllForIndexingAsync(HashSet<Guid> guids, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // A null set returns an empty list.
                guids = guids ?? new HashSet<Guid>();
                return (await RowsAsync()).Where(x => guids.Contains(x.Guid)).Select(x => new ProductForIndexingModel
                {
                    Guid = x.Guid,
                    Name = x.Name,
                    Description = x.Description,
                    IdProduct = x.IdProduct,
                    T1 = x.T1,
                    T2 = x.T2,
                    T3 = x.T3,
                    T4 = x.T4,
                    T5 = x.T5,
                    T6 = x.T6,
                    T7 = x.T7,
                    T8 = x.T8,
                }).ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<ProductForIndexingModel>();
            }
        }

        /// <summary>
        /// The active products for the web shop; a filter narrows them by group and by name.
        /// </summary>
        public async Task<IEnumerable<ProductReportBusiness>> GetAllWebProductsAsync(ProductBusiness filter, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // A null filter, or one whose GuidGroup is Guid.Empty, keeps every group. The name
                // match is a case-sensitive substring test on the row's Name.
                return (await RowsAsync()).Where(x => x.Status
                                                     && (filter == null || filter.GuidGroup == Guid.Empty || x.GuidGroup == filter.GuidGroup)
                                                     && (string.IsNullOrEmpty(filter?.Name) || (x.Name ?? "").Contains(filter.Name)))
                    .OrderBy(x => x.Code)
                    .Select(x => new ProductReportBusiness(ContextGuid) { Guid = x.Guid, Code = x.Code.ToString(), Name = x.Name })
                    .ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<ProductReportBusiness>();
            }
        }

        public async Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // The first row with that Sku is mapped. A failure is logged and gives null.
                var row = await AsyncConnection.Table<Product>().FirstOrDefaultAsync(x => x.Sku == sku);
                return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public async Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // Works the same way as GetBySkuAsync, but by Slug.
                var row = await AsyncConnection.Table<Product>().FirstOrDefaultAsync(x => x.Slug == slug);
                return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// The local store keeps no mapping key (its Product row has no MappId), so no product is found by one here.
        /// </summary>
        public Task<ProductBusiness> GetByMappedIdAsync(string mappedId, CancellationToken token = default, string tranName = "")
            => Task.FromResult<ProductBusiness>(null);

        /// <summary>
        /// The local table suggests codes one way only: by the largest code in the group.
        /// </summary>
        public Task<long> GetNextCodeAsync(Guid defGroupGuid, EnSuggestionType suggestionMode, CancellationToken token = default, string tranName = "")
            => GetNextCodeAsync(defGroupGuid, tranName);

        /// <summary>
        /// Numbers every product again from 1000 up, in the order of their current codes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(CancellationToken token = default, string tranName = "")
        {
            // Ties on Code are broken by Name. For example, codes 5, 5 and 20 on products B, A and
            // C become A 1000, B 1001 and C 1002.
            var rows = (await RowsAsync()).OrderBy(x => x.Code).ThenBy(x => x.Name).ToList();
            long code = 1000;
            // The post-increment hands out 1000 first. It runs during UpdateEachAsync's single
            // enumeration, so each product gets exactly one number.
            return await UpdateEachAsync(rows.Select(x => (x.Guid, new object[] { code++, DateTime.Now, ServerStatusForClient.Original })),
                "Code = ?, Modified = ?, ServerStatus = ?");
        }

        /// <summary>
        /// Gives the products without a code the next free codes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(CancellationToken token = default, string tranName = "")
        {
            var rows = await RowsAsync();
            // Starting from the larger of 999 and the highest code makes the first new code at
            // least 1000. If the highest code is 1204, the products with Code 0 or below get 1205,
            // 1206 and so on, in name order.
            long code = Math.Max(999, rows.Count == 0 ? 0 : rows.Max(x => x.Code));
            return await UpdateEachAsync(rows.Where(x => x.Code <= 0).OrderBy(x => x.Name).Select(x => (x.Guid, new object[] { ++code, DateTime.Now, ServerStatusForClient.Original })),
                "Code = ?, Modified = ?, ServerStatus = ?");
        }

        /// <summary>
        /// Nothing is cached by the table repository.
        /// </summary>
        public void ResetCache(CancellationToken token = default, string tranName = "")
        {
        }

        /// <summary>
        /// Maps the server rows to business objects and saves them as one range.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token = default, string tranName = "")
        {
            // The cast selects the WebProduct-to-ProductBusiness list mapping; null items become
            // an empty list.
            var list = await ((IItemAsyncMapper<WebProduct, ProductBusiness>)ProductMapper.Instance).MapListAsync(ContextGuid, items ?? new List<WebProduct>(), null, tranName, token);
            return await SaveRangeAsync(list, 3, tranName);
        }

        /// <summary>
        /// Each product gets its own discount value. A null list reaches UpdateEachAsync as null
        /// and returns a result with no error.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes, CancellationToken token = default, string tranName = "")
            => UpdateEachAsync(changes?.Select(c => (c.Item1, new object[] { c.Item2, DateTime.Now, ServerStatusForClient.Original })),
                "DiscountPercent = ?, Modified = ?, ServerStatus = ?");

        /// <summary>
        /// Only IndexType changes, so Modified and ServerStatus keep their values.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(HashSet<Guid> guids, EnProductIndex mode, CancellationToken token = default, string tranName = "")
            => UpdateEachAsync(guids, "IndexType = ?", (int)mode);

        /// <summary>
        /// Sets every product's regular price to its price of the given type (sell1..sell8,
        /// Buy1..Buy3, the last buy or the kardex price).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(EnPriceType priceType, CancellationToken token = default, string tranName = "")
        {
            Func<Product, decimal> price;
            // Each supported price type picks one column; BuyAverage reads KardexPrice.
            switch (priceType)
            {
                case EnPriceType.sell1: price = x => x.Sell1; break;
                case EnPriceType.sell2: price = x => x.Sell2; break;
                case EnPriceType.sell3: price = x => x.Sell3; break;
                case EnPriceType.sell4: price = x => x.Sell4; break;
                case EnPriceType.sell5: price = x => x.Sell5; break;
                case EnPriceType.sell6: price = x => x.Sell6; break;
                case EnPriceType.sell7: price = x => x.Sell7; break;
                case EnPriceType.sell8: price = x => x.Sell8; break;
                case EnPriceType.Buy1: price = x => x.Buy1; break;
                case EnPriceType.Buy2: price = x => x.Buy2; break;
                case EnPriceType.Buy3: price = x => x.Buy3; break;
                case EnPriceType.BuyLastFromAll: price = x => x.BuyLast; break;
                case EnPriceType.BuyAverage: price = x => x.KardexPrice; break;
                // Any other type returns an error result without reading or writing a row.
                default:
                    var res = new ReturnedSaveFuncInfo();
                    res.AddError($"{priceType} is not a price of the product table.");
                    return res;
            }
            var rows = await RowsAsync();
            // Every product is updated, one statement each, inside a single transaction.
            return await UpdateEachAsync(rows.Select(x => (x.Guid, new object[] { price(x), DateTime.Now, ServerStatusForClient.Original })),
                "RegularPrice = ?, Modified = ?, ServerStatus = ?");
        }

        /// <summary>
        /// Only SendToServerDate is written; ServerStatus stays as it is.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token = default, string tranName = "")
            => UpdateEachAsync(new[] { guid }, "SendToServerDate = ?", DateTime.Now);

        /// <summary>
        /// Changing the status also marks the row Original with a fresh Modified time.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid, bool newStatus, CancellationToken token = default, string tranName = "")
            => UpdateEachAsync(new[] { guid }, "Status = ?, Modified = ?, ServerStatus = ?", newStatus, DateTime.Now, ServerStatusForClient.Original);
    }
}
