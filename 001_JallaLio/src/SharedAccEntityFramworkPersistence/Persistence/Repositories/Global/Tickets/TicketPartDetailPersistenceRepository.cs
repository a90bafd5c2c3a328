/*
 * Stores and loads ticket part detail rows, each linked to a master by MasterGuid and identified
 * by TargetGuid and TargetType. The save methods map business items to entities with the nested
 * mapper, get a database context by transaction name and call AddOrUpdateAsync keyed on
 * MasterGuid, TargetGuid and TargetType. GetAllAsync does the reverse: it queries the rows for one
 * master, maps each back and appends it to the master's detail list. A single mapper instance
 * serves both directions, and Dispose clears it. Every save method requires a non-empty
 * transaction name, while GetAllAsync also accepts an empty one and then disposes the context
 * itself.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Ticket;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global.Tickets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets
{
    internal partial class TicketPartDetailPersistenceRepository : PersistenceMasterRepositoryNoGuid<TicketPartDetailBusiness, TicketPartDetail>, ITicketPartDetailRepository
    {
        #region Prop&Ctor
        /// <summary>
        /// Set once by Dispose; GetAllAsync checks it before touching the database.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping directions return the same nested mapper object, which implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<TicketPartDetail, TicketPartDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TicketPartDetailBusiness, TicketPartDetail> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new();
        public TicketPartDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {

        }
        #endregion
        #region Save
        /// <summary>
        /// Batch save for the details of one master; every item is stored under the masterGuid
        /// argument, whatever MasterGuid the business item carried.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TicketPartDetailBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            // The context is looked up by transaction name, so a save cannot run without one.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using JaegerMonitor monitor = new(nameof(SaveAsync));

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty input returns an empty result before any mapping or context
                // lookup.
                if (items?.Any() != true)
                {
                    return res;
                }
                // All items are mapped first, in parallel through MapperUtilities, and only then
                // is the context fetched.
                var des = await MapToDatabase.MapListAsync(ContextGuid, items, tranName: tranName, token: token).ConfigureAwait(false);
                var dbcontext = await dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync)).ConfigureAwait(false);
                foreach (TicketPartDetail p in des)
                {
                    // Overwrites the mapped MasterGuid, so the key passed to AddOrUpdateAsync is
                    // masterGuid plus the row's target pair.
                    p.MasterGuid = masterGuid;
                    var saveRes = await dbcontext.AddOrUpdateAsync(p, p.MasterGuid, p.TargetGuid, p.TargetType).ConfigureAwait(false);
                    // Each row's outcome is merged into one result, so the caller sees every row's
                    // outcome in a single object.
                    res.AddReturnedValue(saveRes);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc, "");
                res.AddReturnedValue(exc, "");
            }
            return res;
        }

        /// <summary>
        /// Fills master's detail list from the database; rows are appended, so calling it twice on
        /// one master adds the rows twice.
        /// </summary>
        public async Task GetAllAsync(TicketPartBusiness master, CancellationToken token, string tranName)
        {
            // A cancelled token is also reported here as ObjectDisposedException, before any query
            // is made.
            if (this.IsDisposed || token.IsCancellationRequested)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using JaegerMonitor monitor = new(nameof(GetAllAsync));

            // With an empty tranName the holder supplies a context that the finally block
            // disposes.
            BaseModelContext cont = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync)).ConfigureAwait(false);
            Global_ModelContext context = (Global_ModelContext)cont;
            try
            {
                // Loads every detail row whose MasterGuid equals master.Guid in one query,
                // honouring token.
                var data = await context.TicketPartDetail.Where(x => x.MasterGuid == master.Guid).ToListAsync(token).ConfigureAwait(false);
                if (data?.Any() == true)
                {
                    foreach (TicketPartDetail row in data)
                    {
                        // Business objects get Context.Guid as their context id, while the save
                        // paths pass ContextGuid.
                        TicketPartDetailBusiness b = await MapFromDatabase.MapAsync(Context.Guid, row, tranName: tranName, token: token).ConfigureAwait(false);
                        await master.AddToDetailListAsync(b).ConfigureAwait(false);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Matches these two message texts and rethrows them as OperationCanceledException,
                // so callers handle them like a cancellation and they are not logged.
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc, "");
                throw;
            }
            finally
            {
                // A context tied to a named transaction is left open for that transaction; only
                // the one fetched without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Safe to call repeatedly: the flag is set before the mapper is released and base.Dispose
        /// runs, and any exception is logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }


        #endregion

        #region Not Implemented

        /// <summary>
        /// Forwards to the overload without tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TicketPartDetailBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        /// <summary>
        /// Single-item save; unlike the batch version it keeps the item's own MasterGuid, and it
        /// rethrows failures after logging them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TicketPartDetailBusiness item, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new(nameof(SaveAsync));

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // The argument check runs after the monitor is created but before the try, so the
            // ArgumentNullException reaches the caller unlogged.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync)).ConfigureAwait(false);
                Global_ModelContext context = (Global_ModelContext)dbcontext;
                TicketPartDetail p = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                // Adds or updates the row matched by MasterGuid, TargetGuid and TargetType.
                var res = await context.AddOrUpdateAsync(p, p.MasterGuid, p.TargetGuid, p.TargetType).ConfigureAwait(false);
                ret.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc, "");
                // The exception is recorded in ret and then rethrown, so ret is not returned on
                // failure.
                ret.AddReturnedValue(exc);
                throw;
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TicketPartDetailBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        /// <summary>
        /// Saves items one at a time through the single-item SaveAsync, each under its own
        /// MasterGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TicketPartDetailBusiness> items, CancellationToken token, string tranName)
        {

            using JaegerMonitor monitor = new(nameof(SaveRangeAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                if (items?.Any() == true)
                {
                    // Because SaveAsync rethrows, the first failure ends the loop: with five items
                    // and the third failing, two results and the exception are recorded and items
                    // four and five are skipped.
                    foreach (TicketPartDetailBusiness row in items)
                    {
                        var res = await SaveAsync(row, token, tranName).ConfigureAwait(false);
                        ret.AddReturnedValue(res);
                    }
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        #endregion
        /// <summary>
        /// Copies only MasterGuid, TargetGuid and TargetType between the entity and business types,
        /// in both directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<TicketPartDetailBusiness, TicketPartDetail>, IItemAsyncMapper<TicketPartDetail, TicketPartDetailBusiness>
        {
            /// <summary>
            /// A null source yields a completed task holding null; otherwise the given destination
            /// is filled in place, or a new entity when none is passed.
            /// </summary>
            public Task<TicketPartDetail> MapAsync(string contextGuid, TicketPartDetailBusiness source, TicketPartDetail destination = null,
                                            string tranName = "", CancellationToken token = default(CancellationToken))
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
                        destination = new TicketPartDetail();
                    }
                    destination.MasterGuid = source.MasterGuid;
                    destination.TargetGuid = source.TargetGuid;
                    destination.TargetType = source.TargetType;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            /// <summary>
            /// Entity to business mapping; a new business object is built with contextGuid, and
            /// ContextGuid is also set on a destination passed in by the caller.
            /// </summary>
            public Task<TicketPartDetailBusiness> MapAsync(string contextGuid, TicketPartDetail source, TicketPartDetailBusiness destination = null,
                                                                    string tranName = "", CancellationToken token = default(CancellationToken))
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
                        destination = new TicketPartDetailBusiness(contextGuid);
                    }
                    destination.MasterGuid = source.MasterGuid;
                    destination.TargetGuid = source.TargetGuid;
                    destination.TargetType = source.TargetType;
                    destination.ContextGuid = contextGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }

            /// <summary>
            /// List mapping goes through MapperUtilities, which calls this mapper's MapAsync for
            /// each item with at most 20 tasks at a time.
            /// </summary>
            public Task<List<TicketPartDetail>> MapListAsync(string contextGuid, IEnumerable<TicketPartDetailBusiness> source, List<TicketPartDetail> destination = null,
                                                                                                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName, maxParalelAsyncTasks: 20);
            }

            /// <summary>
            /// Same helper in the database-to-business direction, with the same limit of 20
            /// parallel tasks.
            /// </summary>
            public Task<List<TicketPartDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketPartDetail> source, List<TicketPartDetailBusiness> destination = null,
                                                                                                                    string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
        }
    }
}
