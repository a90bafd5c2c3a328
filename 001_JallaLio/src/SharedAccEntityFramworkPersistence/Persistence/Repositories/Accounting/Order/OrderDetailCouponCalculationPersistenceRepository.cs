/*
 * Stores order-detail coupon calculation rows through Entity Framework Core, converting between
 * business objects and database entities with a nested two-way mapper. Both mapping properties
 * return the same mapper instance, which Dispose clears. GetNextRefrencedAsync works out the next
 * reference number from the stored rows and prunes older rows on the way. SaveRangeAsync maps
 * business items and adds them to the context bound to a named transaction. Errors raised inside
 * the try blocks are logged through WebErrorLog and added to the returned info object rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository.Accounting.Order;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order
{
    internal class OrderDetailCouponCalculationPersistenceRepository : PersistenceRepository<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation>, IOrderDetailCouponCalculationRepository
    {
        /// <summary>
        /// One mapper object serves both directions because the nested class implements both
        /// interfaces; after Dispose sets it to null, MapFromDatabase and MapToDatabase return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<OrderDetailCouponCalculation, OrderDetailCouponCalculationBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation> MapToDatabase { get { return Mapper; } }
        public override bool HasStatus => false;
        public override bool HasModified => true;
        
        
        /// <summary>
        /// Lets Dispose return early when it is called a second time.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public OrderDetailCouponCalculationPersistenceRepository(ContextHolder db) : base(db)
        {
        }




        /// <summary>
        /// The flag is set before any cleanup, so even if base.Dispose fails the repository stays
        /// marked disposed; the exception is logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                
                IsDisposed = true;

                Mapper = null;
                
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }





        /// <summary>
        /// Returns the current maximum RefrencedId plus one and trims older rows along the way. For
        /// example, with a maximum of 40, rows below 35 are removed and 41 is returned; with a
        /// maximum of 1001, every row is removed, the maximum is reset to 0, and 1 is returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrencedAsync(CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            using (var jeager = new JaegerMonitor())
            {
                // With a transaction name, the context belongs to the caller's transaction, and
                // this method neither saves nor disposes it.
                var db = (Acc_ModelContext) await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                try
                {

                    int max = 0;
                    // The Count guard avoids calling Max on an empty table, because Max over an
                    // empty sequence of non-nullable ints throws InvalidOperationException.
                    if (db.OrderDetailCouponCalculation.Count() > 0)
                        max = db.OrderDetailCouponCalculation?.Max(q => q.RefrencedId) ?? 0;
                    // Past 1000, numbering starts over: every existing row is marked for removal,
                    // and the count restarts from zero.
                    if (max > 1000)
                    {
                        var deleted3 = db.OrderDetailCouponCalculation;
                        if (deleted3 != null && deleted3.Any())
                        {
                            // RemoveRange only marks rows in the context; they leave the database
                            // when that context is saved, which this method does itself only when
                            // no transaction name is given.
                            db.OrderDetailCouponCalculation.RemoveRange(deleted3);
                        }

                        max = 0;
                    }

                    // Keeps only the rows whose RefrencedId lies within five of the current
                    // maximum; after a reset to 0 the bound is -5.
                    var deleted4 = db.OrderDetailCouponCalculation.Where(q => q.RefrencedId < max - 5);
                    if (deleted4 != null && deleted4.Any())
                    {
                        db.OrderDetailCouponCalculation.RemoveRange(deleted4);
                    }

                    // A context opened just for this call is saved here, before it is disposed.
                    if (string.IsNullOrEmpty(tranName))
                        await db.SaveChangesAsync(token).ConfigureAwait(false);

                    // Set only when every step above succeeds; after an exception the caller sees
                    // the error in ret instead.
                    ret.value = max + 1;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {

                    // Only a context opened just for this call is disposed here, mirroring the
                    // save condition above.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync(nameof(GetNextRefrencedAsync)).ConfigureAwait(false);
                    }
                }
                return ret;

            }
        }




        /// <summary>
        /// Needs a transaction name, and it throws ArgumentNullException before the try block, so
        /// that error is neither logged nor placed in ret. Rows are only added to the context;
        /// nothing is saved here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<OrderDetailCouponCalculationBusiness> items, CancellationToken token, string tranName)
        {
            using (var jeager = new JaegerMonitor())
            {

                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                    throw new System.ArgumentNullException(nameof(tranName));

                try
                {

                    var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false); ;
                    // Maps the whole range with a fresh destination list, passing the repository's
                    // ContextGuid.
                    var data = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
                    await db.AddRangeAsync(data, token).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;

            }
        }








        /// <summary>
        /// Copies the same nine fields in each direction; the entity-to-business direction also
        /// stamps the context guid onto the result.
        /// </summary>
        private class mapper
            : IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation>,
              IItemAsyncMapper<OrderDetailCouponCalculation, OrderDetailCouponCalculationBusiness>
        {
            /// <summary>
            /// A null source gives a null result, and a supplied destination is filled in place
            /// rather than replaced. contextGuid, tranName and token are not used in this
            /// direction.
            /// </summary>
            public Task<OrderDetailCouponCalculation> MapAsync(string contextGuid, OrderDetailCouponCalculationBusiness source, OrderDetailCouponCalculation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new OrderDetailCouponCalculation();


                    destination.Guid = source.Guid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Quantity = source.Quantity;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.Modified = source.Modified;
                    destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;
                    destination.RowSum = source.RowSum;
                    destination.RefrencedId = source.RefrencedId;


                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Exceptions whose messages point to a cancelled operation or a closed
                    // connection are turned into OperationCanceledException without logging; any
                    // other exception is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Fills a business object, building a new one from contextGuid only when no
            /// destination is given.
            /// </summary>
            public Task<OrderDetailCouponCalculationBusiness> MapAsync(string contextGuid, OrderDetailCouponCalculation source, OrderDetailCouponCalculationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new OrderDetailCouponCalculationBusiness(contextGuid);

                    // Assigned even when a destination is passed in, so a reused object also ends
                    // up with the caller's context guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Quantity = source.Quantity;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.Modified = source.Modified;
                    destination.DicountCouponDetailGuid = source.DicountCouponDetailGuid;
                    destination.RowSum = source.RowSum;
                    destination.RefrencedId = source.RefrencedId;


                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// The cast selects the business-to-entity interface for the list extension, since the
            /// class implements both directions; the cancellation token is not passed on.
            /// </summary>
            public Task<List<OrderDetailCouponCalculation>> MapListAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculationBusiness> source, List<OrderDetailCouponCalculation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculation>)this, destination, tranName);
            }

            public Task<List<OrderDetailCouponCalculationBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailCouponCalculation> source, List<OrderDetailCouponCalculationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation in the entity-to-business direction, so each element goes
                // through the MapAsync overload above.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<OrderDetailCouponCalculation, OrderDetailCouponCalculationBusiness>)this, destination, tranName);
            }
        }

    }
}
