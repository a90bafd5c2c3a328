/*
 * Replaces the word-index rows of a set of entities in one SQLite table, where each row pairs a
 * word id with an entity Guid. The dictionary overload flattens an entity-to-word-ids map into
 * rows and passes them to the list overload. The list overload holds the shared database semaphore
 * while it deletes every existing row for the entities involved and inserts the new rows, all
 * inside one transaction. Subclasses supply only the table name and two mappers, and the
 * connection and web context come from the constructor. Dispose marks the repository disposed, so
 * later saves throw, and closes the connection on a background task.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Indexes
{
    public abstract class IxPersistenceRepository<U> : IIxRepository where U : class, IIndexEntity, new()
    {
        /// <summary>
        /// Dispose(bool) sets this to null, so SaveListAsync relies on its IsDisposed check to
        /// avoid using it afterwards.
        /// </summary>
        SQLite.SQLiteAsyncConnection AsyncConnection;


        public bool IsDisposed { get; private set; }
        public PacketParser.Entities.WebContextHolder Context { get; private set; }

        /// <summary>
        /// Each row built by the dictionary overload is given this value, and reading it throws if
        /// Context is null.
        /// </summary>
        public string ContextGuid { get { return Context.Guid; } }

        /// <summary>
        /// The name is concatenated straight into the delete and insert SQL. The insert gives no
        /// column list, so the table's columns must be in the order word id, then entity Guid.
        /// </summary>
        protected abstract string TableName { get; }
        public IxPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            AsyncConnection = asyncConnection;
            Context = context;
        }

        /// <summary>
        /// Empty input, or input holding only null items, returns an empty result without touching
        /// the database; failures are logged and added to the result rather than thrown.
        /// </summary>
        /// <summary>
        /// The map holds, per entity Guid, the ids of the words it is indexed under; each pair
        /// becomes one index row.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName, CancellationToken token)
        {
            // A null map or a null word set counts as empty. For example, {g1:{3,7}, g2:{}} yields
            // the rows (3,g1) and (7,g1). g2 produces no row, so its old rows are not deleted,
            // because deletion only covers Guids that appear in rows.
            var rows = (lst ?? new Dictionary<Guid, HashSet<int>>())
                .SelectMany(p => (p.Value ?? new HashSet<int>()).Select(w => new IndexEntityBusiness(ContextGuid) { EntityGuid = p.Key, WordId = w }))
                .ToList();
            return SaveListAsync(rows, 10, tranName, token);
        }

        public async Task<ReturnedSaveFuncInfo> SaveListAsync(IEnumerable<IndexEntityBusiness> e, short tryCount, string tranName, CancellationToken token)
        {
            // Records the last step reached so that the error log message can report it.
            int Line = 0;
            var ret = new ReturnedSaveFuncInfo();
            
            // The check runs before the try, so a disposed repository throws to the caller instead
            // of having the exception added to the result.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
           
            using var monitor = new JaegerMonitor("SaveListAsync");
            
            Stopwatch sw;
            
            sw = Stopwatch.StartNew();
            var locked = false;
            try
            {
                // The semaphore is shared, so saves from every repository holding it run one at a
                // time. If the token is cancelled, the wait throws into the catch below while
                // locked is still false.
                await Locks.DbSemaphore.WaitAsync(token);
                locked = true;
                // The filter is lazy and is evaluated again on each enumeration: by Any, by the
                // Guid list and by the insert loop.
                e = e?.Where(item => item != null);
                Line = 3;


                // On this early return the finally block still releases the semaphore.
                if (!(e?.Any() ?? false))
                {
                    return ret;

                }
                Line = 4;
                // Distinct puts each Guid into the delete lists only once. Evaluation is deferred
                // until the transaction runs.
                var entities = e.Select(p => p.EntityGuid).Distinct();

                Line = 6;


                Line = 7;
                // Deletes and inserts share one transaction, so if any statement throws it is
                // rolled back and the exception reaches the catch. Deleting first keeps the new
                // rows from being removed.
                await AsyncConnection.RunInTransactionAsync(tran =>
                {
                    List<string> IdsToDelete = new List<string>();
                    foreach (var item in entities)
                    {
                        IdsToDelete.Add($"'{item}'");
                            // A batch is flushed once it exceeds 100, so full batches hold 101
                            // Guids. For example, 250 Guids give deletes of 101 and 101, then 48
                            // at the final flush.
                            if (IdsToDelete.Count > 100)
                            {
                                tran.Execute("Delete from " + TableName + " where EntityGuid in (" + string.Join(",", IdsToDelete) + ") ");
                                Line = 8;
                                IdsToDelete = new List<string>();
                                Line = 9;
                            }
                    }
                        // Flushes the Guids left over after the last full batch.
                        if (IdsToDelete.Count > 0)
                        {
                            tran.Execute("Delete from " + TableName + " where EntityGuid in (" + string.Join(",", IdsToDelete) + ") ");
                            Line = 10;
                            IdsToDelete = new List<string>();
                            Line = 11;
                        }

                        // Every item is inserted as given, so duplicate pairs in the input become
                        // duplicate rows.
                        foreach (var item in e)
                        {
                            tran.Execute($"Insert into {TableName} Values ({item.WordId},'{item.EntityGuid}' )");
                        }
                    });

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"The Line Numebr Is {Line}", "SaveListAsync", @"D:\Projects\IXRIVAN\WebService_Team\WebService\SharedEntityCache\Persistence\Repository\Indexes\IxPersistenceRepository.cs", 80);
                // Failures, cancellation included, are returned in ret rather than thrown, so
                // callers must inspect the result.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Releases the semaphore only if this call acquired it.
                if (locked) Locks.DbSemaphore.Release();
            }
            sw.Stop();
            return ret;
        }

        /// <summary>
        /// IsDisposed is set before Dispose(true) runs, so a repeated call returns at once.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Dispose(true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Closing runs on a thread-pool task that is not awaited, so Dispose returns before the
        /// connection is closed. The catch sees only errors from scheduling the task.
        /// </summary>
        public virtual void Dispose(bool isDisposing)
        {
            try
            {
                Task.Run(() =>
                {
                    AsyncConnection.CloseAsync();
                    AsyncConnection = null;
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            };
        }
        /// <summary>
        /// Each subclass returns a mapper between IndexEntityBusiness and its own row type U.
        /// </summary>
        protected abstract IItemAsyncMapper<IndexEntityBusiness, U> MapperToDatabase{get;}
        protected abstract IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T { get; }

    }
}
