/*
 * Maps domain objects (T) to database entities (U) and back for one Entity Framework entity set,
 * using the two abstract mappers, with all contexts obtained from a shared ContextHolder by
 * transaction name. Read methods accept an empty tranName and then dispose the context they opened
 * in finally, while write methods require a tranName and leave the context open. Removals only
 * mark entities on that context, and none of these methods calls SaveChanges, so committing is
 * left to the owner of the named transaction. Errors whose message contains either of two
 * connection texts become OperationCanceledException; others are logged, then rethrown or recorded
 * in the returned ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using JallaLio.Model;

namespace JallaLio.Persistence
{
    /// <summary>
    /// T is the domain type handed to callers; U is the stored entity, keyed by its Guid. The
    /// constructor is internal, so only subclasses in this assembly can supply the mappers and
    /// flags.
    /// </summary>
    public abstract class PersistenceRepository<T, U> :
        IRepository<T>,
        INoGuidRepository<T>,
        IDisposable
        where T : class, IHasJustGuid, IHasContext
        where U : class, IHasJustGuid, new()
    {
        #region protected properties

        /// <summary>
        /// Shared by every method and set to null by Dispose, so calls made after disposal fail on
        /// this field.
        /// </summary>
        protected ContextHolder dbContext;

        /// <summary>
        /// Used by GetAsync and GetAllAsync to turn loaded entities into T, with ContextGuid passed
        /// as the first argument.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }

        /// <summary>
        /// Used by SaveAsync and SaveRangeAsync before AddOrUpdateAsync; the Guid of its result is
        /// the key the upsert matches on.
        /// </summary>
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

        public abstract bool HasStatus { get; }

        public abstract bool HasModified { get; }

        /// <summary>
        /// Defaults to null; nothing in this class reads it.
        /// </summary>
        public virtual IItemMapper<U, T> MapFromDatabaseNoneAsync => null;

        #endregion

        #region public properties

        public bool IsDisposed { get; private set; }

        #endregion

        #region construction and destruction

        internal PersistenceRepository(ContextHolder db)
        {
            dbContext = db;
        }

        /// <summary>
        /// Counts every row of U with a synchronous Count(); status and token are not consulted.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return dbcontext.Set<U>().Count();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A new OperationCanceledException is thrown in place of ex, so ex is neither
                // logged nor attached to it.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With no transaction name the context was opened only for this call, so it is
                // disposed here; a named context stays open for later calls in the same
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public virtual WebContextHolder Context { get { return dbContext.Context; } }

        public virtual string ContextGuid { get { return Context?.Guid; } }

        /// <summary>
        /// Maps the item, then upserts the mapped entity by its Guid. Any failure other than
        /// cancellation is logged and rethrown, so callers see an exception, not an error entry in
        /// the result.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            using (var monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var devolved = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // The check runs after mapping and tests the domain item, not the mapped
                    // entity; an empty Guid throws, goes through the general catch below, is
                    // logged and rethrown.
                    if (item.Guid == System.Guid.Empty)
                    {
                        throw new Exception($"Guid is empty. item type:{item.GetType()}");
                    }
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(devolved, devolved.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Unlike SaveAsync, errors here are recorded in the result instead of thrown, apart from
        /// the two message matches turned into cancellation. Because there is no
        /// OperationCanceledException catch, a cancellation raised by the mapper is logged and
        /// recorded like any other error.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            var ret = new ReturnedSaveFuncInfo();
            // Records how far the loop got, for the log entry: a failure inside MapAsync logs
            // "Line:3", and one inside AddOrUpdateAsync logs "Line:4".
            int line = 0;
            // Null or empty input throws before the try block, so this exception reaches the
            // caller unlogged.
            if (items == null || !items.Any())
            {
                throw new Exception($"this is user log/ items is null or empty/ sender must changed");
            }
            try
            {
                line = 1;
                var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                line = 2;
                foreach (var item in items)
                {
                    // A null element ends the loop early and returns ret with an error, so the
                    // caller does not commit the items staged before it as a whole save.
                    if (item == null)
                    {
                        WebErrorLog.Instance.StartLog($"this is user log/item of list is null!");
                        ret.AddReturnedValue(new Exception($"this is user log/item of list is null!"));
                        return ret;
                    }
                    line = 3;
                    var devolved = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    line = 4;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(devolved, devolved.Guid).ConfigureAwait(false));
                    line = 5;
                }
                line = 6;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public virtual Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(true, token, tranName);
        }

        public virtual Task<T> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// status is not used: every row of U is loaded and mapped.
        /// </summary>
        public virtual async Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Materializes the whole table before mapping, so memory grows with the row count.
                var query = await dbcontext.Set<U>().ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, query, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Keeps only the listed Guids: every stored row whose Guid is absent from items is marked
        /// for removal. With stored {A, B, C} and items {A}, B and C are removed; an empty items
        /// list removes every row.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            using (var monitor = new JaegerMonitor(nameof(KeepRangeAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbSet = dbcontext?.Set<U>();
                    // Loads the entire table into memory; the comparison below runs client-side,
                    // not in the database.
                    var list = dbSet?.ToList();
                    var dbGuids = list.Select(x => x.Guid);
                    // Lazily evaluated: Count() and the filter below each re-run this against
                    // items, so the work grows with rows times items.
                    var removeList = dbGuids.Where(p => !items.Contains(p));
                    if (removeList?.Count() > 0)
                    {
                        // Narrows list to the rows whose Guid is in removeList, which are then
                        // passed to RemoveRange.
                        list = list.Where(p => removeList.Contains(p.Guid)).ToList();
                        if (list != null)
                            dbcontext.Set<U>().RemoveRange(list);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Removes only rows whose Guid appears in items; Guids with no stored row are ignored. The
        /// token is not used.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            using (var monitor = new JaegerMonitor(nameof(DeleteRangeAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Null or empty items skip all work and return an empty result without opening
                    // a context.
                    if (items?.Any() == true)
                    {
                        var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                        // The Contains filter runs on the IQueryable, so Entity Framework
                        // evaluates it in the database query and loads only the matching rows.
                        var list1 = dbcontext.Set<U>().Where(p => items.Contains(p.Guid)).ToList();
                        if (dbcontext?.Set<U>() != null)
                            dbcontext.Set<U>().RemoveRange(list1);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// A Guid with no stored row is a no-op and returns an empty result; other failures are
        /// logged and recorded in the result rather than thrown.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor(nameof(RemoveAsync)))
            {
                try
                {
                    // Uses the GetContextAsync overload that takes a numeric argument and a
                    // descriptive label; the label text names GetAsync although this is
                    // RemoveAsync.
                    var dbcontext = await dbContext.GetContextAsync(tranName, 60000, $"PersistenceRepository.GetAsync(by Guid)//GenericType(T):{typeof(T)}").ConfigureAwait(false);
                    var item = await dbcontext.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid).ConfigureAwait(false);
                    if (item != null)
                    {
                        // Marks the tracked entity Deleted, then Remove does the same through the
                        // set; the row is deleted only when the context saves.
                        dbcontext.Entry(item).State = EntityState.Deleted;
                        dbcontext.Set<U>().Remove(item);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns null when no row has the given key, otherwise the mapped domain object.
        /// </summary>
        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // FindAsync looks up by primary key and checks entities already tracked by the
                // context before querying; the token is not passed to it.
                var item = await dbcontext.Set<U>().FindAsync(new object[] { guid }).ConfigureAwait(false);
                if (item == null)
                    return null;
                return await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion

        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(guid, token, tranName);
        /// <summary>
        /// Blocks the calling thread until GetAsync finishes, and exceptions surface unwrapped
        /// through GetResult.
        /// </summary>
        public virtual T Get(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, token, tranName).GetAwaiter().GetResult();

        #region public action

        /// <summary>
        /// Runs once: IsDisposed is set before the holder is disposed, so a repeat call returns at
        /// once even if the first disposal threw.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                // Errors raised while disposing are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
