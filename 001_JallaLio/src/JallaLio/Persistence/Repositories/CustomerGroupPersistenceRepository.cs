/*
 * Reads and writes customer-group rows, copying between the stored CustomerGroup entity and the
 * CusGroupBusiness object through one nested mapper instance. Each operation asks the
 * ContextHolder given to the base class for a database context by transaction name. The two read
 * methods dispose that context themselves only when no transaction name is given. The save methods
 * demand a name and leave the context open for the rest of that transaction. SaveRangeAsync pushes
 * items one at a time through SaveAsync and gathers every outcome into a single
 * ReturnedSaveFuncInfo, while errors are logged to WebErrorLog and two known error messages become
 * OperationCanceledException.
 */
using JallaLio.Entities;
using JallaLio.Model;

using EntityCache.Business;
using EntityCache.Core.Repository;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class CustomerGroupPersistenceRepository : PersistenceSyncRepository<CusGroupBusiness, CustomerGroup>,
       ICustomerGroupRepository
    {
        #region Fileds & Properties
        /// <summary>
        /// Guards Dispose, so that a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A single object implements every mapping direction. Dispose sets it to null, so after
        /// disposal MapFromDatabase and MapToDatabase return null and any mapping call throws
        /// NullReferenceException.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        /// <summary>
        /// Both properties return the same mapper, exposed through the interface for each
        /// direction.
        /// </summary>
        public override IItemAsyncMapper<CustomerGroup, CusGroupBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<CusGroupBusiness, CustomerGroup> MapToDatabase => this.Mapper;

        /// <summary>
        /// Both flags are true, which matches the Status field filtered in CountInGroupActiveAsync
        /// and the Modified stamp set in SaveAsync.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        /// <summary>
        /// The base keeps the holder, reachable below as this.dbContext, and every method asks it
        /// for a context by transaction name.
        /// </summary>
        public CustomerGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Looks up the first group whose Name equals the argument exactly. When no row matches,
        /// the mapper receives null and returns null, so the caller gets null rather than an
        /// exception.
        /// </summary>
        public async Task<CusGroupBusiness> GetAsync(string name, CancellationToken token, string tranName) //-V3009
        {
            using JaegerMonitor windowTime = new("GetAsync");
            // The cast and the context request sit outside the try, so a failure here is neither
            // logged nor followed by disposal.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // There is no ordering, so if several groups share a name, the database decides
                // which one comes back.
                var returnValue = await dbContext.Customers_group
                    .FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);

                // Passing a null destination makes the mapper build a new business object carrying
                // this repository's ContextGuid.
                var businessvalue = await MapFromDatabase.MapAsync(ContextGuid, returnValue, null, tranName, token).ConfigureAwait(false);
                return businessvalue;
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through untouched and is not logged.
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts are rethrown as a plain OperationCanceledException, so
                // callers see a cancellation instead of a failure and nothing is logged. The new
                // exception does not carry the original one.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                // Any other error is logged under the method name and rethrown with its original
                // stack.
                WebErrorLog.Instance.StartLog(ex, "", "GetAsync");
                throw;
            }
            finally
            {
                // With no transaction name, the context exists only for this call and is disposed
                // here. With a name, it stays open for later operations in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync("GetAsync").ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Counts the customers of one group whose Status is true. For example, a group holding
        /// five customers of which three are active returns 3.
        /// </summary>
        public async Task<int> CountInGroupActiveAsync(Guid selectedGroupGuid, CancellationToken token, string tranName)
        {
            using JaegerMonitor windowTime = new("CountInGroupActiveAsync");
            // تزریق نمونه کانتکت وابسته به درخواست
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // ToList loads every matching row, and Count is then taken in memory.
                var returnValue = dbContext.Customers
                    .Where(p => p.GroupGuid == selectedGroupGuid && p.Status)
                    .ToList()
                    .Count;

                return returnValue;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex, "", "CountInGroupActiveAsync");
                throw;
            }
            finally
            {
                // Uses the same rule as GetAsync: the context is disposed only when this call
                // opened it without a transaction name.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync("CountInGroupActiveAsync").ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// A null or empty transaction name throws ArgumentNullException before any context is
        /// requested, so every save runs inside a named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CusGroupBusiness item, CancellationToken token, string tranName)
        {
            // نام تراکنش برای هر کانتکت
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using JaegerMonitor windowTime = new("SaveAsync");

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // تزریق نمونه کانتکت وابسته به درخواست
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // Uses local time and writes onto the caller's item, so after the call
                // item.Modified shows the save time and any value the caller set is lost.
                item.Modified = DateTime.Now;
                // The business object is copied field by field into a new CustomerGroup entity.
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // Whether a row is inserted or updated is decided by the entity's Guid. The
                // returned value is added to ret.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(dbItem, dbItem.Guid).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the read methods, there is no message matching here: every error other
                // than a cancellation is logged and rethrown.
                WebErrorLog.Instance.StartLog(ex, "", "SaveAsync");

                ret.AddReturnedValue(ex);
                throw;
            }

            return ret;
        }


        /// <summary>
        /// Saves items in order through SaveAsync under one transaction name. The first failure
        /// ends the loop; the exception is logged and stored in ret, and the method returns
        /// normally instead of throwing. For example, with three items where the second fails, ret
        /// holds the first item's result and the exception, and the third item is never tried.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusGroupBusiness> items, CancellationToken token, string tranName)
        {
            // نام تراکنش برای هر کانتکت
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // A null items sequence throws here and is caught below like any other failure. An
                // empty sequence returns an empty ret.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await this.SaveAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Idempotent through IsDisposed. The flag is set before base.Dispose runs, so if that
        /// throws, the error is logged and swallowed and later calls do not try again.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed) return;

                this.IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region not use methods
        /// <summary>
        /// Writes WebCusGroup items directly. Values are copied as given, including Modified, which
        /// is not stamped here. Errors are recorded in the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebCusGroup> items, CancellationToken token, string tranName)
        {
            using JaegerMonitor windowTime = new("SaveRangeAsync");

            var retHolder = new ReturnedSaveFuncInfo();
            // نام تراکنش برای هر کانتکت
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                // تزریق نمونه کانتکت وابسته به درخواست
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // The element type selects the WebCusGroup-to-CustomerGroup mapping.
                var dbItems = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
                // If mapping yields nothing, an empty result comes back and no context write
                // happens.
                if (dbItems == null || !dbItems.Any())
                {
                    return retHolder;
                }

                foreach (var item in dbItems)
                {
                    // This call passes the token to AddOrUpdateAsync, which SaveAsync does not do.
                    retHolder.AddReturnedValue(await dbContext.AddOrUpdateAsync(item, token, item.Guid).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                retHolder.AddReturnedValue(ex);
            }

            return retHolder;
        }
        #endregion 

        #region Custom Mapper Class
        /// <summary>
        /// Three one-way copies of the same fifteen fields, done synchronously and wrapped in
        /// completed tasks. A new column has to be added to all three MapAsync methods, or one
        /// direction silently drops it.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<CusGroupBusiness, CustomerGroup>,
            IItemAsyncMapper<CustomerGroup, CusGroupBusiness>,
            IItemAsyncMapper<WebCusGroup, CustomerGroup>
        {
            public Task<CustomerGroup> MapAsync(string contextGuid, CusGroupBusiness source, CustomerGroup destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a completed task with a null result rather than an
                    // exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten in place and returned. Otherwise a new
                    // entity is created.
                    destination ??= new CustomerGroup();

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status        = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid  = source.TafsilGroupGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Type = source.Type;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Only assignments run here, but the message-to-cancellation rule matches the
                    // repository methods.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
                }
            }
            public Task<CusGroupBusiness> MapAsync(string contextGuid, CustomerGroup source, CusGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid is set again on the next line, so a destination passed in by the
                    // caller also takes the current context.
                    destination ??= new CusGroupBusiness(contextGuid);
                    
                    destination.ContextGuid       = contextGuid;
                    destination.Description       = source.Description;
                    destination.Name              = source.Name;                   
                    destination.Special           = source.Special;
                    destination.Status            = source.Status;
                    destination.MoeinDefaultGuid  = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid   = source.TafsilGroupGuid;
                    destination.Guid              = source.Guid;
                    destination.Modified          = source.Modified;
                    destination.ServerStatus      = source.ServerStatus;
                    destination.DeliveryId        = source.DeliveryId;
                    destination.DeliveryMessage   = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Type = source.Type;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
                }
            }
            /// <summary>
            /// Copies the same fields as the business-to-entity direction, starting from the
            /// web-side type.
            /// </summary>
            public Task<CustomerGroup> MapAsync(string contextGuid, WebCusGroup source, CustomerGroup destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new CustomerGroup();

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Type = source.Type;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
                }
            }

            /// <summary>
            /// Each list overload passes this instance to MapperUtilities, so the per-item MapAsync
            /// that matches the element type does the copying.
            /// </summary>
            public Task<List<CustomerGroup>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<CustomerGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerGroup> source, List<CusGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<CustomerGroup>> MapListAsync(string contextGuid, IEnumerable<WebCusGroup> source, List<CustomerGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
