/*
 * Reads and saves depots through an Entity Framework context from the ContextHolder, converting
 * between the Depot row and the DepotBusiness object. One nested mapper handles both directions.
 * Lookups find a depot by exact name or list all depots, optionally filtered by status; without a
 * transaction name they dispose their context when done. Saving requires a transaction name:
 * SaveAsync maps each depot to a row and writes it with AddOrUpdateAsync, keyed by the depot's
 * Guid, and SaveRangeAsync repeats that for each item. Both mapping directions raise Modified to
 * no earlier than twenty years before the current time.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
namespace JallaLio.Persistence.Repositories
{
    internal class DepotPersistenceRepository : PersistenceSyncRepository<DepotBusiness, Depot>, IDepotRepository
    {

        #region Attribute

        /// <summary>
        /// This single mapper instance backs MapFromDatabase and MapToDatabase, and GetAllAsync
        /// also calls it directly. Dispose sets it to null, so no method should run after Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructor
        internal DepotPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        #endregion


        #region Functions
        /// <summary>
        /// Returns the first depot whose Name equals name exactly, or null when no row matches,
        /// because the mapper turns a null row into null.
        /// </summary>
        public async Task<DepotBusiness> GetByNameAsync(string name, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            using (var l_oJaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    var result = await context.Depot.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, result, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (ThreadAbortException)
                {
                    // A thread abort is rethrown without logging, as cancellation is.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {

                    // A user cancel or a closed connection, recognised by these two provider
                    // messages, is rethrown as an OperationCanceledException and is not logged.
                    if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
                finally
                {
                    // Only a context obtained without a transaction name is disposed; a context
                    // belonging to a transaction is not disposed here.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the depot and inserts or updates it by its Guid within the named transaction. An
        /// empty tranName throws before any database access.
        /// </summary>
        // The database holds no cache of its own, so there is nothing to reset here; the cache layer resets its copy.
        public void ResetCache(CancellationToken token, string tranName) { }
        /// <summary>
        /// Maps item to a Depot row, then inserts or updates the row by item.Guid inside the named
        /// transaction. The outcome is returned wrapped in a ReturnedSaveFuncInfo.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(DepotBusiness item, CancellationToken token, string tranName)
        {
            using (var l_oJaegerMonitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                // This check sits before the try, so an empty name throws ArgumentNullException
                // without being logged.
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {

                    var loader = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var context = (Acc_ModelContext)loader;
                    // A null item maps to null and then fails on item.Guid. That failure is caught
                    // below, logged and rethrown.
                    var mapped = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(mapped, item.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    // The exception is added to ret and then rethrown, so the caller receives the
                    // exception, not ret.
                    WebErrorLog.Instance.StartLog(Ex);
                    ret.AddReturnedValue(Ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Unlike SaveAsync, this method does not rethrow failures. The loop stops at the first
        /// failing item, and the exception is logged and added to the result. Results already
        /// gathered for earlier items are returned along with it. Cancellation is caught the same
        /// way, because there is no separate OperationCanceledException clause.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DepotBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var l_oJaegerMonitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A null items sequence throws here and is handled by the same catch, which
                    // returns a result carrying the exception.
                    foreach (var item in items)
                    {
                        // Items are saved one after another; each save is awaited before the next
                        // starts.
                        ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception Ex)
                {
                    WebErrorLog.Instance.StartLog(Ex);
                    ret.AddReturnedValue(Ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Lists all depots when status is null, or only those whose Status equals status, mapped
        /// to business objects tagged with ContextGuid. This method does not use the monitor scope
        /// that the other methods use.
        /// </summary>
        public override async Task<IEnumerable<DepotBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)db;
            try
            {
                // The status filter is composed on the IQueryable, so it becomes part of the
                // database query rather than an in-memory filter.
                IQueryable<Depot> result = context.Depot;
                if (status != null)
                {
                    result = result?.Where(q => q.Status == status);
                }
                // The query is read only while the mapper walks it, so mapping has to finish here,
                // before the finally block disposes a context that has no transaction name.
                return await Mapper.MapListAsync(ContextGuid, result, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception Ex)
            {
                if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(Ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        #endregion

        #region Mapper
        public override IItemAsyncMapper<Depot, DepotBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<DepotBusiness, Depot> MapToDatabase { get => Mapper; }
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeated calls return early, and errors during disposal are logged and not rethrown.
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
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex);
            }
        }
        /// <summary>
        /// Copies the depot fields one by one in each direction, and both directions apply the same
        /// limit to Modified.
        /// </summary>
        private class mapper : IItemAsyncMapper<DepotBusiness, Depot>, IItemAsyncMapper<Depot, DepotBusiness>
        {


            public Task<Depot> MapAsync(string contextGuid, DepotBusiness source, Depot destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var l_oJaegerMonitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);

                        }
                        if (destination == null)
                        {
                            destination = new Depot();
                        }
                        destination.Description = source.Description;
                        destination.NegativeAmount = source.NegativeAmount;
                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.Guid = source.Guid;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        // A Modified value older than twenty years before now is raised to that
                        // point. For example, a default DateTime.MinValue becomes DateTime.Now
                        // minus twenty years, while a recent value is kept as is.
                        destination.Modified = source.Modified < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : source.Modified;
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception Ex)
                    {
                        if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(Ex);
                        throw;
                    }
                }
            }


            public Task<DepotBusiness> MapAsync(string contextGuid, Depot source, DepotBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var l_oJaegerMonitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);

                        }
                        if (destination == null)
                        {
                            // A new business object starts with contextGuid. ContextGuid is
                            // assigned again below so that a reused destination also takes the new
                            // context.
                            destination = new DepotBusiness(contextGuid);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.Description = source.Description;
                        destination.NegativeAmount = source.NegativeAmount;

                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.Guid = source.Guid;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        // This applies the same limit as the to-entity direction, so reading a row
                        // whose Modified is older than twenty years yields the limit instead of
                        // the stored value.
                        destination.Modified = source.Modified < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : source.Modified;
                        return Task.FromResult(destination);

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception Ex)
                    {
                        if (Ex.Message.Contains("Operation cancelled by user.") || Ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(Ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Both list overloads hand the work to MapperUtilities with this mapper as the
            /// per-item converter, passing source, contextGuid, destination and tranName.
            /// </summary>
            public Task<List<Depot>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<Depot> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<Depot> source, List<DepotBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }//End Of Class
}//End Of Namespace
