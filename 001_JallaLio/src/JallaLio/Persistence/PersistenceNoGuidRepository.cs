/*
 * Provides a generic base repository that reads, counts and clears rows of the storage type U
 * through contexts taken from a shared ContextHolder, and maps them to the domain type T with the
 * abstract mappers. Each operation asks the holder for a context by transaction name. When no name
 * is given, the operation disposes that context itself; with a name, it leaves the context open.
 * Subclasses supply the save methods and both mappers.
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
    /// T is the type callers work with and U is the stored row type; MapFromDatabase and
    /// MapToDatabase convert between them.
    /// </summary>
    public abstract class PersistenceNoGuidRepository<T, U> : INoGuidRepository<T>, IDisposable
        where T : class, IHasContext
        where U : class, new()
    {
        private bool _isDisposed;

        /// <summary>
        /// Dispose sets this to null, after which ContextGuid yields null.
        /// </summary>
        protected ContextHolder dbContext;

        /// <summary>
        /// From Database
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }

        /// <summary>
        /// To Database
        /// </summary>
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }


        public abstract Task<ReturnedSaveFuncInfo> SaveAsync(T item, CancellationToken token, string tranName);

        public abstract Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, CancellationToken token, string tranName);
        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, token, tranName);

        protected string ContextGuid => dbContext?.Context?.Guid;

        #region DbCount

        /// <summary>
        /// Counts every stored U row synchronously. A failure whose message contains either listed
        /// text is rethrown as OperationCanceledException, so a closed connection reaches callers
        /// as a cancellation; any other failure is logged and rethrown unchanged.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            BaseModelContext localContext = null;
            try
            {
                localContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                return localContext.Set<U>().Count();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName) && localContext != null) await localContext.DisposeAsync().ConfigureAwait(false); }
        }
        #endregion

        public bool IsDisposed => _isDisposed;
        public WebContextHolder Context => dbContext.Context;
        internal PersistenceNoGuidRepository(ContextHolder db)
        {
            dbContext = db;
        }

        #region GetAll

        /// <summary>
        /// Loads all U rows into a list and maps them to T under the holder's context Guid.
        /// </summary>
        public virtual async Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor("GetAllAsync", $"PersistenceNoGuidRepository.GetAll_{typeof(T)}"))
            {
                // This call sits outside the try, so failures while getting the context are
                // neither translated nor logged, and no finally disposal runs for them.
                var localContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    return await MapFromDatabase.MapListAsync(
                        ContextGuid,
                        localContext.Set<U>()?.ToList(), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName)) await localContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion

        #region RemoveAll
        /// <summary>
        /// A transaction name is required, so the context stays open after the call. Failures,
        /// cancellation included, are logged and returned in the result instead of thrown.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAllAsync(CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var monitor = new JaegerMonitor("RemoveAllAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var localContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var listItems = localContext.Set<U>();
                    // Every current row is marked for removal on the context; this method makes no
                    // save call.
                    listItems.RemoveRange(localContext.Set<U>()?.ToList());
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        #endregion

        /// <summary>
        /// The flag is set before the holder is disposed, so a second call returns at once even if
        /// the first one threw. Exceptions are logged and not rethrown.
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

        public void ResetCache()
        {
            // Cache reset is not offered here; every call throws.
            throw new NotSupportedException();
        }
    }
}
