/*
 * Persists task-to-cashier relation rows. SaveAsync maps a business relation to its database
 * entity through the private nested mapper and hands it to AddOrUpdateAsync with the task guid and
 * cashier guid. SaveRangeAsync saves a sequence by calling SaveAsync once per item, in order. A
 * single mapper instance serves both directions through MapFromDatabase and MapToDatabase, and
 * Dispose clears it. The transaction name selects the context from the shared ContextHolder; when
 * it is empty, each SaveAsync call disposes the context it fetched, so that context lives for one
 * item only.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using PacketParser.BusinessLayer;
using SharedAccEntityFramworkPersistence.Entities.Global.Tasks;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks;
using PacketParser.Mapping;
using PacketParser.Entities;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks
{
    /// <summary>
    /// Instances wrap the ContextHolder given by the caller; TaskPersistenceRepository builds one
    /// over its own holder, so both repositories draw contexts from the same source.
    /// </summary>
    public class TaskCashierRelationPersistenceRepository : PersistenceNoGuidRepository<TaskCashierRelationBusiness, TaskCashierRelation>
        , ITaskCashierRelationRepository
    {
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<TaskCashierRelation, TaskCashierRelationBusiness> MapFromDatabase { get { return Mapper; } }

        public override IItemAsyncMapper<TaskCashierRelationBusiness, TaskCashierRelation> MapToDatabase { get { return Mapper; } }

        /// <summary>
        /// Set to null by Dispose, after which MapFromDatabase and MapToDatabase both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TaskCashierRelationPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// IsDisposed is set before any teardown, so a second call returns at once; an exception
        /// from the base dispose is logged and swallowed, not rethrown.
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

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// A null item returns an empty result without fetching a context. Exceptions other than
        /// cancellation are logged, added to the result and then rethrown, so the caller receives
        /// them as exceptions and not inside the returned object.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TaskCashierRelationBusiness item, CancellationToken token, string tranName)
        {/*#(GC)A.0028*/
            using (JaegerMonitor monitor = new JaegerMonitor(60000))

            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                if (item == null)
                {
                    return ret;
                }
                Global_ModelContext _dbcontext = null;
                try
                {
                    _dbcontext = await dbContext.GetContextAsync(tranName, 60000)/*#(GC)A.031*/
                                   .ConfigureAwait(false) as Global_ModelContext;

                    var newItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token)/*#(GC)A.032*/
                                  .ConfigureAwait(false && string.IsNullOrEmpty(tranName));

                    // The task guid and cashier guid together identify the row passed to
                    // AddOrUpdateAsync, so a relation has no separate key of its own here.
                    ret.AddReturnedValue(await _dbcontext.AddOrUpdateAsync(newItem, newItem.TaskGuid, newItem.CashierGuid)/*#(GC)A.033*/
                                                    .ConfigureAwait(false && string.IsNullOrEmpty(tranName)));
                    // Returning here still runs the finally block, so a context owned by this call
                    // is disposed even on an error result.
                    if (ret.HasError)
                    {
                        return ret;
                    }


                }
                catch (OperationCanceledException) { throw; }/*#(GC)A.035*/
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    ret.AddReturnedValue(ex);
                    throw;
                }
                finally
                {
                    // A context fetched without a transaction name belongs to this call and is
                    // disposed here.
                    if (string.IsNullOrEmpty(tranName) && _dbcontext != null)
                    {
                        await _dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Items are saved one after another with the same transaction name. An error reported
        /// inside a returned result does not stop the loop. An exception, cancellation included, is
        /// caught here, logged and added to the result instead of propagating, and it ends the
        /// loop, so items saved before it stay saved. A null or empty sequence yields an empty
        /// result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TaskCashierRelationBusiness> items, CancellationToken token, string tranName)
        {/*#(GC)A.0040*/
            using (JaegerMonitor monitor = new JaegerMonitor(60000))

            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                if (items == null)
                {
                    return ret;
                }
                try
                {
                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                        {
                            ret.AddReturnedValue(await SaveAsync(item, token, tranName)/*#(GC)A.041*/
                                .ConfigureAwait(false));

                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }




















        #region Fill Repository 



        /// <summary>
        /// Copies only CashierGuid, TaskGuid and Type between the two shapes; it keeps no state, so
        /// one instance serves both directions and the list methods.
        /// </summary>
        private class mapper : IItemAsyncMapper<TaskCashierRelationBusiness, TaskCashierRelation>
        , IItemAsyncMapper<TaskCashierRelation, TaskCashierRelationBusiness>
        {
            /// <summary>
            /// Database-to-business direction. A null source yields null. A missing destination is
            /// created with the context guid, and ContextGuid is then assigned even on a supplied
            /// destination, so a reused object is moved to the new context.
            /// </summary>
            public Task<TaskCashierRelationBusiness> MapAsync(string contextGuid, TaskCashierRelation source, TaskCashierRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(60000))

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
                            destination = new TaskCashierRelationBusiness(contextGuid);
                        }

                        destination.ContextGuid = contextGuid;
                        destination.CashierGuid = source.CashierGuid;
                        destination.TaskGuid = source.TaskGuid;

                        destination.Type = source.Type;
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }/*#(GC)A.022*/
                    catch (Exception ex)
                    {
                        // These two messages are turned into OperationCanceledException so that
                        // callers handle them like cancellation; any other exception is logged and
                        // rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                            ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex, "");

                        throw;
                    }
                }
            }

            /// <summary>
            /// Business-to-database direction; a null source yields null, and the entity receives
            /// no context guid.
            /// </summary>
            public Task<TaskCashierRelation> MapAsync(string contextGuid, TaskCashierRelationBusiness source, TaskCashierRelation destination = null, string tranName = "", CancellationToken token = default)
            {/*#(GC)A.021*/
                using (JaegerMonitor monitor = new JaegerMonitor(60000))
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
                            destination = new TaskCashierRelation();
                        }
                        destination.CashierGuid = source.CashierGuid;
                        destination.TaskGuid = source.TaskGuid;

                        destination.Type = source.Type;


                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }/*#(GC)A.022*/
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                            ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }

                        WebErrorLog.Instance.StartLog(ex, "");

                        throw;
                    }
                }
            }

            public Task<List<TaskCashierRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<TaskCashierRelation> source, List<TaskCashierRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {/*#(GC)A.026*/
                // Delegates to MapperUtilities.MapListAsync, which receives this mapper for the
                // per-item mapping along with the destination list and transaction name.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<TaskCashierRelation>> MapListAsync(string contextGuid, IEnumerable<TaskCashierRelationBusiness> source, List<TaskCashierRelation> destination = null, string tranName = "", CancellationToken token = default)
            {/*#(GC)A.029*/
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }





            #endregion
        }
    }
}
