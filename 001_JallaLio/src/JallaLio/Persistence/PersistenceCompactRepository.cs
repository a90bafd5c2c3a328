/*
 * Generic read repository that loads rows of entity type U through an Entity Framework context and
 * maps them into domain objects of type T. Each read gets a context from the shared ContextHolder
 * by transaction name, queries Set<U>(), and hands the results to the async or sync mapper along
 * with ContextGuid. The context is disposed only when no transaction name was given. All reads
 * share one error path: cancellations pass through, two known driver messages become
 * OperationCanceledException, and anything else is logged and rethrown. Subclasses supply the
 * mappers and the range write operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence
{
    /// <summary>
    /// T is the mapped domain type and U the stored row type; U needs a parameterless constructor
    /// and a Guid, and the queries below also read a bool Status from it.
    /// </summary>
    public abstract class PersistenceCompactRepository<T, U> : ICompactRepository<T>, IDisposable
        where T : class, IHasGuid, IHasContext
        where U : class, IHasGuid, new()
    {
        /// <summary>
        /// Shared source of database contexts for every call; set by the constructor and released
        /// in Dispose.
        /// </summary>
        protected ContextHolder dbContext = null;

        /// <summary>
        /// Used by GetAsync and GetAllAsync; the sync Get uses the next property instead, so a
        /// subclass must set whichever form its callers reach.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; set; }
        public abstract IItemMapper<U, T> MapFromDatabase_nonAsync { get; set; }

        /// <summary>
        /// Counts rows of U by status without mapping them.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status,
                  CancellationToken token, string tranName)
        {
            BaseModelContext dbContext = null;
            try
            {
                dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                {
                    // Example: status null counts all rows, true counts rows with Status true, and
                    // false counts rows with Status false; the count runs synchronously on the
                    // context.
                    if (status is null)
                        return dbContext.Set<U>().Count();
                    if (status is true)
                        return dbContext.Set<U>().Count(q => q.Status);
                    return dbContext.Set<U>().Count(q => !q.Status);

                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Matching on message text turns these two driver failures into a plain
                // cancellation without the original exception, so callers treat them like a cancel
                // and they skip the error log.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                // Bare throw keeps the original stack trace after logging.
                throw;


            }
            finally
            {
                // A context fetched under a transaction name is left undisposed here, since its
                // lifetime is outside this call; the null check covers a failure inside
                // GetContextAsync.
                if (string.IsNullOrEmpty(tranName) && dbContext != null)
                #region GG
                {
                    await dbContext.DisposeAsync().ConfigureAwait(false);
                }
                #endregion
            }
        }

        /// <summary>
        /// Internal, so only types in this assembly can construct a repository.
        /// </summary>
        internal PersistenceCompactRepository(ContextHolder dbContext)
        {
            this.dbContext = dbContext;

        }



        public WebContextHolder Context => dbContext.Context;
        /// <summary>
        /// Passed to every mapper call as the context identifier.
        /// </summary>
        public string ContextGuid => dbContext.Context.Guid;
        public virtual async Task<T> GetAsync(Guid guid,
                  CancellationToken token, string tranName)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                // Fetched before the try block, so a failure here bypasses the message check, the
                // logging and the dispose in finally.
                var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    {

                        // FirstOrDefaultAsync yields null when no row has this Guid, and that null
                        // is handed to the mapper as is.
                        var item = await dbContext.Set<U>()
                    .FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);

                        return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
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
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    #region GG
                    {
                        await dbContext.DisposeAsync().ConfigureAwait(false);
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Synchronous twin of GetAsync using MapFromDatabase_nonAsync and the blocking context
        /// calls; the token goes only to the mapper.
        /// </summary>
        public virtual T Get(Guid guid,
                  CancellationToken token, string tranName)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                var dbContext = this.dbContext.GetContext(tranName);
                try
                {
                    {

                        var item = dbContext.Set<U>()
                    .FirstOrDefault(x => x.Guid == guid);

                        return MapFromDatabase_nonAsync.Map(ContextGuid, item, tranName: tranName, token: token);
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
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    #region GG
                    {
                        // Sync Dispose here, matching the sync context fetch.
                        dbContext.Dispose();
                    }
                    #endregion
                }
            }
        }

        public virtual async Task<List<T>> GetAllAsync(bool? status,
                  CancellationToken token, string tranName)
        {
            // Tracing span labelled with this method and the concrete T.
            using (var jaeger = new JaegerMonitor(nameof(GetAllAsync), $"PersistenceCompactRepository.GetAll_{typeof(T)}"))
            {
                BaseModelContext dbContext = null;
                try
                {

                    dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    {
                        IQueryable<U> items = dbContext.Set<U>();
                        // Example: status false keeps rows whose Status is false, and with no
                        // value every row is returned; the cast lets the bool compare to the
                        // nullable argument.
                        if (status.HasValue)
                            items = items.Where(q => (bool?)q.Status == status);

                        // ToList runs the query synchronously and loads every matching row before
                        // the whole list is mapped in one call.
                        return await MapFromDatabase.MapListAsync(ContextGuid, items.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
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
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Adds whether the async mapper is set, to tell a missing mapper apart from a
                    // query failure.
                    WebErrorLog.Instance.StartLog(ex, $"MapFromDatabase is null:{this.MapFromDatabase == null}");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName) && dbContext != null)
                    #region GG
                    {
                        await dbContext.DisposeAsync().ConfigureAwait(false);
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// The base forms throw NotImplementedException; a subclass overrides them to support range
        /// writes.
        /// </summary>
        public virtual Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public virtual Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => RemoveRangeFromEntitiesAsync(items, token, tranName);
        #region bool Dispose
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Guard flag read by Dispose, so a second call returns at once.
        /// </summary>
        bool _isDisposed = false;
        public virtual void Dispose()
        {


            try
            {
                if (_isDisposed)
                    return;
                // Set before releasing, so even if the holder's Dispose throws, later calls do not
                // try again.
                _isDisposed = true;

                {

                    if (dbContext != null)
                    {
                        dbContext.Dispose();
                        // Clearing the field drops this repository's reference to the holder.
                        dbContext = null;
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors while disposing are logged here and not rethrown to the caller.
                WebErrorLog.Instance.Error(ex);
            }
        }
        #endregion
    }
}
