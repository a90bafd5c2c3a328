/*
 * Provides the shared base for word-index repositories, where each row of an index table pairs an
 * entity Guid with a word id and U is the row type of one such table. Derived classes supply a
 * table name and a mapper to U, while this base holds the ContextHolder, exposes its context and
 * Guid, and owns disposal. SaveListAsync is the write path. It registers the dictionary's entity
 * Guids through StimulQueryBusiness, deletes the index rows joined to that registration, then
 * stages one U per Guid and word id pair in the context. The nested mapper copies an
 * IndexEntityBusiness into another one bound to a given context Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Indexes;
using JallaLio.Entities.Global;
using JallaLio.Entities.Indexes;
using JallaLio.Model;
using Microsoft.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Global;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Indexes
{
    public abstract class IxPersistenceRepository<U> : IIxRepository
       where U : class, IIndexEntity, new()
    
    {
        /// <summary>
        /// Copies one IndexEntityBusiness into another; it is reached through MapperT_to_T.
        /// </summary>
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness>
        {
            public Task<IndexEntityBusiness> MapAsync(string contextGuid, IndexEntityBusiness source, IndexEntityBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    // A null source yields a null result even when a destination was passed in, so
                    // callers cannot count on getting their own destination object back.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
    
                    // Without a destination a new one is created for contextGuid; a destination
                    // that is passed in is overwritten in place and returned, and only EntityGuid
                    // and WordId change on it.
                    if (destination == null)
                    {
                        destination = new IndexEntityBusiness(contextGuid);
                    }

                    destination.EntityGuid = source.EntityGuid;

                    destination.WordId = source.WordId;
                    

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors whose message contains either text become OperationCanceledException,
                    // so callers handle them as cancellation rather than as logged faults; every
                    // other error is logged and then rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            
            /// <summary>
            /// Hands each item to this mapper through MapperUtilities; the token is not passed on.
            /// </summary>
            public Task<List<IndexEntityBusiness>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IndexEntityBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Set by the constructor and nulled by Dispose; Context and ContextGuid read through it,
        /// so they throw once the repository is disposed.
        /// </summary>
        private ContextHolder dbContext;

        /// <summary>
        /// Each derived repository supplies this to map IndexEntityBusiness to its own row type U.
        /// </summary>
        protected abstract IItemAsyncMapper<IndexEntityBusiness, U> MapperToDatabase { get; }
        protected IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness> MapperT_to_T { get; } = new mapper();


        public IxPersistenceRepository(ContextHolder dbContext)
        {
            this.dbContext = dbContext;
        }

        public WebContextHolder Context => dbContext.Context;
        public string ContextGuid => Context.Guid;

        private bool _isDisposed;
        /// <summary>
        /// Runs once: the flag is set before the holder is disposed, so a second call does nothing,
        /// even after a failed first attempt; exceptions are logged, not rethrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Derived classes return their table name here; SaveListAsync chooses its table from U and
        /// does not read this property.
        /// </summary>
        protected abstract string TableName { get; }

        /// <summary>
        /// Keys of lst are entity Guids and each value holds the word ids to index for that Guid.
        /// ret is returned only on success; on failure the error is added to ret and the exception
        /// is rethrown, so callers see exceptions rather than an error result.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            int line = 0;
            // Passed as the timeout both when getting the context and when running the delete
            // command below.
            int _timeOut = 300000;
            // The context is obtained before the try block, so a failure here is neither added to
            // ret nor logged by this method.
            var c = await dbContext.GetContextAsync(tranName, _timeOut).ConfigureAwait(false);

            var sw = System.Diagnostics.Stopwatch.StartNew();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                var tableName = "";
                // Maps U to its index table; any U not listed throws NotImplementedException,
                // which the general catch logs and rethrows.
                if (typeof(IxProductCodeField) == typeof(U))
                {
                    tableName = "Acc_IxProductCodeField";
                }
                else if (typeof(IxProductAllFields) == typeof(U))
                {
                    tableName = "Acc_IxProductAllFields";
                }
                else if (typeof(IxCustomerAllFields) == typeof(U))
                {
                    tableName = "Acc_IxCustomerAllFields";
                }
                else if (typeof(IxProductDescField) == typeof(U))
                {
                    tableName = "Acc_IxProductDescField";
                }
                else if (typeof(IxProductNameAndCodeField) == typeof(U))
                {
                    tableName = "Acc_IxProductNameAndCodeField";
                }
                else if (typeof(IxProductNameField) == typeof(U))
                {
                    tableName = "Acc_IxProductNameField";
                }
                else if (typeof(IxProductT1Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT1Field";
                }
                else if (typeof(IxProductT2Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT2Field";
                }
                else if (typeof(IxProductT3Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT3Field";
                }
                else if (typeof(IxProductT4Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT4Field";
                }
                else if (typeof(IxProductT5Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT5Field";
                }
                else if (typeof(IxProductT6Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT6Field";
                }
                else if (typeof(IxProductT7Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT7Field";
                }
                else if (typeof(IxProductT8Field) == typeof(U))
                {
                    tableName = "Acc_IxProductT8Field";
                }
                else
                {
                    throw new NotImplementedException();
                }

                // Saves the entity Guids through StimulQueryBusiness and then the context;
                // nn.value is the reference id the delete joins on, and throwExceptionIfError
                // stops the method if that save reported an error.
                var nn = await StimulQueryBusiness.SaveAsync(ContextGuid,lst.Keys,  token, tranName).ConfigureAwait(false);
                await c.SaveChangesAsync(token).ConfigureAwait(false);

                ret.AddReturnedValue(nn);
                ret.throwExceptionIfError();



                string query = "";
                // Deletes each index-table row whose EntityGuid has a StimulQuery row with
                // RefrencedId equal to nn.value; it runs before the new rows are staged, so those
                // new rows are not deleted.
                query = $"Delete {tableName} from {tableName} inner join StimulQuery on StimulQuery.Guid={tableName}.EntityGuid where StimulQuery.RefrencedId={nn.value}";
                var t = await c.ExecuteNoneQueryAsync(query, null, tranName, token, "", System.Data.CommandType.Text, _timeOut).ConfigureAwait(false);
                ret.AddReturnedValue(t);

                ret.throwExceptionIfError();


                List<U> dataToAdd = new List<U>();

                // Example: {g1: {5, 9}, g2: {}} stages (g1, 5) and (g1, 9), while g2, like any key
                // with a null or empty set, adds no row; word ids are unique per Guid because each
                // value is a HashSet.
                foreach (var entityGuid in lst.Keys)
                {
                    if (lst.TryGetValue(entityGuid, out var wordIds) && wordIds != null && wordIds.Any())
                    {
                        dataToAdd.AddRange(wordIds.Select(q =>
                        {
                            return new U { EntityGuid = entityGuid, WordId = q };
                        }).ToList());
                    }
                }


                // AddRangeAsync only stages the rows in the context, and this method does not call
                // SaveChangesAsync afterwards, so the rows reach the table only when the context
                // is next saved.
                await c.Set<U>().AddRangeAsync(dataToAdd, token).ConfigureAwait(false);

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to ret and rethrown without being logged.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception exx)
            {
                ret.AddReturnedValue(exx);

                WebErrorLog.Instance.StartLog(exx, $"Line:{line}");
                throw;
            }


            sw.Stop();
            // Reached only on success; logs the number of entity Guids and the elapsed
            // milliseconds.
            WebErrorLog.Instance.Debug($"\nIndex save count:{lst?.Count() ?? -1} time:{sw.ElapsedMilliseconds}(ms)");
            return ret;
        }


    }

}
