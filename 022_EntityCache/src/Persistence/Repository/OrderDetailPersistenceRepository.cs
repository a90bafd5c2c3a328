/*
 * Stores and loads the detail rows of an order in a SQLite table through sqlite-net's async
 * connection. A private mapper implements both directions and converts between the stored
 * OrderDetail row and the OrderDetailBusiness object. Loading asks the order to create each
 * business detail and then fills it from its row, while removal deletes every row whose MasterGuid
 * matches. MapFromDatabase and MapToDatabase both return the one Mapper instance, which Dispose
 * sets to null. Load and delete log exceptions instead of throwing them: delete also reports them
 * in its returned info, and load leaves the order holding whatever details were added before the
 * failure.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ErrorLog = PacketParser.Entities.WebErrorLog;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Master-detail persistence fixed to OrderDetail rows, which are linked to their order through
    /// MasterGuid.
    /// </summary>
    internal class OrderDetailPersistenceRepository : PersistenceMasterRepository<OrderDetailBusiness, OrderDetail>, IOrderDetailRepository
    {
        #region Attributes
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, and the mapping
        /// properties return null from then on.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
      
        #endregion
        public OrderDetailPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// The Guid-only overload is blocked because loading needs the OrderBusiness itself, so
        /// that each detail can be created through it.
        /// </summary>
        public async override Task<List<OrderDetailBusiness>> GetAllAsync(Guid MasterGuid, string tranName)
           => throw new NotImplementedException("plese use another overLoad");
        /// <summary>
        /// Queries the rows whose MasterGuid equals order.Guid and appends one business detail per
        /// row to order, so the result lives on the order and nothing is returned; zero rows leaves
        /// the order unchanged.
        /// </summary>
        public virtual async Task GetAllAsync(OrderBusiness order, string tranName = "")
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // Records the last step reached so the error log can show where a failure happened; it
            // holds 1 while building the query and 20 from the fetch onward.
            var line = 0;
            using (var impressionMonitor = new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    line = 1;
                    var selectItems = AsyncConnection?.Table<OrderDetail>()?.Where(x => x.MasterGuid == order.Guid);
                    line = 20;
                    var rows = await selectItems.ToListAsync();
                    if (rows != null)
                    {
                        foreach (var det in rows)
                        {
                            // The order creates the detail first and the mapper fills it
                            // afterwards; this order of steps is required, because the
                            // row-to-business mapper throws when its destination is null.
                            var newItem = await order.AddDetAsync(PacketParser.Entities.EnSystem.First, reCalcAcc: false);
                            // Context.Guid is passed as the mapper's context identifier; the
                            // mapper fills newItem in place.
                            await MapFromDatabase.MapAsync(Context.Guid, det, newItem);
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Besides the step, the message records whether the mapper was null and
                    // whether the repository was disposed, the two states Dispose produces.
                    ErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//MapFromDatabase is null:{MapFromDatabase == null}//IsDisposed:{IsDisposed}");
                }
            }
        }
       /// <summary>
       /// Obsolete with error set to true, so any call made through this class's type fails to
       /// compile; the body would forward with Document.Order as the document type.
       /// </summary>
       [Obsolete("please use another overLoad and pass orderType", true) ]
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, string tranName)
            => RemoveAsync(MasterGuid, PacketParser.Entities.Document.Order, tranName);
        /// <summary>
        /// Deletes every detail row for MasterGuid in one statement. Matching no rows is not
        /// treated as an error, and the returned info stays empty unless an exception is caught.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, PacketParser.Entities.Document factorType, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The monitor wraps the whole delete and is disposed when the using block ends,
            // including on the return inside it.
            using (var impressionMonitor = new JaegerMonitor("RemoveAsync"))
            {
                try
                {
                    await AsyncConnection.Table<OrderDetail>().DeleteAsync(x => x.MasterGuid == MasterGuid);
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    ErrorLog.ErrorLogInstance.StartLog(ex);
                    // The exception is attached to the returned info, so the caller learns of the
                    // failure without catching anything.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Set only by Dispose; both main method bodies check it first and throw
        /// ObjectDisposedException.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Runs its work only once: a repeated call returns at the check. The flag is set before
        /// the mapper is cleared and the base is disposed, so a re-entrant call does nothing, and
        /// any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                //------------------------
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion Dispose

        #region Mapping
        /// <summary>
        /// The Mapper property returns the same object for this property and the next one; this
        /// works because the private mapper implements both generic interfaces.
        /// </summary>
        public override IItemAsyncMapper<OrderDetail, OrderDetailBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }


        public override IItemAsyncMapper<OrderDetailBusiness, OrderDetail> MapToDatabase
        {

            get
            {
                return Mapper;
            }
        }


        /// <summary>
        /// Implements both mapping directions, with overloads told apart by their source and
        /// destination types.
        /// </summary>
        private class mapper : IItemAsyncMapper<OrderDetailBusiness, OrderDetail>,
            IItemAsyncMapper<OrderDetail, OrderDetailBusiness>
        {
            /// <summary>
            /// Business to row. A null source gives null, and a null destination is replaced by a
            /// new OrderDetail before the fields are copied.
            /// </summary>
            public async Task<OrderDetail> MapAsync(string contextGuid, OrderDetailBusiness source, OrderDetail destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                var line = 0;
                try
                {
                    line = 1;
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    line = 2;
                    if (destination == null)
                        destination = new OrderDetail();
                    destination.Guid = source.Guid;
                    line = 3;
                    destination.Modified = source.Modified;
                    line = 4;
                    line = 7;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Quantity = source.Quantity;
                    line = 8;
                    destination.Price = source.Price;
                    destination.Price2 = source.Price2;
                    line = 9;
                    // DepotGuid is the only value the business object supplies through an awaited
                    // call; the others are read straight from properties.
                    destination.DepotGuid = await source.GetDepotGuidAsync();
                    destination.Description = source.Description;
                    line = 10;
                    destination.Discount = source.Discount;

                    destination.VGuid = source.VGuid;
                    line = 11;
                    destination.V2Qt = source.V2Qt;
                    line = 13;
                    destination.Serial = source.Serial;
                    destination.VisitorPrice1 = source.VisitorPrice1;
                    destination.VisitorPrice2 = source.VisitorPrice2;
                    line = 14;
                    destination.VisitorPrice3 = source.VisitorPrice3;
                    destination.VisitorPrice4 = source.VisitorPrice4;
                    line = 15;
                    destination.TotalVisitorPrice = source.TotalVisitorPrice;
                    destination.TotalHazinePrice = source.TotalHazinePrice;

                    line = 16;
                    destination.Tax = source.Tax;
                    destination.Avarez = source.Avarez;
                    line = 17;
                    destination.RowSum = source.RowSum;
                    line = 18;
                    destination.V2Price = source.V2Price;
                    line = 19;
                    destination.Hazine1Price = source.Hazine1Price;
                    line = 20;
                    destination.Hazine2Price = source.Hazine2Price;
                    line = 21;
                    destination.Hazine3Price = source.Hazine3Price;
                    line = 22;
                    destination.Hazine4Price = source.Hazine4Price;
                    line = 23;
                    destination.Hazine5Price = source.Hazine5Price;

                    line = 24;
                    destination.DecimalGuid = source.DecimalGuid;
                    line = 25;
                    destination.DecimalQt = source.DecimalQt;
                    line = 26;
                    destination.DecimalPrice = source.DecimalPrice;
                    line = 27;
                    destination.DecimalName = source.DecimalName;
                    line = 28;
                    destination.DecimalSum = source.DecimalSum;

                    line = 29;
                    destination.PriceType = source.PriceType;
                    line = 30;
                    destination.OrderDetState = source.OrderDetState;

                    destination.ProductName = source.ProductName;
                    line = 31;
                }
                catch (Exception ex)
                {
                    // The error is logged with the last step reached, and the partly filled
                    // destination is still returned to the caller.
                    ErrorLog.ErrorLogInstance.StartLog(ex, $" The Error Line IS :{line}");
                }
                return destination;
            }
            /// <summary>
            /// Row to business: fills an existing detail, normally one just created by the order's
            /// AddDetAsync.
            /// </summary>
            public async Task<OrderDetailBusiness> MapAsync(string contextGuid, OrderDetail source, OrderDetailBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // This check sits outside the try, so the exception reaches the caller instead of
                // being logged.
                if (destination == null)
                    throw new Exception("دوست عزیز لطفا ابتدا destination رو درست کن و بعد بده دست من!");
                var line = 0;
                try
                {
                    // A null source returns null and not the destination that was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    line = 1;
                    // Marks the detail as being edited before any values are written into it.
                    destination.IsEdit = true;
                    line = 2;
                    destination.Guid = source.Guid;
                    line = 3;
                    destination.Modified = source.Modified;
                    line = 4;
                    line = 5;
                    line = 6;
                    line = 10;
                    // Product, quantities, price, depot, discount, VGuid and tax go through the
                    // business setters with EnSystem.First, while the other fields are assigned
                    // directly.
                    await destination.SetProductGuidAsync(source.ProductGuid, PacketParser.Entities.EnSystem.First);
                    line = 11;
                    // The stored V2Qt is cast to a nullable decimal to match the setter's
                    // parameter.
                    await destination.SetV2QtAsync(PacketParser.Entities.EnSystem.First, (decimal?)source.V2Qt);
                    await destination.SetQuantityAsync(PacketParser.Entities.EnSystem.First, source.Quantity);
                    line = 12;
                    await destination.SetPriceAsync(PacketParser.Entities.EnSystem.First, source.Price);
                    line = 13;
                    destination.Price2 = source.Price2;
                    line = 14;
                    destination.SetDepotGuid(source.DepotGuid, PacketParser.Entities.EnSystem.First);
                    line = 15;
                    destination.Description = source.Description;
                    line = 16;
                    await destination.SetDiscountAsync(PacketParser.Entities.EnSystem.First, source.Discount);
                    line = 17;
                    await destination.SetVGuidAsync(PacketParser.Entities.EnSystem.First, source.VGuid);
                    line = 20;
                    destination.Serial = source.Serial;
                    line = 21;
                    destination.VisitorPrice1 = source.VisitorPrice1;
                    line = 22;
                    destination.VisitorPrice2 = source.VisitorPrice2;
                    line = 23;
                    destination.VisitorPrice3 = source.VisitorPrice3;
                    line = 24;
                    destination.VisitorPrice4 = source.VisitorPrice4;
                    line = 25;
                    destination.TotalHazinePrice = source.TotalHazinePrice;
                    line = 26;
                    destination.SetTax(PacketParser.Entities.EnSystem.First, source.Tax);
                    line = 27;
                    destination.Avarez = source.Avarez;
                    line = 28;
                    destination.V2Price = source.V2Price;
                    line = 30;
                    destination.Hazine1Price = source.Hazine1Price;
                    line = 31;
                    destination.Hazine2Price = source.Hazine2Price;
                    line = 32;
                    destination.Hazine3Price = source.Hazine3Price;
                    line = 33;
                    destination.Hazine4Price = source.Hazine4Price;
                    line = 34;
                    destination.Hazine5Price = source.Hazine5Price;
                    line = 35;
                    destination.DecimalGuid = source.DecimalGuid;
                    line = 36;
                    destination.DecimalQt = source.DecimalQt;
                    line = 37;
                    destination.DecimalPrice = source.DecimalPrice;
                    line = 38;
                    destination.PriceType = source.PriceType;
                    line = 39;
                    destination.OrderDetState = source.OrderDetState;
                    line = 40;
                    // Quantity and V2Qt are set again through this call after all the other
                    // fields. Price, discount and the visitor prices are then written a second
                    // time, so the stored values are the last ones applied, whatever the earlier
                    // calls may have recomputed.
                    destination.SetQtAndQt2FromMapper(source.Quantity, source.V2Qt);
                    line = 41;
                    await destination.SetPriceAsync(PacketParser.Entities.EnSystem.First, source.Price);
                    line = 42;
                    await destination.SetDiscountAsync(PacketParser.Entities.EnSystem.First, source.Discount);
                    line = 43;
                    destination.VisitorPrice1 = source.VisitorPrice1;
                    line = 44;
                    destination.VisitorPrice2 = source.VisitorPrice2;
                    line = 45;
                    destination.VisitorPrice3 = source.VisitorPrice3;
                    line = 46;
                    destination.VisitorPrice4 = source.VisitorPrice4;
                    line = 47;
                    destination.ProductName = source.ProductName;
                    line = 53;

                }
                catch (Exception ex)
                {
                    // Logged with the step reached; the destination, possibly only partly filled,
                    // is returned.
                    ErrorLog.ErrorLogInstance.StartLog(ex, $" The Error Line IS : {line} ");
                }
                return destination;
            }

            /// <summary>
            /// Maps a whole list by passing this mapper to MapperUtilities; the token is not
            /// forwarded.
            /// </summary>
            public Task<List<OrderDetail>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<OrderDetail> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Same as the list mapping above, in the row-to-business direction.
            /// </summary>
            public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetail> source, List<OrderDetailBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task GetAllAsync(OrderBusiness order, CancellationToken token, string tranName = null) => GetAllAsync(order, tranName);
        /// <summary>
        /// Hands the call on unchanged, along with the document type, to the overload that takes no
        /// token.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, PacketParser.Entities.Document factorType, CancellationToken token, string tranName = null) => RemoveAsync(MasterGuid, factorType, tranName);

    }
}
