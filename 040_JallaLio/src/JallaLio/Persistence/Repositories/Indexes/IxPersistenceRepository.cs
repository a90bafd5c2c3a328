/*
 * Rebuilds word index rows for a batch of entities. SaveListAsync takes a map from entity Guid to
 * word ids and picks the index table from the entity type U. It registers the Guids through
 * StimulQueryBusiness, deletes that table's rows joined to those StimulQuery records, then stages
 * one new U per Guid and word id on the context. Results and errors are collected in a
 * ReturnedSaveFuncInfo instead of being thrown. Derived repositories supply the table name and the
 * mapper to U, and Dispose releases the shared ContextHolder once.
 */
using JallaLio.Entities.Indexes;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Base;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Base;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Enums;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Core;
using PacketParser.Entities.Indexes;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Message;
using PacketParser.Enums;
using PacketParser.Mapping;
using PacketParser.MessageBuilders.CommandResult;
using PacketParser.MessageBuilders.Messages;
using PacketParser.Messages.Context;
using PacketParser.Messages.GenericResultCode;
using PacketParser.Utils;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace JallaLio.Persistence.Repositories.Indexes
{
    /// <summary>
    /// Base for per-table index repositories; U needs a public parameterless constructor because
    /// SaveListAsync creates rows with new U().
    /// </summary>
    public abstract class IxPersistenceRepository<U> : IIxRepository where U : class, IIndexEntity, new()
    {
        #region Fields
        /// <summary>
        /// Source of both the database context and the WebContextHolder; Dispose sets it to null,
        /// after which Context and ContextGuid cannot be read.
        /// </summary>
        private ContextHolder dbContext;
        #endregion Fields
        private long _TotalElappsedTime;
        private int _TotalCount;
        #region Ctors
        public IxPersistenceRepository(ContextHolder dbContext)
        {
            this.dbContext = dbContext;
        }
        #endregion Ctors

        #region IDispose

        /// <summary>
        /// Lets Dispose run its body once; derived classes keep their own flag of the same name
        /// because this one is private.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Properties

        protected abstract string TableName { get; }
        /// <summary>
        /// Copies IndexEntityBusiness items into new IndexEntityBusiness instances through the
        /// nested mapper; each repository instance creates its own.
        /// </summary>
        protected IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T { get;  } = new mapper();
        /// <summary>
        /// Supplied by each derived repository; their implementations return null once they have
        /// been disposed.
        /// </summary>
        protected abstract IItemAsyncMapper<IndexEntityBusiness, U> MapperToDatabase { get; }
        public WebContextHolder Context => dbContext.Context;

        /// <summary>
        /// Passed to StimulQueryBusiness.SaveAsync as the context key when the Guids are saved.
        /// </summary>
        public string ContextGuid => Context.Guid;
        #endregion Properties

        /// <summary>
        /// Replaces the index rows of every Guid in lst: every key is deleted from the table, even
        /// one whose word set is null or empty, and only non-empty sets produce new rows.
        /// Exceptions raised inside the try are added to the returned ret rather than thrown.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("SaveListAsync");
            var line = 0;
            // One timeout value shared by getting the context and by the delete command.
            int _timeOut = 300000;
            // Awaited before the try, so a failure here propagates to the caller instead of being
            // added to ret.
            var c = await dbContext.GetContextAsync(tranName, _timeOut);
            // Times the whole attempt for the debug line written after the try, whether it
            // succeeded or failed.
            var sw = Stopwatch.StartNew();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string tableName = "";
                // The table is chosen from the concrete type of U. A type outside this chain
                // throws NotSupportedException, which the general catch records in ret and logs.
                if (typeof(U) == typeof(IxProductCodeField))
                {
                    tableName = "Acc_IxProductCodeField";
                }
                else
                    if (typeof(U) == typeof(IxProductAllFields))
                {
                    tableName = "Acc_IxProductAllFields";
                }
                else
                    if (typeof(U) == typeof(IxCustomerAllFields))
                {
                    tableName = "Acc_IxCustomerAllFields";
                }
                else
                    if (typeof(U) == typeof(IxProductDescField))
                {
                    tableName = "Acc_IxProductDescField";
                }
                else
                    if (typeof(U) == typeof(IxProductNameAndCodeField))
                {
                    tableName = "Acc_IxProductNameAndCodeField";
                }
                else
                    if (typeof(U) == typeof(IxProductNameField))
                {
                    tableName = "Acc_IxProductNameField";
                }
                else
                    if (typeof(U) == typeof(IxProductT1Field))
                {
                    tableName = "Acc_IxProductT1Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT2Field))
                {
                    tableName = "Acc_IxProductT2Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT3Field))
                {
                    tableName = "Acc_IxProductT3Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT4Field))
                {
                    tableName = "Acc_IxProductT4Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT5Field))
                {
                    tableName = "Acc_IxProductT5Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT6Field))
                {
                    tableName = "Acc_IxProductT6Field";
                }
                else
                    if (typeof(U) == typeof(IxProductT7Field))
                {
                    tableName = "Acc_IxProductT7Field";
                }
                else
                if (typeof(U) == typeof(IxProductT8Field))
                {
                    tableName = "Acc_IxProductT8Field";
                }
                else
                    throw new NotSupportedException();


                // Saves the Guids under this context. The returned m carries the reference id the
                // delete joins on, and an error result stops the method through
                // throwExceptionIfError.
                var m = await StimulQueryBusiness.SaveAsync(ContextGuid, lst.Keys);
                ret.AddReturnedValue(m);
                ret.throwExceptionIfError();

                var query = "";
                // Removes rows of the chosen table whose EntityGuid matches a StimulQuery row with
                // RefrencedId equal to m.value, so old index entries are cleared before the new
                // ones are staged.
                query = $"Delete {tableName} from {tableName} inner join StimulQuery on StimulQuery.Guid={tableName}.EntityGuid where StimulQuery.RefrencedId={m.value}";
                // Runs in the named transaction with the same timeout; an error result becomes an
                // exception that is caught below.
                ret.AddReturnedValue(await c.ExecuteNoneQueryAsync(query, transactionName: tranName, token: token, timeOut: _timeOut));
                ret.throwExceptionIfError();

                // For lst = {g1: {5, 7}, g2: {}} this builds two rows, (g1, 5) and (g1, 7). g2
                // adds none, though its old rows were still deleted above.
                List<U> lstData = new List<U>();
                foreach (var entityGuid in lst.Keys)
                {
                    // Null or empty word sets are skipped; being a HashSet, each set holds a given
                    // word id only once per Guid.
                    if (lst.TryGetValue(entityGuid, out HashSet<int> wordIds) && wordIds != null && wordIds.Any())
                    {
                        lstData.AddRange(wordIds.Select(q =>
                        {
                            var x = new U();
                            x.EntityGuid = entityGuid;
                            x.WordId = q;
                            return x;
                        }).ToList());
                    }
                }
                // Stages the rows on the context's set for U. With EF Core, AddRangeAsync only
                // marks them Added, and they are written when the context is saved.
                await c.Set<U>().AddRangeAsync(lstData, token);
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded in ret without writing an error log entry.
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                // Other failures, including NotSupportedException and errors raised by
                // throwExceptionIfError, are recorded and logged.
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
            }
            sw.Stop();
            // Prints -1 as the count when lst is null; in that case reading lst.Keys has already
            // thrown inside the try.
            WebErrorLog.Instance.Debug($"\nIndex save count:{lst?.Count() ?? -1} time:{sw.ElapsedMilliseconds}(ms)");
            return ret;
        }

        /// <summary>
        /// Idempotent: the first call disposes the context holder and drops it, later calls return
        /// at once, and exceptions are logged and swallowed.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Copies only EntityGuid and WordId between IndexEntityBusiness instances; backs
        /// MapperT_to_T.
        /// </summary>
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness>
        {
            /// <summary>
            /// A null source gives a completed task holding null. A given destination is filled in
            /// place; otherwise a new IndexEntityBusiness bound to contextGuid is created.
            /// Exceptions are logged and rethrown.
            /// </summary>
            public Task<IndexEntityBusiness> MapAsync(string contextGuid, IndexEntityBusiness source, IndexEntityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new IndexEntityBusiness(contextGuid);

                    destination.EntityGuid = source.EntityGuid;
                    destination.WordId = source.WordId;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Hands the sequence to MapperUtilities.MapListAsync with this mapper for each item
            /// and a threadCount of 20.
            /// </summary>
            public Task<List<IndexEntityBusiness>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source,
                List<IndexEntityBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                                this,  destination, tranName: tranName,threadCount:20);
            }
        }
    }
}
