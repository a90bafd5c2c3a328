/*
 * Persists tasks. SaveAsync gives a new task a guid, maps it to its database entity, upserts it by
 * guid, and then saves the task's cashier list through a TaskCashierRelationPersistenceRepository
 * built over the same ContextHolder. GetNextId2Async derives the next Id2 from the largest
 * positive Id2 stored. A private mapper converts in both directions, serializing MetaData to JSON
 * on the way out and parsing it on the way in. Dispose tears down the mapper and the owned
 * relation repository, and each operation given an empty transaction name disposes the context it
 * fetched.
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
using Microsoft.EntityFrameworkCore;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.tasks
{
    internal class TaskPersistenceRepository : PersistenceRepository<TaskBusiness, TaskClass>, ITaskRepository
    {
        /// <summary>
        /// Owned by this repository: created in the constructor and disposed, then cleared, in
        /// Dispose.
        /// </summary>
        private TaskCashierRelationPersistenceRepository _cashierTask;

        /// <summary>
        /// Both report true unconditionally; the mapper copies Status and Modified in each
        /// direction.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }



        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<TaskClass, TaskBusiness> MapFromDatabase { get { return Mapper; } }

        public override IItemAsyncMapper<TaskBusiness, TaskClass> MapToDatabase { get { return Mapper; } }

        private mapper Mapper { get; set; } = new mapper();

        public TaskPersistenceRepository(ContextHolder db) : base(db)
        {
            _cashierTask = new TaskCashierRelationPersistenceRepository(db);
        }

        /// <summary>
        /// Guarded by IsDisposed so a repeated call does nothing. The relation repository is
        /// released before the base dispose, and any exception is logged and swallowed.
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
                _cashierTask?.Dispose();
                _cashierTask = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }


        /// <summary>
        /// The item and its CashierList must be non-null: there is no null check, so a null item
        /// throws at the guid test and is logged and rethrown. The task row is written first, and
        /// its cashier relations are written only when that upsert reports no error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TaskBusiness item, CancellationToken token, string tranName)
        {/*#(GC)A.0028*/
            using (JaegerMonitor monitor = new JaegerMonitor(60000))

            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                Global_ModelContext _dbcontext = null;
                try
                {
                    _dbcontext = await dbContext.GetContextAsync(tranName, 60000)/*#(GC)A.031*/
                                   .ConfigureAwait(false) as Global_ModelContext;

                    // The guid is written onto the caller's object before mapping, so the entity
                    // carries it and the caller can read the generated guid after the save.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    var newItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token)/*#(GC)A.032*/
                                  .ConfigureAwait(false);

                    ret.AddReturnedValue(await _dbcontext.AddOrUpdateAsync(newItem, newItem.Guid)/*#(GC)A.033*/
                                                    .ConfigureAwait(false));
                    // Skipping the relations on an error still runs the finally block, which
                    // disposes a context owned by this call.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // The relations reuse the transaction name. With an empty name, each relation
                    // save fetches and disposes its own context, separate from the one used for
                    // the task row. SaveRangeAsync keeps its exceptions inside its result, so a
                    // failing relation reaches the caller as an error in ret, not as an exception.
                    ret.AddReturnedValue(await _cashierTask.SaveRangeAsync(item.CashierList.ToList(), token, tranName)/*#(GC)A.034*/
                                .ConfigureAwait(false));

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
        /// Returns one more than the largest positive Id2 in Tasks, or 1 when there is none; rows
        /// with zero or negative Id2 are ignored.
        /// </summary>
        public async Task<int> GetNextId2Async(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(60000))

            {
                // The context is fetched outside the try block, so a failure here escapes without
                // being logged and without the finally block running.
                var _dbcontext = await dbContext.GetContextAsync(tranName, 60000)/*#(GC)A.018*/
                                   .ConfigureAwait(false) as Global_ModelContext;

                try
                {
                    int id = 0;

                    var query = _dbcontext.Tasks.Where(q => q.Id2 > 0);
                    // Any is checked first because Max over an empty sequence of int throws
                    // instead of returning zero.
                    if (query != null && query.Any())
                    {
                        id = query.Max(q => q.Id2);
                    }
                    // For stored Id2 values 3, 7 and -1 the filter keeps 3 and 7, Max gives 7, and
                    // the result is 8. An empty table gives 0 + 1 = 1.
                    id += 1;
                    return id;



                }
                catch (OperationCanceledException) { throw; }/*#(GC)A.019*/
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
                finally
                {
                    // Only a context fetched without a transaction name is disposed here; a named
                    // one stays open for the transaction's other work.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await _dbcontext.DisposeAsync().ConfigureAwait(false);

                    }


                }
            }
        }































        #region Fill Repository 



        /// <summary>
        /// Converts between TaskBusiness and TaskClass field by field; it keeps no state, so one
        /// instance serves both directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<TaskBusiness, TaskClass>
        , IItemAsyncMapper<TaskClass, TaskBusiness>
        {


            /// <summary>
            /// Business-to-database direction. A null source yields null. MetaData is stored as a
            /// JSON string, while ContextGuid, ChangeStatus and CashierList are not carried onto
            /// the entity.
            /// </summary>
            public Task<TaskClass> MapAsync(string contextGuid, TaskBusiness source, TaskClass destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new TaskClass();
                        }
                        destination.Guid = source.Guid;
                        destination.Title = source.Title;
                        destination.DateM = source.DateM;
                        destination.CashierGuid = source.CashierGuid;
                        destination.StartDate = source.StartDate;
                        destination.EndDate = source.EndDate;

                        destination.StatusId = source.StatusId;

                        destination.Description = source.Description;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.Id2 = source.Id2;

                        destination.MetaData = Json.ToStringJson(source.MetaData);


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

            /// <summary>
            /// Database-to-business direction. A missing destination is created with the context
            /// guid, and ContextGuid is assigned even on a supplied destination.
            /// </summary>
            public Task<TaskBusiness> MapAsync(string contextGuid, TaskClass source, TaskBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new TaskBusiness(contextGuid);
                        }

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.CashierGuid = source.CashierGuid;
                        destination.DateM = source.DateM;

                        destination.StartDate = source.StartDate;
                        destination.EndDate = source.EndDate;
                        destination.Title = source.Title;
                        destination.StatusId = source.StatusId;

                        destination.Description = source.Description;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Id2 = source.Id2;

                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        // An empty stored string leaves MetaData as it was, null on a new object
                        // or the earlier value on a supplied destination.
                        if (!string.IsNullOrEmpty(source.MetaData))
                        {
                            destination.MetaData = Json.FromJson<PacketParser.Entities.MetaData.TaskMetaData>(source.MetaData);
                        }
                        // Marks the loaded object as unchanged, so it starts out matching the
                        // stored row.
                        destination.ChangeStatus = EntityChangeSt.NotChanged;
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






            /// <summary>
            /// Both list methods hand the work to MapperUtilities.MapListAsync, which uses this
            /// mapper for each element.
            /// </summary>
            public Task<List<TaskClass>> MapListAsync(string contextGuid, IEnumerable<TaskBusiness> source, List<TaskClass> destination = null, string tranName = "", CancellationToken token = default)/*#(GC)A.026*/
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TaskBusiness>> MapListAsync(string contextGuid, IEnumerable<TaskClass> source, List<TaskBusiness> destination = null, string tranName = "", CancellationToken token = default)/*#(GC)A.029*/
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }




            #endregion
        }
    }
}
