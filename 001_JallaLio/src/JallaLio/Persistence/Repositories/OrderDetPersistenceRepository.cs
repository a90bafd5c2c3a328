/*
 * Loads the detail lines of an order from the database into an order business object, and saves
 * business lines back as database rows. Reading builds each top-level line in Ordinal order. It
 * attaches the line's serials and abad data, adds the line to the order, and then maps and
 * attaches the child rows grouped under it. Saving works inside a named transaction: it upserts
 * each line, syncs its serial links, and stores abad data. It also writes child rows for
 * ServicesHazine lines with ordinals after the highest top-level one, and updates the stored last
 * price. The read methods open and dispose their own context when no transaction name is given;
 * the save and remove methods refuse an empty name. Save methods collect errors in a
 * ReturnedSaveFuncInfo, while read methods log and rethrow.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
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
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Implements IOrderDetailRepository on PersistenceMasterRepository, where every detail row
    /// belongs to an order through its MasterGuid.
    /// </summary>
    internal class OrderDetPersistenceRepository : PersistenceMasterRepository<OrderDetailBusiness, JallaLio.Entities.Details.OrderDetail>, IOrderDetailRepository
    {

        #region Dispose

        /// <summary>
        /// Set by the first Dispose call so any later call returns at once.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// True once either this class or the base repository has been disposed; GetAllAsync checks
        /// it before using any context.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _disposed || base.IsDisposed;
            }
        }

        /// <summary>
        /// Clears Mapper, so MapFromDatabase and MapToDatabase return null afterwards, then
        /// disposes the base. Any exception during teardown, including one from base.Dispose, is
        /// logged and not passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_disposed) return;
                _disposed = true;

                this.Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Dispose

        #region Properties

        /// <summary>
        /// A single mapper instance serves both directions because the nested class implements both
        /// IItemAsyncMapper interfaces.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Both conversion properties return the same Mapper object, so both become null together
        /// after Dispose.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Details.OrderDetail, OrderDetailBusiness> MapFromDatabase { get { return this.Mapper; } }
        public override IItemAsyncMapper<OrderDetailBusiness, JallaLio.Entities.Details.OrderDetail> MapToDatabase { get { return this.Mapper; } }
        #endregion Properties


        #region Fields

        /// <summary>
        /// Helper repositories for serials, abad data and last prices, created in the constructor
        /// and used for every line read or saved.
        /// </summary>
        private JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository? _serialRepo = null;
        private OrderAbadPersistanceRepository? _abadRepo = null;
        protected JallaLio.Persistence.Repositories.Accounting.LastPricePersistenceRepository _lastPriceRepo = null;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// The three helpers are built on the same ContextHolder passed in here, so they look up
        /// contexts by the same transaction names as this repository. If one of their constructors
        /// throws, the error is logged and that helper and any later ones stay null.
        /// </summary>
        public OrderDetPersistenceRepository(ContextHolder db) : base(db)
        {
            try
            {
                this._serialRepo = new JallaLio.Persistence.Repositories.Accounting.PrdSerialPersistanceRepository(db);
                this._abadRepo = new OrderAbadPersistanceRepository(db);
                this._lastPriceRepo = new JallaLio.Persistence.Repositories.Accounting.LastPricePersistenceRepository(db);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Constructor

        #region Methods


        /// <summary>
        /// Always throws, because building lines needs the owning OrderBusiness to create and
        /// receive them; callers use the overload that takes the order.
        /// </summary>
        public override Task<List<OrderDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Fills the given order in place and returns nothing. Each top-level row is mapped into a
        /// new business line, given its serials and abad data, and added to the order. Its grouped
        /// child rows are then mapped and attached to that line.
        /// </summary>
        public async Task GetAllAsync(OrderBusiness order, CancellationToken token = default, string tranName = "")
        {
            if (this.IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            // Progress marker written into the error log: 1 while the top-level query is built, 20
            // once rows are being mapped.
            int line = 0;
            using (new JaegerMonitor())
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                try
                {

                    line = 1;
                    // A row counts as top-level unless its GrouppingGuid names a different row of
                    // the same order. Example: A with null GrouppingGuid, B grouped under A, and C
                    // grouped under itself gives A and C as top-level rows; B is loaded later as
                    // A's child.
                    var list = context.OrderDet.Where(x => x.MasterGuid == order.Guid && !context.OrderDet.Any(p => p.MasterGuid == order.Guid && p.Guid == x.GrouppingGuid && p.Guid != x.Guid));
                    if (list != null && list.Any())
                    {
                        line = 20;
                        // Rows are materialised sorted by Ordinal, so lines reach the order in
                        // their stored sequence.
                        foreach (var det in (await list.OrderBy(q => q.Ordinal).ToListAsync(token).ConfigureAwait(false)))
                        {
                            // Each row maps into a fresh business line created for this order,
                            // since the database-to-business mapper throws on a null destination.
                            var detmodel = await this.MapFromDatabase.MapAsync(Context.Guid, det, await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);

                            // Serial links are matched by this line's Guid and by the order's
                            // FactorType, so links stored under another document type are not
                            // attached. Each link's MasterGuid is loaded through the serial
                            // repository, and ids that return no serial are skipped.
                            IQueryable<Guid>? serialPrds = (context.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid
                                                                                                && q.AsType == order.FactorType)
                                                            ?.Select(q => q.MasterGuid));

                            if (serialPrds != null && serialPrds.Any())
                            {
                                foreach (var item in serialPrds)
                                {
                                    var serial = await this._serialRepo.GetAsync(item, token, tranName).ConfigureAwait(false);
                                    if (serial != null)
                                        await detmodel.SetSerialAsync(serial).ConfigureAwait(false);
                                }
                            }

                            // Abad data is looked up by the stored row's Guid together with the
                            // order's factor type.
                            detmodel.AbadStr = await this._abadRepo.GetAsync(det.Guid, (order).FactorType, token, tranName).ConfigureAwait(false);
                            // The line comes from storage rather than from a user edit, so the
                            // order's sums are not recalculated for it (reCalcAcc: false).
                            await order.AddDetAsync(detmodel, EnSystem.Client, reCalcAcc: false, token).ConfigureAwait(false);

                            // Child rows are those of the same order whose GrouppingGuid equals
                            // this row's Guid, excluding a row grouped under itself. A null
                            // GrouppingGuid compares as Guid.Empty, so such a row never matches.
                            // No ordering is applied to the children.
                            var grouppingDetails = context.OrderDet.Where(x => x.MasterGuid == order.Guid && (x.GrouppingGuid ?? Guid.Empty) == det.Guid && (x.GrouppingGuid ?? Guid.Empty) != x.Guid);

                            if (grouppingDetails != null && grouppingDetails.Any())
                            {
                                foreach (var item in grouppingDetails)
                                {
                                    var rowDet = await MapFromDatabase.MapAsync(Context.Guid, item, await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                                    // Children go into the parent line's detail list, not into the
                                    // order; the first argument tags the caller as this method
                                    // with a "_2" suffix.
                                    await detmodel.AddDetailListAsync(nameof(OrderDetPersistenceRepository) + "=>" + nameof(GetAllAsync) + "_2", EnSystem.Client, rowDet, token, tranName).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                    return;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception err)
                {
                    // Errors whose message reports user cancellation or a closed connection become
                    // OperationCanceledException, so callers treat them like a cancelled token.
                    // Other errors are logged with the progress marker, whether the mapper is null
                    // and the disposal state, and are then rethrown.
                    if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(err, $"Line:{line}//MapFromDatabase is null:{this.MapFromDatabase is null}//IsDisposed:{this.IsDisposed}");
                    throw;
                }
                finally
                {
                    // A context obtained without a transaction name belongs to this call and is
                    // disposed here. With a name, it belongs to the running transaction and stays
                    // open for the calls that follow.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Writes every line of one order under masterGuid and returns the combined result; it
        /// stops at the first step that reports an error. Failures inside the loop are logged and
        /// returned in the result, not thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<OrderDetailBusiness> items, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {
            // A named transaction is required; an empty name throws before any work is done.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            // Each item must already carry a Guid, since it is the key passed to AddOrUpdateAsync.
            // One empty Guid rejects the whole batch, and because this check sits outside the try,
            // the exception reaches the caller.
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException($"one or more items in list contains empty value for feild Guid \r\n masterGuid:{masterGuid}");

            try
            {
                // Null or empty input returns an empty result without fetching a context.
                if (items?.Any() != true)
                    return ret;

                // Child rows are numbered after all top-level rows. Example: top-level ordinals 0,
                // 1 and 2 give max 3. A ServicesHazine line with two children writes them as 3 and
                // 4, and the next such line's children continue from 5.
                var max = items.Max(q => q.Ordinal) + 1;

                var mdbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;

                foreach (OrderDetailBusiness item in items)
                {
                    // Each line is mapped into a new entity and then tied to the masterGuid
                    // parameter.
                    var dbItem = await this.MapToDatabase.MapAsync(this.ContextGuid, item, new JallaLio.Entities.Details.OrderDetail(), tranName: tranName, token: token).ConfigureAwait(false);

                    dbItem.MasterGuid = masterGuid;

                    // A zero or negative quantity throws inside the try, so the catch below logs
                    // it and returns it in the result. Lines handled before it stay in the
                    // context.
                    if (dbItem.Quantity <= 0M)
                        throw new Exception("OrderDetail Quantity is Lower Than 0 \r\n " + Json.ToStringJson(dbItem));

                    // The row is upserted by the line's Guid; an error in the result ends the loop
                    // and returns immediately.
                    ret.AddReturnedValue(await mdbcontext!.AddOrUpdateAsync(dbItem, item.Guid).ConfigureAwait(false));

                    if (ret.HasError)
                        return ret;


                    #region save serial

                    // Serials are synced only when the line has at least one, so a line with none
                    // leaves its stored links untouched. Stored links of this line whose serial
                    // Guid is no longer in SerialStr are removed, then the current list is saved.
                    // Example: stored X and Y with SerialStr Y and Z removes X and saves Y and Z.
                    if (item.SerialStr?.Any() == true)
                    {
                        if (mdbcontext.PrdSerialDetails?.Where(q => q.DetailGuid == item.Guid).Any() == true)
                        {
                            var list = mdbcontext.PrdSerialDetails.Where(q => q.DetailGuid == item.Guid && !item.SerialStr.Select(q => q.Guid).Contains(q.MasterGuid));

                            if (list != null && list.Any())
                                mdbcontext.PrdSerialDetails.RemoveRange(list);
                        }

                        ret.AddReturnedValue(await this._serialRepo.SaveRangeAsync(item.SerialStr, token, tranName).ConfigureAwait(false));
                    }

                    if (ret.HasError)
                        return ret;

                    #endregion save serial


                    #region save loadAbad

                    // Abad data is saved only when present; a null AbadStr leaves whatever is
                    // stored as it is.
                    if (item.AbadStr is not null)
                        ret.AddReturnedValue(await this._abadRepo.SaveAsync(item.AbadStr, token, tranName).ConfigureAwait(false));

                    #endregion save loadAbad


                    #region save Det


                    // Child rows are written only for ServicesHazine lines with a non-empty
                    // DetailList; other kinds' child lists are not saved here. Each child gets the
                    // order's masterGuid and the next ordinal from max.
                    if (item.DetailList?.Any() == true && item.ProductKind == EnProductKind.ServicesHazine)
                    {
                        var dblist = await this.MapToDatabase.MapListAsync(ContextGuid, item.DetailList, tranName: tranName, token: token).ConfigureAwait(false);

                        foreach (var det in dblist)
                        {
                            det.Ordinal = max;
                            det.MasterGuid = masterGuid;

                            ret.AddReturnedValue(await mdbcontext.AddOrUpdateAsync(det, det.Guid).ConfigureAwait(false));

                            max++;
                        }

                        if (ret.HasError)
                            return ret;
                    }

                    #endregion save Det

                    // The last-price update runs after the line's own rows, serials and abad data
                    // are written.
                    ret.AddReturnedValue(await SaveLastPriceAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
                ret.AddReturnedValue(err);
            }
            return ret;
        }
        /// <summary>
        /// Keeps the stored last price for the line's product, under the order's TafsilGuid and
        /// FactorType, in step with the order's LastPriceList. The result holds at most one write.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveLastPriceAsync(OrderDetailBusiness det, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // This check sits before the try, so an empty name throws to the caller instead of
            // landing in the result.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // No entry for the product means nothing is written. More than one entry makes
                // SingleOrDefault throw, which the catch below records.
                var businessLastPrice = det.MasterOrder.LastPriceList?.SingleOrDefault(q => q.PrdGuid == det.ProductGuid);

                var currentDBLastPrice = await this._lastPriceRepo.GetAllAsync(det.ProductGuid, det.MasterOrder.TafsilGuid, det.MasterOrder.FactorType, token, tranName).ConfigureAwait(false);

                // First case: the order has a last price but none is stored for this product. It
                // is mapped and written with ServerStatus reset to its default, keyed by
                // TafsilGuid and PrdGuid.
                if (businessLastPrice is not null &&
                    currentDBLastPrice?.Select(q => q.PrdGuid)?.Contains(businessLastPrice?.PrdGuid ?? Guid.Empty) != true)
                {
                    var databaseLastPrice = await this._lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, businessLastPrice, tranName: tranName, token: token).ConfigureAwait(false);
                    databaseLastPrice.ServerStatus = default(ServerStatusForClient);
                    res.AddReturnedValue(await dbContext.AddOrUpdateAsync(databaseLastPrice, databaseLastPrice.TafsilGuid, databaseLastPrice.PrdGuid).ConfigureAwait(false));

                    return res;
                }


                // Second case: a price is already stored for the product, and the newer one
                // decides.
                if (businessLastPrice is not null && currentDBLastPrice?.Select(q => q.PrdGuid).Contains(businessLastPrice.PrdGuid) == true)
                {
                    var currentPricePresented = currentDBLastPrice.Single(q => q.PrdGuid == det.ProductGuid);

                    // A stored entry dated later than the order's is kept unchanged.
                    if (currentPricePresented.Date > businessLastPrice.Date)
                        return res;

                    if (currentPricePresented.Date <= businessLastPrice.Date)
                    {
                        // The order's price is written only when its price or date differs.
                        // Example: stored 500 on day 10 and order 500 on day 12 writes a new
                        // value; order 500 on day 10 writes nothing.
                        if (businessLastPrice.Price != currentPricePresented.Price ||
                            businessLastPrice.Date != currentPricePresented.Date)
                        {
                            var dbLastPrice = await this._lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, businessLastPrice, tranName: tranName, token: token).ConfigureAwait(false);
                            dbLastPrice.ServerStatus = default(ServerStatusForClient);

                            res.AddReturnedValue(await dbContext.AddOrUpdateAsync(dbLastPrice, dbLastPrice.TafsilGuid, dbLastPrice.PrdGuid).ConfigureAwait(false));

                            return res;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Failures, including more than one matching entry, are logged and returned in the
                // result.
                WebErrorLog.Instance.StartLog(err);
                res.AddReturnedValue(err);
            }

            return res;
        }

        /// <summary>
        /// Marks every detail row of the given order for deletion in the transaction's context.
        /// Nothing is saved here, so the rows go when that context saves its changes. Serial, abad
        /// and last-price rows are not touched by this method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, Document orderType, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var mdbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;

                var list = mdbcontext.OrderDet.Where(x => x.MasterGuid == MasterGuid);

                // A master with no rows leaves the context unchanged.
                mdbcontext.OrderDet.RemoveRange(list);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
                ret.AddReturnedValue(err);
            }
            return ret;
        }

        /// <summary>
        /// Always throws; callers use the overload that also takes the order's Document type.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException("please use anotheroverLoads and pass orderType");
        }

        /// <summary>
        /// Returns the order Guid that owns a detail row, or Guid.Empty when no row has that Guid.
        /// Context disposal follows the same rule as GetAllAsync.
        /// </summary>
        public async Task<Guid> GetMasterGuidAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            try
            {
                // FindAsync looks at rows already tracked by the context before querying the
                // database, so a row added earlier in the same transaction is found too.
                var detail = await context.OrderDet.FindAsync(guid).ConfigureAwait(false);

                return detail?.MasterGuid ?? Guid.Empty;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception err)
            {
                // Cancellation and closed-connection messages are turned into
                // OperationCanceledException; other errors are logged and rethrown.
                if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(err);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #endregion Methods

        #region class Mapper

        /// <summary>
        /// Converts between the business line and the stored row in both directions; the list
        /// methods delegate item by item to these two MapAsync methods.
        /// </summary>
        class mapper : IItemAsyncMapper<OrderDetailBusiness, JallaLio.Entities.Details.OrderDetail>, IItemAsyncMapper<JallaLio.Entities.Details.OrderDetail, OrderDetailBusiness>
        {
            /// <summary>
            /// A business-to-row conversion that copies plain values directly. Optional references
            /// use null instead of Guid.Empty, and list or object values are stored as JSON text.
            /// </summary>
            public async Task<JallaLio.Entities.Details.OrderDetail> MapAsync(string contextGuid, OrderDetailBusiness source, JallaLio.Entities.Details.OrderDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                try
                {

                    // A null source yields null whatever destination was passed.
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination is null)
                        destination = new JallaLio.Entities.Details.OrderDetail();


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.ProductGuid = source.ProductGuid;
                    destination.Quantity = source.Quantity;
                    destination.Price = source.Price;
                    destination.Price2 = source.Price2;
                    destination.DepotGuid = source.DepotGuid;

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

                    // An empty Guid is stored as null; ReferenceGuid and GrouppingGuid below
                    // follow the same rule, so an ungrouped line is saved with a null
                    // GrouppingGuid.
                    destination.PriceTypeGuid = source.PriceTypeGuid == Guid.Empty ? null : source.PriceTypeGuid;
                    destination.OrderDetState = source.OrderDetState;
                    destination.ProductName = source.ProductName;
                    destination.Ordinal = source.Ordinal;

                    // JSON is written only when the line has serialized data; otherwise the
                    // destination keeps its existing value.
                    if (source.SerialzedData is not null)
                        destination.SerialzeData = Json.ToStringJson(source.SerialzedData);

                    destination.DiscountPercent = source.DiscountPercent;
                    destination.DiscountPercentString = source.DiscountPercentString;
                    destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;

                    destination.ReferenceGuid = source?.ReferenceGuid == Guid.Empty ? null : source?.ReferenceGuid;
                    destination.FeePrice = source.FeePrice;
                    destination.ProfitPrice = source.ProfitPrice;
                    destination.GrouppingGuid = source?.GrouppingGuid == Guid.Empty ? null : source?.GrouppingGuid;
                    destination.Serial = source.Serial;
                    destination.IsTaxImpactOnCost = source.IsTaxImpactOnCost;
                    // ProductTafsilGuid is computed by the business line rather than copied, so
                    // this step is asynchronous and can fail.
                    destination.ProductTafsilGuid = await source.GetProductTafsilGuidAsync(token).ConfigureAwait(false);
                    destination.CostPrice = source.CostPrice;
                    destination.TotalCostPrice = source.TotalCostPrice;
                    // A null stepped discount is stored as an empty string. Likewise an empty or
                    // null gift list is stored as "", and any other list as JSON.
                    destination.SteppedDiscount = source.SteppedDiscount ?? "";
                    if (source.GiftDetailList != null && source.GiftDetailList.Any())
                    {
                        destination.GiftDetailList = Json.ToStringJson(source.GiftDetailList);
                    }
                    else
                    {
                        destination.GiftDetailList = "";
                    }
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception err)
                {
                    if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(err);
                    throw;
                }
            }


            /// <summary>
            /// A row-to-business conversion into an existing line. Most values go through the
            /// line's Set methods with EnSystem.Client rather than plain assignment, and IsEdit is
            /// set before any of them.
            /// </summary>
            public async Task<OrderDetailBusiness> MapAsync(string contextGuid, JallaLio.Entities.Details.OrderDetail source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // A null destination throws before any work; GetAllAsync always supplies one
                // created for the order.
                if (destination == null)
                    throw new Exception("دوست عزیز لطفا ابتدا destination رو درست کن و بعد بده دست من!");
                using var monitor = new JaegerMonitor();

                try
                {
                    // A null source yields null after the destination check.
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination.IsEdit = true;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    await destination.SetQuantityAsync(EnSystem.Client, source.Quantity, token: token,tranName).ConfigureAwait(false);
                    // ChangeInPrice and ChangeInDiscount are cleared here and again after the
                    // price, discount and decimal setters. Their final value is false whatever
                    // those setters do.
                    destination.ChangeInPrice = false;
                    destination.ChangeInDiscount = false;

                    await destination.SetProductGuidAsync(EnSystem.Client, source.ProductGuid, true,tranName: tranName, token: token).ConfigureAwait(false);

                    await destination.SetPriceAsync(EnSystem.Client, source.Price, token: token, tranName).ConfigureAwait(false);
                    destination.Price2 = source.Price2;
                    // The stored depot Guid is resolved to a full depot object through
                    // DepotBusiness.
                    destination.DepotInfo = await DepotBusiness.GetAsync(contextGuid, source.DepotGuid, token, tranName).ConfigureAwait(false);
                    destination.Description = source.Description;
                    await destination.SetDiscountAsync(EnSystem.Client, source.Discount, token, tranName).ConfigureAwait(false);
                    await destination.SetVGuidAsync(EnSystem.Client, source.VGuid, token, tranName).ConfigureAwait(false);
                    await destination.SetV2QtAsync(EnSystem.Client, source.V2Qt, token, tranName).ConfigureAwait(false);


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
                    await destination.SetDecimalQuantityAsync(EnSystem.Client, source.DecimalQt, false, token).ConfigureAwait(false);
                    destination.DecimalPrice = source.DecimalPrice;

                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.OrderDetState = source.OrderDetState;

                    destination.ChangeInPrice = false;
                    destination.ChangeInDiscount = false;
                    destination.SetTax(EnSystem.Client, source.Tax, default);
                    // The line itself is passed as the object whose ordinal changes.
                    destination.SetOrdinalChange(EnSystem.Client, source.Ordinal, destination, token);

                    // Stored percentages apply only when non-zero. With serialized data present,
                    // each one also needs its mode to be Percent. Example: TaxPercent 9 with
                    // TaxMode not Percent is skipped, so the line keeps whatever tax percent
                    // earlier steps gave it.
                    if (!string.IsNullOrEmpty(source.SerialzeData))
                    {
                        await destination.SetSerialzedDataAsync(Json.FromJson<OrderDetailSerializedData>(source.SerialzeData)).ConfigureAwait(false);

                        if (source.TaxPercent != 0 && destination.SerialzedData.TaxMode == PercentageMode.Percent)
                            destination.TaxPercent = source.TaxPercent;

                        if (source.AvarezPercent != 0 && destination.SerialzedData.AvarezMode == PercentageMode.Percent)
                            destination.AvarezPercent = source.AvarezPercent;
                    }
                    else
                    {
                        if (source.TaxPercent != 0)
                            destination.TaxPercent = source.TaxPercent;

                        if (source.AvarezPercent != 0)
                            destination.AvarezPercent = source.AvarezPercent;
                    }
                    // An empty coupon Guid is turned into null, as are the reference and grouping
                    // Guids.
                    destination.DicountCouponDetailGuid = source?.DicountCouponDetailGuid == Guid.Empty ? null : source?.DicountCouponDetailGuid;
                    destination.ReferenceGuid = source?.ReferenceGuid == Guid.Empty ? null : source?.ReferenceGuid;
                    await destination.SetFeePriceAsync(EnSystem.Client, source.FeePrice, token, tranName).ConfigureAwait(false);
                    await destination.SetProfitPrice(EnSystem.Client, source.ProfitPrice, token, tranName).ConfigureAwait(false);
                    destination.GrouppingGuid = source?.GrouppingGuid == Guid.Empty ? null : source?.GrouppingGuid;
                    destination.Serial = source.Serial;

                    destination.IsTaxImpactOnCost = source.IsTaxImpactOnCost;
                    destination.ProductTafsilGuid = source.ProductTafsilGuid;
                    destination.CostPrice = source.CostPrice;
                    destination.TotalCostPrice = source.TotalCostPrice;
                    await destination.SetSteppedDiscountAsync(source.SteppedDiscount, EnSystem.Client, token).ConfigureAwait(false);
                    // Gifts are read back from JSON only when text is stored; otherwise the line's
                    // gift list is left as it was.
                    if (!string.IsNullOrEmpty(source.GiftDetailList))
                    {
                        destination.GiftDetailList = Json.FromJson<List<EntityCache.Business.Accounting.Gift.GiftDetailBusiness>>(source.GiftDetailList);
                    }
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception err)
                {
                    if (err.Message.Contains("Operation cancelled by user.") || err.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(err);
                    throw;
                }
            }

            /// <summary>
            /// Maps a list of business lines to rows by passing this mapper and the list to
            /// MapperUtilities.
            /// </summary>
            public Task<List<JallaLio.Entities.Details.OrderDetail>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<JallaLio.Entities.Details.OrderDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Maps stored rows back to business lines through MapperUtilities.
            /// </summary>
            public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Details.OrderDetail> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion class Mapper
    }
}
