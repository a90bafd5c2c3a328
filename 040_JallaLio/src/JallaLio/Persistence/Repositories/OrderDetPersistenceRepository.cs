/*
 * Stores order detail rows and rebuilds them as business details attached to their order. A nested
 * two-way mapper turns a business detail into a database row and back, and the repository exposes
 * that one instance as both MapToDatabase and MapFromDatabase. Loading reads an order's rows
 * sorted by Ordinal and maps each into a fresh business detail. It then attaches serials and the
 * AbadStr value through two helper repositories and adds the detail to the order. Saving needs a
 * named transaction and writes each row under its master Guid, then its serials, AbadStr and last
 * price.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Details;
using EntityCache.Core.ViewModels.Accounting.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Detail repository keyed by the master order Guid; dbContext, ContextGuid and the base
    /// dispose state come from PersistenceMasterRepository.
    /// </summary>
    class OrderDetPersistenceRepository  : PersistenceMasterRepository<OrderDetailBusiness, OrderDetail>, IOrderDetailRepository
    {
        /// <summary>
        /// Set only by Dispose; IsDisposed combines it with the base flag.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// The three helper repositories are built on the same ContextHolder as this one, so they
        /// fetch their contexts by the same tranName. If building any of them throws, the error is
        /// only logged and that field and any later ones stay null.
        /// </summary>
        private PrdSerialPersistanceRepository _serialRepo;
        private OrderAbadPersistanceRepository _abadRepo;
        protected LastPricePersistenceRepository _lastPriceRepo;
        #region mapper
        /// <summary>
        /// Holds no state; a single instance serves both mapping directions and both list
        /// overloads.
        /// </summary>
        class mapper
            : IItemAsyncMapper<OrderDetailBusiness, OrderDetail>, IItemAsyncMapper<OrderDetail, OrderDetailBusiness>
        {
            /// <summary>
            /// Business-to-row direction: a null source returns null, a missing destination is
            /// replaced by a new OrderDetail, and the fields are copied onto it. The depot Guid is
            /// awaited from the business object instead of being read as a plain property. Any
            /// exception is logged and rethrown.
            /// </summary>
            public async Task<OrderDetail> MapAsync(string contextGuid, OrderDetailBusiness source, OrderDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination is null)
                        destination = new();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Quantity = source.Quantity;
                    destination.Price = source.Price;
                    destination.Price2 = source.Price2;
                    destination.DepotGuid = await source.GetDepotGuidAsync();
                    destination.Description = source.Description;
                    destination.Discount = source.Discount;
                    destination.VGuid = source.VGuid;
                    destination.V2Qt = source.V2Qt;
                    destination.VisitorPrice1 = source.VisitorPrice1;
                    destination.VisitorPrice2 = source.VisitorPrice2;
                    destination.VisitorPrice3 = source.VisitorPrice3;
                    destination.VisitorPrice4 = source.VisitorPrice4;
                    destination.TotalVisitorPrice = source.TotalVisitorPrice;
                    destination.TotalHazinePrice = source.TotalHazinePrice;
                    destination.TaxPercent = source.TaxPercent;
                    destination.AvarezPercent = source.AvarezPercent;
                    destination.Tax = source.Tax;
                    destination.Avarez = source.Avarez;
                    destination.RowSum = source.RowSum;
                    destination.V2Price = source.V2Price;
                    destination.Hazine1Price = source.Hazine1Price;
                    destination.Hazine2Price = source.Hazine2Price;
                    destination.Hazine3Price = source.Hazine3Price;
                    destination.Hazine4Price = source.Hazine4Price;
                    destination.Hazine5Price = source.Hazine5Price;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.DecimalQt = source.DecimalQt;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DecimalName = source.DecimalName;
                    destination.DecimalSum = source.DecimalSum;
                    destination.PriceType = source.PriceType;
                    destination.OrderDetState = source.OrderDetState;
                    destination.ProductName = source.ProductName;
                    destination.Ordinal = source.Ordinal;
                    // JSON is written only when the business object has serialized data, so a
                    // reused destination keeps its earlier SerialzeData when the source has none.
                    if (source.SerialzedData != null)
                    {
                        destination.SerialzeData = Json.ToStringJson(source.SerialzedData, false);
                    }
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.DiscountPercentString = source.DiscountPercentString;
                    destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;
                    destination.ReferenceGuid = source.ReferenceGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }
            /// <summary>
            /// Row-to-business direction: the caller must supply the destination, and a missing one
            /// throws even before the null-source check. GetAllAsync builds it from the owning
            /// order. A null source returns null.
            /// </summary>
            public async Task<OrderDetailBusiness> MapAsync(string contextGuid, OrderDetail source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (destination == null)
                    throw new Exception("دوست عزیز لطفا ابتدا destination رو درست کن و بعد بده دست من!");
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination.IsEdit = true;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Quantity, product, price, depot, discount, VGuid and V2Qt go through the
                    // async setters, tagged EnSystem.sys_sql as their source, instead of direct
                    // assignment. Their order is kept as written: quantity before product, and
                    // product before price.
                    await destination.SetQuantityAsync(EnSystem.sys_sql, source.Quantity, token, tranName);
                    // These flags are cleared here and again after all the setters below, so they
                    // end up false whatever the setters in between leave them as.
                    destination.ChangeInPrice = false;
                    destination.ChangeInDiscount = false;
                    await destination.SetProductGuidAsync(EnSystem.sys_sql, source.ProductGuid, true, tranName, token);
                    await destination.SetPriceAsync(EnSystem.sys_sql, source.Price, token, tranName);
                    destination.Price2 = source.Price2;
                    await destination.SetDepotGuidAsync(source.DepotGuid, token);
                    destination.Description = source.Description;
                    await
                       destination.SetDiscountAsync(EnSystem.sys_sql, source.Discount, token, tranName);

                    await destination.SetVGuidAsync(EnSystem.sys_sql, source.VGuid, token, tranName);
                    await destination.SetV2QtAsync(EnSystem.sys_sql, source.V2Qt, token, tranName);
                    destination.VisitorPrice1 = source.VisitorPrice1;
                    destination.VisitorPrice2 = source.VisitorPrice2;
                    destination.VisitorPrice3 = source.VisitorPrice3;
                    destination.VisitorPrice4 = source.VisitorPrice4;
                    destination.TotalHazinePrice = source.TotalHazinePrice;
                    destination.Avarez = source.Avarez;
                    destination.V2Price = source.V2Price;
                    destination.Hazine1Price = source.Hazine1Price;
                    destination.Hazine2Price = source.Hazine2Price;
                    destination.Hazine3Price = source.Hazine3Price;
                    destination.Hazine4Price = source.Hazine4Price;
                    destination.Hazine5Price = source.Hazine5Price;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.DecimalQt = source.DecimalQt;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.PriceType = source.PriceType;
                    destination.OrderDetState = source.OrderDetState;
                    destination.ChangeInPrice = false;
                    destination.ChangeInDiscount = false;
                    // TaxPercent and AvarezPercent are copied only when nonzero. A row holding 0
                    // leaves the destination's existing percent unchanged rather than overwriting
                    // it with 0.
                    destination.SetTax(EnSystem.sys_sql, source.Tax);
                    if (source.TaxPercent != decimal.Zero)
                    {
                        destination.TaxPercent = source.TaxPercent;
                    }
                    if (source.AvarezPercent != decimal.Zero)
                    {
                        destination.AvarezPercent = source.AvarezPercent;
                    }
                    // The destination is passed as an argument to its own ordinal setter.
                    destination.SetOrdinalChange(EnSystem.sys_sql, source.Ordinal, destination, token);
                    // Empty or null JSON is skipped instead of being parsed.
                    if (!string.IsNullOrEmpty(source.SerialzeData))
                    {
                        await destination.SetSerialzedDataAsync(Json.FromJson<OrderDetailSerializedData>(source.SerialzeData));
                    }

                    // Guid.Empty in the row becomes null on the business object, so a row with an
                    // all-zero coupon or reference Guid loads as "none". The business-to-row
                    // mapper copies these two values without conversion.
                    destination.DicountCouponDetailGuid = source?.DicountCouponDetailGuid == Guid.Empty ? null : source.DicountCouponDetailGuid;
                    destination.ReferenceGuid = source?.ReferenceGuid == Guid.Empty ? null : source.ReferenceGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities.MapListAsync and pass this mapper
            /// for the per-item work.
            /// </summary>
            public Task<List<OrderDetail>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<OrderDetail> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetail> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        /// <summary>
        /// Dispose sets this to null, so MapToDatabase and MapFromDatabase return null after
        /// disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        /// <summary>
        /// The helper repositories must exist before any load or save, since GetAllAsync and
        /// SaveAsync use them for every detail.
        /// </summary>
        public OrderDetPersistenceRepository(ContextHolder db) : base(db)
        {
            try
            {
                _serialRepo = new PrdSerialPersistanceRepository(db);
                _abadRepo = new(db);
                _lastPriceRepo = new LastPricePersistenceRepository(db);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// True when either this class or its base has been disposed.
        /// </summary>
        public bool IsDisposed { get { return _disposed || base.IsDisposed; } }

        /// <summary>
        /// Calling this twice is harmless because the second call returns at the flag check.
        /// Exceptions are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_disposed)
                    return;

                _disposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Details cannot be built from a master Guid alone, because the row-to-business mapper
        /// needs an order-bound destination; use the OrderBusiness overload.
        /// </summary>
        public override Task<List<OrderDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Returns nothing: each loaded detail is handed to order.AddDet. The context is fetched by
        /// tranName; with no tranName it is disposed in the finally block, otherwise it is left
        /// open for the transaction.
        /// </summary>
        public async Task GetAllAsync(OrderBusiness order, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Progress marker written into the error log: 1 before the query is built, 20 before
            // it runs.
            int line = 0;
            using var monitor = new JaegerMonitor();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                try
                {
                    line = 1;
                    var query = context.OrderDet.Where(x => x.MasterGuid == order.Guid);
                    line = 20;
                    List<OrderDetail> resultList = await query?.OrderBy(q => q.Ordinal)?.ToListAsync(token);
                    if (resultList != null)
                    {
                        foreach (var det in resultList)
                        {
                            // Each row gets a new business detail created from the order, then the
                            // row's values are mapped onto it.
                            var detmodel = await MapFromDatabase.MapAsync(Context.Guid, det, await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order, token, tranName), tranName, token);
                            // Serial links are matched by detail Guid and by AsType equal to the
                            // order's FactorType. Each linked serial master Guid is loaded through
                            // _serialRepo, and any that come back null are skipped.
                            var sers = context.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid && q.AsType == order.FactorType)?.Select(q => q.MasterGuid);
                            if (sers != null && sers.Any())
                            {
                                foreach (var item in sers)
                                {
                                    var ser = await _serialRepo.GetAsync(item, token, tranName);
                                    if (ser != null)
                                    {
                                        await detmodel.SetSerialAsync(ser, EnSystem.sys_sql, false);
                                    }
                                }
                            }
                            // AbadStr is looked up by the row Guid and the order's FactorType.
                            detmodel.AbadStr = await _abadRepo.GetAsync(det.Guid, order.FactorType, token, tranName);
                            order.AddDet(detmodel, EnSystem.unknown, token);
                        }
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // ThreadAbortException is rethrown above without logging. Other exceptions are
                    // logged with the progress marker and the mapper and dispose state, then
                    // rethrown.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//MapFromDatabase is null:{MapFromDatabase == null}//IsDisposed:{IsDisposed}", "GetAllAsync");
                    throw;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllAsync");
            }
        }
        /// <summary>
        /// Requires a tranName. Any item with an empty Guid rejects the whole call before anything
        /// is written. Errors after that point are collected in the returned result instead of
        /// being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<OrderDetailBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException("one or more items in list contains empty value for feild Guid\r\n" +
                    $"{nameof(masterGuid)}:{masterGuid}");
            try
            {
                // A null or empty list returns an empty result.
                if (items != null && items?.Count() > 0)
                {
                    int ordinal = 1;
                    var dbcontext = await dbContext.GetContextAsync(tranName);
                    foreach (var item in items)
                    {
                        // Each item maps into a new OrderDetail and gets the master Guid before
                        // AddOrUpdateAsync, which is keyed by the item's Guid.
                        var des = await MapToDatabase.MapAsync(ContextGuid, item, new OrderDetail(), tranName, token);
                        des.MasterGuid = masterGuid;
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(des, item.Guid));
                        // On a failed row write the method returns before SaveChanges and before
                        // the item's serials are saved.
                        if (ret.HasError)
                            return ret;
                        Json.ToStringJson(des, false);
                        // Changes are saved after every row, before that item's serials, AbadStr
                        // and last price are written.
                        dbcontext.SaveChanges();

                        if (item.SerialStr?.Any() == true)
                        {
                            ret.AddReturnedValue(await _serialRepo.SaveRangeAsync(item.SerialStr, tryCount, token, tranName));
                        }
                        // Serial save errors stop the loop here. AbadStr and last-price results
                        // are also collected, but they are only seen by the HasError check after
                        // the next item's row write.
                        if (ret.HasError)
                            return ret;
                        if (item.AbadStr is not null)
                        {
                            ret.AddReturnedValue(await _abadRepo.SaveAsync(item.AbadStr, tryCount, token, tranName));
                        }
                        ret.AddReturnedValue(await SaveLastPriceAsync(item, token, tranName));
                        ordinal++;
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Updates the stored last price for the detail's product from the order's LastPriceList.
        /// If the order has no entry for the product, nothing is written. SingleOrDefault throws
        /// when the order lists the product twice; the catch below then records that error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveLastPriceAsync(OrderDetailBusiness det, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName);
                var businessLastPrice = det.MasterOrder.LastPriceList?.SingleOrDefault(q => q.PrdGuid == det.ProductGuid);
                if (businessLastPrice is null)
                    return res;
                // Stored last prices are fetched per product, TafsilGuid and FactorType.
                var ls = await _lastPriceRepo.GetAllAsync(det.ProductGuid, det.MasterOrder.TafsilGuid, det.MasterOrder.FactorType ,token, tranName);
                // Taken when the stored list has no entry for this product; the order's value is
                // then written as new.
                if (ls?.Select(q => q.PrdGuid)?.Contains(businessLastPrice?.PrdGuid ?? Guid.Empty) != true)
                {
                    var databaseLastPrice = await _lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, businessLastPrice, null, tranName, token);
                    // The mapped row is marked New and upserted under the key pair TafsilGuid and
                    // PrdGuid.
                    databaseLastPrice.ServerStatus = ServerStatusForClient.New;
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(databaseLastPrice, databaseLastPrice.TafsilGuid, databaseLastPrice.PrdGuid));
                    return res;
                }
                if (ls?.Select(q => q.PrdGuid)?.Contains(businessLastPrice.PrdGuid) == true)
                {
                    // Single throws if the stored list holds two entries for the product; the
                    // catch records that.
                    var dblastprice = ls.Single(q => q.PrdGuid == det.ProductGuid);
                    // A stored price dated after the order's is kept. Example: stored date later
                    // gives no write; same date and same price gives no write; same date with a
                    // different price gives an upsert marked New.
                    if (dblastprice.Date > businessLastPrice.Date)
                        return res;
                    else if (dblastprice.Date <= businessLastPrice.Date)
                    {
                        if (businessLastPrice.Price != dblastprice.Price || businessLastPrice.Date != dblastprice.Date)
                        {
                            var databaseLastPrice = await _lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, businessLastPrice, null, tranName, token);
                            databaseLastPrice.ServerStatus = ServerStatusForClient.New;
                            res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(databaseLastPrice, databaseLastPrice.TafsilGuid, databaseLastPrice.PrdGuid));
                            return res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Requires a tranName. Every row with the master Guid is marked for removal in that
        /// transaction's context; nothing in this method calls SaveChanges.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, Document orderType, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            int line = 0;
            try
            {
                line = 1;
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                line = 2;
                IQueryable<OrderDetail> r = db.Set<OrderDetail>().Where(x => x.MasterGuid == MasterGuid);
                line = 3;
                db.Set<OrderDetail>().RemoveRange(r);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                // The failure is logged with its progress marker (1 to 3) and returned in the
                // result rather than thrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"1111//Line:{line}");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Marked obsolete with error set to true, so calling it through this type fails to
        /// compile; reaching it through the base type throws.
        /// </summary>
        [Obsolete("please use another overLoad and pass orderType", true)]
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use anotheroverLoads and pass orderType");
        }
        /// <summary>
        /// A property to access a reference of the mapper that is used within this specific repository.
        /// </summary>
        public override IItemAsyncMapper<OrderDetail, OrderDetailBusiness> MapFromDatabase => Mapper;

        /// <summary>
        /// A property to access a reference of the mapper that is used within this specific repository.
        /// </summary>
        public override IItemAsyncMapper<OrderDetailBusiness, OrderDetail> MapToDatabase => Mapper;
    }
}
